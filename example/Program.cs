using System;
using System.ComponentModel;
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
			AddToolBar(form);
			AddLicenceCheck(form);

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

		/// <summary>Adds a toolbar with a button, a split button and a popup button, drawn by the Office 2003 renderer.</summary>
		private static void AddToolBar(Form form) {
			BarPopupButtonCommand recent = new BarPopupButtonCommand("File", "Recent", "Recent", -1);
			recent.DefaultCommandLinks.Add(new BarButtonCommand("File", "First", "first.txt", -1).CreateCommandLink());
			recent.DefaultCommandLinks.Add(new BarButtonCommand("File", "Second", "second.txt", -1).CreateCommandLink());

			BarButtonCommand save = new BarButtonCommand("File", "Save", "Save", -1);
			save.Image = new Bitmap(16, 16);
			BarSplitButtonCommand undo = new BarSplitButtonCommand("Edit", "Undo", "Undo", -1);

			DockableToolBar toolBar = new DockableToolBar("Standard");
			toolBar.Dock = DockStyle.Top;
			toolBar.CommandLinks.Add(new BarButtonCommand("File", "New", "New", -1).CreateCommandLink());
			toolBar.CommandLinks.Add(save.CreateCommandLink());
			BarCommandLink undoLink = undo.CreateCommandLink();
			undoLink.BeginAGroup = true;
			toolBar.CommandLinks.Add(undoLink);
			toolBar.CommandLinks.Add(recent.CreateCommandLink());
			// As the Customize dialog does after adding links, ask the bar to lay them out again.
			((IBarControl)toolBar).Process(new BarProcessEventArgs(BarProcessFlag.Layout, null));
			form.Controls.Add(toolBar);
		}

		/// <summary>Shows that the licence check refuses a BarManager.</summary>
		private static void AddLicenceCheck(Form form) {
			Label label = new Label();
			label.Dock = DockStyle.Fill;
			label.TextAlign = ContentAlignment.MiddleCenter;
			try {
				new BarManager();
				label.Text = "BarManager was built.";
			}
			catch (LicenseException ex) {
				label.Text = "BarManager refused by the licence check: " + ex.Message;
			}
			form.Controls.Add(label);
			label.BringToFront();
		}

	}

}
