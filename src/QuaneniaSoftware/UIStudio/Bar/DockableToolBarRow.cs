using System;
using System.Collections;

namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Represents a row of toolbars in a <see cref="BarDockArea"/>.
	/// </summary>
	internal class DockableToolBarRow {

		// Member variables
		private ArrayList toolBars = new ArrayList();

		/// <summary>
		/// Gets the <see cref="DockableToolBar"/> objects of the row, in the order they are laid out.
		/// </summary>
		internal IList ToolBars {
			get { return this.toolBars; }
		}
	}
}
