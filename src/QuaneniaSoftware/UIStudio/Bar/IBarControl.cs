using System;
using System.Drawing;
using System.Windows.Forms;
using QuaneniaSoftware.WinUICore;
using Padding = QuaneniaSoftware.Drawing.Padding;

namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Provides the members of a control that displays command links.
	/// </summary>
	public interface IBarControl {
		/// <summary>
		/// Processes a specific aspect or flag relevant to the control.
		/// </summary>
		/// <param name="e">A <see cref="BarProcessEventArgs"/> that contains the event data.</param>
		void Process(BarProcessEventArgs e);

		/// <summary>
		/// Selects the command link after the selected one.
		/// </summary>
		void SelectNextCommandLink();

		/// <summary>
		/// Sets the selected command link.
		/// </summary>
		BarCommandLink SelectedCommandLink { set; }

		/// <summary>
		/// Gets the command links of the control.
		/// </summary>
		BarCommandLinkCollection CommandLinks { get; }

		/// <summary>
		/// Gets how the control displays its links.
		/// </summary>
		BarControlDisplayStyle DisplayStyle { get; }

		/// <summary>
		/// Gets the <see cref="BarManager"/> of the control, or <see langword="null"/>.
		/// </summary>
		BarManager BarManager { get; }

		/// <summary>
		/// Gets the direction in which the links are laid out.
		/// </summary>
		Orientation LayoutOrientation { get; }
	}

	/// <summary>
	/// Lays out, paints and clicks the command links of a bar control through the bar renderer.
	/// </summary>
	internal class BarLinkLayout {

		// The renderer of bar controls that have no BarManager
		private static BarRenderer sharedRenderer;

		// The bitmap that measuring graphics draw on
		private static Bitmap measureBitmap = new Bitmap(1, 1);

		// Member variables
		private IBarControl barControl;
		private PopupMenu childPopupMenu;
		private Rectangle gripperBounds = Rectangle.Empty;
		private Rectangle[] linkBounds = new Rectangle[0];
		private BarCommandLink[] links = new BarCommandLink[0];
		private BarCommandLink selectedCommandLink;
		private Rectangle[] separatorBounds = new Rectangle[0];

		/// <summary>
		/// Initializes a new instance of the <see cref="BarLinkLayout"/> class.
		/// </summary>
		/// <param name="barControl">The bar control whose links are laid out.</param>
		internal BarLinkLayout(IBarControl barControl) {
			this.barControl = barControl;
		}

		/// <summary>
		/// Gets the bounds of the gripper, empty when there is none.
		/// </summary>
		internal Rectangle GripperBounds {
			get { return this.gripperBounds; }
		}

		/// <summary>
		/// Gets or sets the selected link.
		/// </summary>
		internal BarCommandLink SelectedCommandLink {
			get { return this.selectedCommandLink; }
			set { this.selectedCommandLink = value; }
		}

		/// <summary>
		/// Returns the renderer of a <see cref="BarManager"/>, or with none the renderer shared by bar controls that have none.
		/// </summary>
		/// <param name="barManager">The <see cref="BarManager"/>, or <see langword="null"/>.</param>
		internal static BarRenderer GetRenderer(BarManager barManager) {
			if (barManager != null) return barManager.Renderer;
			if (sharedRenderer == null) sharedRenderer = (BarRenderer)((IUIRendererFactory)new global::OfficeBarRendererFactory()).CreateRenderer();
			return sharedRenderer;
		}

		/// <summary>
		/// Returns a <see cref="Graphics"/> for measuring when no paint is under way; the caller disposes it.
		/// </summary>
		internal static Graphics CreateMeasureGraphics() {
			return Graphics.FromImage(measureBitmap);
		}

		/// <summary>
		/// Lays the links out one after another in the layout direction, each as broad as the broadest, with a
		/// separator before each link that begins a group (but the first), and returns the size of the whole.
		/// </summary>
		/// <param name="g">The <see cref="Graphics"/> used to measure.</param>
		/// <param name="padding">The padding around the links.</param>
		/// <param name="gripperExtent">The extent of the gripper before the links, 0 for none.</param>
		/// <param name="separatorExtent">The extent of a separator.</param>
		internal Size Layout(Graphics g, Padding padding, int gripperExtent, int separatorExtent) {
			BarRenderer renderer = GetRenderer(this.barControl.BarManager);
			bool horizontal = (this.barControl.LayoutOrientation == Orientation.Horizontal);

			// Measure the links; with none, the bar is a line of text high
			int count = this.barControl.CommandLinks.Count;
			this.links = new BarCommandLink[count];
			this.linkBounds = new Rectangle[count];
			this.separatorBounds = new Rectangle[count];
			Size[] sizes = new Size[count];
			int breadth = (count == 0) ? Control.DefaultFont.Height : 0;
			for (int index = 0; index < count; index++) {
				this.links[index] = this.barControl.CommandLinks[index];
				sizes[index] = renderer.MeasureCommandLink(g, this.links[index]);
				breadth = Math.Max(breadth, horizontal ? sizes[index].Height : sizes[index].Width);
			}

			int position = horizontal ? padding.Left : padding.Top;
			int across = horizontal ? padding.Top : padding.Left;
			this.gripperBounds = Rectangle.Empty;
			if (gripperExtent > 0) {
				this.gripperBounds = this.MakeBounds(horizontal, position, across, gripperExtent, breadth);
				position += gripperExtent;
			}
			for (int index = 0; index < count; index++) {
				this.separatorBounds[index] = Rectangle.Empty;
				if ((index > 0) && (this.links[index].BeginAGroup)) {
					this.separatorBounds[index] = this.MakeBounds(horizontal, position, across, separatorExtent, breadth);
					position += separatorExtent;
				}
				int extent = horizontal ? sizes[index].Width : sizes[index].Height;
				this.linkBounds[index] = this.MakeBounds(horizontal, position, across, extent, breadth);
				position += extent;
			}

			if (horizontal) return new Size(position + padding.Right, across + breadth + padding.Bottom);
			return new Size(across + breadth + padding.Right, position + padding.Bottom);
		}

		/// <summary>
		/// Returns the bounds of an item at a position along the layout direction.
		/// </summary>
		private Rectangle MakeBounds(bool horizontal, int position, int across, int extent, int breadth) {
			return horizontal ? new Rectangle(position, across, extent, breadth) : new Rectangle(across, position, breadth, extent);
		}

		/// <summary>
		/// Returns the bounds of a link from the last layout, empty when the link was not laid out.
		/// </summary>
		/// <param name="commandLink">The <see cref="BarCommandLink"/>.</param>
		internal Rectangle GetCommandLinkBounds(BarCommandLink commandLink) {
			int index = Array.IndexOf(this.links, commandLink);
			return (index >= 0) ? this.linkBounds[index] : Rectangle.Empty;
		}

		/// <summary>
		/// Returns the link at a point, or <see langword="null"/>.
		/// </summary>
		/// <param name="point">The point, in the coordinates of the bar control.</param>
		internal BarCommandLink HitTest(Point point) {
			for (int index = 0; index < this.links.Length; index++) {
				if (this.linkBounds[index].Contains(point)) return this.links[index];
			}
			return null;
		}

		/// <summary>
		/// Paints the separators and the links of the last layout; in customize mode, the selection border of the
		/// link selected for customizing.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="menu">Whether the links are in a menu, with menu separators.</param>
		internal void Paint(PaintEventArgs e, bool menu) {
			BarManager barManager = this.barControl.BarManager;
			BarRenderer renderer = GetRenderer(barManager);

			// A separator runs across the layout direction
			Orientation separatorOrientation = (this.barControl.LayoutOrientation == Orientation.Horizontal) ? Orientation.Vertical : Orientation.Horizontal;
			for (int index = 0; index < this.links.Length; index++) {
				if (!this.separatorBounds[index].IsEmpty) {
					if (menu) renderer.DrawMenuSeparator(e, this.separatorBounds[index], separatorOrientation);
					else renderer.DrawToolBarSeparator(e, this.separatorBounds[index], separatorOrientation);
				}
				if (this.linkBounds[index].IntersectsWith(e.ClipRectangle)) DrawCommandLink(e, renderer, this.linkBounds[index], this.links[index]);
			}

			if ((barManager != null) && (barManager.CustomizeMode != BarCustomizeMode.None)) {
				int index = Array.IndexOf(this.links, barManager.CustomizeSelectedCommandLink);
				if (index >= 0) renderer.DrawCommandLinkSelectionBorder(e, this.linkBounds[index], this.links[index]);
			}
		}

		/// <summary>
		/// Draws a link through the renderer method of its kind.
		/// </summary>
		private static void DrawCommandLink(PaintEventArgs e, BarRenderer renderer, Rectangle bounds, BarCommandLink commandLink) {
			if (commandLink is BarSplitButtonLink) renderer.DrawSplitButtonLink(e, bounds, (BarSplitButtonLink)commandLink);
			else if (commandLink is BarPopupButtonLink) renderer.DrawPopupButtonLink(e, bounds, (BarPopupButtonLink)commandLink);
			else if (commandLink is BarExpanderButtonLink) renderer.DrawExpanderButtonLink(e, bounds, (BarExpanderButtonLink)commandLink);
			else if (commandLink is BarButtonLink) renderer.DrawButtonLink(e, bounds, (BarButtonLink)commandLink);
			else if (commandLink is BarComboBoxLink) renderer.DrawComboBoxLink(e, bounds, (BarComboBoxLink)commandLink);
			else if (commandLink is BarTextBoxLink) renderer.DrawTextBoxLink(e, bounds, (BarTextBoxLink)commandLink);
			else if (commandLink is BarLabelLink) renderer.DrawLabelLink(e, bounds, (BarLabelLink)commandLink);
		}

		/// <summary>
		/// Handles a click at a point of the bar control: in customize mode the link becomes the link selected for
		/// customizing; otherwise a popup link opens its popup menu (or closes it when open) and the click is raised.
		/// </summary>
		/// <param name="control">The control that displays the links.</param>
		/// <param name="point">The point, in the coordinates of the control.</param>
		internal void Click(Control control, Point point) {
			BarCommandLink commandLink = this.HitTest(point);
			if (commandLink == null) return;

			BarManager barManager = this.barControl.BarManager;
			if ((barManager != null) && (barManager.CustomizeMode != BarCustomizeMode.None)) {
				barManager.SelectCommandLink(commandLink);
				return;
			}
			if (!commandLink.GetEnabled()) return;

			if (commandLink is BarPopupButtonLink) {
				if ((this.childPopupMenu != null) && (this.childPopupMenu.IsOpen) && (this.childPopupMenu.Tag == commandLink)) {
					this.childPopupMenu.Close();
					return;
				}
				this.ShowChildPopupMenu(control, (BarPopupButtonLink)commandLink);
			}
			BarManager.RaiseCommandClick(commandLink, true);

			// A clicked button closes the popup menus it is in
			if ((this.barControl is PopupMenu) && ((commandLink is BarButtonLink) || (commandLink is BarSplitButtonLink))) {
				PopupMenu popupMenu = (PopupMenu)this.barControl;
				while (popupMenu != null) {
					popupMenu.Close();
					BarCommandLink openingLink = popupMenu.Tag as BarCommandLink;
					popupMenu = (openingLink != null) ? openingLink.BarControl as PopupMenu : null;
				}
			}
		}

		/// <summary>
		/// Returns the popup menu in which the popup links of the bar control show their links.
		/// </summary>
		internal PopupMenu GetChildPopupMenu() {
			if (this.childPopupMenu == null) this.childPopupMenu = new PopupMenu(null);
			return this.childPopupMenu;
		}

		/// <summary>
		/// Shows the links of a popup link in the child popup menu, below the link on a horizontal bar and beside it
		/// on a vertical one; the menu's Tag is the link, and it raises Popup to the manager's handler.
		/// </summary>
		private void ShowChildPopupMenu(Control control, BarPopupButtonLink commandLink) {
			PopupMenu popupMenu = this.GetChildPopupMenu();
			popupMenu.Close();

			BarManager barManager = this.barControl.BarManager;
			if (popupMenu.BarManager != barManager) {
				if (popupMenu.BarManager != null) popupMenu.Popup -= new EventHandler(popupMenu.BarManager.menu_Popup);
				popupMenu.BarManager = barManager;
				if (barManager != null) popupMenu.Popup += new EventHandler(barManager.menu_Popup);
			}

			Rectangle bounds = this.GetCommandLinkBounds(commandLink);
			Point location = (this.barControl.LayoutOrientation == Orientation.Horizontal) ? new Point(bounds.Left, bounds.Bottom) : new Point(bounds.Right, bounds.Top);
			popupMenu.ShowCommandLinks(commandLink, control, control.PointToScreen(location));
		}

		/// <summary>
		/// Closes the child popup menu if it is open.
		/// </summary>
		internal void CloseChildPopupMenu() {
			if (this.childPopupMenu != null) this.childPopupMenu.Close();
		}

		/// <summary>
		/// Closes the child popup menu and releases its window.
		/// </summary>
		internal void DisposeChildPopupMenu() {
			if (this.childPopupMenu != null) this.childPopupMenu.Dispose();
			this.childPopupMenu = null;
		}

		/// <summary>
		/// Selects the enabled link after the selected one, starting over at the first.
		/// </summary>
		internal void SelectNextCommandLink() {
			int count = this.barControl.CommandLinks.Count;
			int start = this.barControl.CommandLinks.IndexOf(this.selectedCommandLink);
			for (int step = 1; step <= count; step++) {
				BarCommandLink commandLink = this.barControl.CommandLinks[(start + step + count) % count];
				if (commandLink.GetEnabled()) {
					this.selectedCommandLink = commandLink;
					return;
				}
			}
		}

		/// <summary>
		/// Handles the flags that concern the links of a bar control: returns <see langword="false"/> for any other.
		/// </summary>
		/// <param name="e">A <see cref="BarProcessEventArgs"/> that contains the event data.</param>
		/// <param name="commandLinks">The links of the bar control.</param>
		/// <param name="defaultCommandLinks">The default links of the bar control, or <see langword="null"/> for none.</param>
		internal static bool ProcessCommandLinks(BarProcessEventArgs e, BarCommandLinkCollection commandLinks, BarCommandLinkCollection defaultCommandLinks) {
			switch (e.Flag) {
				case BarProcessFlag.RemoveCommandLinksForCommand:
				case BarProcessFlag.SyncCommands:
				case BarProcessFlag.UpdateCommandLinkDesignerDefaults:
				case BarProcessFlag.UpdateCommandLinkMnemonics:
					ProcessCommandLinks(commandLinks, e);
					if (defaultCommandLinks != null) ProcessCommandLinks(defaultCommandLinks, e);
					return true;
			}
			return false;
		}

		/// <summary>
		/// Hands a link flag to the links: RemoveCommandLinksForCommand removes the links to the command in Param1
		/// and goes on to the other links, so that popup links remove their own (backwards, so that RemoveAt shifts
		/// no link still to be visited); SyncCommands points the links at the commands of the manager in Param1.
		/// </summary>
		private static void ProcessCommandLinks(BarCommandLinkCollection commandLinks, BarProcessEventArgs e) {
			if (e.Flag == BarProcessFlag.SyncCommands) {
				BarManager.SyncCommands(commandLinks, (BarManager)e.Param1, (SyncState)e.Param2);
				return;
			}
			for (int index = commandLinks.Count - 1; index >= 0; index--) {
				if ((e.Flag == BarProcessFlag.RemoveCommandLinksForCommand) && (commandLinks[index].CommandCore == e.Param1)) commandLinks.RemoveAt(index);
				else commandLinks[index].Process(e);
			}
		}
	}
}
