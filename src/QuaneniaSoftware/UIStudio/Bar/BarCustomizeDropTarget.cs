namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Holds the state of dropping links while customizing; not built: only the type of a <see cref="BarManager"/> field.
	/// </summary>
	internal class BarCustomizeDropTarget {
	}
}
