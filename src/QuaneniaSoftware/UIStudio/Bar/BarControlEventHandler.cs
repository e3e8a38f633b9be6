using System;

namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Represents the method that handles the <see cref="BarManager.MenuTearOff"/> event.
	/// </summary>
	public delegate void BarControlEventHandler(object sender, BarControlEventArgs e);

	/// <summary>
	/// Provides data for the <see cref="BarManager.MenuTearOff"/> event.
	/// </summary>
	public class BarControlEventArgs : EventArgs {
	}
}
