namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Holds the state of tracking the mouse over the bars; not built: only the type of a <see cref="BarManager"/> field.
	/// </summary>
	internal class BarMouseTracker {
	}
}
