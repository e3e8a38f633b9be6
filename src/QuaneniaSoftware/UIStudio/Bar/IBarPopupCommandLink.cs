namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Marks a <see cref="BarCommandLink"/> that opens a popup.
	/// </summary>
	internal interface IBarPopupCommandLink {
	}
}
