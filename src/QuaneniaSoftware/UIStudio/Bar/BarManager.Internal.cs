using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using QuaneniaSoftware.WinUICore;

namespace QuaneniaSoftware.UIStudio.Bar
{

	public partial class BarManager
	{
		// Fields
		private Hashtable categories = new Hashtable();

		#region Properties

		/// <summary>
		/// Gets the commands of the manager.
		/// </summary>
		public BarCommandCollection Commands {
			get { return commands; }
		}

		/// <summary>
		/// Gets the dockable toolbars of the manager.
		/// </summary>
		internal BarManagerDockableToolBarCollection DockableToolBars {
			get { return dockableToolBars; }
		}

		/// <summary>
		/// Gets the standalone toolbars of the manager, whose links get update events.
		/// </summary>
		internal ArrayList ToolBars {
			get { return toolBars; }
		}

		/// <summary>
		/// Gets the popup menus of the manager.
		/// </summary>
		internal PopupMenuCollection PopupMenus {
			get { return popupMenus; }
		}

		/// <summary>
		/// Gets or sets the control that hosts the dock areas. Setting it moves the dock areas to the
		/// control; with null, the root form of the designer host becomes the parent form. While the
		/// manager is initializing, the control is only kept, and EndInit moves the dock areas to it
		/// once the host's other controls are added.
		/// </summary>
		public Control HostContainerControl {
			get { return parentControl; }
			set {
				if (isDeserializing) {
					parentControl = value;
					return;
				}
				SetHostControl(value, true);
				ResetUpdateTimer();
			}
		}

		/// <summary>
		/// Gets the active MDI child of the host form, or null.
		/// </summary>
		internal Form ActiveMdiChildForm {
			get { return (parentForm != null) ? parentForm.ActiveMdiChild : null; }
		}

