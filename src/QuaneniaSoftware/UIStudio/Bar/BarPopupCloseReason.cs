namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Specifies why popups are closed.
	/// </summary>
	internal enum BarPopupCloseReason {
		/// <summary>The code asked for the popups to close.</summary>
		CloseCalled,
		/// <summary>The application was clicked outside the popups.</summary>
		ApplicationClicked
	}
}
