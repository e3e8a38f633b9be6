namespace QuaneniaSoftware.WinUICore {
	/// <summary>
	/// Specifies the state in which a user interface element is drawn.
	/// </summary>
	public enum UIElementDrawState {
		/// <summary>The element is drawn normally.</summary>
		Normal,
		/// <summary>The mouse is over the element.</summary>
		Hot,
		/// <summary>The element is pressed.</summary>
		Pressed,
		/// <summary>The element is disabled.</summary>
		Disabled,
		/// <summary>The element is selected.</summary>
		Selected
	}
}
