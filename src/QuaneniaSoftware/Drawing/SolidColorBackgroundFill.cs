using System;
using System.Drawing;

namespace QuaneniaSoftware.Drawing
{

	/// <summary>
	/// Represents a fill of one solid color.
	/// </summary>
	public class SolidColorBackgroundFill : BackgroundFill
	{

		private Color							color;

		#region Constructor

		/// <summary>Initializes a new instance of the <c>SolidColorBackgroundFill</c> class.</summary>
		/// <param name="color">The fill color.</param>
		public SolidColorBackgroundFill(Color color) {
			this.color = color;
		}

		#endregion

		#region Methods

		/// <summary>Fills bounds with a solid color.</summary>
		/// <param name="g">The <see cref="Graphics"/> to draw on.</param>
		/// <param name="bounds">The bounds to fill.</param>
		/// <param name="color">The fill color.</param>
		public static void Draw(Graphics g, Rectangle bounds, Color color) {
			using (SolidBrush brush = new SolidBrush(color))
				g.FillRectangle(brush, bounds);
		}

		/// <summary>Fills part of the given bounds.</summary>
		/// <param name="g">The <see cref="Graphics"/> to draw on.</param>
		/// <param name="bounds">The bounds the fill is laid out over.</param>
		/// <param name="fillBounds">The part of the fill that is painted.</param>
		public override void Draw(Graphics g, Rectangle bounds, Rectangle fillBounds) {
			// A solid color looks the same wherever it is laid out, so only the painted part matters.
			Draw(g, fillBounds, this.color);
		}

		/// <summary>Returns whether the given object is a solid fill of the same color.</summary>
		/// <param name="obj">The object to compare with.</param>
		/// <returns><see langword="true" /> if the fills are equal by value; otherwise, <see langword="false" />.</returns>
		public override bool Equals(object obj) {
			SolidColorBackgroundFill fill = obj as SolidColorBackgroundFill;
			return ((fill != null) && (fill.GetType() == this.GetType()) && (fill.color == this.color));
		}

		/// <summary>Returns the hash code for this fill.</summary>
		/// <returns>The hash code for this fill.</returns>
		public override int GetHashCode() {
			return this.color.GetHashCode();
		}

		#endregion

		#region Properties

		/// <summary>Gets or sets the fill color.</summary>
		public Color							Color {
			get { return this.color; }
			set {
				if (this.color == value)
					return;
				this.color = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}

		#endregion

	}

}
