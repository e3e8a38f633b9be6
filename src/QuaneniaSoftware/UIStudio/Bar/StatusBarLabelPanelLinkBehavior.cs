namespace QuaneniaSoftware.UIStudio.Bar
{

	/// <summary>
	/// Specifies when the text of a link <see cref="StatusBarLabelPanel"/> is underlined.
	/// </summary>
	public enum StatusBarLabelPanelLinkBehavior
	{
		/// <summary>The link is always underlined.</summary>
		AlwaysUnderline,
		/// <summary>The link is underlined while the pointer is over it or it is pressed.</summary>
		HoverUnderline,
		/// <summary>The link is never underlined.</summary>
		NeverUnderline
	}

}
