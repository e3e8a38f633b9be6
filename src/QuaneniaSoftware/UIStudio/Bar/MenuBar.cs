using System;
using System.ComponentModel;

namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Represents a dockable toolbar that displays a menu.
	/// </summary>
	[ToolboxItem(false)]
	public class MenuBar : DockableToolBar {

		/// <summary>
		/// Initializes a new instance of the <see cref="MenuBar"/> class.
		/// </summary>
		/// <param name="key">The key that identifies the menu bar; it is also the initial title bar text.</param>
		public MenuBar(string key) : base(key) {
		}

		/// <summary>
		/// Gets how the control displays its links: as a menu bar.
		/// </summary>
		[Browsable(false)]
		public override BarControlDisplayStyle DisplayStyle {
			get { return BarControlDisplayStyle.MenuBar; }
		}
	}
}
