using System;
using System.ComponentModel;
using System.Xml;
using QuaneniaSoftware.ComponentModel;



namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Represents a <see cref="BarCommand"/> holding command links and usually displayed as a button on a popup.
	/// </summary>
	public class BarPopupButtonCommand : BarCommand {
		
		// Member variables
		private bool canTearOff;
		private BarCommandLinkCollection	defaultCommandLinks = null;
		private string tearOffDockableToolBarKey;
		private bool useToolBarStyleForPopupMenu;

		/// <summary>
		/// Initializes a new instance of the <see cref="BarPopupButtonCommand"/> class.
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
		public BarPopupButtonCommand(string category, string name, string text, int imageIndex) : base(category, name, text, imageIndex) {

			// The collection is created before the Reset calls and is never replaced afterwards,
			// so DefaultCommandLinks always returns the same instance, and clones and new links
			// can add to it.
			this.defaultCommandLinks = new BarCommandLinkCollection(null, false);

			// Each Reset goes through its property setter. CanTearOff only raises a layout request
			// when the value changes, so resetting to false on a new instance raises nothing.
			this.ResetCanTearOff();
			this.ResetTearOffDockableToolBarKey();
			this.ResetUseToolBarStyleForPopupMenu();
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="BarPopupButtonCommand"/> class.
		/// </summary>
		/// <param name="category">The name of the category.</param>
		/// <param name="name">A name to use programmatically to identify the command.</param>
		/// <param name="text">The text of the command.</param>
		/// <param name="imageIndex">The index of the image to display for the command in its bar item representation.</param>
		/// <param name="enabled"><see langword="true"/> if the command is currently enabled.</param>
		/// <exception cref="ArgumentException">
		///		<para><paramref name="category"/> is a zero-length <see cref="String"/> or <see langword="null"/>.</para>
		///		<para>-or-</para>
		///		<para><paramref name="name"/> is a zero-length <see cref="String"/> or <see langword="null"/>.</para>
		/// </exception>
		public BarPopupButtonCommand(string category, string name, string text, int imageIndex, bool enabled) : this(category, name, text, imageIndex) {
			// Set through the property so that any logic in the base class setter runs, unlike the
			// field assignments in the other constructors.
			this.Enabled = enabled;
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
			// False is the default, so only true is persisted. This keeps ShouldSerialize in step
			// with ResetCanTearOff.
			return this.CanTearOff;
		}

		/// <summary>
		/// Returns a clone of the command.
		/// </summary>
		protected internal override BarCommand CloneToType(Type targetType) {
			// The base class creates the instance of targetType, so targetType must be this type
			// or derive from it, or the cast throws InvalidCastException.
			BarPopupButtonCommand clone = (BarPopupButtonCommand)base.CloneToType(targetType);

			// Fields are copied directly so the clone does not raise layout requests while it is
			// still being built.
			clone.canTearOff = this.canTearOff;
			clone.tearOffDockableToolBarKey = this.tearOffDockableToolBarKey;
			clone.useToolBarStyleForPopupMenu = this.useToolBarStyleForPopupMenu;
			
			// The clone gets copies of the links rather than the same link objects, so the two
			// commands never share a link instance.
			clone.defaultCommandLinks.AddRange(this.defaultCommandLinks.CloneToArray());
			return clone;
		}

		/// <summary>
		/// Creates a new instance of <see cref="BarPopupButtonLink"/>.
		/// </summary>
		/// <returns>A <see cref="BarCommandLink"/> instance.</returns>
		public override BarCommandLink CreateCommandLink() {
			BarPopupButtonLink result = new BarPopupButtonLink(this);
			// Each new link gets its own copies of the default sub-items. Later edits to
			// DefaultCommandLinks do not reach links that already exist.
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
		/// Processes a specific aspect or flag relevant to the command.
		/// </summary>
		/// <param name="e">A <see cref="BarProcessEventArgs"/> that contains the event data.</param>
		protected internal override void Process(BarProcessEventArgs e) {

			// Allow the base class to handle the processing first
			base.Process(e);

			// Only the flags that involve the default links need extra work here; every other flag
			// is left to the base class.
			switch (e.Flag) {
				case BarProcessFlag.RemoveCommandLinksForCommand:
					// The loop runs backwards so that RemoveAt does not shift the items still to
					// be visited. For example, removing index 2 out of 4 leaves indexes 0 and 1
					// unchanged.
					for (int index = this.defaultCommandLinks.Count - 1; index >= 0; index--) {
						// Links to the command being removed are dropped. The other links get the
						// same event so that nested popups can remove their own matching links.
						if (this.defaultCommandLinks[index].CommandCore == e.Param1) this.defaultCommandLinks.RemoveAt(index);
						else this.defaultCommandLinks[index].Process(e);
					}
					break;
				case BarProcessFlag.SyncCommands:
					// The casts require that SyncCommands events carry a BarManager in Param1 and
					// a SyncState in Param2, or they throw InvalidCastException.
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
		/// Reads attributes from an Xml serializer.
		/// </summary>
		/// <param name="serializer">The <see cref="BarLayoutXmlSerializer"/> instance from which to read.</param>
		protected internal override void ReadAttributesFromXml(BarLayoutXmlSerializer serializer) {
			// Allow the base class to serialize first.
			base.ReadAttributesFromXml(serializer);

			// Serialize attributes
			this.canTearOff = serializer.ReadBooleanAttribute(BarLayoutXmlSerializer.BarCommandXmlElementName, "canTearOff", this.canTearOff);
			// Each attribute falls back to the current value when it is missing, so reading a
			// layout that lacks one keeps the default. Fields are set directly, so no layout
			// request is raised while reading.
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
						// at the first node that is not deeper, which is its end tag.
						int depth = serializer.Reader.Depth;
						serializer.Reader.Read();
						// Only element nodes are examined. Whitespace, comments and end tags are
						// passed over by the Read at the bottom of the loop.
						while ((!serializer.Reader.EOF) && (serializer.Reader.Depth > depth)) {
							if (serializer.Reader.NodeType == XmlNodeType.Element) {
								switch(serializer.Reader.Name) {
									case BarLayoutXmlSerializer.BarCommandLinkXmlElementName:
										// A null result is skipped, so a link that cannot be read
										// does not stop the rest of the collection from loading.
										BarCommandLink defaultCommandLink = serializer.ReadCommandLink(null);
										if (defaultCommandLink != null) this.DefaultCommandLinks.Add(defaultCommandLink);
										break;
									default:
										// Any other child element inside the collection is treated
										// as a format error and is not silently ignored.
										serializer.ThrowUnrecognizedTagException(BarCommandLinkCollection.XmlElementName);
										break;
								}
							}
							// The next node is read on every pass, including after
							// ReadCommandLink. The loop therefore depends on where that call
							// leaves the reader.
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
			// Null is the default and means no key. An empty string is not null, so it would still
			// be persisted.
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
		/// Resets the <see cref="BarCommand.ToolTipEnabled"/> property to its default value.
		/// </summary>
		public override void ResetToolTipEnabled() {
			// This command type turns tooltips off by default, so only true is persisted.
			this.ToolTipEnabled = false;
		}

		/// <summary>
		/// Returns a value indicating whether the <see cref="BarCommand.ToolTipEnabled"/> property should be persisted.
		/// </summary>
		/// <returns><b>true</b> if the property should be persisted; otherwise, <b>false</b>.</returns>
		public override bool ShouldSerializeToolTipEnabled() {
			return this.ToolTipEnabled;
		}

		/// <summary>
		/// Whether to display the popup menu using a toolbar style.
		/// </summary>
		[Category("Appearance")]
		[Description("Whether to display the popup menu using a toolbar style.")]
		public bool UseToolBarStyleForPopupMenu {
			get { return this.useToolBarStyleForPopupMenu; }
			// No change check and no layout or paint request; this only takes effect the next time
			// the popup is shown.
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
			// The key is written only when it is not null, which matches ReadStringAttribute
			// keeping the null default when the attribute is absent.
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
				// An empty collection writes no element. On reading, the collection then simply
				// stays empty.
				serializer.Writer.WriteStartElement(BarCommandLinkCollection.XmlElementName);
				foreach (BarCommandLink commandLink in this.defaultCommandLinks) serializer.WriteCommandLinkElement(commandLink);
				serializer.Writer.WriteEndElement();
			}
		}
	}
}
