using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;
using QuaneniaSoftware.Drawing;
using QuaneniaSoftware.WinUICore;
using Padding = QuaneniaSoftware.Drawing.Padding;

namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Represents a renderer that draws bar controls in the Office 2003 style.
	/// </summary>
	/// <remarks>
	/// The palette is picked by the type of the color scheme given to the constructor: a blue palette
	/// for <see cref="WindowsColorSchemeType.WindowsLuna"/>, system colors for any other scheme.
	/// </remarks>
	public class Office2003BarRenderer : BarRenderer {

		// The extent of a link image, and of the drop-down arrow (3 pixels deep).
		private const int ImageExtent = 16;
		private const int ArrowExtent = 5;
		// The width of the edit box drawn for a text box link.
		private const int TextBoxExtent = 100;

		private WindowsColorScheme colorScheme;

		/// <summary>
		/// Initializes a new instance of the <see cref="Office2003BarRenderer"/> class.
		/// </summary>
		/// <param name="colorScheme">The <see cref="WindowsColorScheme"/> whose type picks the palette.</param>
		public Office2003BarRenderer(WindowsColorScheme colorScheme) {
			this.colorScheme = colorScheme;
		}

		/// <summary>
		/// Gets whether the blue palette is used.
		/// </summary>
		private bool IsLuna {
			get { return (colorScheme.ColorSchemeType == WindowsColorSchemeType.WindowsLuna); }
		}

		// The palette. System colors are read at each draw, so a system color change is followed.

		private Color DockAreaColor {
			get { return (this.IsLuna ? Color.FromArgb(158, 190, 245) : SystemColors.Control); }
		}

		private Color ToolBarColor {
			get { return (this.IsLuna ? Color.FromArgb(196, 218, 250) : SystemColors.Control); }
		}

		private Color ShadowColor {
			get { return (this.IsLuna ? Color.FromArgb(59, 97, 156) : SystemColors.ControlDark); }
		}

		private Color GripperColor {
			get { return (this.IsLuna ? Color.FromArgb(39, 65, 118) : SystemColors.ControlDark); }
		}

		private Color SeparatorColor {
			get { return (this.IsLuna ? Color.FromArgb(106, 140, 203) : SystemColors.ControlDark); }
		}

		private Color LightColor {
			get { return (this.IsLuna ? Color.White : SystemColors.ControlLightLight); }
		}

		private Color MenuColor {
			get { return (this.IsLuna ? Color.FromArgb(246, 246, 246) : SystemColors.Window); }
		}

		private Color MenuBorderColor {
			get { return (this.IsLuna ? Color.FromArgb(0, 45, 150) : SystemColors.ControlDark); }
		}

		private Color SelectionColor {
			get {
				if (this.IsLuna)
					return Color.FromArgb(255, 238, 194);
				// Three parts highlight to seven parts window.
				Color h = SystemColors.Highlight;
				Color w = SystemColors.Window;
				return Color.FromArgb((h.R * 3 + w.R * 7) / 10, (h.G * 3 + w.G * 7) / 10, (h.B * 3 + w.B * 7) / 10);
			}
		}

		private Color SelectionBorderColor {
			get { return (this.IsLuna ? Color.FromArgb(0, 0, 128) : SystemColors.Highlight); }
		}

		private Color TitleBarColor {
			get { return (this.IsLuna ? Color.FromArgb(42, 102, 201) : SystemColors.ControlDark); }
		}

		/// <summary>
		/// Draws a button link.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="link">The <see cref="BarButtonLink"/> instance to draw.</param>
		public override void DrawButtonLink(PaintEventArgs e, Rectangle bounds, BarButtonLink link) {
			this.DrawLink(e.Graphics, bounds, link);
		}

		/// <summary>
		/// Draws a combobox link: its text, and a frame where its control sits at the far end of the bounds.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="link">The <see cref="BarComboBoxLink"/> instance to draw.</param>
		public override void DrawComboBoxLink(PaintEventArgs e, Rectangle bounds, BarComboBoxLink link) {
			Rectangle box = this.DrawBoxLinkText(e.Graphics, bounds, link, link.Control.Size);
			// The frame lies one pixel outside the control, with the arrow of its drop-down button.
			this.DrawBox(e.Graphics, Rectangle.Inflate(box, 1, 1), link.GetEnabled());
			this.DrawArrow(e.Graphics, box.Right - ArrowExtent - 3, box.Top + box.Height / 2 - 1, true, GetTextColor(link.GetEnabled()));
		}

		/// <summary>
		/// Draws a command in the customize list.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="barManager">The <see cref="BarManager"/> instance that owns the command being drawn.</param>
		/// <param name="command">The <see cref="BarCommand"/> instance to draw.</param>
		/// <param name="drawState">The draw state of the command.</param>
		/// <param name="useCommandName">Whether to draw the command name rather than the actual command text.</param>
		public override void DrawCommandInCustomizeList(PaintEventArgs e, Rectangle bounds, BarManager barManager, BarCommand command, UIElementDrawState drawState, bool useCommandName) {
			Graphics g = e.Graphics;
			// Hot, pressed and selected commands share the selection look.
			if ((drawState == UIElementDrawState.Normal) || (drawState == UIElementDrawState.Disabled))
				this.Fill(g, bounds, SystemColors.Window);
			else {
				this.Fill(g, bounds, this.SelectionColor);
				this.DrawFrame(g, bounds, this.SelectionBorderColor);
			}
			bool enabled = (drawState != UIElementDrawState.Disabled);
			Rectangle column = new Rectangle(bounds.Left, bounds.Top, this.MenuDefaultColumnWidth, bounds.Height);
			if (command.Image != null)
				DrawImage(g, command.Image, CenterImage(column), enabled);
			int textLeft = column.Right + this.MenuTextMarginHorizontal;
			DrawText(g, (useCommandName ? command.Name : command.Text), Control.DefaultFont, GetTextColor(enabled), new Rectangle(textLeft, bounds.Top, bounds.Right - textLeft, bounds.Height));
		}

		/// <summary>
		/// Draws the background of a dockable toolbar: a menu bar has the color of the dock area; a
		/// docked toolbar has a shadow line along its far edge.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="toolBar">The <see cref="DockableToolBar"/> instance to draw.</param>
		public override void DrawDockableToolBarBackground(PaintEventArgs e, Rectangle bounds, DockableToolBar toolBar) {
			if (toolBar.DisplayStyle == BarControlDisplayStyle.MenuBar) {
				this.Fill(e.Graphics, bounds, this.DockAreaColor);
				return;
			}
			this.Fill(e.Graphics, bounds, this.ToolBarColor);
			if (toolBar.Position != DockableToolBarPosition.Floating)
				this.DrawShadow(e.Graphics, bounds, toolBar.LayoutOrientation);
		}

		/// <summary>
		/// Draws a background of a dockable toolbar floating container.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="toolBar">The <see cref="DockableToolBar"/> instance whose parent container is to be drawn.</param>
		public override void DrawDockableToolBarFloatingContainerBackground(PaintEventArgs e, Rectangle bounds, DockableToolBar toolBar) {
			// The container shows as the border around the floating toolbar, in the title bar color.
			this.Fill(e.Graphics, bounds, this.TitleBarColor);
		}

		/// <summary>
		/// Draws a floating title bar of a dockable toolbar.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="toolBar">The <see cref="DockableToolBar"/> instance whose title bar is to be drawn.</param>
		public override void DrawDockableToolBarFloatingTitleBar(PaintEventArgs e, Rectangle bounds, DockableToolBar toolBar) {
			this.Fill(e.Graphics, bounds, this.TitleBarColor);
			Padding padding = this.DockableToolBarFloatingTitleBarPadding;
			DrawText(e.Graphics, toolBar.TitleBarText, toolBar.Font, this.LightColor, new Rectangle(bounds.Left + padding.Left, bounds.Top + padding.Top, bounds.Width - padding.Left - padding.Right, bounds.Height - padding.Top - padding.Bottom));
		}

		/// <summary>
		/// Draws a dockable toolbar gripper: a line of dots across the toolbar.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="toolBar">The <see cref="DockableToolBar"/> instance whose gripper is being drawn.</param>
		public override void DrawDockableToolBarGripper(PaintEventArgs e, Rectangle bounds, DockableToolBar toolBar) {
			this.DrawDots(e.Graphics, bounds, (toolBar.LayoutOrientation == Orientation.Horizontal ? Orientation.Vertical : Orientation.Horizontal));
		}

		/// <summary>
		/// Draws a dockable toolbar's options button: a bar and a drop-down arrow near its bottom.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="toolBar">The <see cref="DockableToolBar"/> instance whose options button link is being drawn.</param>
		/// <param name="link">The option <see cref="BarPopupButtonLink"/> instance.</param>
		public override void DrawDockableToolBarOptionsButton(PaintEventArgs e, Rectangle bounds, DockableToolBar toolBar, BarPopupButtonLink link) {
			this.Fill(e.Graphics, bounds, this.TitleBarColor);
			int left = bounds.Left + (bounds.Width - ArrowExtent) / 2;
			this.Fill(e.Graphics, new Rectangle(left, bounds.Bottom - 8, ArrowExtent, 1), this.LightColor);
			this.DrawArrow(e.Graphics, left, bounds.Bottom - 6, true, this.LightColor);
		}

		/// <summary>
		/// Draws an expander button link.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="link">The <see cref="BarExpanderButtonLink"/> instance to draw.</param>
		public override void DrawExpanderButtonLink(PaintEventArgs e, Rectangle bounds, BarExpanderButtonLink link) {
			this.DrawLink(e.Graphics, bounds, link);
		}

		/// <summary>
		/// Draws the background of a dock area.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="dockArea">The <see cref="BarDockArea "/> instance to drawn.</param>
		public override void DrawDockAreaBackground(PaintEventArgs e, Rectangle bounds, BarDockArea dockArea) {
			this.Fill(e.Graphics, bounds, this.DockAreaColor);
		}

		/// <summary>
		/// Draws a label link.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="link">The <see cref="BarLabelLink"/> instance to draw.</param>
		public override void DrawLabelLink(PaintEventArgs e, Rectangle bounds, BarLabelLink link) {
			this.DrawLink(e.Graphics, bounds, link);
		}

		/// <summary>
		/// Draws a menu background: the image column of <see cref="BarRenderer.MenuDefaultColumnWidth"/>
		/// inside a one-pixel border.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="menu">The <see cref="IBarControl"/> instance to draw.</param>
		public override void DrawMenuBackground(PaintEventArgs e, Rectangle bounds, IBarControl menu) {
			this.Fill(e.Graphics, bounds, this.MenuColor);
			this.Fill(e.Graphics, new Rectangle(bounds.Left + 1, bounds.Top + 1, this.MenuDefaultColumnWidth, bounds.Height - 2), this.ToolBarColor);
			this.DrawFrame(e.Graphics, bounds, this.MenuBorderColor);
		}

		/// <summary>
		/// Draws a menu gripper: a row of dots.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="gripper">The <see cref="IUIElement"/> instance representing the gripper.</param>
		public override void DrawMenuGripper(PaintEventArgs e, Rectangle bounds, IUIElement gripper) {
			this.DrawDots(e.Graphics, bounds, Orientation.Horizontal);
		}

		/// <summary>
		/// Draws a menu separator: a line that starts, when horizontal, at the text of the menu items.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="orientation">The orientation of the separator line.</param>
		public override void DrawMenuSeparator(PaintEventArgs e, Rectangle bounds, Orientation orientation) {
			if (orientation == Orientation.Horizontal) {
				int left = bounds.Left + this.MenuDefaultColumnWidth + this.MenuTextMarginHorizontal;
				this.Fill(e.Graphics, new Rectangle(left, bounds.Top + bounds.Height / 2, bounds.Right - left, 1), this.SeparatorColor);
			}
			else
				this.Fill(e.Graphics, new Rectangle(bounds.Left + bounds.Width / 2, bounds.Top, 1, bounds.Height), this.SeparatorColor);
		}

		/// <summary>
		/// Draws a popup button link.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="link">The <see cref="BarPopupButtonLink"/> to draw.</param>
		public override void DrawPopupButtonLink(PaintEventArgs e, Rectangle bounds, BarPopupButtonLink link) {
			this.DrawLink(e.Graphics, bounds, link);
		}

		/// <summary>
		/// Draws a split button link: the button part, a dividing line and the drop-down part.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="link">The <see cref="BarSplitButtonLink"/> instance to draw.</param>
		public override void DrawSplitButtonLink(PaintEventArgs e, Rectangle bounds, BarSplitButtonLink link) {
			this.DrawLink(e.Graphics, bounds, link);
		}

		/// <summary>
		/// Draws a system button link.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="link">The <see cref="BarButtonLink"/> instance to draw.</param>
		public override void DrawSystemButtonLink(PaintEventArgs e, Rectangle bounds, BarButtonLink link) {
			this.DrawLink(e.Graphics, bounds, link);
		}

		/// <summary>
		/// Draws a system popup button link: the icon of the active MDI child form.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="link">The <see cref="BarPopupButtonLink"/> instance to draw.</param>
		public override void DrawSystemPopupButtonLink(PaintEventArgs e, Rectangle bounds, BarPopupButtonLink link) {
			// With no bar control or no bar manager there is no MDI child, and nothing is drawn.
			if (link.BarControl != null)
				DrawMenuBarMdiIcon(e, CenterImage(bounds), link.BarControl.BarManager);
		}

		/// <summary>
		/// Draws a textbox link: its text, and an edit box holding the command's control value.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="link">The <see cref="BarTextBoxLink"/> instance to draw.</param>
		public override void DrawTextBoxLink(PaintEventArgs e, Rectangle bounds, BarTextBoxLink link) {
			Rectangle box = this.DrawBoxLinkText(e.Graphics, bounds, link, GetTextBoxSize(e.Graphics, link));
			this.DrawBox(e.Graphics, Rectangle.Inflate(box, 1, 1), link.GetEnabled());
			DrawText(e.Graphics, link.Command.ControlValue, GetFont(link), GetTextColor(link.GetEnabled()), Rectangle.Inflate(box, -2, 0));
		}

		/// <summary>
		/// Draws a toolbar background.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="toolBar">The <see cref="ToolBar"/> instance to draw.</param>
		public override void DrawToolBarBackground(PaintEventArgs e, Rectangle bounds, ToolBar toolBar) {
			this.Fill(e.Graphics, bounds, this.ToolBarColor);
			this.DrawShadow(e.Graphics, bounds, Orientation.Horizontal);
		}

		/// <summary>
		/// Draws a toolbar separator: a dark line with a light line beside it, in the middle of the bounds.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="orientation">The orientation of the separator line.</param>
		public override void DrawToolBarSeparator(PaintEventArgs e, Rectangle bounds, Orientation orientation) {
			if (orientation == Orientation.Vertical) {
				int x = bounds.Left + bounds.Width / 2 - 1;
				this.Fill(e.Graphics, new Rectangle(x, bounds.Top + 2, 1, bounds.Height - 4), this.SeparatorColor);
				this.Fill(e.Graphics, new Rectangle(x + 1, bounds.Top + 3, 1, bounds.Height - 4), this.LightColor);
			}
			else {
				int y = bounds.Top + bounds.Height / 2 - 1;
				this.Fill(e.Graphics, new Rectangle(bounds.Left + 2, y, bounds.Width - 4, 1), this.SeparatorColor);
				this.Fill(e.Graphics, new Rectangle(bounds.Left + 3, y + 1, bounds.Width - 4, 1), this.LightColor);
			}
		}

		/// <summary>
		/// Measures a command link as the Draw method of its kind lays it out. A separator before a
		/// link that begins a group is not included.
		/// </summary>
		/// <param name="link">The <see cref="BarCommandLink"/> instance to measure.</param>
		/// <param name="g">The <see cref="Graphics"/> instance used to measure.</param>
		/// <returns>The size of the command.</returns>
		public override Size MeasureCommandLink(Graphics g, BarCommandLink link) {
			bool inMenu = IsInMenu(link);
			Size textSize = MeasureText(g, GetDisplayedText(link), GetFont(link));
			if ((link is BarComboBoxLink) || (link is BarTextBoxLink)) {
				Size boxSize = ((link is BarComboBoxLink) ? ((BarComboBoxLink)link).Control.Size : GetTextBoxSize(g, (BarTextBoxLink)link));
				int margin = (inMenu ? this.MenuTextMarginHorizontal : this.ToolBarExtentMargin);
				return new Size(this.GetBoxLinkTextLeft(link) + (textSize.Width > 0 ? textSize.Width + margin : 0) + boxSize.Width + 2 + margin,
					Math.Max(ImageExtent + 2 * this.ToolBarExtentMargin, boxSize.Height + 2 + 2 * this.ToolBarAscentMargin));
			}
			bool hasArrow = this.HasDropDownArrow(link);
			if (inMenu)
				return new Size(this.MenuDefaultColumnWidth + this.MenuTextMarginHorizontal + textSize.Width + this.MenuTextMarginHorizontal + (hasArrow ? this.MenuSplitButtonPopupExtent : 0),
					Math.Max(ImageExtent, textSize.Height) + 2 * this.MenuTextMarginVertical);
			bool hasImage = (GetDisplayedImage(link) != null);
			int width = this.ToolBarExtentMargin;
			if (hasImage)
				width += ImageExtent + this.ToolBarExtentMargin;
			if (textSize.Width > 0)
				width += textSize.Width + this.ToolBarExtentMargin;
			if (link is BarSplitButtonLink)
				width += this.ToolBarSplitButtonPopupExtent;
			else if (hasArrow)
				width += ArrowExtent + this.ToolBarExtentMargin;
			// Every link is at least as tall as an image, so links on one bar line up.
			return new Size(width, Math.Max(ImageExtent + 2 * this.ToolBarExtentMargin, textSize.Height + 2 * this.ToolBarAscentMargin));
		}

		/// <summary>
		/// Measures the height of a dockable toolbar's floating title bar: a line of its font inside
		/// <see cref="BarRenderer.DockableToolBarFloatingTitleBarPadding"/>.
		/// </summary>
		/// <param name="g">A <see cref="Graphics"/> instance used for measurements.</param>
		/// <param name="toolBar">The <see cref="DockableToolBar"/> instance being measured.</param>
		/// <returns>The height of the dockable toolbar's floating title bar.</returns>
		public override int MeasureDockableToolBarFloatingTitleBarHeight(Graphics g, DockableToolBar toolBar) {
			Padding padding = this.DockableToolBarFloatingTitleBarPadding;
			return (int)Math.Ceiling(toolBar.Font.GetHeight(g)) + padding.Top + padding.Bottom;
		}

		/// <summary>
		/// Draws the image, the text and the drop-down arrow of a link, laid out as <see cref="MeasureCommandLink"/> measures it.
		/// </summary>
		private void DrawLink(Graphics g, Rectangle bounds, BarCommandLink link) {
			bool enabled = link.GetEnabled();
			Color textColor = GetTextColor(enabled);
			Image image = GetDisplayedImage(link);
			string text = GetDisplayedText(link);
			bool hasArrow = this.HasDropDownArrow(link);
			int middle = bounds.Top + bounds.Height / 2;
			if (IsInMenu(link)) {
				// Menu items: the image in the image column, the text after it, and a right-pointing
				// arrow in the drop-down part at the far end.
				Rectangle column = new Rectangle(bounds.Left, bounds.Top, this.MenuDefaultColumnWidth, bounds.Height);
				if (image != null)
					DrawImage(g, image, CenterImage(column), enabled);
				int textLeft = column.Right + this.MenuTextMarginHorizontal;
				DrawText(g, text, GetFont(link), textColor, new Rectangle(textLeft, bounds.Top, bounds.Right - textLeft, bounds.Height));
				if (hasArrow) {
					int partLeft = bounds.Right - this.MenuSplitButtonPopupExtent;
					if (link is BarSplitButtonLink)
						this.Fill(g, new Rectangle(partLeft, bounds.Top + 2, 1, bounds.Height - 4), this.SeparatorColor);
					this.DrawArrow(g, partLeft + (this.MenuSplitButtonPopupExtent - 3) / 2, middle - ArrowExtent / 2, false, textColor);
				}
				return;
			}
			// Toolbar links: image and text from the near end, the arrow at the far end.
			int x = bounds.Left + this.ToolBarExtentMargin;
			if (image != null) {
				DrawImage(g, image, new Rectangle(x, middle - ImageExtent / 2, ImageExtent, ImageExtent), enabled);
				x += ImageExtent + this.ToolBarExtentMargin;
			}
			DrawText(g, text, GetFont(link), textColor, new Rectangle(x, bounds.Top, bounds.Right - x, bounds.Height));
			if (link is BarSplitButtonLink) {
				int partLeft = bounds.Right - this.ToolBarSplitButtonPopupExtent;
				this.Fill(g, new Rectangle(partLeft, bounds.Top + 2, 1, bounds.Height - 4), this.SeparatorColor);
				this.DrawArrow(g, partLeft + 1 + (this.ToolBarSplitButtonPopupExtent - 1 - ArrowExtent) / 2, middle - 1, true, textColor);
			}
			else if (hasArrow)
				this.DrawArrow(g, bounds.Right - this.ToolBarExtentMargin - ArrowExtent, middle - 1, true, textColor);
		}

		/// <summary>
		/// Draws the text of a combobox or textbox link and returns the bounds of its box, which ends
		/// one margin (and one pixel of frame) before the far end of the bounds.
		/// </summary>
		private Rectangle DrawBoxLinkText(Graphics g, Rectangle bounds, BarCommandLink link, Size boxSize) {
			int textLeft = bounds.Left + this.GetBoxLinkTextLeft(link);
			int margin = (IsInMenu(link) ? this.MenuTextMarginHorizontal : this.ToolBarExtentMargin);
			Rectangle box = new Rectangle(bounds.Right - margin - 1 - boxSize.Width, bounds.Top + (bounds.Height - boxSize.Height) / 2, boxSize.Width, boxSize.Height);
			DrawText(g, GetDisplayedText(link), GetFont(link), GetTextColor(link.GetEnabled()), new Rectangle(textLeft, bounds.Top, box.Left - textLeft, bounds.Height));
			return box;
		}

		/// <summary>
		/// Returns where the text of a combobox or textbox link starts: after the image column in a
		/// menu, after the margin in a toolbar.
		/// </summary>
		private int GetBoxLinkTextLeft(BarCommandLink link) {
			return (IsInMenu(link) ? this.MenuDefaultColumnWidth + this.MenuTextMarginHorizontal : this.ToolBarExtentMargin);
		}

		/// <summary>
		/// Returns the size of the edit box of a textbox link.
		/// </summary>
		private static Size GetTextBoxSize(Graphics g, BarTextBoxLink link) {
			return new Size(TextBoxExtent, (int)Math.Ceiling(GetFont(link).GetHeight(g)) + 4);
		}

		/// <summary>
		/// Draws a box filled with the window color (the control color when disabled) inside a frame.
		/// </summary>
		private void DrawBox(Graphics g, Rectangle box, bool enabled) {
			this.Fill(g, box, (enabled ? SystemColors.Window : SystemColors.Control));
			this.DrawFrame(g, box, this.SeparatorColor);
		}

		/// <summary>
		/// Returns whether a drop-down arrow is drawn for a link.
		/// </summary>
		private bool HasDropDownArrow(BarCommandLink link) {
			// ShouldDisplayDropDownArrow reads the display style of the link's bar control, so a
			// popup button link that no bar control holds is drawn without an arrow.
			if ((link.BarControl == null) && (link is BarPopupButtonLink))
				return false;
			return this.ShouldDisplayDropDownArrow(link);
		}

		/// <summary>
		/// Draws a drop-down arrow 5 pixels across and 3 deep from the given corner: pointing down,
		/// or pointing right (then 3 across and 5 deep).
		/// </summary>
		private void DrawArrow(Graphics g, int left, int top, bool down, Color color) {
			for (int i = 0; i < 3; i++) {
				if (down)
					this.Fill(g, new Rectangle(left + i, top + i, ArrowExtent - 2 * i, 1), color);
				else
					this.Fill(g, new Rectangle(left + i, top + i, 1, ArrowExtent - 2 * i), color);
			}
		}

		/// <summary>
		/// Draws 2-pixel dots every 4 pixels along the middle of the bounds, each with a light dot
		/// below and to the right of it.
		/// </summary>
		private void DrawDots(Graphics g, Rectangle bounds, Orientation orientation) {
			if (orientation == Orientation.Vertical) {
				int x = bounds.Left + (bounds.Width - 3) / 2;
				for (int y = bounds.Top + 2; y + 3 <= bounds.Bottom - 2; y += 4) {
					this.Fill(g, new Rectangle(x + 1, y + 1, 2, 2), this.LightColor);
					this.Fill(g, new Rectangle(x, y, 2, 2), this.GripperColor);
				}
			}
			else {
				int y = bounds.Top + (bounds.Height - 3) / 2;
				for (int x = bounds.Left + 2; x + 3 <= bounds.Right - 2; x += 4) {
					this.Fill(g, new Rectangle(x + 1, y + 1, 2, 2), this.LightColor);
					this.Fill(g, new Rectangle(x, y, 2, 2), this.GripperColor);
				}
			}
		}

		/// <summary>
		/// Draws the shadow line along the bottom edge of a horizontal bar or the right edge of a vertical one.
		/// </summary>
		private void DrawShadow(Graphics g, Rectangle bounds, Orientation orientation) {
			if (orientation == Orientation.Horizontal)
				this.Fill(g, new Rectangle(bounds.Left, bounds.Bottom - 1, bounds.Width, 1), this.ShadowColor);
			else
				this.Fill(g, new Rectangle(bounds.Right - 1, bounds.Top, 1, bounds.Height), this.ShadowColor);
		}

		/// <summary>
		/// Draws a one-pixel frame just inside the bounds.
		/// </summary>
		private void DrawFrame(Graphics g, Rectangle bounds, Color color) {
			using (Pen pen = new Pen(color))
				g.DrawRectangle(pen, bounds.Left, bounds.Top, bounds.Width - 1, bounds.Height - 1);
		}

		/// <summary>
		/// Fills the bounds with a color.
		/// </summary>
		private void Fill(Graphics g, Rectangle bounds, Color color) {
			using (SolidBrush brush = new SolidBrush(color))
				g.FillRectangle(brush, bounds);
		}

		/// <summary>
		/// Returns the image bounds centred in the given bounds.
		/// </summary>
		private static Rectangle CenterImage(Rectangle bounds) {
			return new Rectangle(bounds.Left + (bounds.Width - ImageExtent) / 2, bounds.Top + (bounds.Height - ImageExtent) / 2, ImageExtent, ImageExtent);
		}

		/// <summary>
		/// Draws an image into the bounds; a disabled image is drawn in faded gray.
		/// </summary>
		private static void DrawImage(Graphics g, Image image, Rectangle bounds, bool enabled) {
			if (enabled) {
				g.DrawImage(image, bounds);
				return;
			}
			ColorMatrix matrix = new ColorMatrix(new float[][] {
				new float[] {0.3f, 0.3f, 0.3f, 0, 0},
				new float[] {0.59f, 0.59f, 0.59f, 0, 0},
				new float[] {0.11f, 0.11f, 0.11f, 0, 0},
				new float[] {0, 0, 0, 0.5f, 0},
				new float[] {0, 0, 0, 0, 1}
			});
			using (ImageAttributes attributes = new ImageAttributes()) {
				attributes.SetColorMatrix(matrix);
				g.DrawImage(image, bounds, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
			}
		}

		/// <summary>
		/// Draws a line of text, vertically centred, from the left of the bounds; a null text draws nothing.
		/// </summary>
		private static void DrawText(Graphics g, string text, Font font, Color color, Rectangle bounds) {
			if (String.IsNullOrEmpty(text))
				return;
			using (StringFormat format = CreateStringFormat())
			using (SolidBrush brush = new SolidBrush(color))
				g.DrawString(text, font, brush, bounds, format);
		}

		/// <summary>
		/// Measures a line of text as <see cref="DrawText"/> draws it; a null text measures empty.
		/// </summary>
		private static Size MeasureText(Graphics g, string text, Font font) {
			if (String.IsNullOrEmpty(text))
				return Size.Empty;
			using (StringFormat format = CreateStringFormat())
				return Size.Ceiling(g.MeasureString(text, font, PointF.Empty, format));
		}

		/// <summary>
		/// Creates the format of link text: one line, an ampersand underlines the next character.
		/// </summary>
		private static StringFormat CreateStringFormat() {
			StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
			format.LineAlignment = StringAlignment.Center;
			format.HotkeyPrefix = HotkeyPrefix.Show;
			return format;
		}

		/// <summary>
		/// Returns the image a link displays, or null.
		/// </summary>
		private static Image GetDisplayedImage(BarCommandLink link) {
			return (link.ShouldDisplayImage() ? link.GetImage() : null);
		}

		/// <summary>
		/// Returns the text a link displays, or null.
		/// </summary>
		private static string GetDisplayedText(BarCommandLink link) {
			return (link.ShouldDisplayText() ? link.GetText() : null);
		}

		/// <summary>
		/// Returns the font of the bar control holding a link, or the default font when none holds it.
		/// </summary>
		private static Font GetFont(BarCommandLink link) {
			Control control = link.BarControl as Control;
			return ((control != null) ? control.Font : Control.DefaultFont);
		}

		/// <summary>
		/// Returns the color of link text.
		/// </summary>
		private static Color GetTextColor(bool enabled) {
			return (enabled ? SystemColors.ControlText : SystemColors.GrayText);
		}

		/// <summary>
		/// Returns whether a link is held by a popup menu and is drawn as a menu item.
		/// </summary>
		private static bool IsInMenu(BarCommandLink link) {
			return ((link.BarControl != null) && ((link.BarControl.DisplayStyle == BarControlDisplayStyle.PopupMenu) || (link.BarControl.DisplayStyle == BarControlDisplayStyle.AddRemoveButtonsPopupMenu)));
		}
	}
}
