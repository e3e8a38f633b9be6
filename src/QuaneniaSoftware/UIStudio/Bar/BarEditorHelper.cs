using System.Collections;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Opens the Customize dialog for a <see cref="BarManager"/> and the designer of a <see cref="PopupMenu"/>.
	/// </summary>
	internal static class BarEditorHelper {
		private static PopupMenuDesignerForm popupMenuDesigner;
		private static Hashtable customizers = new Hashtable();

		/// <summary>
		/// Gets the open popup menu designer, or <see langword="null"/>.
		/// </summary>
		internal static PopupMenuDesignerForm PopupMenuDesigner {
			get { return popupMenuDesigner; }
		}

		/// <summary>
		/// Gets the open Customize dialog of a manager, or <see langword="null"/>.
		/// </summary>
		internal static BarCustomizerForm GetCustomizer(BarManager barManager) {
			return (BarCustomizerForm)customizers[barManager];
		}

		/// <summary>
		/// Customizes the bars of the manager a command belongs to.
		/// </summary>
		/// <param name="barManager">The <see cref="BarManager"/> of the command.</param>
		/// <param name="command">The command the editor was opened on; its links are edited on the bars.</param>
		internal static void EditBars(BarManager barManager, BarCommand command) {
			ShowCustomizer(barManager);
		}

		/// <summary>
		/// Customizes the bars of the manager of a toolbar.
		/// </summary>
		internal static void EditBars(DockableToolBar toolBar) {
			ShowCustomizer(toolBar.BarManager);
		}

		/// <summary>
		/// Puts the manager into customize mode and shows the Customize dialog, which ends it when closed and
		/// tells the designer that the manager changed. While it is open it shows the link selected on the bars.
		/// A manager has one dialog at a time: an open one is brought to the front.
		/// </summary>
		private static void ShowCustomizer(BarManager barManager) {
			BarCustomizerForm openForm = GetCustomizer(barManager);
			if (openForm != null) {
				openForm.Activate();
				return;
			}
			IComponentChangeService changeService = null;
			if (barManager.Site != null)
				changeService = (IComponentChangeService)barManager.Site.GetService(typeof(IComponentChangeService));
			barManager.CustomizeMode = BarCustomizeMode.Designer;
			BarCustomizerForm form = new BarCustomizerForm(changeService, barManager);
			BarCommandLinkEventHandler handler = delegate(object sender, BarCommandLinkEventArgs e) { form.ShowLinkDetails(e.CommandLink); };
			barManager.CustomizeSelectedCommandLinkChanged += handler;
			form.FormClosed += delegate {
				barManager.CustomizeSelectedCommandLinkChanged -= handler;
				customizers.Remove(barManager);
				// The dialog's OnClosing has copied the toolbars' links into their defaults: the designer writes them.
				IComponentChangeService formChangeService = form.GetComponentChangeService();
				if (formChangeService != null)
					formChangeService.OnComponentChanged(barManager, null, null, null);
			};
			customizers[barManager] = form;
			// Modeless, so links can be selected and dropped on the bars while the dialog is open.
			form.Show();
		}

		/// <summary>
		/// Shows the designer of a popup menu, closing any other.
		/// </summary>
		internal static void ShowPopupMenuDesigner(IWin32Window owner, PopupMenu popupMenu) {
			ClosePopupMenuDesigner();
			popupMenuDesigner = new PopupMenuDesignerForm(popupMenu);
			popupMenuDesigner.Show(owner);
		}

		/// <summary>
		/// Closes the popup menu designer, if one is open.
		/// </summary>
		internal static void ClosePopupMenuDesigner() {
			PopupMenuDesignerForm designer = popupMenuDesigner;
			popupMenuDesigner = null;
			if (designer != null)
				designer.Close();
		}

		/// <summary>
		/// A small window listing the links of a popup menu.
		/// </summary>
		internal class PopupMenuDesignerForm : Form {
			private PopupMenu popupMenu;
			private ListBox listBoxLinks = new ListBox();

			internal PopupMenuDesignerForm(PopupMenu popupMenu) {
				this.popupMenu = popupMenu;
				this.listBoxLinks.Dock = DockStyle.Fill;
				this.listBoxLinks.IntegralHeight = false;
				this.Controls.Add(this.listBoxLinks);
				this.ClientSize = new Size(180, 240);
				this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
				this.ShowInTaskbar = false;
				this.Text = popupMenu.Key;
				this.RefreshItems();
			}

			/// <summary>
			/// Lists the menu's links again.
			/// </summary>
			internal void RefreshItems() {
				this.listBoxLinks.Items.Clear();
				foreach (BarCommandLink link in this.popupMenu.CommandLinks)
					this.listBoxLinks.Items.Add(link.GetText());
			}

			/// <summary>
			/// Forgets the designer when its window is closed by the user.
			/// </summary>
			protected override void OnFormClosed(FormClosedEventArgs e) {
				if (popupMenuDesigner == this)
					popupMenuDesigner = null;
				base.OnFormClosed(e);
			}
		}
	}
}
