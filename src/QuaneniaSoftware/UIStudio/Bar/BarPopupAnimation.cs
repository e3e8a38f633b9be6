namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Specifies how popups appear.
	/// </summary>
	internal enum BarPopupAnimation {
		/// <summary>Popups appear at once.</summary>
		None,
		/// <summary>Popups fade in.</summary>
		Fade
	}
}
