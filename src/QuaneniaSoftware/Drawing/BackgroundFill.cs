using System;
using System.Drawing;

namespace QuaneniaSoftware.Drawing
{

	/// <summary>
	/// Provides an abstract base class for a fill that paints the background of an area.
	/// </summary>
	public abstract class BackgroundFill
	{

		#region Events

		/// <summary>Occurs after a property is changed.</summary>
		public event EventHandler				PropertyChanged;

		#endregion

		#region Methods

		/// <summary>Fills the given bounds.</summary>
		/// <param name="g">The <see cref="Graphics"/> to draw on.</param>
		/// <param name="bounds">The bounds to fill.</param>
		public void Draw(Graphics g, Rectangle bounds) {
			this.Draw(g, bounds, bounds);
		}

		/// <summary>Fills part of the given bounds.</summary>
		/// <param name="g">The <see cref="Graphics"/> to draw on.</param>
		/// <param name="bounds">The bounds the fill is laid out over.</param>
		/// <param name="fillBounds">The part of the fill that is painted.</param>
		public abstract void Draw(Graphics g, Rectangle bounds, Rectangle fillBounds);

		/// <summary>Returns whether this fill paints the same as the given object.</summary>
		/// <param name="obj">The object to compare with.</param>
		/// <returns><see langword="true" /> if the fills are equal by value; otherwise, <see langword="false" />.</returns>
		public abstract override bool Equals(object obj);

		/// <summary>Returns the hash code for this fill.</summary>
		/// <returns>The hash code for this fill.</returns>
		public abstract override int GetHashCode();

		/// <summary>Raises the <c>PropertyChanged</c> event.</summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnPropertyChanged(EventArgs e) {
			if (PropertyChanged != null)
				PropertyChanged(this, e);
		}

		#endregion

	}

}
