using System;

namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Represents the method that handles the <see cref="BarManager.KeyTyped"/> event.
	/// </summary>
	public delegate void BarKeyTypedEventHandler(object sender, BarKeyTypedEventArgs e);

	/// <summary>
	/// Provides data for the <see cref="BarManager.KeyTyped"/> event.
	/// </summary>
	public class BarKeyTypedEventArgs : EventArgs {
	}
}
