namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Specifies when a <see cref="BarPopupButtonLink"/> outside a popup menu displays a drop-down arrow.
	/// </summary>
	public enum BarPopupButtonLinkArrowStyle {
		/// <summary>The arrow is displayed only when the link displays no image.</summary>
		TextOnly,
		/// <summary>The arrow is displayed only when the link displays no text.</summary>
		ImageOnly,
		/// <summary>The arrow is always displayed.</summary>
		ImageAndText,
		/// <summary>The arrow is never displayed.</summary>
		None
	}
}
