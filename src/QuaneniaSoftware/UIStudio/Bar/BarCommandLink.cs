using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;



namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Represents the base class of a link: the display of a <see cref="BarCommand"/> on a bar control.
	/// </summary>
	[DesignerSerializer(typeof(QuaneniaSoftware.UIStudio.Bar.Design.BarCommandLinkCodeDomSerializer), typeof(CodeDomSerializer))]
	[TypeConverter(typeof(QuaneniaSoftware.UIStudio.Bar.Design.BarCommandLinkConverter))]
	public abstract class BarCommandLink {

		// Member variables
		private IBarControl barControl;
		private bool beginAGroup;
		private BarCommand command;
		private string defaultText;
		private string text;

		/// <summary>
		/// Initializes a new instance of the <see cref="BarCommandLink"/> class.
		/// </summary>
		/// <param name="command">The <see cref="BarCommand"/> the link displays.</param>
		protected BarCommandLink(BarCommand command) {
			this.command = command;
		}

		/// <summary>
		/// Gets the bar control that holds the link, or <see langword="null"/>.
		/// </summary>
		[Browsable(false)]
		public IBarControl BarControl {
			get { return this.barControl; }
		}

		/// <summary>
		/// Whether a separator is displayed before the link.
		/// </summary>
		[Category("Appearance")]
		[Description("Whether a separator is displayed before the link.")]
		[DefaultValue(false)]
		public bool BeginAGroup {
			get { return this.beginAGroup; }
			set {
				if (this.beginAGroup == value) return;
				this.beginAGroup = value;
				this.RequestLayout();
			}
		}

		/// <summary>
		/// Gets the <see cref="BarCommand"/> the link displays.
		/// </summary>
		[Browsable(false)]
		public BarCommand CommandCore {
			get { return this.command; }
		}

		/// <summary>
		/// The text the link had at design time; a partial layout finds the link by its command and this text.
		/// </summary>
		[Browsable(false)]
		public string DefaultText {
			get { return this.defaultText; }
			set { this.defaultText = value; }
		}

		/// <summary>
		/// Returns a value indicating whether the <see cref="DefaultText"/> property should be persisted.
		/// </summary>
		/// <returns><b>true</b> if the property should be persisted; otherwise, <b>false</b>.</returns>
		public bool ShouldSerializeDefaultText() {
			return (this.defaultText != null);
		}

		/// <summary>
		/// The text of the link; <see langword="null"/> displays the text of the command.
		/// </summary>
		[Category("Appearance")]
		[Description("The text of the link; null displays the text of the command.")]
		[DefaultValue(null)]
		public string Text {
			get { return this.text; }
			set {
				if (this.text == value) return;
				this.text = value;
				this.RequestLayout();
			}
		}

		/// <summary>
		/// Returns a copy of the link that is on no bar control; sub-links are copied too.
		/// </summary>
		internal virtual BarCommandLink Clone() {
			BarCommandLink clone = (BarCommandLink)this.MemberwiseClone();
			clone.barControl = null;
			return clone;
		}

		/// <summary>
		/// Returns the sub-links of the link, or <see langword="null"/> for a link that has none.
		/// </summary>
		internal virtual BarCommandLinkCollection GetCommandLinks() {
			return null;
		}

		/// <summary>
		/// Returns the links that the sub-links of a new link to the command start from, or <see langword="null"/>.
		/// </summary>
		internal virtual BarCommandLinkCollection GetDefaultCommandLinks() {
			return null;
		}

		/// <summary>
		/// Returns whether the link is displayed enabled.
		/// </summary>
		public bool GetEnabled() {
			return this.command.Enabled;
		}

		/// <summary>
		/// Returns the image displayed for the link, or <see langword="null"/>.
		/// </summary>
		public Image GetImage() {
			return this.command.Image;
		}

		/// <summary>
		/// Returns the text displayed for the link: its own text, or else the text of the command.
		/// </summary>
		public string GetText() {
			return (this.text != null) ? this.text : this.command.Text;
		}

		/// <summary>
		/// Returns whether a layout may add or remove the link: its command must be in a <see cref="BarCommandCollection"/>,
		/// where reading the layout finds it by its full name.
		/// </summary>
		internal bool IsAddRemovable() {
			return (this.command.CommandCollection != null);
		}

		/// <summary>
		/// Returns whether the link differs from a default link to the same command, in its attributes or its sub-links.
		/// </summary>
		/// <param name="defaultCommandLink">The default link.</param>
		internal bool IsDifferentFromDefault(BarCommandLink defaultCommandLink) {
			if ((this.text != defaultCommandLink.text) || (this.beginAGroup != defaultCommandLink.beginAGroup)) return true;

			BarCommandLinkCollection commandLinks = this.GetCommandLinks();
			BarCommandLinkCollection defaultCommandLinks = defaultCommandLink.GetCommandLinks();
			if ((commandLinks == null) || (defaultCommandLinks == null)) return false;
			if (commandLinks.Count != defaultCommandLinks.Count) return true;
			for (int index = 0; index < commandLinks.Count; index++) {
				if ((commandLinks[index].CommandCore.FullName != defaultCommandLinks[index].CommandCore.FullName) || (commandLinks[index].defaultText != defaultCommandLinks[index].defaultText)) return true;
				if (commandLinks[index].IsDifferentFromDefault(defaultCommandLinks[index])) return true;
			}
			return false;
		}

		/// <summary>
		/// Processes a specific aspect or flag relevant to the link, and passes it on to the sub-links.
		/// </summary>
		/// <param name="e">A <see cref="BarProcessEventArgs"/> that contains the event data.</param>
		internal virtual void Process(BarProcessEventArgs e) {
			// The text the link displays now becomes the text a later partial layout finds it by
			if (e.Flag == BarProcessFlag.UpdateCommandLinkDesignerDefaults) this.defaultText = this.GetText();

			BarCommandLinkCollection commandLinks = this.GetCommandLinks();
			if (commandLinks == null) return;
			switch (e.Flag) {
				case BarProcessFlag.RemoveCommandLinksForCommand:
					// Backwards, so that RemoveAt does not shift the links still to be visited
					for (int index = commandLinks.Count - 1; index >= 0; index--) {
						if (commandLinks[index].CommandCore == e.Param1) commandLinks.RemoveAt(index);
						else commandLinks[index].Process(e);
					}
					break;
				case BarProcessFlag.SyncCommands:
					BarManager.SyncCommands(commandLinks, (BarManager)e.Param1, (SyncState)e.Param2);
					break;
				default:
					for (int index = commandLinks.Count - 1; index >= 0; index--) commandLinks[index].Process(e);
					break;
			}
		}

		/// <summary>
		/// Asks the bar control that holds the link for a layout update.
		/// </summary>
		private void RequestLayout() {
			if (this.barControl != null) this.barControl.Process(new BarProcessEventArgs(BarProcessFlag.Layout, this));
		}

		/// <summary>
		/// Puts the link, and its sub-links, on a bar control.
		/// </summary>
		/// <param name="barControl">The bar control, or <see langword="null"/>.</param>
		internal void SetBarControl(IBarControl barControl) {
			this.barControl = barControl;
			BarCommandLinkCollection commandLinks = this.GetCommandLinks();
			if (commandLinks != null) {
				foreach (BarCommandLink commandLink in commandLinks) commandLink.SetBarControl(barControl);
			}
		}

		/// <summary>
		/// Returns whether the image of the link is displayed: menu bars display text only.
		/// </summary>
		public bool ShouldDisplayImage() {
			return (this.barControl == null) || (this.barControl.DisplayStyle != BarControlDisplayStyle.MenuBar);
		}

		/// <summary>
		/// Returns whether the text of the link is displayed: toolbars display it only when there is no image.
		/// </summary>
		public bool ShouldDisplayText() {
			return (this.barControl == null) || (this.barControl.DisplayStyle != BarControlDisplayStyle.ToolBar) || (this.GetImage() == null);
		}

		/// <summary>
		/// Reads attributes from an Xml serializer; an attribute that is missing keeps the current value.
		/// </summary>
		/// <param name="serializer">The <see cref="BarLayoutXmlSerializer"/> instance from which to read.</param>
		internal void ReadAttributesFromXml(BarLayoutXmlSerializer serializer) {
			// An empty Text stands for null: the link displays the command's text
			string text = serializer.ReadStringAttribute(BarLayoutXmlSerializer.BarCommandLinkXmlElementName, "Text", this.text);
			this.text = ((text != null) && (text.Length == 0)) ? null : text;
			this.beginAGroup = serializer.ReadBooleanAttribute(BarLayoutXmlSerializer.BarCommandLinkXmlElementName, "BeginAGroup", this.beginAGroup);
			this.defaultText = serializer.ReadStringAttribute(BarLayoutXmlSerializer.BarCommandLinkXmlElementName, "DefaultText", this.defaultText);
		}

		/// <summary>
		/// Reads a child element from an Xml serializer: the sub-links of a link that has them.
		/// </summary>
		/// <param name="serializer">The <see cref="BarLayoutXmlSerializer"/> instance from which to read.</param>
		internal void ReadElementFromXml(BarLayoutXmlSerializer serializer) {
			BarCommandLinkCollection commandLinks = this.GetCommandLinks();
			if ((commandLinks != null) && (serializer.Reader.Name == BarCommandLinkCollection.XmlElementName)) commandLinks.ReadFromXml(serializer);
			else serializer.ThrowUnrecognizedTagException(BarLayoutXmlSerializer.BarCommandLinkXmlElementName);
		}

		/// <summary>
		/// Writes attributes to an Xml serializer: those that differ from the default link when one is given,
		/// else those that differ from a new link.
		/// </summary>
		/// <param name="serializer">The <see cref="BarLayoutXmlSerializer"/> instance to which to write.</param>
		/// <param name="defaultCommandLink">The default link, or <see langword="null"/>.</param>
		internal void WriteAttributesToXml(BarLayoutXmlSerializer serializer, BarCommandLink defaultCommandLink) {
			if (defaultCommandLink != null) {
				// An empty Text stands for null
				if (this.text != defaultCommandLink.text) serializer.Writer.WriteAttributeString("Text", (this.text != null) ? this.text : string.Empty);
				if (this.beginAGroup != defaultCommandLink.beginAGroup) serializer.Writer.WriteAttributeString("BeginAGroup", this.beginAGroup.ToString());
			}
			else {
				if (this.text != null) serializer.Writer.WriteAttributeString("Text", this.text);
				if (this.beginAGroup) serializer.Writer.WriteAttributeString("BeginAGroup", this.beginAGroup.ToString());
			}
			if (this.ShouldSerializeDefaultText()) serializer.Writer.WriteAttributeString("DefaultText", this.defaultText);
		}

		/// <summary>
		/// Writes element child nodes to an Xml serializer: the sub-links of a link that has them, against the
		/// sub-links of the default link, or else against those a new link starts with.
		/// </summary>
		/// <param name="serializer">The <see cref="BarLayoutXmlSerializer"/> instance to which to write.</param>
		/// <param name="defaultCommandLink">The default link, or <see langword="null"/>.</param>
		internal void WriteElementsToXml(BarLayoutXmlSerializer serializer, BarCommandLink defaultCommandLink) {
			BarCommandLinkCollection commandLinks = this.GetCommandLinks();
			if (commandLinks != null) commandLinks.WriteToXml(serializer, (defaultCommandLink != null) ? defaultCommandLink.GetCommandLinks() : this.GetDefaultCommandLinks());
		}
	}
}
