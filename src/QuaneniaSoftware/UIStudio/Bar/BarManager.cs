/*
 * Attaches menu bars, toolbars and popups to a host control or form, and routes keyboard shortcuts
 * and command events for them. SetHostControl finds or creates the four dock areas and orders them
 * in the host's z-order, then subscribes to form and MDI client events. Bars call LinkHandler to
 * ask for the manager, its modes or shortcut bookkeeping, and unhandled requests go on to
 * CommandLinkHandler. Shortcuts live in a nested lookup keyed by mode, then chord key, then key.
 * Between BeginInit and EndInit, single shortcut edits are skipped, and EndInit rebuilds the whole
 * lookup before reapplying the host control.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Collections;
using System.Reflection;
using QuaneniaSoftware.Products;
using QuaneniaSoftware.Products.WinUICore;
using QuaneniaSoftware.WinUICore.Commands;

namespace QuaneniaSoftware.UIStudio.Bar
{

	/// <summary>
	/// Represents a component that manages the <see cref="MenuBar"/>, <see cref="ToolBar"/>, and related controls and links.
	/// </summary>
	[LicenseProvider(typeof(BarManagerLicenseProvider))]
	[ToolboxBitmap(typeof(BarManager))]
	[DefaultEvent("CommandClick")]
	[Designer(typeof(BarManagerDesigner))]
	[ToolboxItem(true)]
	public partial class BarManager : Component, ICommandTarget, ISupportInitialize
	{
		// Fields
		private Image							dragImage;
		private BarCustomizeTracker				customizeTracker;
		private bool designModeResizing;
		private BarCommandCollection			commands;
		private int								tearOffToolBarCount;
		private Timer							updateTimer;
		private BarCustomizeDropTarget			customizeDropTarget;
		private BarDockTracker					dockTracker;
		private BarCustomizeMode				customizeMode;
		private BarCommandLink					customizeSelectedCommandLink;
		private BarKeyboardRouter				keyboardRouter;
		private BarManagerDockableToolBarCollection		dockableToolBars;
		private BarDockArea						dockBottom;
		private BarDockArea						dockLeft;
		private BarDockArea						dockRight;
		private BarDockArea						dockTop;
		private ICommandTarget					defaultCommandTarget;
		private bool							isCustomizing;
		private Control							parentControl;
		private System.Windows.Forms.Form parentForm;
		/// <summary>
		/// Holds the MDI client whose events are currently subscribed; SetMdiClient compares
		/// against it so the same client is never subscribed twice.
		/// </summary>
		private MdiClientTracker mdiTracker;
		private ImageList imageList;
		/// <summary>
		/// True only between BeginInit and EndInit; while set, AddKeyboardShortcut and
		/// RemoveKeyboardShortcut return at once, because EndInit rebuilds the lookup from every
		/// command anyway.
		/// </summary>
		private bool isDeserializing;
		private QuaneniaLicense _license;
		private MenuBar							mainMenuBar;
		private PopupMenuCollection				popupMenus;
		private bool disposed;
		private IBarRenderer					renderer;
		private object							tag;
		private DockableToolBar					activeDockableToolBar;
		private BarMouseTracker					mouseTracker;
		private Control							focusedControl;
		private DockableToolBar.TearOffTracker	tearOffTracker;
		internal Cursor							DragCursor;
		internal Cursor							CopyCursor;
		internal Cursor							NoDropCursor;
		/// <summary>
		/// Backing delegates for the public events below; each event's add and remove accessors
		/// combine into or remove from these fields.
		/// </summary>
		private System.EventHandler ClipboardChangedEvent;
		private BarCommandLinkEventHandler CommandClickEvent;
		private BarCommandLinkEventHandler CommandPopupEvent;
		private BarCommandLinkEventHandler CommandUpdateEvent;
		private BarCommandLinkEventHandler CustomizeCommandLinkCreatedEvent;
		private System.EventHandler CustomizeModeChangedEvent;
		private BarCommandLinkEventHandler CustomizeSelectedCommandLinkChangedEvent;
		private BarKeyTypedEventHandler KeyTypedEvent;
		private BarControlEventHandler MenuTearOffEvent;
		private System.EventHandler SelectedModeChangedEvent;

		private bool allowShortcutsChange = true;
		private bool allowToolBarDropDowns = true;
		private bool							enableSelectedCommands = true;
		private ArrayList						menuBars = new ArrayList();
		private System.Collections.ArrayList ToolBarDropDowns = new System.Collections.ArrayList();
		private QuaneniaSoftware.WinUICore.Commands.CommandLinkCollection commandLinks = new QuaneniaSoftware.WinUICore.Commands.CommandLinkCollection();
		private bool							checkCommandNameUniqueness = true;
		private int								demandActivationDelay = 200;
		private bool							allowFormsToCloseWhenInDesigner = true;
		private bool flatButtonPressStyle = true;
		private bool flatPopupMenuStyle = true;
		private bool showFloatingToolBarCaptions = true;
		private bool showFloatingToolBarIcons = true;
		private bool listTextForLowRes = true;
		private bool allowShortcutsWhenNotVisible = true;
		private bool enableScreenTips = true;
		private bool showFlatToolBarBorders = true;
		private bool allowCustomize = true;
		private bool allowMenuTearOff = true;
		private bool allowToolBarCustomize = true;
		private bool showShortcutsInScreenTips = true;
		private bool allowQuickCustomize = true;
		private BarModeCollection modes = new BarModeCollection();
		private BarPopupAnimation				popupAnimation = BarPopupAnimation.Fade;
		private KeysCollection					shortcutCancelKeys = new KeysCollection();
		private bool updateEnabled = true;
		private string selectedMode = null;
		private ArrayList						toolBars = new ArrayList();
		/// <summary>
		/// Defaults to no chord key, which the comparisons elsewhere treat as meaning no chord has
		/// been started.
		/// </summary>
		private Keys chordKey = Keys.None;
		/// <summary>
		/// Three levels of Hashtable: the mode name (or a fixed default key when a shortcut has no
		/// mode) maps to a table keyed by chord key, which maps to a table from key to BarCommand.
		/// </summary>
		private Hashtable keyboardShortcutTable = new Hashtable();

		// Events

		[Category("Action"), Description("Occurs when the contents of the clipboard are changed.")]
		public event System.EventHandler ClipboardChanged {
			// Synchronized locks on this instance for the duration of add or remove, so concurrent
			// subscribers cannot lose each other's delegate during the read-combine-write on the
			// backing field; every event below uses the same pattern.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				ClipboardChangedEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				ClipboardChangedEvent -= value;
			}
		}

		[Category("Action"), Description("Occurs when a BarCommand is clicked.")]
		public event BarCommandLinkEventHandler CommandClick {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				CommandClickEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				CommandClickEvent -= value;
			}
		}

		[Category("Action"), Description("Occurs when a BarCommand that causes a popup is clicked.")]
		public event BarCommandLinkEventHandler CommandPopup {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				CommandPopupEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				CommandPopupEvent -= value;
			}
		}

		[Category("Action"), Description("Occurs when a BarCommand should be updated.")]
		public event BarCommandLinkEventHandler CommandUpdate {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				CommandUpdateEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				CommandUpdateEvent -= value;
			}
		}

		[Category("Action"), Description("Occurs when a CommandLink is first dropped from the Customize dialog, allowing for initial customization.")]
		public event BarCommandLinkEventHandler CustomizeCommandLinkCreated {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				CustomizeCommandLinkCreatedEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				CustomizeCommandLinkCreatedEvent -= value;
			}
		}

		[Category("Action"), Description("Occurs when the CustomizeMode property is changed, indicating to start or end customize mode.")]
		public event System.EventHandler CustomizeModeChanged {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				CustomizeModeChangedEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				CustomizeModeChangedEvent -= value;
			}
		}

		[Category("Action"), Description("Occurs when the CustomizeSelectedCommandLink property is changed, while in customize mode.")]
		public event BarCommandLinkEventHandler CustomizeSelectedCommandLinkChanged {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				CustomizeSelectedCommandLinkChangedEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				CustomizeSelectedCommandLinkChangedEvent -= value;
			}
		}

		[Category("Action"), Description("Occurs when a key is typed.")]
		public event BarKeyTypedEventHandler KeyTyped {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				KeyTypedEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				KeyTypedEvent -= value;
			}
		}

		[Category("Action"), Description("Occurs when a menu is torn-off to create a dockable toolbar.")]
		public event BarControlEventHandler MenuTearOff {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				MenuTearOffEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				MenuTearOffEvent -= value;
			}
		}

		[Category("Action"), Description("Occurs after the SelectedMode property is changed.")]
		public event System.EventHandler SelectedModeChanged {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				SelectedModeChangedEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				SelectedModeChangedEvent -= value;
			}
		}

		// Methods
		public BarManager() {
			// Create default collections
			commands = new BarCommandCollection(this);
			// Each collection is handed this manager at construction, so the collection is tied to
			// this instance from the start.
			popupMenus = new PopupMenuCollection(this);
			dockableToolBars = new BarManagerDockableToolBarCollection(this);

			mdiTracker = new MdiClientTracker();

			// Initialize the demand update timer
			updateTimer = new Timer();
			// Only the Tick handler is attached here; the constructor neither starts the timer nor
			// sets its interval.
			updateTimer.Tick += new EventHandler(updateTimer_Tick);

			// Get the cursors
			DragCursor = QuaneniaSoftware.Products.WinUICore.AssemblyInfo.Instance.Resources.GetCursor(CursorResource.BarMenuTearOffCursor);
			CopyCursor = QuaneniaSoftware.Products.WinUICore.AssemblyInfo.Instance.Resources.GetCursor(CursorResource.BarLinksDragDropCopyCursor);
			NoDropCursor = QuaneniaSoftware.Products.WinUICore.AssemblyInfo.Instance.Resources.GetCursor(CursorResource.BarLinksForceDropMoveCursor);

			// Validate the license
			QuaneniaSoftware.Products.QuaneniaLicenseProvider.EnsureLicenseProvider(this, typeof(BarManagerLicenseProvider));
			// LicenseManager.Validate throws a LicenseException when no valid license is granted;
			// the as cast leaves _license null if the granted license is of another type.
			_license = System.ComponentModel.LicenseManager.Validate(this.GetType(), Assembly.GetCallingAssembly()) as QuaneniaLicense;
		}

		/// <summary>
		/// Explicit interface implementation, so the shared commandLinks collection is reachable
		/// only through an ICommandTarget reference.
		/// </summary>
		QuaneniaSoftware.WinUICore.Commands.CommandLinkCollection ICommandTarget.CommandLinks {
			get {
				return commandLinks;
			}
		}

		/// <summary>
		/// Called by designer-generated code before properties are set, so the shortcut edits that
		/// follow are collected in bulk rather than one by one.
		/// </summary>
		void ISupportInitialize.BeginInit()	{
			isDeserializing = true;
		}

		/// <summary>
		/// The flag is cleared before the rebuild so later edits update the lookup incrementally
		/// again; the stored parent is then passed through HostContainerControl so host setup runs
		/// after all properties are loaded, and patches are hooked only at run time.
		/// </summary>
		void ISupportInitialize.EndInit() {
			isDeserializing = false;
			RebuildKeyboardShortcutTable();
			if (parentControl != null)
				HostContainerControl = parentControl;
			if (!DesignMode)
				HookUpPatches();
		}

		/// <summary>
		/// Dispatches requests from bars and links by flag and writes any answer to e.ReturnValue;
		/// any flag not listed here goes on to CommandLinkHandler.
		/// </summary>
		internal void LinkHandler(object sender, BarProcessEventArgs e) {
			switch (e.Flag) {

				case BarProcessFlag.GetBarManager:
					e.ReturnValue = this;
					break;

				case BarProcessFlag.GetModes:

					// Return the modes
					e.ReturnValue = modes.ToArray();
					break;

				case BarProcessFlag.NotifyCategoryItemAdded:

					// Invoke the method
					AddCommandToCategory((BarCommand)e.Param1, ((BarCommand)e.Param1).Category);
					break;
				
				case BarProcessFlag.NotifyCategoryItemRemoved:

					// Invoke the method
					RemoveCommandFromCategory(((BarCommand)e.Param1).Category);
					break;
				
				case BarProcessFlag.NotifyKeyboardShortcutAdded:

					// Add a shortcut notification
					AddKeyboardShortcut((BarKeyboardShortcut)e.Param1, (BarCommand)e.Param2);
					break;
				
				case BarProcessFlag.NotifyKeyboardShortcutRemoved:

					// A null Param2 means the caller does not know which command owns the
					// shortcut, so the owner is looked up and the shortcut is removed from that
					// command's own collection instead of directly from the lookup.
					if (e.Param2 == null) {	// Unknown command

						// Find the currently referenced command
						BarCommand referencedCmd = FindCommandForShortcut((BarKeyboardShortcut)e.Param1);

						// If found
						if (referencedCmd != null)
							referencedCmd.KeyboardShortcuts.Remove((BarKeyboardShortcut)e.Param1);
					}
					else

						// Remove a shortcut notification
						RemoveKeyboardShortcut((BarKeyboardShortcut)e.Param1);

					break;
				
				case BarProcessFlag.NotifyModeAdded:
					// Null and duplicate mode names are ignored, so modes holds each name once.
					if (e.Param1 != null && !modes.Contains((string)e.Param1))
						modes.Add((string)e.Param1);
					break;

				default:
					CommandLinkHandler(e);
					break;

			}
		}

		private void OnClipboardChanged(object sender, EventArgs e) {
			if (ClipboardChangedEvent != null)
				ClipboardChangedEvent(this, e);
		}

		/// <summary>
		/// On each tick, owned forms are closed first, CommandUpdate is raised for every link on
		/// active dockable toolbars and visible toolbars, and owned forms are then shown or hidden
		/// again; the null check covers a tick arriving after the timer field has been cleared.
		/// </summary>
		private void updateTimer_Tick(object sender, EventArgs e) {
			if (updateTimer == null)
				return;
			
			CloseOwnedForms();

			foreach (DockableToolBar dockTB in dockableToolBars) {
				if (dockTB.Active)
					foreach (BarCommandLink cmdLink in dockTB.CommandLinks)
						OnCommandUpdate(new BarCommandLinkEventArgs(this, cmdLink));
			}
			foreach (ToolBar tb in toolBars) {
				if (tb.Visible)
					foreach (BarCommandLink cmdLink in tb.CommandLinks)
						OnCommandUpdate(new BarCommandLinkEventArgs(this, cmdLink));
			}

			ShowHideOwnedForms();
		}

		private void parentControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
			// Moving the mouse over the host while a tear-off drag is tracked collapses the open
			// menu.
			if (tearOffTracker.IsTracking())
				CollapseActiveMenu(true);
		}
		
		private void parentControl_LostFocus(object sender, System.Windows.Forms.MouseEventArgs e) {
			CloseActiveMenu();
		}

		/// <summary>
		/// Only a left click on the form closes open popups; other buttons leave them open.
		/// </summary>
		private void parentForm_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				ClosePopups();
			}
		}

		/// <summary>
		/// Keeps the MDI subscriptions in step when an MdiClient is added to or removed from the
		/// form after the host was set.
		/// </summary>
		private void parentForm_ControlAdded(object sender, System.Windows.Forms.ControlEventArgs e) {
			if (e.Control is System.Windows.Forms.MdiClient) 
				SetMdiClient((System.Windows.Forms.MdiClient)e.Control);
		}

		private void parentForm_ControlRemoved(object sender, System.Windows.Forms.ControlEventArgs e) {
			if (e.Control is System.Windows.Forms.MdiClient) 
				SetMdiClient(null);
		}

		/// <summary>
		/// Activating a different MDI child changes the state the main menu bar lays out from, so
		/// it is laid out again.
		/// </summary>
		private void parentForm_MdiChildActivate(object sender, System.EventArgs e) {
			LayoutMenuBar();
		}

		private void parentControl_Move(object sender, EventArgs e) {
			// Close all popups
			BarPopupService.GetCurrent().ClosePopups(BarPopupCloseReason.CloseCalled, true);
		}
		
		/// <summary>
		/// Popups are closed on every resize; minimizing closes owned forms, and any other window
		/// state restores them through ShowHideOwnedForms.
		/// </summary>
		private void parentForm_Resize(object sender, System.EventArgs e) {
			// Close all popups
			BarPopupService.GetCurrent().ClosePopups(BarPopupCloseReason.CloseCalled, true);
			if (parentForm.WindowState == System.Windows.Forms.FormWindowState.Minimized) 
				// Hide owned forms
				CloseOwnedForms();
			else
				// Restore owned forms
				ShowHideOwnedForms();
		}

		/// <summary>
		/// Each new MDI child gets a Resize handler, and removed children lose it, so a child
		/// resize re-lays out the main menu bar.
		/// </summary>
		private void mdiClient_ControlAdded(object sender, System.Windows.Forms.ControlEventArgs e) {
			e.Control.Resize += new EventHandler(mdiClient_Child_Resize);
		}

		private void mdiClient_ControlRemoved(object sender, System.Windows.Forms.ControlEventArgs e) {
			e.Control.Resize -= new EventHandler(mdiClient_Child_Resize);
		}
		
		private void mdiClient_Child_Resize(object sender, System.EventArgs e) {
			LayoutMenuBar();
		}

		private void parentControl_ParentChanged(object sender, System.EventArgs e) {
			CommandLinkHandler(new BarProcessEventArgs(BarProcessFlag.Layout, null));
		}

		/// <summary>
		/// The popup's Tag is the link that opened it; the first text box link whose command name
		/// matches a fixed resource name supplies the text for that opening link, and the loop
		/// stops after that match.
		/// </summary>
		internal void menu_Popup(object sender, System.EventArgs e) {
			PopupMenu popupMenu = (PopupMenu)sender;
			BarCommandLink popupLink = (BarCommandLink)popupMenu.Tag;
			foreach (BarCommandLink cmdLink in popupMenu.CommandLinks)
				if (cmdLink is BarTextBoxLink && cmdLink.CommandCore.Name == BarResourceStrings.GetString("ᒷᓊᓖᓎ")) {
					string val = ((BarTextBoxLink)cmdLink).Command.ControlValue;
					if (popupLink.GetText() != val) {
						// A null or empty value, or one equal to the command's own text, sets the
						// link text to null; otherwise the typed value becomes the link's text.
						// The assignment happens only when the value differs from the current
						// text.
						if ("" != val && null != val && popupLink.CommandCore.Text != val)
							popupLink.Text = val;
						else
							popupLink.Text = null;
					}
					break;
				}
		}
		
		/// <summary>
		/// Returns the first MdiClient among the form's direct child controls, or null when there
		/// is no form or no MDI client.
		/// </summary>
		private MdiClient GetMdiClient() {
			if (parentForm != null)
				foreach (Control control in parentForm.Controls)
					if (control is MdiClient)
						return (MdiClient)control;
			return null;
		}
		
		private void LayoutMenuBar() {
			if (mainMenuBar != null)
				((IBarControl)mainMenuBar).Process(new BarProcessEventArgs(BarProcessFlag.Layout, null));
		}

		/// <summary>
		/// Detaches every handler from the previous form, stores the new host and its form, finds
		/// or creates the four dock areas, reorders them, and then subscribes to the new form; a
		/// null control with assignParentIfForm set falls through to AssignParentControl.
		/// </summary>
		internal void SetHostControl(Control control, bool assignParentIfForm) {
			// Remove old parent
			if (parentForm != null) {

				// Release the MDI client
				SetMdiClient(null);

				// Clear the popup owner
				BarPopupService.GetCurrent().SetPopupOwner(this, null);
			
				// Remove event handlers
				parentForm.ControlAdded -= new ControlEventHandler(parentForm_ControlAdded);
				parentForm.ControlRemoved -= new ControlEventHandler(parentForm_ControlRemoved);
				parentForm.MdiChildActivate -= new EventHandler(parentForm_MdiChildActivate);
				parentForm.Move -= parentControl_Move;
				parentForm.Resize -= new EventHandler(parentForm_Resize);
			
			}

			// Assign parent
			this.parentControl = control;

			// Try to initially assign the parent form
			this.parentForm = (parentControl != null) ? parentControl.FindForm() : null;

			// Ensure we have a parent control
			if (parentControl != null) {

				// Find dock areas
				foreach (Control docControl in parentControl.Controls)
					if (docControl is BarDockArea)
						switch (docControl.Dock) {
							case System.Windows.Forms.DockStyle.Left:
								dockLeft = (BarDockArea)docControl;
								break;
							case System.Windows.Forms.DockStyle.Top:
								dockTop = (BarDockArea)docControl;
								break;
							case System.Windows.Forms.DockStyle.Right:
								dockRight = (BarDockArea)docControl;
								break;
							case System.Windows.Forms.DockStyle.Bottom:								
								dockBottom = (BarDockArea)docControl;
								break;
						}

				// Create dock areas if needed
				if (dockLeft == null)
					dockLeft = CreateDockArea(DockStyle.Left);
				else if (dockLeft.Parent != parentControl)
					dockLeft.Parent = parentControl;
				if (dockTop == null)
					dockTop = CreateDockArea(DockStyle.Top);
				else if (dockTop.Parent != parentControl)
					dockTop.Parent = parentControl;
				if (dockRight == null)
					dockRight = CreateDockArea(DockStyle.Right);
				else if (dockRight.Parent != parentControl)
					dockRight.Parent = parentControl;
				if (dockBottom == null)
					dockBottom = CreateDockArea(DockStyle.Bottom);
				else if (dockBottom.Parent != parentControl)
					dockBottom.Parent = parentControl;

				// Order the controls to ensure proper docking modes
				int index = parentControl.Controls.Count - 1;
				int ignoredCount = 0;
				for (int i = index; i >= 0; i--) {
					Control control2 = parentControl.Controls[i];
					if ((control2 is BarDockArea) && ((control2 == dockTop) || (control2 == dockBottom) || (control2 == dockLeft) || (control2 == dockRight)))
						continue;
					if ((control2 is System.Windows.Forms.MdiClient) && parentControl.Controls.Count > 1)
						continue;
					
					// Check for an embedded client control
					if (control2.GetType().Name.StartsWith(BarResourceStrings.GetString("ᒼᓝᓊᓝᓞᓜ"))) {
						parentControl.Controls.SetChildIndex(control2, index);
						ignoredCount++;
						break;
					}

					// Done moving controls
					if (control2.Dock != System.Windows.Forms.DockStyle.None) {
						break;
					}
				}

				// WinForms docks controls from the highest child index down, so placing top then
				// bottom then left then right lets the top and bottom areas span the full width.
				// Example: 6 controls and one counted client give index 5, which puts top at 4,
				// bottom at 3, left at 2 and right at 1.
				parentControl.Controls.SetChildIndex(dockTop, index - ignoredCount);
				parentControl.Controls.SetChildIndex(dockBottom, index - ignoredCount - 1);
				parentControl.Controls.SetChildIndex(dockLeft, (index - ignoredCount) - 2);
				parentControl.Controls.SetChildIndex(dockRight, (index - ignoredCount) - 3);
			}
			else if (assignParentIfForm)
				// Assign parent to this (Form)
				AssignParentControl();

			// parentForm came from FindForm on the new control, so a control not yet placed on a
			// form skips these subscriptions.
			if (parentForm != null) {
				
				// Track the MDI client
				SetMdiClient(GetMdiClient());

				// Store the popup owner
				BarPopupService.GetCurrent().SetPopupOwner(this, parentForm);
			
				// Subscribe event handlers
				parentForm.ControlAdded += new ControlEventHandler(parentForm_ControlAdded);
				parentForm.ControlRemoved += new ControlEventHandler(parentForm_ControlRemoved);
				parentForm.MdiChildActivate += new EventHandler(parentForm_MdiChildActivate);
				parentForm.Move += parentControl_Move;
				parentForm.Resize += new EventHandler(parentForm_Resize);
			
			}
		}

		/// <summary>
		/// Does nothing when the client is unchanged, which keeps handlers from being added twice.
		/// Otherwise the old client's add and remove handlers are detached along with each child's
		/// Resize handler, and then the same set is attached to the new client, if any.
		/// </summary>
		private void SetMdiClient(MdiClient mdiClient) {

			// Subscribe new MDI client
			if (mdiTracker.GetMdiClient() != mdiClient) {

				// Was subscribed previously
				if (mdiTracker.GetMdiClient() != null) {

					// Unsubscribe control added / removed event handlers
					mdiTracker.GetMdiClient().ControlAdded -= mdiClient_ControlAdded;
					mdiTracker.GetMdiClient().ControlRemoved -= mdiClient_ControlRemoved;

					// Unsubscribe contained MDI child event handler for each control in the client collection
					foreach (Control control2 in mdiTracker.GetMdiClient().Controls)
						control2.Resize -= mdiClient_Child_Resize;
					
				}

				// Store new MDI client
				mdiTracker.SetMdiClient(mdiClient);

				// Subscribe MDI client
				if (mdiTracker.GetMdiClient() != null) {
					
					// Subscribe control added / removed event handlers
					mdiTracker.GetMdiClient().ControlAdded += new ControlEventHandler(mdiClient_ControlAdded);
					mdiTracker.GetMdiClient().ControlRemoved += new ControlEventHandler(mdiClient_ControlRemoved);

					// Subscribe contained MDI child event handler for each control in the client collection
					foreach (Control control2 in mdiTracker.GetMdiClient().Controls)
						control2.Resize += new EventHandler(mdiClient_Child_Resize);

				}
			}
		}

		/// <summary>
		/// A null Mode is filed under a fixed default key, and missing inner tables are created on
		/// demand. Example: Mode "Edit", ChordKey Ctrl+K and Key Ctrl+C store the command at
		/// keyboardShortcutTable["Edit"][Ctrl+K][Ctrl+C]. A second command with the same three
		/// values replaces the first.
		/// </summary>
		private void AddKeyboardShortcutToTable(BarKeyboardShortcut shortcut, BarCommand command) {
			// Get the table for the mode
			string mode = (shortcut.Mode == null) ? BarResourceStrings.GetString("ᒑᒰᓕᓘᓋᓊᓕᒒ") : shortcut.Mode;
			Hashtable modeTable = (Hashtable)keyboardShortcutTable[mode];
			if (modeTable == null) {
				modeTable = new Hashtable();
				keyboardShortcutTable[mode] = modeTable;
			}

			// Get the table for the chord key
			Hashtable chordTable = (Hashtable)modeTable[shortcut.ChordKey];
			if (chordTable == null) {
				chordTable = new Hashtable();
				modeTable[shortcut.ChordKey] = chordTable;
			}

			// Store the command
			chordTable[shortcut.Key] = command;
		}

		/// <summary>
		/// Clears the lookup and re-adds every shortcut of every command in collection order, so on
		/// duplicates the later command wins.
		/// </summary>
		private void RebuildKeyboardShortcutTable() {
			keyboardShortcutTable.Clear();
			foreach (BarCommand command in commands)
				foreach (BarKeyboardShortcut shortcut in command.KeyboardShortcuts)
					AddKeyboardShortcutToTable(shortcut, command);
		}

		/// <summary>
		/// Follows the same three levels as AddKeyboardShortcutToTable and returns null as soon as
		/// any level is missing.
		/// </summary>
		internal BarCommand FindCommandForShortcut(BarKeyboardShortcut shortcut) {
			string mode = (shortcut.Mode == null) ? BarResourceStrings.GetString("ᒑᒰᓕᓘᓋᓊᓕᒒ") : shortcut.Mode;
			Hashtable modeTable = (Hashtable)keyboardShortcutTable[mode];
			if (modeTable == null)
				return null;
			Hashtable chordTable = (Hashtable)modeTable[shortcut.ChordKey];
			if (chordTable == null)
				return null;
			return (BarCommand)chordTable[shortcut.Key];
		}

		internal void AddKeyboardShortcut(BarKeyboardShortcut shortcut, BarCommand command) {
			if (isDeserializing)
				return;
			AddKeyboardShortcutToTable(shortcut, command);
		}

		/// <summary>
		/// Removes the key, then drops the chord table and the mode table when they become empty,
		/// so the lookup holds no empty tables and later lookups stop at the first missing level.
		/// </summary>
		internal void RemoveKeyboardShortcut(BarKeyboardShortcut shortcut) {
			if (isDeserializing)
				return;
			string mode = (shortcut.Mode == null) ? BarResourceStrings.GetString("ᒑᒰᓕᓘᓋᓊᓕᒒ") : shortcut.Mode;
			Hashtable modeTable = (Hashtable)keyboardShortcutTable[mode];
			if (modeTable == null)
				return;
			Hashtable chordTable = (Hashtable)modeTable[shortcut.ChordKey];
			if (chordTable == null)
				return;

			// Remove the shortcut and any emptied tables
			chordTable.Remove(shortcut.Key);
			if (chordTable.Count == 0)
				modeTable.Remove(shortcut.ChordKey);
			if (modeTable.Count == 0)
				keyboardShortcutTable.Remove(mode);
		}
		
		/// <summary>
		/// Does nothing for a null or disabled link. Forced clicks on buttons and split buttons
		/// clear the selection, close popups and raise the click through the top-level bar control.
		/// Forced clicks on combo boxes and text boxes only clear and close. Popup links are
		/// selected, raise the popup event and move the selection into the opened popup.
		/// </summary>
		internal static void RaiseCommandClick(BarCommandLink cmdLink, bool forceClick) {

			// Get the top level control
			IBarControl topLevel = (cmdLink != null) ? GetTopLevelBarControl(cmdLink.BarControl) : null;

			if (cmdLink != null && cmdLink.GetEnabled()) {

				// Branch order matters: a forced click on a button-type link takes this branch
				// even if the link also implements IBarPopupCommandLink, and without forceClick
				// such a link reaches the popup branch only if it implements that interface.
				if (forceClick && (cmdLink is BarButtonLink || cmdLink is BarSplitButtonLink)) {

					cmdLink.BarControl.SelectedCommandLink = null;

					// Close the current popup
					BarPopupService.GetCurrent().ClosePopups(BarPopupCloseReason.ApplicationClicked, true);

					// Invoke the event
					topLevel.Process(new BarProcessEventArgs(BarProcessFlag.RaiseCommandClickEvent, cmdLink));

				}
				else if (forceClick && (cmdLink is BarComboBoxLink || cmdLink is BarTextBoxLink)) {

					cmdLink.BarControl.SelectedCommandLink = null;
					
					// Close the current popup
					BarPopupService.GetCurrent().ClosePopups(BarPopupCloseReason.ApplicationClicked, true);

				}
				else if (cmdLink is IBarPopupCommandLink) {

					// Store as the selected link
					cmdLink.BarControl.SelectedCommandLink = cmdLink;

					// Invoke the event
					topLevel.Process(new BarProcessEventArgs(BarProcessFlag.RaiseCommandPopupEvent, cmdLink));
					
					// Try to move into the popup area
					IBarControl selControl = BarPopupService.GetCurrent().SelectNearestControl(cmdLink.BarControl);
					if (selControl != null) 
						selControl.SelectNextCommandLink();

				}

			}
		}
	}
}
