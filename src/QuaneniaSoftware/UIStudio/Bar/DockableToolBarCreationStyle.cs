namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Specifies how a <see cref="DockableToolBar"/> was created.
	/// </summary>
	public enum DockableToolBarCreationStyle {
		/// <summary>Created at design time.</summary>
		Designer,
		/// <summary>Created at run time, by the user or by loading a layout.</summary>
		Custom
	}
}
