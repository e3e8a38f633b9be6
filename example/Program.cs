using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuaneniaSoftware.UIStudio.Bar.Example
{

	/// <summary>
	/// Shows the library's parts on one form.
	/// </summary>
	internal static class Program
	{

		[STAThread]
		private static void Main() {
			Application.EnableVisualStyles();
			Form form = new Form();
			form.Text = "UIStudio Bar example";
			form.Size = new Size(640, 400);

			// Each part adds its controls to the form.
			AddStatusBar(form);

			Application.Run(form);
		}

		/// <summary>Adds a status bar drawn by the renderer the factory picks.</summary>
		private static void AddStatusBar(Form form) {
			StatusBar statusBar = new StatusBar();
			statusBar.Dock = DockStyle.Bottom;

			StatusBarLabelPanel label = new StatusBarLabelPanel();
			label.Text = "Ready";
			label.Image = new Bitmap(16, 16);
			label.Width = 200;
			statusBar.Panels.Add(label);

			StatusBarLabelPanel link = new StatusBarLabelPanel();
			link.Text = "Visit site";
			link.IsLink = true;
			link.LinkBehavior = StatusBarLabelPanelLinkBehavior.HoverUnderline;
			statusBar.Panels.Add(link);

			StatusBarProgressBarPanel progress = new StatusBarProgressBarPanel();
			progress.Text = "60%";
			progress.Value = 60;
			progress.Width = 150;
			statusBar.Panels.Add(progress);

			form.Controls.Add(statusBar);
		}

	}

}
