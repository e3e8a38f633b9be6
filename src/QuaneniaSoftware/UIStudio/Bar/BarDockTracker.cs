namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Holds the state of dragging toolbars to dock them; not built: only the type of a <see cref="BarManager"/> field.
	/// </summary>
	internal class BarDockTracker {
	}
}
