namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Specifies how a bar control displays its command links.
	/// </summary>
	public enum BarControlDisplayStyle {
		/// <summary>A toolbar.</summary>
		ToolBar,
		/// <summary>A menu bar.</summary>
		MenuBar,
		/// <summary>A popup menu.</summary>
		PopupMenu,
		/// <summary>A popup menu listing the buttons that can be added to or removed from a toolbar.</summary>
		AddRemoveButtonsPopupMenu
	}
}
