using System;
using System.Drawing;
using System.Windows.Forms;
using QuaneniaSoftware.WinUICore;

namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// An owner-drawn list of <see cref="BarCommand"/> items, drawn by the renderer of a <see cref="BarManager"/>.
	/// </summary>
	internal class BarCommandListBox : ListBox {
		private BarManager barManager;
		private bool useCommandName;
		private int dragIndex = -1;
		private Point dragStart;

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
		/// Keeps the item under the left button, whose drag may start.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);
			this.dragIndex = (e.Button == MouseButtons.Left) ? this.IndexFromPoint(e.Location) : -1;
			this.dragStart = e.Location;
		}

		/// <summary>
		/// Starts a drag of the command under the left button once the mouse leaves the drag size; a bar in
		/// customize mode takes the drop.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove(e);
			if ((e.Button != MouseButtons.Left) || (this.dragIndex == -1)) return;
			Size dragSize = SystemInformation.DragSize;
			if ((Math.Abs(e.X - this.dragStart.X) <= dragSize.Width / 2) && (Math.Abs(e.Y - this.dragStart.Y) <= dragSize.Height / 2)) return;
			object command = this.Items[this.dragIndex];
			this.dragIndex = -1;
			this.DoDragDrop(new DataObject(typeof(BarCommand).FullName, command), DragDropEffects.Copy);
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
