namespace QuaneniaSoftware.UIStudio.Bar
{

	/// <summary>
	/// Specifies how a <see cref="StatusBarProgressBarPanel"/> shows its value.
	/// </summary>
	public enum StatusBarProgressBarPanelStyle
	{
		/// <summary>The fill grows from the left up to the value.</summary>
		Continuous,
		/// <summary>A block centred on the value.</summary>
		Marquee
	}

}