		/// <summary>
		/// Gets or sets the selected mode. A dockable toolbar that has modes is active only in those
		/// modes, as when a layout is read.
		/// </summary>
		[Category("Behavior"), DefaultValue(null), Description("The mode in which the dockable toolbars that have modes are active.")]
		public string SelectedMode {
			get { return selectedMode; }
			set {
				if (selectedMode == value)
					return;
				selectedMode = value;

				foreach (DockableToolBar toolBar in dockableToolBars) {
					if ((toolBar.IsDockable()) && (toolBar.Modes.Count > 0)) {
						if (toolBar.Modes.Contains(selectedMode))
							ActivateDockableToolBarInternal(toolBar);
						else if (toolBar.Active)
							DeactivateDockableToolBarInternal(toolBar, false, false);
					}
				}

				if (SelectedModeChangedEvent != null)
					SelectedModeChangedEvent(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the customize mode.
		/// </summary>
		internal BarCustomizeMode CustomizeMode {
			get { return customizeMode; }
			set {
				if (customizeMode == value)
					return;
				customizeMode = value;

				// The toolbars take dropped commands only while customizing
				foreach (DockableToolBar toolBar in dockableToolBars)
					toolBar.AllowDrop = (customizeMode != BarCustomizeMode.None);

				if (CustomizeModeChangedEvent != null)
					CustomizeModeChangedEvent(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets the link selected while customizing, or null.
		/// </summary>
		internal BarCommandLink CustomizeSelectedCommandLink {
			get { return customizeSelectedCommandLink; }
		}

		/// <summary>
		/// Gets the renderer that draws the bars, made by the Office renderer factory when first asked for.
		/// </summary>
		internal BarRenderer Renderer {
			get {
				if (renderer == null)
					renderer = (BarRenderer)((IUIRendererFactory)new global::OfficeBarRendererFactory()).CreateRenderer();
				return (BarRenderer)renderer;
			}
		}

		#endregion

		/// <summary>
		/// Releases the resources used by the manager: the update timer stops.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				disposed = true;
				updateTimer.Stop();
				updateTimer.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Layout

		/// <summary>
		/// Writes the layout as XML to a stream, which is left open.
		/// </summary>
		/// <param name="stream">The stream to write to.</param>
		/// <param name="complete">
		/// <b>true</b> to write the commands, toolbars and popup menus; <b>false</b> to write only what
		/// differs from the design-time layout.
		/// </param>
		public void SaveLayoutToXml(Stream stream, bool complete) {
			XmlTextWriter xmlWriter = new XmlTextWriter(stream, Encoding.UTF8);
			new BarLayoutXmlSerializer().WriteLayout(this, xmlWriter, complete);
		}

		/// <summary>
		/// Reads a layout written by <see cref="SaveLayoutToXml"/> from a stream.
		/// </summary>
		/// <param name="stream">
		/// The stream to read from; it must be seekable, because a complete layout is read in two passes.
		/// </param>
		public void LoadLayoutFromXml(Stream stream) {
			if (!stream.CanSeek)
				throw new ArgumentException("The stream must be seekable: a complete layout is read in two passes.", "stream");
			new BarLayoutXmlSerializer().ReadLayout(this, stream);
		}

		#endregion

		#region Processing

		/// <summary>
		/// Processes a flag sent to the manager; the same as <see cref="OnProcess"/>.
		/// </summary>
		internal void Process(BarProcessEventArgs e) {
			OnProcess(e);
		}

		/// <summary>
		/// Processes a flag sent to the manager by a bar control, the customize dialog or the layout
		/// serializer, as <see cref="LinkHandler"/> does for the commands.
		/// </summary>
		internal void OnProcess(BarProcessEventArgs e) {
			LinkHandler(this, e);
		}

		/// <summary>
		/// Hands each flag that <see cref="LinkHandler"/> doesn't handle itself to what it concerns:
		/// the click and popup flags raise the events; Layout, Paint and the link flags go to the
		/// toolbars and popup menus, which handle them for their links, and the link flags also go to
		/// the commands, for their default links.
		/// </summary>
		private void CommandLinkHandler(BarProcessEventArgs e) {
			switch (e.Flag) {

				case BarProcessFlag.RaiseCommandClickEvent: {
					BarCommandLink commandLink = (BarCommandLink)e.Param1;
					BarCommandLinkEventArgs args = new BarCommandLinkEventArgs(this, commandLink);

					// The command's own Click is raised first, then the manager's CommandClick.
					BarCommand command = commandLink.CommandCore;
					if (command is BarButtonCommand)
						((BarButtonCommand)command).RaiseClickEvent(args);
					else if (command is BarSplitButtonCommand)
						((BarSplitButtonCommand)command).RaiseClickEvent(args);
					else if (command is BarTextBoxCommand)
						((BarTextBoxCommand)command).RaiseClickEvent(args);

					if (CommandClickEvent != null)
						CommandClickEvent(this, args);
					break;
				}

				case BarProcessFlag.RaiseCommandPopupEvent:
					if (CommandPopupEvent != null)
						CommandPopupEvent(this, new BarCommandLinkEventArgs(this, (BarCommandLink)e.Param1));
					break;

				case BarProcessFlag.Layout:
				case BarProcessFlag.Paint:
					ProcessBarControls(e);
					break;

				case BarProcessFlag.RemoveCommandLinksForCommand:
					ProcessBarControls(e);
					ProcessCommands(e);

					// A removed link can't stay selected
					if ((customizeSelectedCommandLink != null) && (customizeSelectedCommandLink.CommandCore == e.Param1))
						SelectCommandLink(null);
					break;

				case BarProcessFlag.SyncCommands:
					// The links are synced against this manager
					ProcessBarControls(new BarProcessEventArgs(BarProcessFlag.SyncCommands, this, e.Param2));
					ProcessCommands(new BarProcessEventArgs(BarProcessFlag.SyncCommands, this, e.Param2));
					break;

				case BarProcessFlag.UpdateCommandLinkMnemonics:
				case BarProcessFlag.UpdateCommandLinkDesignerDefaults:
					ProcessBarControls(e);
					ProcessCommands(e);
					break;

			}
		}

		/// <summary>
		/// Hands a flag to the toolbars and popup menus.
		/// </summary>
		private void ProcessBarControls(BarProcessEventArgs e) {
			foreach (DockableToolBar toolBar in dockableToolBars)
				((IBarControl)toolBar).Process(e);
			foreach (PopupMenu popupMenu in popupMenus)
				((IBarControl)popupMenu).Process(e);
		}

		/// <summary>
		/// Hands a flag to the commands.
		/// </summary>
		private void ProcessCommands(BarProcessEventArgs e) {
			foreach (BarCommand command in commands)
				command.Process(e);
		}

		/// <summary>
		/// Points each link at the manager's command of the same full name: a link to another command
		/// object is replaced by a link to the manager's command with the same text, group, default
		/// text and sub-links. The flag then goes on to the link, so that popup links sync their own.
		/// </summary>
		internal static void SyncCommands(BarCommandLinkCollection commandLinks, BarManager barManager, SyncState syncState) {
			BarProcessEventArgs e = new BarProcessEventArgs(BarProcessFlag.SyncCommands, barManager, syncState);
			for (int index = 0; index < commandLinks.Count; index++) {
				BarCommandLink commandLink = commandLinks[index];
				BarCommand command = barManager.Commands[commandLink.CommandCore.FullName];
				if ((command != null) && (command != commandLink.CommandCore)) {
					BarCommandLink syncedLink = command.CreateCommandLink();
					syncedLink.Text = commandLink.Text;
					syncedLink.BeginAGroup = commandLink.BeginAGroup;
					syncedLink.DefaultText = commandLink.DefaultText;
					BarCommandLinkCollection subLinks = commandLink.GetCommandLinks();
					BarCommandLinkCollection syncedSubLinks = syncedLink.GetCommandLinks();
					if ((subLinks != null) && (syncedSubLinks != null)) {
						syncedSubLinks.Clear();
						syncedSubLinks.AddRange(subLinks.CloneToArray());
					}
					commandLinks.RemoveAt(index);
					commandLinks.Insert(index, syncedLink);
					commandLink = syncedLink;
				}
				commandLink.Process(e);
			}
		}

		/// <summary>
		/// Gets the bar control that owns the control: a popup menu's Tag is the link that opened it,
		/// so the walk goes up through those links to a control no link opened.
		/// </summary>
		private static IBarControl GetTopLevelBarControl(IBarControl control) {
			while (control is PopupMenu) {
				BarCommandLink openingLink = ((PopupMenu)control).Tag as BarCommandLink;
				if ((openingLink == null) || (openingLink.BarControl == null))
					break;
				control = openingLink.BarControl;
			}
			return control;
		}

		/// <summary>
		/// Raises <see cref="CommandUpdate"/>.
		/// </summary>
		private void OnCommandUpdate(BarCommandLinkEventArgs e) {
			if (CommandUpdateEvent != null)
				CommandUpdateEvent(this, e);
		}

		/// <summary>
		/// Raises <see cref="CustomizeCommandLinkCreated"/> for a link dropped from the Customize dialog.
		/// </summary>
		internal void RaiseCustomizeCommandLinkCreated(BarCommandLink commandLink) {
			if (CustomizeCommandLinkCreatedEvent != null)
				CustomizeCommandLinkCreatedEvent(this, new BarCommandLinkEventArgs(this, commandLink));
		}

		#endregion

		#region Toolbars

		/// <summary>
		/// Activates a toolbar: it goes into a row of the dock area of its position.
		/// </summary>
		internal void ActivateToolBar(DockableToolBar toolBar) {
			ActivateDockableToolBarInternal(toolBar);
		}

		/// <summary>
		/// Deactivates a toolbar: it goes out of its dock area.
		/// </summary>
		internal void DeactivateToolBar(DockableToolBar toolBar, bool resetRows, bool remove) {
			DeactivateDockableToolBarInternal(toolBar, resetRows, remove);
		}

		/// <summary>
		/// Puts the toolbar into a row of the dock area of its position. The first menu bar activated
		/// becomes the main menu bar.
		/// </summary>
		internal void ActivateDockableToolBarInternal(DockableToolBar toolBar) {
			toolBar.ActivateInternal();
			if ((mainMenuBar == null) && (toolBar is MenuBar))
				mainMenuBar = (MenuBar)toolBar;
		}

		/// <summary>
		/// Takes the toolbar out of its dock area, forgetting its row when <paramref name="resetRows"/>
		/// is true, and removes it from <see cref="DockableToolBars"/> when <paramref name="remove"/> is true.
		/// </summary>
		internal void DeactivateDockableToolBarInternal(DockableToolBar toolBar, bool resetRows, bool remove) {
			toolBar.DeactivateInternal(resetRows);
			if (mainMenuBar == toolBar)
				mainMenuBar = null;
			if (remove)
				dockableToolBars.Remove(toolBar);
		}

		/// <summary>
		/// Gets the dock area of a position: null for Floating or when no host is set.
		/// </summary>
		internal BarDockArea GetDockArea(DockableToolBarPosition position) {
			if (parentControl == null)
				return null;
			switch (position) {
				case DockableToolBarPosition.Left:
					return dockLeft;
				case DockableToolBarPosition.Top:
					return dockTop;
				case DockableToolBarPosition.Right:
					return dockRight;
				case DockableToolBarPosition.Bottom:
					return dockBottom;
				default:
					return null;
			}
		}

		/// <summary>
		/// Creates a dock area on the host control.
		/// </summary>
		private BarDockArea CreateDockArea(DockStyle dock) {
			BarDockArea dockArea = new BarDockArea(this);
			dockArea.Dock = dock;
			dockArea.Parent = parentControl;
			return dockArea;
		}

		#endregion

		#region Categories

		/// <summary>
		/// Gets the categories of the commands, sorted.
		/// </summary>
		internal string[] GetAllCategories() {
			string[] names = new string[categories.Count];
			categories.Keys.CopyTo(names, 0);
			Array.Sort(names);
			return names;
		}

		/// <summary>
		/// Counts a command in its category.
		/// </summary>
		private void AddCommandToCategory(BarCommand command, string category) {
			if (category == null)
				return;
			object count = categories[category];
			categories[category] = (count == null) ? 1 : (int)count + 1;
		}

		/// <summary>
		/// Uncounts a command from its category; the category goes with its last command. A category
		/// that <see cref="ResetAsserter"/> already forgot is skipped.
		/// </summary>
		private void RemoveCommandFromCategory(string category) {
			if ((category == null) || (categories[category] == null))
				return;
			int count = (int)categories[category] - 1;
			if (count == 0)
				categories.Remove(category);
			else
				categories[category] = count;
		}

		/// <summary>
		/// Forgets the categories and keyboard shortcuts counted for the commands, before the whole
		/// command set is replaced.
		/// </summary>
		internal void ResetAsserter() {
			categories.Clear();
			keyboardShortcutTable.Clear();
		}

		#endregion

		#region Customizing

		/// <summary>
		/// Selects a link while customizing and raises <see cref="CustomizeSelectedCommandLinkChanged"/>;
		/// the bars of the old and new links repaint.
		/// </summary>
		internal void SelectCommandLink(BarCommandLink commandLink) {
			if (customizeSelectedCommandLink == commandLink)
				return;
			BarCommandLink oldCommandLink = customizeSelectedCommandLink;
			customizeSelectedCommandLink = commandLink;

			if ((oldCommandLink != null) && (oldCommandLink.BarControl != null))
				oldCommandLink.BarControl.Process(new BarProcessEventArgs(BarProcessFlag.Paint, oldCommandLink));
			if ((commandLink != null) && (commandLink.BarControl != null))
				commandLink.BarControl.Process(new BarProcessEventArgs(BarProcessFlag.Paint, commandLink));

			if (CustomizeSelectedCommandLinkChangedEvent != null)
				CustomizeSelectedCommandLinkChangedEvent(this, new BarCommandLinkEventArgs(this, commandLink));
		}

		/// <summary>
		/// Ends customizing: no link stays selected and the bars lay out their edited links.
		/// </summary>
		internal void OnCustomizeEnded() {
			SelectCommandLink(null);
			CommandLinkHandler(new BarProcessEventArgs(BarProcessFlag.Layout, null));
		}

		#endregion

		#region Host

		/// <summary>
		/// Takes the root form of the designer host as the parent form when no host control is set.
		/// </summary>
		private void AssignParentControl() {
			IDesignerHost designerHost = (IDesignerHost)GetService(typeof(IDesignerHost));
			if ((designerHost != null) && (designerHost.RootComponent is Form))
				parentForm = (Form)designerHost.RootComponent;
		}

		/// <summary>
		/// Subscribes the handlers that close popups when the host form is clicked and lay the bars
		/// out when the host control moves to another parent.
		/// </summary>
		private void HookUpPatches() {
			if (parentForm != null) {
				parentForm.MouseDown -= new MouseEventHandler(parentForm_MouseDown);
				parentForm.MouseDown += new MouseEventHandler(parentForm_MouseDown);
			}
			if (parentControl != null) {
				parentControl.ParentChanged -= new EventHandler(parentControl_ParentChanged);
				parentControl.ParentChanged += new EventHandler(parentControl_ParentChanged);
			}
		}

		/// <summary>
		/// Runs the update timer every <see cref="demandActivationDelay"/> ms while a host is set and
		/// updates are enabled.
		/// </summary>
		private void ResetUpdateTimer() {
			updateTimer.Interval = demandActivationDelay;
			updateTimer.Enabled = (parentControl != null) && updateEnabled;
		}

		/// <summary>
		/// Hides the forms of floating toolbars owned by the host form.
		/// </summary>
		private void CloseOwnedForms() {
			foreach (DockableToolBar toolBar in dockableToolBars) {
				Form form = GetOwnedForm(toolBar);
				if ((form != null) && (form.Visible))
					form.Hide();
			}
		}

		/// <summary>
		/// Shows the form of each floating toolbar that is active while the host form is not
		/// minimized, and hides the others.
		/// </summary>
		private void ShowHideOwnedForms() {
			foreach (DockableToolBar toolBar in dockableToolBars) {
				Form form = GetOwnedForm(toolBar);
				if (form != null)
					form.Visible = toolBar.Active && (parentForm.WindowState != FormWindowState.Minimized);
			}
		}

		/// <summary>
		/// Gets the form holding the toolbar when the host form owns it, or null.
		/// </summary>
		private Form GetOwnedForm(DockableToolBar toolBar) {
			Form form = toolBar.FindForm();
			return ((parentForm != null) && (form != null) && (form.Owner == parentForm)) ? form : null;
		}

		/// <summary>
		/// Closes the open popups, or only the newest when <paramref name="closeAll"/> is false.
		/// </summary>
		private void CollapseActiveMenu(bool closeAll) {
			BarPopupService.GetCurrent().ClosePopups(BarPopupCloseReason.CloseCalled, closeAll);
		}

		/// <summary>
		/// Closes the open popups and clears the selected link of the main menu bar.
		/// </summary>
		private void CloseActiveMenu() {
			BarPopupService.GetCurrent().ClosePopups(BarPopupCloseReason.CloseCalled, true);
			if (mainMenuBar != null)
				((IBarControl)mainMenuBar).SelectedCommandLink = null;
		}

		/// <summary>
		/// Closes the open popups because the application was clicked.
		/// </summary>
		private void ClosePopups() {
			BarPopupService.GetCurrent().ClosePopups(BarPopupCloseReason.ApplicationClicked, true);
		}

		#endregion
	}
}
