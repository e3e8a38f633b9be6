using System.Drawing;
using System.Windows.Forms;

namespace QuaneniaSoftware.UIStudio.Bar
{

	/// <summary>
	/// Represents a renderer that draws the parts of a <see cref="StatusBar"/>.
	/// </summary>
	public interface IStatusBarRenderer
	{

		/// <summary>Draws the background of a statusbar.</summary>
		/// <param name="e">The paint event arguments.</param>
		/// <param name="bounds">The bounds to use in drawing.</param>
		/// <param name="statusBar">The <see cref="StatusBar"/> whose background is being drawn.</param>
		void DrawStatusBarBackground(PaintEventArgs e, Rectangle bounds, StatusBar statusBar);

		/// <summary>Draws the gripper of a statusbar.</summary>
		/// <param name="e">The paint event arguments.</param>
		/// <param name="bounds">The bounds to use in drawing.</param>
		/// <param name="statusBar">The <see cref="StatusBar"/> whose gripper is being drawn.</param>
		void DrawStatusBarGripper(PaintEventArgs e, Rectangle bounds, StatusBar statusBar);

		/// <summary>Draws a label panel in a statusbar.</summary>
		/// <param name="e">The paint event arguments.</param>
		/// <param name="bounds">The bounds to use in drawing the label panel.</param>
		/// <param name="panel">The <see cref="StatusBarLabelPanel"/> to draw.</param>
		void DrawStatusBarLabelPanel(PaintEventArgs e, Rectangle bounds, StatusBarLabelPanel panel);

		/// <summary>Draws a progress bar panel in a statusbar.</summary>
		/// <param name="e">The paint event arguments.</param>
		/// <param name="bounds">The bounds to use in drawing the progress bar panel.</param>
		/// <param name="panel">The <see cref="StatusBarProgressBarPanel"/> to draw.</param>
		void DrawStatusBarProgressBarPanel(PaintEventArgs e, Rectangle bounds, StatusBarProgressBarPanel panel);

	}

}
