using System.Drawing;
using System.Windows.Forms;

namespace QuaneniaSoftware.UIStudio.Bar
{
	/// <summary>
	/// Represents a renderer that draws statusbar elements in the Office 2003 style.
	/// </summary>
	public class Office2003StatusBarRenderer : VisualStudio2005StatusBarRenderer
	{
		#region Constructor

		/// <summary>Initializes a new instance of the <c>Office2003StatusBarRenderer</c> class.</summary>
		public Office2003StatusBarRenderer() {
		}
		
		#endregion

		#region Methods

        //=======================================================
		// PUBLIC Methods
		//=======================================================

		/// <summary>Draws a label panel.</summary>
		/// <param name="e">The paint event arguments.</param>
		/// <param name="bounds">The bounds to use in drawing the label panel.</param>
		/// <param name="panel">The <see cref="StatusBarLabelPanel"/> to draw.</param>
		public override void DrawStatusBarLabelPanel(PaintEventArgs e, Rectangle bounds, StatusBarLabelPanel panel) {

			// A themed status pane is drawn behind each label panel before the base draws the
			// image and text, so the base output appears on top.
			if (QuaneniaSoftware.Win32.ThemeHelper.IsAppThemed) {
				
				QuaneniaSoftware.Win32.ThemeHelper themeHelper = new QuaneniaSoftware.Win32.ThemeHelper(panel.StatusBar, false);
				themeHelper.OpenThemeHandle("Status");
				themeHelper.DrawBackground(e.Graphics, 1, 1, bounds, e.ClipRectangle);
				themeHelper.Dispose();
				
			}

			// Call the base implementation
			base.DrawStatusBarLabelPanel(e, bounds, panel);
			
		}

		/// <summary>Draws a progress bar panel.</summary>
		/// <param name="e">The paint event arguments.</param>
		/// <param name="bounds">The bounds to use in drawing the panel.</param>
		/// <param name="panel">The <see cref="StatusBarProgressBarPanel"/> to draw.</param>
		public override void DrawStatusBarProgressBarPanel(PaintEventArgs e, Rectangle bounds, StatusBarProgressBarPanel panel) {
		
			// Draw the background
			if (QuaneniaSoftware.Win32.ThemeHelper.IsAppThemed) {

				// Same status pane behind the progress panel; the base then draws the progress
				// frame and fill over it.
				QuaneniaSoftware.Win32.ThemeHelper themeHelper = new QuaneniaSoftware.Win32.ThemeHelper(panel.StatusBar, false);
				themeHelper.OpenThemeHandle("Status");
				themeHelper.DrawBackground(e.Graphics, 1, 1, bounds, e.ClipRectangle);
				themeHelper.Dispose();
				
			}

			// Call the base implementation
			base.DrawStatusBarProgressBarPanel(e, bounds, panel);
			
		}


		#endregion

	}

}
