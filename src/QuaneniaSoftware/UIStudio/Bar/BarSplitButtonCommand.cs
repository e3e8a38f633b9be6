using System;
using System.ComponentModel;
using System.Xml;
using System.Collections.Generic;
using System.Diagnostics;
using QuaneniaSoftware.ComponentModel;



namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Represents a popup button <see cref="BarCommand"/> that can be part of a check group.
	/// </summary>
	public class BarSplitButtonCommand : BarCommand, IBarCheckableCommand {

		/// <summary>
		/// Occurs when a <see cref="BarCommand"/> is clicked.
		/// </summary>
		[Category("Action")]
		[Description("Occurs when a BarCommand is clicked.")]
		public event BarCommandLinkEventHandler Click;
		
		// Member variables
		private bool canTearOff;
		private bool checkable;
		private string checkGroupName;
		private bool isChecked;
		private BarCommandLinkCollection defaultCommandLinks = null;
		private string tearOffDockableToolBarKey;
		private bool useToolBarStyleForPopupMenu;

		/// <summary>
		/// Initializes a new instance of the <see cref="BarSplitButtonCommand"/> class.
		/// </summary>
		/// <param name="category">The name of the category.</param>
		/// <param name="name">A name to use programmatically to identify the command.</param>
		/// <param name="text">The text of the command.</param>
		/// <param name="imageIndex">The index of the image to display for the command in its bar item representation.</param>
		/// <exception cref="ArgumentException">
		///		<para><paramref name="category"/> is a zero-length <see cref="String"/> or <see langword="null"/>.</para>
		///		<para>-or-</para>
		///		<para><paramref name="name"/> is a zero-length <see cref="String"/> or <see langword="null"/>.</para>
		/// </exception>
		public BarSplitButtonCommand(string category, string name, string text, int imageIndex) : base(category, name, text, imageIndex) {

			// The collection is created before the Reset calls and is never replaced, so
			// DefaultCommandLinks is stable for clones and for links.
			this.defaultCommandLinks = new BarCommandLinkCollection(null, false);

			this.ResetCanTearOff();
			// Checkable must be reset before Checked. The Checked setter forces false whenever the
			// command is not checkable.
			this.ResetCheckable();
			this.ResetChecked();
			this.ResetCheckGroupName();
			this.ResetTearOffDockableToolBarKey();
			this.ResetUseToolBarStyleForPopupMenu();
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="BarSplitButtonCommand"/> class.
		/// </summary>
		/// <param name="category">The name of the category.</param>
		/// <param name="name">A name to use programmatically to identify the command.</param>
		/// <param name="text">The text of the command.</param>
		/// <param name="imageIndex">The index of the image to display for the command in its bar item representation.</param>
		/// <param name="enabled"><see langword="true"/> if the command is currently enabled.</param>
		/// <param name="checkable">Whether the command is checkable.</param>
		/// <param name="isChecked"><see langword="true"/> if the command is currently checked.</param>
		/// <exception cref="ArgumentException">
		///		<para><paramref name="category"/> is a zero-length <see cref="String"/> or <see langword="null"/>.</para>
		///		<para>-or-</para>
		///		<para><paramref name="name"/> is a zero-length <see cref="String"/> or <see langword="null"/>.</para>
		/// </exception>
		public BarSplitButtonCommand(string category, string name, string text, int imageIndex, bool enabled, bool checkable, bool isChecked) : this(category, name, text, imageIndex) {
			this.Enabled = enabled;
			// Fields are assigned directly, so neither the rule in the Checkable setter nor the
			// paint request in the Checked setter runs.
			this.checkable = checkable;
			this.isChecked = isChecked;
		}

		/// <summary>
		/// Resets the <see cref="CanCustomizeKeyboardShortcuts"/> property to its default value.
		/// </summary>
		public override void ResetCanCustomizeKeyboardShortcuts() {
			// This command type allows keyboard shortcut customization by default, so only false
			// is persisted.
			this.CanCustomizeKeyboardShortcuts = true;
		}

		/// <summary>
		/// Returns a value indicating whether the <see cref="CanCustomizeKeyboardShortcuts"/> property should be persisted.
		/// </summary>
		/// <returns><b>true</b> if the property should be persisted; otherwise, <b>false</b>.</returns>
		public override bool ShouldSerializeCanCustomizeKeyboardShortcuts() {
			return !this.CanCustomizeKeyboardShortcuts;
		}

		/// <summary>
		/// Whether the popup menu can be torn-off onto a toolbar.
		/// </summary>
		[Category("Behavior")]
		[Description("Whether the popup menu can be torn-off onto a toolbar.")]
		public bool CanTearOff {
			get { return this.canTearOff; }
			set {
				// Equal values return early, so setting the same value again does not trigger
				// another layout pass.
				if (this.canTearOff == value) return;
				this.canTearOff = value;
				
				// Request a layout update
				this.OnProcessingRequested(new BarProcessEventArgs(BarProcessFlag.Layout, this));
			}
		}

		/// <summary>
		/// Resets the <see cref="CanTearOff"/> property to its default value.
		/// </summary>
		public virtual void ResetCanTearOff() {
			this.CanTearOff = false;
		}
		
		/// <summary>
		/// Returns a value indicating whether the <see cref="CanTearOff"/> property should be persisted.
		/// </summary>
		/// <returns><b>true</b> if the property should be persisted; otherwise, <b>false</b>.</returns>
		public virtual bool ShouldSerializeCanTearOff() {
			return this.CanTearOff;
		}
		
		/// <summary>
		/// Whether the button is checkable.
		/// </summary>
		[Category("Behavior")]
		[Description("Whether the button is checkable.")]
		public bool Checkable {
			get { return this.checkable; }
			set {
				if (this.checkable == value) return;
				this.checkable = value;

				// If command is no longer checkable, uncheck it!
				if (!this.checkable) this.Checked = false;
			}
		}

		/// <summary>
		/// Resets the <see cref="Checkable"/> property to its default value.
		/// </summary>
		public virtual void ResetCheckable() {
			this.Checkable = false;
		}

		/// <summary>
		/// Returns a value indicating whether the <see cref="Checkable"/> property should be persisted.
		/// </summary>
		/// <returns><b>true</b> if the property should be persisted; otherwise, <b>false</b>.</returns>
		public virtual bool ShouldSerializeCheckable() {
			return this.Checkable;
		}

		/// <summary>
		/// Whether the button is checked.
		/// </summary>
		[Category("Appearance")]
		[Description("Whether the button is checked.")]
		public bool Checked {
			get { return this.isChecked; }
			set {
				// When the command is not checkable, any value is turned into false. Setting true
				// is then quietly ignored and is not an error.
				if (!this.checkable) value = false;
				if (this.isChecked == value) return;
				this.isChecked = value;
				
				// Only a repaint is requested, since a change in check state does not change the
				// layout.
				this.OnProcessingRequested(new BarProcessEventArgs(BarProcessFlag.Paint, this));
			}
		}

		/// <summary>
		/// Resets the <see cref="Checked"/> property to its default value.
		/// </summary>
		public virtual void ResetChecked() {
			this.Checked = false;
		}
		
		/// <summary>
		/// Returns a value indicating whether the <see cref="Checked"/> property should be persisted.
		/// </summary>
		/// <returns><b>true</b> if the property should be persisted; otherwise, <b>false</b>.</returns>
		public virtual bool ShouldSerializeChecked() {
			return this.Checked;
		}

		/// <summary>
		/// The name of the check group.
		/// </summary>
		[Category("Behavior")]
		[Description("The name of the check group.")]
		public string CheckGroupName {
			get { return this.checkGroupName; }
			set {
				// No change check and no process request; a new group name is seen only by code
				// that reads it later.
				this.checkGroupName = value;

			}
		}

		/// <summary>
		/// Resets the <see cref="CheckGroupName"/> property to its default value.
		/// </summary>
		public virtual void ResetCheckGroupName() {
			this.CheckGroupName = null;
		}

		/// <summary>
		/// Returns a value indicating whether the <see cref="CheckGroupName"/> property should be persisted.
		/// </summary>
		/// <returns><b>true</b> if the property should be persisted; otherwise, <b>false</b>.</returns>
		public virtual bool ShouldSerializeCheckGroupName() {
			return (this.CheckGroupName != null);
		}		

		/// <summary>
		/// Returns a clone of the command.
		/// </summary>
		protected internal override BarCommand CloneToType(Type targetType) {
			BarSplitButtonCommand clone = (BarSplitButtonCommand)base.CloneToType(targetType);

			// Fields are copied directly, which bypasses the setter rule that clears Checked when
			// the command is not checkable, and raises no paint or layout requests.
			clone.canTearOff = this.canTearOff;
			clone.checkable = this.checkable;
			clone.checkGroupName = this.checkGroupName;
			clone.isChecked = this.isChecked;
			clone.tearOffDockableToolBarKey = this.tearOffDockableToolBarKey;
			clone.useToolBarStyleForPopupMenu = this.useToolBarStyleForPopupMenu;

			// The clone gets its own copies of the default links, so the two commands never share
			// a link instance.
			clone.defaultCommandLinks.AddRange(this.defaultCommandLinks.CloneToArray());
			return clone;
		}

		/// <summary>
		/// Creates a new instance of <see cref="BarSplitButtonLink"/>.
		/// </summary>
		/// <returns>A <see cref="BarCommandLink"/> instance.</returns>
		public override BarCommandLink CreateCommandLink() {
			BarSplitButtonLink result = new BarSplitButtonLink(this);
			// Each new split button link starts with its own copies of the default sub-items.
			result.CommandLinks.AddRange(this.defaultCommandLinks.CloneToArray());
			return result;
		}

		/// <summary>
		/// The <see cref="BarCommandLinkCollection"/> containing the default command links for use in the button's popup.
		/// </summary>
		[Category("Data")]
		[Description("The BarCommandLinkCollection containing the default command links for use in the button's popup.")]
		[Editor(typeof(BarCommandEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BarCommandLinkCollection DefaultCommandLinks {
			get { return this.defaultCommandLinks; }
		}
		
		/// <summary>
		/// Raises the <see cref="Click"/> event.
		/// </summary>
		/// <param name="e">A <see cref="BarCommandLinkEventArgs"/> that contains the event data.</param>
		protected virtual void OnClick(BarCommandLinkEventArgs e) {
            // The field is tested and then invoked. A handler removed by another thread between
            // the two steps could leave it null.
            if (Click != null) Click(this, e);
		}
		
		/// <summary>
		/// Processes a specific aspect or flag relevant to the command.
		/// </summary>
		/// <param name="e">A <see cref="BarProcessEventArgs"/> that contains the event data.</param>
		protected internal override void Process(BarProcessEventArgs e) {

			// Allow the base class to handle the processing first
			base.Process(e);

			switch (e.Flag) {
				case BarProcessFlag.RemoveCommandLinksForCommand:
					// The loop runs backwards so that RemoveAt does not shift the items still to
					// be visited. The other links get the event so that nested popups can clean up
					// too.
					for (int index = this.defaultCommandLinks.Count - 1; index >= 0; index--) {
						if (this.defaultCommandLinks[index].CommandCore == e.Param1) this.defaultCommandLinks.RemoveAt(index);
						else this.defaultCommandLinks[index].Process(e);
					}
					break;
				case BarProcessFlag.SyncCommands:
					// Requires a BarManager in Param1 and a SyncState in Param2.
					BarManager.SyncCommands(this.defaultCommandLinks, (BarManager)e.Param1, (SyncState)e.Param2);
					break;
				case BarProcessFlag.UpdateCommandLinkMnemonics:
				case BarProcessFlag.UpdateCommandLinkDesignerDefaults: {
					for (int index = this.defaultCommandLinks.Count - 1; index >= 0; index--) this.defaultCommandLinks[index].Process(e);
					break;
				}
			}
		}

		/// <summary>
		/// Raises the <see cref="Click"/> event.
		/// </summary>
		/// <param name="e">A <see cref="BarCommandLinkEventArgs"/> that contains the event data.</param>
		public void RaiseClickEvent(BarCommandLinkEventArgs e) {
			// A public entry point so that link code can raise Click even though OnClick is
			// protected.
			this.OnClick(e);
		}

		/// <summary>
		/// Reads attributes from an Xml serializer.
		/// </summary>
		/// <param name="serializer">The <see cref="BarLayoutXmlSerializer"/> instance from which to read.</param>
		protected internal override void ReadAttributesFromXml(BarLayoutXmlSerializer serializer) {
			// Allow the base class to serialize first.
			base.ReadAttributesFromXml(serializer);

			// Serialize attributes
			this.canTearOff = serializer.ReadBooleanAttribute(BarLayoutXmlSerializer.BarCommandXmlElementName, "canTearOff", this.canTearOff);
			// Fields are set directly, so a layout file can hold checked="True" without
			// checkable="True", and the Checked setter's rule does not apply on load.
			this.checkable = serializer.ReadBooleanAttribute(BarLayoutXmlSerializer.BarCommandXmlElementName, "checkable", this.checkable);
			this.isChecked = serializer.ReadBooleanAttribute(BarLayoutXmlSerializer.BarCommandXmlElementName, "checked", this.isChecked);
			this.checkGroupName = serializer.ReadStringAttribute(BarLayoutXmlSerializer.BarCommandXmlElementName, "checkGroupName", this.checkGroupName);
			this.tearOffDockableToolBarKey = serializer.ReadStringAttribute(BarLayoutXmlSerializer.BarCommandXmlElementName, "tearOffDockableToolBarKey", this.tearOffDockableToolBarKey);
			this.useToolBarStyleForPopupMenu = serializer.ReadBooleanAttribute(BarLayoutXmlSerializer.BarCommandXmlElementName, "useToolBarStyleForPopupMenu", this.useToolBarStyleForPopupMenu);
		}

		/// <summary>
		/// Reads a child element from an Xml serializer.
		/// </summary>
		/// <param name="serializer">The <see cref="BarLayoutXmlSerializer"/> instance from which to read.</param>
		protected internal override void ReadElementFromXml(BarLayoutXmlSerializer serializer) {
			switch (serializer.Reader.Name) {
				case BarCommandLinkCollection.XmlElementName:

					// Read the default command links
					if (!serializer.Reader.IsEmptyElement) {

						// The depth of the collection element marks where it ends. The loop stops
						// at the first node that is not deeper.
						int depth = serializer.Reader.Depth;
						serializer.Reader.Read();
						while ((!serializer.Reader.EOF) && (serializer.Reader.Depth > depth)) {
							if (serializer.Reader.NodeType == XmlNodeType.Element) {
								switch(serializer.Reader.Name) {
									case BarLayoutXmlSerializer.BarCommandLinkXmlElementName:
										BarCommandLink defaultCommandLink = serializer.ReadCommandLink(null);
										if (defaultCommandLink != null) this.DefaultCommandLinks.Add(defaultCommandLink);
										break;
									default:
										// Any other child element inside the collection is treated
										// as a format error.
										serializer.ThrowUnrecognizedTagException(BarCommandLinkCollection.XmlElementName);
										break;
								}
							}
							// The next node is read on every pass, including after
							// ReadCommandLink.
							serializer.Reader.Read();
						}
					}
					break;
				default:

					// Allow the base class to handle the element
					base.ReadElementFromXml(serializer);
					break;
			}
		}
		
		/// <summary>
		/// The key of the toolbar that is created if a tear-off occurs.
		/// </summary>
		[Category("Behavior")]
		[Description("The key of the toolbar that is created if a tear-off occurs.")]
		public string TearOffDockableToolBarKey {
			get { return this.tearOffDockableToolBarKey; }
			set {
				this.tearOffDockableToolBarKey = value;

			}
		}

		/// <summary>
		/// Resets the <see cref="TearOffDockableToolBarKey"/> property to its default value.
		/// </summary>
		public virtual void ResetTearOffDockableToolBarKey() {
			this.TearOffDockableToolBarKey = null;
		}

		/// <summary>
		/// Returns a value indicating whether the <see cref="TearOffDockableToolBarKey"/> property should be persisted.
		/// </summary>
		/// <returns><b>true</b> if the property should be persisted; otherwise, <b>false</b>.</returns>
		public virtual bool ShouldSerializeTearOffDockableToolBarKey() {
			return (this.TearOffDockableToolBarKey != null);
		}

		/// <summary>
		/// Whether to display the popup menu using a toolbar style.
		/// </summary>
		[Category("Appearance")]
		[Description("Whether to display the popup menu using a toolbar style.")]
		public bool UseToolBarStyleForPopupMenu {
			get { return this.useToolBarStyleForPopupMenu; }
			set { this.useToolBarStyleForPopupMenu = value; }
		}

		/// <summary>
		/// Resets the <see cref="UseToolBarStyleForPopupMenu"/> property to its default value.
		/// </summary>
		public virtual void ResetUseToolBarStyleForPopupMenu() {
			this.UseToolBarStyleForPopupMenu = false;
		}

		/// <summary>
		/// Returns a value indicating whether the <see cref="UseToolBarStyleForPopupMenu"/> property should be persisted.
		/// </summary>
		/// <returns><b>true</b> if the property should be persisted; otherwise, <b>false</b>.</returns>
		public virtual bool ShouldSerializeUseToolBarStyleForPopupMenu() {
			return this.UseToolBarStyleForPopupMenu;
		}

		/// <summary>
		/// Writes attributes to an Xml serializer.
		/// </summary>
		/// <param name="serializer">The <see cref="BarLayoutXmlSerializer"/> instance to which to write.</param>
		protected internal override void WriteAttributesToXml(BarLayoutXmlSerializer serializer) {
			// Allow the base class to serialize first.
			base.WriteAttributesToXml(serializer);

			// Serialize command attributes
			if (this.ShouldSerializeCanTearOff()) serializer.Writer.WriteAttributeString("canTearOff", this.canTearOff.ToString());
			// Only non-default values are written: true for the booleans, and a non-null name or
			// key.
			if (this.ShouldSerializeCheckable()) serializer.Writer.WriteAttributeString("checkable", this.checkable.ToString());
			if (this.ShouldSerializeChecked()) serializer.Writer.WriteAttributeString("checked", this.isChecked.ToString());
			if (this.ShouldSerializeCheckGroupName()) serializer.Writer.WriteAttributeString("checkGroupName", this.checkGroupName);
			if (this.ShouldSerializeTearOffDockableToolBarKey()) serializer.Writer.WriteAttributeString("tearOffDockableToolBarKey", this.tearOffDockableToolBarKey);
			if (this.ShouldSerializeUseToolBarStyleForPopupMenu()) serializer.Writer.WriteAttributeString("useToolBarStyleForPopupMenu", this.useToolBarStyleForPopupMenu.ToString());
		}

		/// <summary>
		/// Writes element child nodes to an Xml serializer.
		/// </summary>
		/// <param name="serializer">The <see cref="BarLayoutXmlSerializer"/> instance to which to write.</param>
		protected internal override void WriteElementsToXml(BarLayoutXmlSerializer serializer) {

			// Allow the base class to serialize first.
			base.WriteElementsToXml(serializer);

			// Write the default command links
			if (this.defaultCommandLinks.Count > 0) {
				// An empty collection writes no element, and reading such a layout leaves the
				// collection empty.
				serializer.Writer.WriteStartElement(BarCommandLinkCollection.XmlElementName);
				foreach (BarCommandLink commandLink in this.defaultCommandLinks) serializer.WriteCommandLinkElement(commandLink);
				serializer.Writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Explicit implementation that exposes the inherited FullName through
		/// IBarCheckableCommand.
		/// </summary>
		string IBarCheckableCommand.FullName {
			get { return this.FullName; }
		}

	}
}
