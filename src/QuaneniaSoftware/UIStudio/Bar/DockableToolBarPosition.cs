namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Specifies where a <see cref="DockableToolBar"/> is placed.
	/// </summary>
	public enum DockableToolBarPosition {
		/// <summary>Docked at the left of the host.</summary>
		Left,
		/// <summary>Docked at the top of the host.</summary>
		Top,
		/// <summary>Docked at the right of the host.</summary>
		Right,
		/// <summary>Docked at the bottom of the host.</summary>
		Bottom,
		/// <summary>Floating.</summary>
		Floating
	}
}
