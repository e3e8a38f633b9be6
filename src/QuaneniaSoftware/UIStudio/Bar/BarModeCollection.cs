using System.Collections;

namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Represents a collection of mode names.
	/// </summary>
	public class BarModeCollection : CollectionBase {

		/// <summary>
		/// Adds a mode.
		/// </summary>
		public void Add(string mode) {
			this.List.Add(mode);
		}

		/// <summary>
		/// Gets whether the collection holds a mode.
		/// </summary>
		public bool Contains(string mode) {
			return this.List.Contains(mode);
		}

		/// <summary>
		/// Copies the modes to an array.
		/// </summary>
		public string[] ToArray() {
			string[] modes = new string[this.Count];
			this.List.CopyTo(modes, 0);
			return modes;
		}
	}
}
