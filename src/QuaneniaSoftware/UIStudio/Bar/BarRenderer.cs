using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Text;
using System.ComponentModel;
using System.Windows.Forms;
using QuaneniaSoftware.ComponentModel;
using QuaneniaSoftware.Drawing;
using QuaneniaSoftware.WinUICore;
using QuaneniaSoftware.UIStudio.Bar;
using Padding = QuaneniaSoftware.Drawing.Padding;
namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Provides an abstract base class for a BarControl renderer.
	/// </summary>
	[ToolboxBitmap(typeof(BarRenderer))]
	[TypeConverter(typeof(GenericExpandableNullableObjectConverter))]
	public abstract class BarRenderer : DisposableObject, IBarRenderer {
	
		private Padding dockableToolBarDockedPadding;
		private int dockableToolBarFloatingBorderWidth;
		private Padding dockableToolBarFloatingPadding;
		private Padding dockableToolBarFloatingTitleBarPadding;
		private Padding menuBarPadding;
		private int menuDefaultColumnWidth;
		private int menuGripperHeight;
		private int menuSeparatorHeight;
		private int menuSplitButtonPopupExtent;
		private int menuTextMarginHorizontal;
		private int menuTextMarginVertical;
		private BarPopupButtonLinkArrowStyle popupButtonLinkArrowStyle;
		private bool resetAllPropertiesOnSystemColorChange;
		private int toolBarAscentMargin;
		private int toolBarExtentMargin;
		private int toolBarGripperExtent;
		private int toolBarOptionsButtonExtent;
		private int toolBarSeparatorExtent;
		private int toolBarSplitButtonPopupExtent;
		private EventHandler onPropertyChanged;
				
		/// <summary>
		/// Occurs after a property is changed.
		/// </summary>
		[Category("Action"), Description("Occurs after a property is changed.")]
		public event EventHandler PropertyChanged {
			// A custom add and remove over a private delegate field lets OnPropertyChanged invoke
			// the handlers directly.
			add { onPropertyChanged += value; }
			remove { onPropertyChanged -= value; }
		}

		/// <summary>
		/// Initializes a new instance of a <see cref="BarRenderer"/> class.
		/// </summary>
		public BarRenderer() {
			// Hook into system color changed events
			Microsoft.Win32.SystemEvents.UserPreferenceChanged += new Microsoft.Win32.UserPreferenceChangedEventHandler(this.OnSystemUserPreferenceChanged);

			// Reset all properties
			ResetResetAllPropertiesOnSystemColorChange();
			// ResetAll is virtual and runs here, inside the base constructor. A derived override
			// therefore runs before the derived constructor body, and fields set in that body are
			// not yet assigned when it runs.
			ResetAll(true);
		}
		
		/// <summary>
		/// Called when one of the user preferences has changed.
		/// </summary>
		/// <param name="sender">The Source.</param>
		/// <param name="e">The event args.</param>
		private void OnSystemUserPreferenceChanged(object sender, Microsoft.Win32.UserPreferenceChangedEventArgs e) {
			// A system color change resets every setting to its default, discarding values callers
			// have set. The reset happens only while this flag is true and only for the Color
			// category; other preference changes are ignored.
			if (resetAllPropertiesOnSystemColorChange)
				if (e.Category == Microsoft.Win32.UserPreferenceCategory.Color)
					ResetAll(true);
		}

		/// <summary>
		/// Draws a gripper outline.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="control">The <see cref="IBarControl"/> instance to draw a gripper outline for.</param>
		/// <param name="atNearEdge">Whether to draw at the near edge of the bounds rather than the far edge.</param>
		internal static void DrawGripperOutline(PaintEventArgs e, Rectangle bounds, IBarControl control, bool atNearEdge) {
			int left;
			// A horizontal layout, other than a popup menu's, draws an upright bracket shape 6
			// pixels wide at the left or right end of the bounds. The else branch draws the same
			// shape turned sideways, 6 pixels tall, at the top or bottom.
			if ((control.LayoutOrientation == Orientation.Horizontal) && ((control.DisplayStyle != BarControlDisplayStyle.PopupMenu) && (control.DisplayStyle != BarControlDisplayStyle.AddRemoveButtonsPopupMenu))) {
				// The far-edge case starts 6 pixels in from the right edge. For example, with
				// bounds.Right = 100, left = 94 and the points span x = 94 to 99, inside the
				// bounds.
				left = (atNearEdge ? bounds.Left : bounds.Right - 6);
				// DrawLines joins consecutive points, so the order of this array is the outline's
				// path. Reordering the points changes the shape drawn.
				e.Graphics.DrawLines(Pens.Black, new Point[]{
					new Point(left, bounds.Top),
					new Point(left + 5, bounds.Top),
					new Point(left + 4, bounds.Top + 1),
					new Point(left + 1, bounds.Top + 1),
					new Point(left + 2, bounds.Top + 2),
					new Point(left + 2, bounds.Top + 2),
					new Point(left + 2, bounds.Bottom - 3),
					new Point(left, bounds.Bottom - 1),
					new Point(left + 5, bounds.Bottom - 1),
					new Point(left + 4, bounds.Bottom - 2),
					new Point(left + 2, bounds.Bottom - 2),
					new Point(left + 3, bounds.Bottom - 3),
					new Point(left + 3, bounds.Top + 2)
				});
			}
			else {
				// Same offset on the vertical axis. With bounds.Bottom = 50, top = 44 and the
				// shape covers y = 44 to 49.
				int top = (atNearEdge ? bounds.Top : bounds.Bottom - 6);
				e.Graphics.DrawLines(Pens.Black, new Point[]{
					new Point(bounds.Left, top),
					new Point(bounds.Left, top + 5),
					new Point(bounds.Left + 1, top + 4),
					new Point(bounds.Left + 1, top + 1),
					new Point(bounds.Left + 2, top + 2),
					new Point(bounds.Left + 2, top + 2),
					new Point(bounds.Right - 3, top + 2),
					new Point(bounds.Right - 1, top),
					new Point(bounds.Right - 1, top + 5),
					new Point(bounds.Right - 2, top + 4),
					new Point(bounds.Right - 2, top + 2),
					new Point(bounds.Right - 3, top + 3),
					new Point(bounds.Left + 2, top + 3)
				});
			}
		}

		/// <summary>
		/// Releases resources used by the <see cref="BarRenderer"/>.
		/// </summary>
		/// <param name="disposing">Indicates whether the instance is being disposed.</param>
		protected override void Dispose(bool disposing) {
			// The base dispose runs first. The system event unhook runs only on an explicit
			// Dispose, not from a finalizer path.
			base.Dispose(disposing);

			// SystemEvents.UserPreferenceChanged is static, so the subscription keeps this
			// renderer reachable until it is removed here. A renderer that is never disposed stays
			// alive and keeps reacting to color changes.
			if (disposing) {
				// Unhook from system clor changed events
				Microsoft.Win32.SystemEvents.UserPreferenceChanged -= new Microsoft.Win32.UserPreferenceChangedEventHandler(this.OnSystemUserPreferenceChanged);
			}
		}

		/// <summary>
		/// Gets or sets the padding inside of docked toolbars.
		/// </summary>
		[Category("Appearance"), Description("The padding inside of docked toolbars.")]
		public Padding DockableToolBarDockedPadding {
			get {
				return dockableToolBarDockedPadding;
			}
			set {
				// Assigning the current value returns early and raises no event. PropertyChanged
				// therefore fires once per real change, and a full reset raises at most one event
				// per setting that actually moved.
				if (dockableToolBarDockedPadding == value)
					return;
				dockableToolBarDockedPadding = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Resets the <see cref="DockableToolBarDockedPadding"/> property to the default value.
		/// </summary>
		public virtual void ResetDockableToolBarDockedPadding() {
			// Each Reset method and its ShouldSerialize method must use the same default value.
			// Otherwise the designer persists a value that reset produces, and ResetAll(false)
			// treats a default as customised.
			DockableToolBarDockedPadding = new Padding(1);
		}

		/// <summary>
		/// Indicates whether the <see cref="DockableToolBarDockedPadding"/> property should be persisted.
		/// </summary>
		/// <returns>
		/// <b>true</b> if the property value has changed from its default; otherwise, <b>false</b>.
		/// </returns>
		public virtual bool ShouldSerializeDockableToolBarDockedPadding() {
			// WinForms design-time support finds ShouldSerializeX and ResetX by name. Renaming
			// either method breaks designer persistence and the Reset menu command for that
			// property.
			return (DockableToolBarDockedPadding != new Padding(1));
		}

		/// <summary>
		/// Gets or sets the border width of a floating toolbar.
		/// </summary>
		[Category("Appearance"), Description("The border width of a floating toolbar.")]
		public int DockableToolBarFloatingBorderWidth {
			get {
				return dockableToolBarFloatingBorderWidth;
			}
			set {
				if (dockableToolBarFloatingBorderWidth == value)
					return;
				dockableToolBarFloatingBorderWidth = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Resets the <see cref="DockableToolBarFloatingBorderWidth"/> property to the default value.
		/// </summary>
		public virtual void ResetDockableToolBarFloatingBorderWidth() {
			DockableToolBarFloatingBorderWidth = 3;
		}

		/// <summary>
		/// Indicates whether the <see cref="DockableToolBarFloatingBorderWidth"/> property should be persisted.
		/// </summary>
		/// <returns>
		/// <b>true</b> if the property value has changed from its default; otherwise, <b>false</b>.
		/// </returns>
		public virtual bool ShouldSerializeDockableToolBarFloatingBorderWidth() {
			return (DockableToolBarFloatingBorderWidth != 3);
		}

		/// <summary>
		/// Gets or sets the padding inside of floating toolbars.
		/// </summary>
		[Category("Appearance"), Description("The padding inside of floating toolbars.")]
		public Padding DockableToolBarFloatingPadding {
			get {
				return dockableToolBarFloatingPadding;
			}
			set {
				if (dockableToolBarFloatingPadding == value)
					return;
				dockableToolBarFloatingPadding = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Resets the <see cref="DockableToolBarFloatingPadding"/> property to the default value.
		/// </summary>
		public virtual void ResetDockableToolBarFloatingPadding() {
			DockableToolBarFloatingPadding = new Padding(0);
		}

		/// <summary>
		/// Indicates whether the <see cref="DockableToolBarFloatingPadding"/> property should be persisted.
		/// </summary>
		/// <returns>
		/// <b>true</b> if the property value has changed from its default; otherwise, <b>false</b>.
		/// </returns>
		public virtual bool ShouldSerializeDockableToolBarFloatingPadding() {
			return (DockableToolBarFloatingPadding != new Padding(0));
		}

		/// <summary>
		/// Gets or sets the padding inside of floating toolbar title bars.
		/// </summary>
		[Category("Appearance"), Description("The padding inside of floating toolbar title bars.")]
		public Padding DockableToolBarFloatingTitleBarPadding {
			get {
				return dockableToolBarFloatingTitleBarPadding;
			}
			set {
				if (dockableToolBarFloatingTitleBarPadding == value)
					return;
				dockableToolBarFloatingTitleBarPadding = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Resets the <see cref="DockableToolBarFloatingTitleBarPadding"/> property to the default value.
		/// </summary>
		public virtual void ResetDockableToolBarFloatingTitleBarPadding() {
			DockableToolBarFloatingTitleBarPadding = new Padding(2);
		}

		/// <summary>
		/// Indicates whether the <see cref="DockableToolBarFloatingTitleBarPadding"/> property should be persisted.
		/// </summary>
		/// <returns>
		/// <b>true</b> if the property value has changed from its default; otherwise, <b>false</b>.
		/// </returns>
		public virtual bool ShouldSerializeDockableToolBarFloatingTitleBarPadding() {
			return (DockableToolBarFloatingTitleBarPadding != new Padding(2));
		}

		/// <summary>
		/// Gets or sets the extent of a toolbar gripper.
		/// </summary>
		[Category("Appearance"), Description("The extent of a toolbar gripper.")]
		public int DockableToolBarGripperExtent {
			get {
				return toolBarGripperExtent;
			}
			set {
				if (toolBarGripperExtent == value)
					return;
				toolBarGripperExtent = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Resets the <see cref="DockableToolBarGripperExtent"/> property to the default value.
		/// </summary>
		public virtual void ResetDockableToolBarGripperExtent() {
			DockableToolBarGripperExtent = 6;
		}

		/// <summary>
		/// Indicates whether the <see cref="DockableToolBarGripperExtent"/> property should be persisted.
		/// </summary>
		/// <returns>
		/// <b>true</b> if the property value has changed from its default; otherwise, <b>false</b>.
		/// </returns>
		public virtual bool ShouldSerializeDockableToolBarGripperExtent() {
			return (DockableToolBarGripperExtent != 6);
		}

		/// <summary>
		/// Gets or sets the extent of a toolbar options button.
		/// </summary>
		[Category("Appearance"), Description("The extent of a toolbar options button.")]
		public int DockableToolBarOptionsButtonExtent {
			get {
				return toolBarOptionsButtonExtent;
			}
			set {
				if (toolBarOptionsButtonExtent == value)
					return;
				toolBarOptionsButtonExtent = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Resets the <see cref="DockableToolBarOptionsButtonExtent"/> property to the default value.
		/// </summary>
		public virtual void ResetDockableToolBarOptionsButtonExtent() {
			DockableToolBarOptionsButtonExtent = 11;
		}

		/// <summary>
		/// Indicates whether the <see cref="DockableToolBarOptionsButtonExtent"/> property should be persisted.
		/// </summary>
		/// <returns>
		/// <b>true</b> if the property value has changed from its default; otherwise, <b>false</b>.
		/// </returns>
		public virtual bool ShouldSerializeDockableToolBarOptionsButtonExtent() {
			return (DockableToolBarOptionsButtonExtent != 11);
		}

		/// <summary>
		/// Draws a combobox link item.
		/// </summary>
		/// <param name="e">A <see cref="DrawItemEventArgs"/> that contains the event data.</param>
		/// <param name="link">The <see cref="BarComboBoxLink"/> instance whose item is being drawn.</param>
		/// <param name="item">The item.</param>
		public virtual void DrawComboBoxLinkItem(DrawItemEventArgs e, BarComboBoxLink link, object item) {
			// The item is highlighted only when the Selected flag is set in the draw state. Other
			// states such as Focus alone draw the normal window colors.
			bool isHighlighted = ((e.State & DrawItemState.Selected) == DrawItemState.Selected);
			if (isHighlighted) e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
			else e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
			// The string format is created per call and released at the end of the method, so it
			// is not kept between draws.
			StringFormat stringFormat = DrawingHelper.GetStringFormat(StringAlignment.Near, StringAlignment.Center, StringTrimming.None, false, false);
			// Text starts 1 pixel right of the item bounds and is vertically centred. The
			// highlighted and normal branches differ only in text color.
			if (isHighlighted)
				DrawingHelper.DrawString(e.Graphics, item.ToString(), link.Control.Font, SystemColors.HighlightText, new Rectangle(e.Bounds.Left + 1, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height), stringFormat);
			else
				DrawingHelper.DrawString(e.Graphics, item.ToString(), link.Control.Font, SystemColors.WindowText, new Rectangle(e.Bounds.Left + 1, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height), stringFormat);
			stringFormat.Dispose();
		}

		/// <summary>
		/// Draws a button link.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="link">The <see cref="BarButtonLink"/> instance to draw.</param>
		public abstract void DrawButtonLink(PaintEventArgs e, Rectangle bounds, BarButtonLink link);

		/// <summary>
		/// Draws a combobox link.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="link">The <see cref="BarComboBoxLink"/> instance to draw.</param>
		public abstract void DrawComboBoxLink(PaintEventArgs e, Rectangle bounds, BarComboBoxLink link);

		/// <summary>
		/// Draws a command link selection border.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="link">The <see cref="BarCommandLink"/> instance to draw.</param>
		public virtual void DrawCommandLinkSelectionBorder(PaintEventArgs e, Rectangle bounds, BarCommandLink link) {
			// The border appears only in customize mode, for the link the bar manager reports as
			// selected. A control with no bar manager draws no border.
			if ((link.BarControl.BarManager != null) && (link.BarControl.BarManager.CustomizeSelectedCommandLink == link)) {
				SimpleBorder.Draw(e.Graphics, bounds, SimpleBorderStyle.Solid, Color.Black);
			}
		}

		/// <summary>
		/// Draws a command.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="barManager">The <see cref="BarManager"/> instance that owns the command being drawn.</param>
		/// <param name="command">The <see cref="BarCommand"/> instance to draw.</param>
		/// <param name="drawState">The draw state of the command.</param>
		/// <param name="useCommandName">Whether to draw the command name rather than the actual command text.</param>
		public abstract void DrawCommandInCustomizeList(PaintEventArgs e, Rectangle bounds, BarManager barManager, BarCommand command, UIElementDrawState drawState, bool useCommandName);

		/// <summary>
		/// Draws the background of a dockable toolbar.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="toolBar">The <see cref="DockableToolBar"/> instance to draw.</param>
		public abstract void DrawDockableToolBarBackground(PaintEventArgs e, Rectangle bounds, DockableToolBar toolBar);

		/// <summary>
		/// Draws a background of a dockable toolbar floating container.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="toolBar">The <see cref="DockableToolBar"/> instance whose parent container is to be drawn.</param>
		public abstract void DrawDockableToolBarFloatingContainerBackground(PaintEventArgs e, Rectangle bounds, DockableToolBar toolBar);

		/// <summary>
		/// Draws a floating title bar of a dockable toolbar.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="toolBar">The <see cref="DockableToolBar"/> instance whose title bar is to be drawn.</param>
		public abstract void DrawDockableToolBarFloatingTitleBar(PaintEventArgs e, Rectangle bounds, DockableToolBar toolBar);

		/// <summary>
		/// Draws a dockable toolbar gripper.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="toolBar">The <see cref="DockableToolBar"/> instance whose gripper is being drawn.</param>
		public abstract void DrawDockableToolBarGripper(PaintEventArgs e, Rectangle bounds, DockableToolBar toolBar);

		/// <summary>
		/// Draws a dockable toolbar's options button.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="toolBar">The <see cref="DockableToolBar"/> instance whose options button link is being drawn.</param>
		/// <param name="link">The option <see cref="BarPopupButtonLink"/> instance.</param>
		public abstract void DrawDockableToolBarOptionsButton(PaintEventArgs e, Rectangle bounds, DockableToolBar toolBar, BarPopupButtonLink link);

		/// <summary>
		/// Draws an expander button link.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="link">The <see cref="BarExpanderButtonLink"/> instance to draw.</param>
		public abstract void DrawExpanderButtonLink(PaintEventArgs e, Rectangle bounds, BarExpanderButtonLink link);

		/// <summary>
		/// Draws the background of a dock area.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="dockArea">The <see cref="BarDockArea "/> instance to drawn.</param>
		public abstract void DrawDockAreaBackground(PaintEventArgs e, Rectangle bounds, BarDockArea dockArea);

		/// <summary>
		/// Draws a label link.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="link">The <see cref="BarLabelLink"/> instance to draw.</param>
		public abstract void DrawLabelLink(PaintEventArgs e, Rectangle bounds, BarLabelLink link);

		/// <summary>
		/// Draws a menu background.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="menu">The <see cref="IBarControl"/> instance to draw.</param>
		public abstract void DrawMenuBackground(PaintEventArgs e, Rectangle bounds, IBarControl menu);

		/// <summary>
		/// Draws a menu gripper.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="gripper">The <see cref="IUIElement"/> instance representing the gripper.</param>
		public abstract void DrawMenuGripper(PaintEventArgs e, Rectangle bounds, IUIElement gripper);

		/// <summary>
		/// Draws an MDI system menu bar icon.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="barManager">The <see cref="BarManager"/> instance whose icon is to be drawn.</param>
		public static void DrawMenuBarMdiIcon(PaintEventArgs e, Rectangle bounds, BarManager barManager) {
			// A null bar manager draws nothing.
			if (barManager != null) {
				Form mdiForm = barManager.ActiveMdiChildForm;
				if (mdiForm.Icon != null) {
					// The icon is rebuilt at the size of the bounds so DrawIcon gets an image near
					// that size. The copy is disposed right after drawing, and the form's own icon
					// is left untouched.
					Icon icon = new Icon(mdiForm.Icon, bounds.Width, bounds.Height);
					e.Graphics.DrawIcon(icon, bounds);
					icon.Dispose();
				}
			}
		}

		/// <summary>
		/// Draws a menu separator.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="orientation">The orientation of the separator to draw.</param>
		public abstract void DrawMenuSeparator(PaintEventArgs e, Rectangle bounds, Orientation orientation);

		/// <summary>
		/// Draws a popup button link.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="link">The <see cref="BarPopupButtonLink"/> to draw.</param>
		public abstract void DrawPopupButtonLink(PaintEventArgs e, Rectangle bounds, BarPopupButtonLink link);

		/// <summary>
		/// Draws a split button link.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="link">The <see cref="BarSplitButtonLink"/> instance to draw.</param>
		public abstract void DrawSplitButtonLink(PaintEventArgs e, Rectangle bounds, BarSplitButtonLink link);

		/// <summary>
		/// Draws a system button link.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="link">The <see cref="BarButtonLink"/> instance to draw.</param>
		public abstract void DrawSystemButtonLink(PaintEventArgs e, Rectangle bounds, BarButtonLink link);

		/// <summary>
		/// Draws a system popup button link.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="link">The <see cref="BarButtonLink"/> instance to draw.</param>
		public abstract void DrawSystemPopupButtonLink(PaintEventArgs e, Rectangle bounds, BarPopupButtonLink link);

		/// <summary>
		/// Draws a textbox link.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="link">The <see cref="BarTextBoxLink"/> instance to draw.</param>
		public abstract void DrawTextBoxLink(PaintEventArgs e, Rectangle bounds, BarTextBoxLink link);

		/// <summary>
		/// Draws a toolbar background.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="toolBar">The <see cref="ToolBar"/> instance to draw.</param>
		public abstract void DrawToolBarBackground(PaintEventArgs e, Rectangle bounds, ToolBar toolBar);

		/// <summary>
		/// Draws a toolbar separator.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		/// <param name="bounds">The bounds of the item to draw.</param>
		/// <param name="orientation">The orientation of the separator to draw.</param>
		public abstract void DrawToolBarSeparator(PaintEventArgs e, Rectangle bounds, Orientation orientation);

		/// <summary>
		/// Returns whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare to the current object.</param>
		/// <returns>
		/// <b>true</b> if the two objects are equal; otherwise <b>false</b>.
		/// </returns>
		public override bool Equals(object obj) {
			return false;
		}

		/// <summary>
		/// Returns the hash code for the current object.
		/// </summary>
		/// <returns>The hash code for the current object.</returns>
		public override int GetHashCode() {
			return base.GetHashCode();
		}

		/// <summary>
		/// Measures a command link.
		/// </summary>
		/// <param name="link">The <see cref="BarCommandLink"/> instance to measure.</param>
		/// <param name="g">The <see cref="Graphics"/> instance used to measure.</param>
		/// <returns>The size of the command.</returns>
		public abstract Size MeasureCommandLink(Graphics g, BarCommandLink link);

		/// <summary>
		/// Measures the height of a dockable toolbar's floating title bar.
		/// </summary>
		/// <param name="g">A <see cref="Graphics"/> instance used for measurements.</param>
		/// <param name="toolBar">The <see cref="DockableToolBar"/> instance being measured.</param>
		/// <returns>The height of the dockable toolbar's floating title bar.</returns>
		public abstract int MeasureDockableToolBarFloatingTitleBarHeight(Graphics g, DockableToolBar toolBar);

		/// <summary>
		/// Gets or sets the padding inside of menu bars.
		/// </summary>
		[Category("Appearance"), Description("The padding inside of menu bars.")]
		public Padding MenuBarPadding {
			get {
				return menuBarPadding;
			}
			set {
				if (menuBarPadding == value)
					return;
				menuBarPadding = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Resets the <see cref="MenuBarPadding"/> property to the default value.
		/// </summary>
		public virtual void ResetMenuBarPadding() {
			// A four-value padding; the sides are not all equal, so the argument order matters.
			MenuBarPadding = new Padding(1, 2, 0, 2);
		}

		/// <summary>
		/// Indicates whether the <see cref="MenuBarPadding"/> property should be persisted.
		/// </summary>
		/// <returns>
		/// <b>true</b> if the property value has changed from its default; otherwise, <b>false</b>.
		/// </returns>
		public virtual bool ShouldSerializeMenuBarPadding() {
			return (MenuBarPadding != new Padding(1, 2, 0, 2));
		}

		/// <summary>
		/// Gets or sets the default width of a menu column.
		/// </summary>
		[Category("Appearance"), Description("The default width of a menu column.")]
		public int MenuDefaultColumnWidth {
			get {
				return menuDefaultColumnWidth;
			}
			set {
				if (menuDefaultColumnWidth == value)
					return;
				menuDefaultColumnWidth = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Resets the <see cref="MenuDefaultColumnWidth"/> property to the default value.
		/// </summary>
		public virtual void ResetMenuDefaultColumnWidth() {
			// Default values are in pixels, as are the other extents and margins below. The
			// setters do not check ranges, so zero or negative values are stored as given.
			MenuDefaultColumnWidth = 24;
		}

		/// <summary>
		/// Indicates whether the <see cref="MenuDefaultColumnWidth"/> property should be persisted.
		/// </summary>
		/// <returns>
		/// <b>true</b> if the property value has changed from its default; otherwise, <b>false</b>.
		/// </returns>
		public virtual bool ShouldSerializeMenuDefaultColumnWidth() {
			return (MenuDefaultColumnWidth != 24);
		}

		/// <summary>
		/// Gets or sets the height of a menu gripper.
		/// </summary>
		[Category("Appearance"), Description("The height of a menu gripper.")]
		public int MenuGripperHeight {
			get {
				return menuGripperHeight;
			}
			set {
				if (menuGripperHeight == value)
					return;
				menuGripperHeight = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Resets the <see cref="MenuGripperHeight"/> property to the default value.
		/// </summary>
		public virtual void ResetMenuGripperHeight() {
			MenuGripperHeight = 7;
		}

		/// <summary>
		/// Indicates whether the <see cref="MenuGripperHeight"/> property should be persisted.
		/// </summary>
		/// <returns>
		/// <b>true</b> if the property value has changed from its default; otherwise, <b>false</b>.
		/// </returns>
		public virtual bool ShouldSerializeMenuGripperHeight() {
			return (MenuGripperHeight != 7);
		}

		/// <summary>
		/// Gets or sets the height of a menu separator.
		/// </summary>
		[Category("Appearance"), Description("The height of a menu separator.")]
		public int MenuSeparatorHeight {
			get {
				return menuSeparatorHeight;
			}
			set {
				if (menuSeparatorHeight == value)
					return;
				menuSeparatorHeight = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Resets the <see cref="MenuSeparatorHeight"/> property to the default value.
		/// </summary>
		public virtual void ResetMenuSeparatorHeight() {
			MenuSeparatorHeight = 3;
		}

		/// <summary>
		/// Indicates whether the <see cref="MenuSeparatorHeight"/> property should be persisted.
		/// </summary>
		/// <returns>
		/// <b>true</b> if the property value has changed from its default; otherwise, <b>false</b>.
		/// </returns>
		public virtual bool ShouldSerializeMenuSeparatorHeight() {
			return (MenuSeparatorHeight != 3);
		}

		/// <summary>
		/// Gets or sets the extent of the drop-down portion of a split button in a menu.
		/// </summary>
		[Category("Appearance"), Description("The extent of the drop-down portion of a split button in a menu.")]
		public int MenuSplitButtonPopupExtent {
			get {
				return menuSplitButtonPopupExtent;
			}
			set {
				if (menuSplitButtonPopupExtent == value)
					return;
				menuSplitButtonPopupExtent = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Resets the <see cref="MenuSplitButtonPopupExtent"/> property to the default value.
		/// </summary>
		public virtual void ResetMenuSplitButtonPopupExtent() {
			MenuSplitButtonPopupExtent = 18;
		}

		/// <summary>
		/// Indicates whether the <see cref="MenuSplitButtonPopupExtent"/> property should be persisted.
		/// </summary>
		/// <returns>
		/// <b>true</b> if the property value has changed from its default; otherwise, <b>false</b>.
		/// </returns>
		public virtual bool ShouldSerializeMenuSplitButtonPopupExtent() {
			return (MenuSplitButtonPopupExtent != 18);
		}

		/// <summary>
		/// Gets or sets the horizontal padding around menu text.
		/// </summary>
		[Category("Appearance"), Description("The horizontal padding around menu text.")]
		public int MenuTextMarginHorizontal {
			get {
				return menuTextMarginHorizontal;
			}
			set {
				if (menuTextMarginHorizontal == value)
					return;
				menuTextMarginHorizontal = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Resets the <see cref="MenuTextMarginHorizontal"/> property to the default value.
		/// </summary>
		public virtual void ResetMenuTextMarginHorizontal() {
			MenuTextMarginHorizontal = 8;
		}

		/// <summary>
		/// Indicates whether the <see cref="MenuTextMarginHorizontal"/> property should be persisted.
		/// </summary>
		/// <returns>
		/// <b>true</b> if the property value has changed from its default; otherwise, <b>false</b>.
		/// </returns>
		public virtual bool ShouldSerializeMenuTextMarginHorizontal() {
			return (MenuTextMarginHorizontal != 8);
		}

		/// <summary>
		/// Gets or sets the vertical padding around menu text.
		/// </summary>
		[Category("Appearance"), Description("The vertical padding around menu text.")]
		public int MenuTextMarginVertical {
			get {
				return menuTextMarginVertical;
			}
			set {
				if (menuTextMarginVertical == value)
					return;
				menuTextMarginVertical = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Resets the <see cref="MenuTextMarginVertical"/> property to the default value.
		/// </summary>
		public virtual void ResetMenuTextMarginVertical() {
			MenuTextMarginVertical = 4;
		}

		/// <summary>
		/// Indicates whether the <see cref="MenuTextMarginVertical"/> property should be persisted.
		/// </summary>
		/// <returns>
		/// <b>true</b> if the property value has changed from its default; otherwise, <b>false</b>.
		/// </returns>
		public virtual bool ShouldSerializeMenuTextMarginVertical() {
			return (MenuTextMarginVertical != 4);
		}

		/// <summary>
		/// Raises the <see cref="PropertyChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnPropertyChanged(EventArgs e) {
			// The backing delegate is null while nobody is subscribed, so the event is raised only
			// when at least one handler exists.
			if (onPropertyChanged != null) onPropertyChanged(this, e);
		}

		/// <summary>
		/// Gets or sets the arrow style to use when drawing <see cref="BarPopupButtonLink"/> command links.
		/// </summary>
		[Category("Appearance"), Description("The arrow style to use when drawing BarPopupButtonLink command links.")]
		public BarPopupButtonLinkArrowStyle PopupButtonLinkArrowStyle {
			get {
				return popupButtonLinkArrowStyle;
			}
			set {
				if (popupButtonLinkArrowStyle == value)
					return;
				popupButtonLinkArrowStyle = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Resets the <see cref="PopupButtonLinkArrowStyle"/> property to the default value.
		/// </summary>
		public virtual void ResetPopupButtonLinkArrowStyle() {
			// TextOnly is the default arrow style. With it, an arrow appears only on popup buttons
			// that show no image (see ShouldDisplayDropDownArrow).
			PopupButtonLinkArrowStyle = BarPopupButtonLinkArrowStyle.TextOnly;
		}

		/// <summary>
		/// Indicates whether the <see cref="PopupButtonLinkArrowStyle"/> property should be persisted.
		/// </summary>
		/// <returns>
		/// <b>true</b> if the property value has changed from its default; otherwise, <b>false</b>.
		/// </returns>
		public virtual bool ShouldSerializePopupButtonLinkArrowStyle() {
			return (PopupButtonLinkArrowStyle != BarPopupButtonLinkArrowStyle.TextOnly);
		}
		
		/// <summary>
		/// Resets all the properties of the object.
		/// </summary>
		/// <param name="force">Whether to force a reset always.</param>
		protected virtual void ResetAll(bool force) {
			// BarRenderer

			if ((force) || (!ShouldSerializeDockableToolBarDockedPadding()))
				ResetDockableToolBarDockedPadding();
			// With force false, any setting whose ShouldSerialize reports a custom value is kept.
			// The others are re-assigned through their Reset methods, and that raises an event
			// only if a derived override gives a different default. With force true, every setting
			// is reset.
			if ((force) || (!ShouldSerializeDockableToolBarFloatingBorderWidth()))
				ResetDockableToolBarFloatingBorderWidth();
			if ((force) || (!ShouldSerializeDockableToolBarFloatingPadding()))
				ResetDockableToolBarFloatingPadding();
			if ((force) || (!ShouldSerializeDockableToolBarFloatingTitleBarPadding()))
				ResetDockableToolBarFloatingTitleBarPadding();
			if ((force) || (!ShouldSerializeMenuBarPadding()))
				ResetMenuBarPadding();
			if ((force) || (!ShouldSerializeMenuDefaultColumnWidth()))
				ResetMenuDefaultColumnWidth();
			if ((force) || (!ShouldSerializeMenuGripperHeight()))
				ResetMenuGripperHeight();
			if ((force) || (!ShouldSerializeMenuSeparatorHeight()))
				ResetMenuSeparatorHeight();
			if ((force) || (!ShouldSerializeMenuSplitButtonPopupExtent()))
				ResetMenuSplitButtonPopupExtent();
			if ((force) || (!ShouldSerializeMenuTextMarginHorizontal()))
				ResetMenuTextMarginHorizontal();
			if ((force) || (!ShouldSerializeMenuTextMarginVertical()))
				ResetMenuTextMarginVertical();
			if ((force) || (!ShouldSerializePopupButtonLinkArrowStyle()))
				ResetPopupButtonLinkArrowStyle();
			if ((force) || (!ShouldSerializeToolBarAscentMargin()))
				ResetToolBarAscentMargin();
			if ((force) || (!ShouldSerializeToolBarExtentMargin()))
				ResetToolBarExtentMargin();
			// The gripper and options button extents are reset here, out of their declaration
			// order. The order only matters for the sequence of PropertyChanged events, not for
			// the final values.
			if ((force) || (!ShouldSerializeDockableToolBarGripperExtent()))
				ResetDockableToolBarGripperExtent();
			if ((force) || (!ShouldSerializeDockableToolBarOptionsButtonExtent()))
				ResetDockableToolBarOptionsButtonExtent();
			if ((force) || (!ShouldSerializeToolBarSeparatorExtent()))
				ResetToolBarSeparatorExtent();
			// Any new setting needs its own line in this list, or ResetAll and color-change resets
			// will skip it.
			if ((force) || (!ShouldSerializeToolBarSplitButtonPopupExtent()))
				ResetToolBarSplitButtonPopupExtent();
		}

		/// <summary>
		/// Gets or sets whether to reset all properties when a system color change event occurs.
		/// </summary>
		/// <remarks>
		/// The default value is <b>true</b>.
		/// </remarks>
		[DefaultValue(true), Category("Behavior"), Description("Whether to reset all properties when a system color change event occurs.")]
		public bool ResetAllPropertiesOnSystemColorChange {
			get {
				return this.resetAllPropertiesOnSystemColorChange; 
			}
			set {
				// This setter raises no PropertyChanged event, because the flag changes behaviour
				// rather than appearance. It also has no ShouldSerialize method; the
				// DefaultValue(true) attribute controls its persistence.
				this.resetAllPropertiesOnSystemColorChange = value; 
			}
		}

		/// <summary>
		/// Resets the <see cref="ResetAllPropertiesOnSystemColorChange"/> property to the default value.
		/// </summary>
		public virtual void ResetResetAllPropertiesOnSystemColorChange() {
			// The default is true, so a new renderer follows system color changes unless a caller
			// turns this off.
			this.ResetAllPropertiesOnSystemColorChange = true;
		}

		/// <summary>
		/// Returns whether a drop-down arrow should be displayed.
		/// </summary>
		/// <param name="link">The <see cref="BarCommandLink"/> instance to test.</param>
		/// <returns>
		/// <b>true</b> if a drop-down arrow should be displayed; otherwise <b>false</b>.
		/// </returns>
		protected bool ShouldDisplayDropDownArrow(BarCommandLink link) {
			if (link is BarPopupButtonLink) {
				// A popup button inside a popup menu always shows an arrow, whatever arrow style
				// is set.
				switch (link.BarControl.DisplayStyle) {
					case BarControlDisplayStyle.PopupMenu:
					case BarControlDisplayStyle.AddRemoveButtonsPopupMenu:
						return true;
					default:
						switch (PopupButtonLinkArrowStyle) {
							case BarPopupButtonLinkArrowStyle.ImageAndText:
								return true;
							case BarPopupButtonLinkArrowStyle.ImageOnly:
								// ImageOnly shows the arrow only when the link has no visible
								// text, that is, when text is turned off or GetText returns null.
								return ((!link.ShouldDisplayText()) || (link.GetText() == null));
							case BarPopupButtonLinkArrowStyle.TextOnly:
								// TextOnly shows the arrow only when the link has no visible
								// image, that is, when images are turned off or GetImage returns
								// null.
								return ((!link.ShouldDisplayImage()) || (link.GetImage() == null));
							default:
								// Any other arrow style value shows no arrow.
								return false;
						}
				}
			}
			else if ((link is BarExpanderButtonLink) || (link is BarSplitButtonLink)) {
				// Expander and split button links always show an arrow. Every other link type
				// returns false below.
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets or sets the ascent margin of a toolbar.
		/// </summary>
		[Category("Appearance"), Description("The ascent margin of a toolbar.")]
		public int ToolBarAscentMargin {
			get {
				return toolBarAscentMargin;
			}
			set {
				if (toolBarAscentMargin == value)
					return;
				toolBarAscentMargin = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Resets the <see cref="ToolBarAscentMargin"/> property to the default value.
		/// </summary>
		public virtual void ResetToolBarAscentMargin() {
			ToolBarAscentMargin = 1;
		}

		/// <summary>
		/// Indicates whether the <see cref="ToolBarAscentMargin"/> property should be persisted.
		/// </summary>
		/// <returns>
		/// <b>true</b> if the property value has changed from its default; otherwise, <b>false</b>.
		/// </returns>
		public virtual bool ShouldSerializeToolBarAscentMargin() {
			return (ToolBarAscentMargin != 1);
		}

		/// <summary>
		/// Gets or sets the extent margin of a toolbar.
		/// </summary>
		[Category("Appearance"), Description("The extent margin of a toolbar.")]
		public int ToolBarExtentMargin {
			get {
				return toolBarExtentMargin;
			}
			set {
				if (toolBarExtentMargin == value)
					return;
				toolBarExtentMargin = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Resets the <see cref="ToolBarExtentMargin"/> property to the default value.
		/// </summary>
		public virtual void ResetToolBarExtentMargin() {
			ToolBarExtentMargin = 3;
		}

		/// <summary>
		/// Indicates whether the <see cref="ToolBarExtentMargin"/> property should be persisted.
		/// </summary>
		/// <returns>
		/// <b>true</b> if the property value has changed from its default; otherwise, <b>false</b>.
		/// </returns>
		public virtual bool ShouldSerializeToolBarExtentMargin() {
			return (ToolBarExtentMargin != 3);
		}

		/// <summary>
		/// Gets or sets the extent of a toolbar separator.
		/// </summary>
		[Category("Appearance"), Description("The extent of a toolbar separator.")]
		public int ToolBarSeparatorExtent {
			get {
				return toolBarSeparatorExtent;
			}
			set {
				if (toolBarSeparatorExtent == value)
					return;
				toolBarSeparatorExtent = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Resets the <see cref="ToolBarSeparatorExtent"/> property to the default value.
		/// </summary>
		public virtual void ResetToolBarSeparatorExtent() {
			ToolBarSeparatorExtent = 6;
		}

		/// <summary>
		/// Indicates whether the <see cref="ToolBarSeparatorExtent"/> property should be persisted.
		/// </summary>
		/// <returns>
		/// <b>true</b> if the property value has changed from its default; otherwise, <b>false</b>.
		/// </returns>
		public virtual bool ShouldSerializeToolBarSeparatorExtent() {
			return (ToolBarSeparatorExtent != 6);
		}

		/// <summary>
		/// Gets or sets the extent of the drop-down portion of a split button in a toolbar.
		/// </summary>
		[Category("Appearance"), Description("The extent of the drop-down portion of a split button in a toolbar.")]
		public int ToolBarSplitButtonPopupExtent {
			get {
				return toolBarSplitButtonPopupExtent;
			}
			set {
				if (toolBarSplitButtonPopupExtent == value)
					return;
				toolBarSplitButtonPopupExtent = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Resets the <see cref="ToolBarSplitButtonPopupExtent"/> property to the default value.
		/// </summary>
		public virtual void ResetToolBarSplitButtonPopupExtent() {
			ToolBarSplitButtonPopupExtent = 10;
		}

		/// <summary>
		/// Indicates whether the <see cref="ToolBarSplitButtonPopupExtent"/> property should be persisted.
		/// </summary>
		/// <returns>
		/// <b>true</b> if the property value has changed from its default; otherwise, <b>false</b>.
		/// </returns>
		public virtual bool ShouldSerializeToolBarSplitButtonPopupExtent() {
			return (ToolBarSplitButtonPopupExtent != 10);
		}
	}
}

/// <summary>
/// Provides a built-in renderer factory for Office 2003.
/// </summary>
internal class OfficeBarRendererFactory : IUIRendererFactory {
	#region IUIRendererFactory Members

	/// <summary>
	/// Each call builds a new renderer from the color scheme that UIRendererManager holds at that
	/// moment. A later change to the scheme does not update renderers already created.
	/// </summary>
	IUIRenderer IUIRendererFactory.CreateRenderer() {
		// The caller owns the returned renderer. It subscribes to system events in its
		// constructor, so it should be disposed when no longer used.
		return new Office2003BarRenderer(UIRendererManager.ColorScheme);
	}

	#endregion
}
