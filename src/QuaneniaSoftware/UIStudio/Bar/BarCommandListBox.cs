using System.Windows.Forms;
using QuaneniaSoftware.WinUICore;

namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// An owner-drawn list of <see cref="BarCommand"/> items, drawn by the renderer of a <see cref="BarManager"/>.
	/// </summary>
	internal class BarCommandListBox : ListBox {
		private BarManager barManager;
		private bool useCommandName;

		/// <summary>
		/// Gets or sets the <see cref="BarManager"/> whose renderer draws the commands.
		/// </summary>
		public BarManager BarManager {
			get { return this.barManager; }
			set { this.barManager = value; }
		}

		/// <summary>
		/// Gets or sets whether the commands are drawn by name rather than by text.
		/// </summary>
		public bool UseCommandName {
			get { return this.useCommandName; }
			set { this.useCommandName = value; }
		}

		/// <summary>
		/// Gets the selected command.
		/// </summary>
		public BarCommand SelectedCommand {
			get { return (BarCommand)this.SelectedItem; }
		}

		/// <summary>
		/// Draws a command through the renderer.
		/// </summary>
		protected override void OnDrawItem(DrawItemEventArgs e) {
			// An empty list still asks to draw the item at index -1.
			if (e.Index != -1) {
				UIElementDrawState drawState = ((e.State & DrawItemState.Selected) != 0) ? UIElementDrawState.Selected : UIElementDrawState.Normal;
				this.barManager.Renderer.DrawCommandInCustomizeList(new PaintEventArgs(e.Graphics, e.Bounds), e.Bounds, this.barManager, (BarCommand)this.Items[e.Index], drawState, this.useCommandName);
			}
			base.OnDrawItem(e);
		}
	}
}
