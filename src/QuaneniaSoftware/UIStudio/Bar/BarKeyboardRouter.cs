namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Holds the state of routing keys to the bars; not built: only the type of a <see cref="BarManager"/> field.
	/// </summary>
	internal class BarKeyboardRouter {
	}
}
