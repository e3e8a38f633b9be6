namespace QuaneniaSoftware.Drawing
{

	/// <summary>
	/// Specifies the kind of Windows color scheme in use.
	/// </summary>
	public enum WindowsColorSchemeType
	{
		/// <summary>Visual styles are off.</summary>
		WindowsClassic,
		/// <summary>The blue Luna scheme.</summary>
		WindowsLuna,
		/// <summary>Any other themed scheme.</summary>
		WindowsOther
	}

}
