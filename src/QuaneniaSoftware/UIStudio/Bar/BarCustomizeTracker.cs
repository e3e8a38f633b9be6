namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Holds the state of customizing by dragging links; not built: only the type of a <see cref="BarManager"/> field.
	/// </summary>
	internal class BarCustomizeTracker {
	}
}
