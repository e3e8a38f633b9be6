using System;

namespace QuaneniaSoftware.Drawing
{

	/// <summary>
	/// Represents the space inside the four edges of an element.
	/// </summary>
	public struct Padding
	{

		private int								left;
		private int								top;
		private int								right;
		private int								bottom;

		#region Constructors

		/// <summary>Initializes a new instance of the <c>Padding</c> structure with the same padding on every edge.</summary>
		/// <param name="all">The padding of every edge.</param>
		public Padding(int all) : this(all, all, all, all) {
		}

		/// <summary>Initializes a new instance of the <c>Padding</c> structure.</summary>
		/// <param name="left">The left padding.</param>
		/// <param name="top">The top padding.</param>
		/// <param name="right">The right padding.</param>
		/// <param name="bottom">The bottom padding.</param>
		public Padding(int left, int top, int right, int bottom) {
			this.left = left;
			this.top = top;
			this.right = right;
			this.bottom = bottom;
		}

		#endregion

		#region Methods

		/// <summary>Returns whether this padding has the same edges as the given object.</summary>
		/// <param name="obj">The object to compare with.</param>
		/// <returns><see langword="true" /> if <paramref name="obj"/> is a <c>Padding</c> with equal edges; otherwise, <see langword="false" />.</returns>
		public override bool Equals(object obj) {
			if (!(obj is Padding))
				return false;
			Padding padding = (Padding)obj;
			return ((this.left == padding.left) && (this.top == padding.top) && (this.right == padding.right) && (this.bottom == padding.bottom));
		}

		/// <summary>Returns the hash code for this padding.</summary>
		/// <returns>The hash code for this padding.</returns>
		public override int GetHashCode() {
			return this.left ^ (this.top << 8) ^ (this.right << 16) ^ (this.bottom << 24);
		}

		/// <summary>Returns whether two paddings have equal edges.</summary>
		public static bool operator ==(Padding a, Padding b) {
			return a.Equals(b);
		}

		/// <summary>Returns whether two paddings differ in any edge.</summary>
		public static bool operator !=(Padding a, Padding b) {
			return !a.Equals(b);
		}

		#endregion

		#region Properties

		/// <summary>Gets the bottom padding.</summary>
		public int								Bottom {
			get { return this.bottom; }
		}

		/// <summary>Gets the left padding.</summary>
		public int								Left {
			get { return this.left; }
		}

		/// <summary>Gets the right padding.</summary>
		public int								Right {
			get { return this.right; }
		}

		/// <summary>Gets the top padding.</summary>
		public int								Top {
			get { return this.top; }
		}

		#endregion

	}

}
