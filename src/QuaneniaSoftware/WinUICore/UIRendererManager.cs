using System;
using System.IO;
using System.Windows.Forms.VisualStyles;
using Microsoft.Win32;
using QuaneniaSoftware.Drawing;

namespace QuaneniaSoftware.WinUICore
{

	/// <summary>
	/// Provides the system settings that renderers are chosen by.
	/// </summary>
	public static class UIRendererManager
	{

		/// <summary>Gets the Windows color scheme in use now.</summary>
		public static WindowsColorScheme		ColorScheme {
			get {
				if (!VisualStyleInformation.IsEnabledByUser)
					return new WindowsColorScheme(WindowsColorSchemeType.WindowsClassic);
				// Luna is the blue "NormalColor" scheme of the luna theme file; its olive and silver
				// schemes, and every other theme, count as other. VisualStyleInformation does not
				// name the theme file, so it is read from the theme manager's settings.
				string themeFileName = null;
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\ThemeManager")) {
					if (key != null)
						themeFileName = key.GetValue("DllName") as string;
				}
				if ((VisualStyleInformation.ColorScheme == "NormalColor") && (themeFileName != null) && (String.Compare(Path.GetFileName(themeFileName), "luna.msstyles", true) == 0))
					return new WindowsColorScheme(WindowsColorSchemeType.WindowsLuna);
				return new WindowsColorScheme(WindowsColorSchemeType.WindowsOther);
			}
		}

	}

}
