using System;
using System.Drawing;

namespace QuaneniaSoftware.Drawing
{

	/// <summary>
	/// Represents a border drawn just inside the edges of an area.
	/// </summary>
	public class SimpleBorder
	{

		private Color							color;
		private SimpleBorderStyle				style;

		#region Events

		/// <summary>Occurs after a property is changed.</summary>
		public event EventHandler				PropertyChanged;

		#endregion

		#region Constructor

		/// <summary>Initializes a new instance of the <c>SimpleBorder</c> class.</summary>
		/// <param name="style">The border style.</param>
		/// <param name="color">The border color.</param>
		public SimpleBorder(SimpleBorderStyle style, Color color) {
			this.style = style;
			this.color = color;
		}

		#endregion

		#region Methods

		/// <summary>Draws a border just inside the given bounds.</summary>
		/// <param name="g">The <see cref="Graphics"/> to draw on.</param>
		/// <param name="bounds">The bounds whose edge pixels the border covers.</param>
		/// <param name="style">The border style.</param>
		/// <param name="color">The border color.</param>
		public static void Draw(Graphics g, Rectangle bounds, SimpleBorderStyle style, Color color) {
			// A pen outline covers one pixel more than its rectangle, so the rectangle is shrunk by
			// one to keep the border inside the bounds.
			using (Pen pen = new Pen(color))
				g.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
		}

		/// <summary>Draws this border just inside the given bounds.</summary>
		/// <param name="g">The <see cref="Graphics"/> to draw on.</param>
		/// <param name="bounds">The bounds whose edge pixels the border covers.</param>
		public void Draw(Graphics g, Rectangle bounds) {
			Draw(g, bounds, this.style, this.color);
		}

		/// <summary>Returns whether the given object is a border of the same style and color.</summary>
		/// <param name="obj">The object to compare with.</param>
		/// <returns><see langword="true" /> if the borders are equal by value; otherwise, <see langword="false" />.</returns>
		public override bool Equals(object obj) {
			SimpleBorder border = obj as SimpleBorder;
			return ((border != null) && (border.GetType() == this.GetType()) && (border.style == this.style) && (border.color == this.color));
		}

		/// <summary>Returns the hash code for this border.</summary>
		/// <returns>The hash code for this border.</returns>
		public override int GetHashCode() {
			return this.color.GetHashCode() ^ (int)this.style;
		}

		/// <summary>Raises the <c>PropertyChanged</c> event.</summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnPropertyChanged(EventArgs e) {
			if (PropertyChanged != null)
				PropertyChanged(this, e);
		}

		#endregion

		#region Properties

		/// <summary>Gets or sets the border color.</summary>
		public Color							Color {
			get { return this.color; }
			set {
				if (this.color == value)
					return;
				this.color = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}

		/// <summary>Gets or sets the border style.</summary>
		public SimpleBorderStyle				Style {
			get { return this.style; }
			set {
				if (this.style == value)
					return;
				this.style = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}

		#endregion

	}

}
