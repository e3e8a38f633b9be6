/*
 * Creates a new status bar renderer on each call, chosen from the current color scheme and whether
 * visual styles are active and applied to the application.
 */
using System.Windows.Forms;
using QuaneniaSoftware.ComponentModel;
using QuaneniaSoftware.UIStudio.Bar;
using QuaneniaSoftware.Win32;
using QuaneniaSoftware.WinUICore;

internal class StatusBarRendererFactory : IUIRendererFactory
{

#region Interface implementations

	#region IUIRendererFactory
	/// <summary>Creates and returns the default <see cref="IUIRenderer"/>.</summary>
	/// <returns>The default <see cref="IUIRenderer"/>.</returns>
	IUIRenderer IUIRendererFactory.CreateRenderer() {

		// Both theme checks must pass, because the renderers below draw through the Status and
		// Progress theme classes.
		if (
			UIRendererManager.ColorScheme.ColorSchemeType != QuaneniaSoftware.Drawing.WindowsColorSchemeType.WindowsClassic &&
			(QuaneniaSoftware.Win32.ThemeHelper.IsThemeActive && QuaneniaSoftware.Win32.ThemeHelper.IsAppThemed)
		) {

			if (UIRendererManager.ColorScheme.ColorSchemeType == QuaneniaSoftware.Drawing.WindowsColorSchemeType.WindowsLuna)
				return new VisualStudio2005StatusBarRenderer();
			
			// Any other non-classic themed scheme gets the Office 2003 look.
			return new Office2003StatusBarRenderer();

		}
		
		// The classic scheme or inactive theming ends here.
		return new VisualStudio2002StatusBarRenderer();

	}
	#endregion

#endregion

}
