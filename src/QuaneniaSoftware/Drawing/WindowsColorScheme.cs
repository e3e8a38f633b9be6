namespace QuaneniaSoftware.Drawing
{

	/// <summary>
	/// Represents the Windows color scheme that renderers pick their palettes by.
	/// </summary>
	public class WindowsColorScheme
	{

		private WindowsColorSchemeType			colorSchemeType;

		/// <summary>Initializes a new instance of the <c>WindowsColorScheme</c> class.</summary>
		/// <param name="colorSchemeType">The kind of color scheme.</param>
		public WindowsColorScheme(WindowsColorSchemeType colorSchemeType) {
			this.colorSchemeType = colorSchemeType;
		}

		/// <summary>Gets the kind of color scheme.</summary>
		public WindowsColorSchemeType			ColorSchemeType {
			get { return this.colorSchemeType; }
		}

	}

}
