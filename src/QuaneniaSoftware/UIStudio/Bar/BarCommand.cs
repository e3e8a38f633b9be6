using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Xml;



namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Represents the base class of a command: the action behind the links that bar controls display.
	/// </summary>
	[DesignerSerializer(typeof(QuaneniaSoftware.UIStudio.Bar.Design.BarCommandCodeDomSerializer), typeof(CodeDomSerializer))]
	[TypeConverter(typeof(QuaneniaSoftware.UIStudio.Bar.Design.BarCommandConverter))]
	public abstract class BarCommand {

		/// <summary>
		/// Occurs when the command asks for processing, for example a layout update or its <see cref="BarManager"/>.
		/// </summary>
		[Category("Action")]
		[Description("Occurs when the command asks for processing.")]
		public event BarProcessEventHandler ProcessingRequested;

		// Member variables
		private bool canCustomizeKeyboardShortcuts;
		private string category;
		private BarCommandCollection commandCollection = null;
		private BarKeyboardShortcutCollection designTimeKeyboardShortcuts = null;
		private bool enabled = true;
		private Image image;
		private int imageIndex;
		private BarKeyboardShortcutCollection keyboardShortcuts;
		private string name;
		private string text;
		private bool toolTipEnabled;

		/// <summary>
		/// Initializes a new instance of the <see cref="BarCommand"/> class.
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
		protected BarCommand(string category, string name, string text, int imageIndex) {
			if ((category == null) || (category.Length == 0)) throw new ArgumentException("The category must not be null or empty.", "category");
			if ((name == null) || (name.Length == 0)) throw new ArgumentException("The name must not be null or empty.", "name");

			this.category = category;
			this.name = name;
			this.text = text;
			this.imageIndex = imageIndex;
			this.keyboardShortcuts = new BarKeyboardShortcutCollection(this);

			// The subclasses override these to give their own defaults
			this.ResetCanCustomizeKeyboardShortcuts();
			this.ResetToolTipEnabled();
		}

		/// <summary>
		/// Whether the keyboard shortcuts of the command can be customized.
		/// </summary>
		[Category("Behavior")]
		[Description("Whether the keyboard shortcuts of the command can be customized.")]
		public bool CanCustomizeKeyboardShortcuts {
			get { return this.canCustomizeKeyboardShortcuts; }
			set { this.canCustomizeKeyboardShortcuts = value; }
		}

		/// <summary>
		/// Resets the <see cref="CanCustomizeKeyboardShortcuts"/> property to its default value.
		/// </summary>
		public virtual void ResetCanCustomizeKeyboardShortcuts() {
			this.CanCustomizeKeyboardShortcuts = false;
		}

		/// <summary>
		/// Returns a value indicating whether the <see cref="CanCustomizeKeyboardShortcuts"/> property should be persisted.
		/// </summary>
		/// <returns><b>true</b> if the property should be persisted; otherwise, <b>false</b>.</returns>
		public virtual bool ShouldSerializeCanCustomizeKeyboardShortcuts() {
			return this.CanCustomizeKeyboardShortcuts;
		}

		/// <summary>
		/// The name of the category.
		/// </summary>
		[Category("Data")]
		[Description("The name of the category.")]
		public string Category {
			get { return this.category; }
		}

		/// <summary>
		/// Gets or sets the <see cref="BarCommandCollection"/> holding the command, or <see langword="null"/>.
		/// </summary>
		internal BarCommandCollection CommandCollection {
			get { return this.commandCollection; }
			set { this.commandCollection = value; }
		}

		/// <summary>
		/// Whether the command is enabled.
		/// </summary>
		[Category("Behavior")]
		[Description("Whether the command is enabled.")]
		[DefaultValue(true)]
		public bool Enabled {
			get { return this.enabled; }
			set {
				if (this.enabled == value) return;
				this.enabled = value;

				// Request a layout update
				this.OnProcessingRequested(new BarProcessEventArgs(BarProcessFlag.Layout, this));
			}
		}

		/// <summary>
		/// The full name of the command: its category and name joined by a dot, for example "Standard.New".
		/// </summary>
		[Browsable(false)]
		public string FullName {
			get { return this.category + "." + this.name; }
		}

		/// <summary>
		/// The image displayed for the command.
		/// </summary>
		[Category("Appearance")]
		[Description("The image displayed for the command.")]
		[DefaultValue(null)]
		public Image Image {
			get { return this.image; }
			set {
				if (this.image == value) return;
				this.image = value;

				// Request a layout update
				this.OnProcessingRequested(new BarProcessEventArgs(BarProcessFlag.Layout, this));
			}
		}

		/// <summary>
		/// The index of the image to display for the command in its bar item representation.
		/// </summary>
		[Category("Appearance")]
		[Description("The index of the image to display for the command in its bar item representation.")]
		[DefaultValue(-1)]
		public int ImageIndex {
			get { return this.imageIndex; }
			set {
				if (this.imageIndex == value) return;
				this.imageIndex = value;

				// Request a layout update
				this.OnProcessingRequested(new BarProcessEventArgs(BarProcessFlag.Layout, this));
			}
		}

		/// <summary>
		/// The keyboard shortcuts of the command.
		/// </summary>
		[Category("Behavior")]
		[Description("The keyboard shortcuts of the command.")]
		public BarKeyboardShortcutCollection KeyboardShortcuts {
			get { return this.keyboardShortcuts; }
		}

		/// <summary>
		/// A name to use programmatically to identify the command within its category.
		/// </summary>
		[Category("Data")]
		[Description("A name to use programmatically to identify the command within its category.")]
		public string Name {
			get { return this.name; }
		}

		/// <summary>
		/// The text of the command.
		/// </summary>
		[Category("Appearance")]
		[Description("The text of the command.")]
		[DefaultValue(null)]
		public string Text {
			get { return this.text; }
			set {
				if (this.text == value) return;
				this.text = value;

				// Request a layout update
				this.OnProcessingRequested(new BarProcessEventArgs(BarProcessFlag.Layout, this));
			}
		}

		/// <summary>
		/// Whether a tooltip is displayed for the command.
		/// </summary>
		[Category("Behavior")]
		[Description("Whether a tooltip is displayed for the command.")]
		public bool ToolTipEnabled {
			get { return this.toolTipEnabled; }
			set { this.toolTipEnabled = value; }
		}

		/// <summary>
		/// Resets the <see cref="ToolTipEnabled"/> property to its default value.
		/// </summary>
		public virtual void ResetToolTipEnabled() {
			this.ToolTipEnabled = true;
		}

		/// <summary>
		/// Returns a value indicating whether the <see cref="ToolTipEnabled"/> property should be persisted.
		/// </summary>
		/// <returns><b>true</b> if the property should be persisted; otherwise, <b>false</b>.</returns>
		public virtual bool ShouldSerializeToolTipEnabled() {
			return !this.ToolTipEnabled;
		}

		/// <summary>
		/// Takes back every keyboard shortcut change: the command is left with its design-time shortcuts
		/// (none if it never joined a <see cref="BarCommandCollection"/>), on which a partial layout then
		/// applies its removals and additions.
		/// </summary>
		internal void ClearAllKeyboardShortcuts() {
			foreach (BarKeyboardShortcut shortcut in this.keyboardShortcuts.ToArray()) {
				if ((this.designTimeKeyboardShortcuts == null) || (!this.designTimeKeyboardShortcuts.Contains(shortcut))) this.keyboardShortcuts.Remove(shortcut);
			}
			if (this.designTimeKeyboardShortcuts != null) {
				foreach (BarKeyboardShortcut shortcut in this.designTimeKeyboardShortcuts) {
					if (!this.keyboardShortcuts.Contains(shortcut)) this.keyboardShortcuts.Add(shortcut);
				}
			}
		}

		/// <summary>
		/// Returns a clone of the command as an instance of another command type.
		/// </summary>
		/// <param name="targetType">The type of the clone; it needs a public (category, name, text, imageIndex) constructor.</param>
		/// <returns>The clone, with the state of this command.</returns>
		protected internal virtual BarCommand CloneToType(Type targetType) {
			BarCommand clone = (BarCommand)Activator.CreateInstance(targetType, new object[] {this.category, this.name, this.text, this.imageIndex});

			// Fields are copied directly so the clone raises no requests while it is being built
			clone.canCustomizeKeyboardShortcuts = this.canCustomizeKeyboardShortcuts;
			clone.enabled = this.enabled;
			clone.image = this.image;
			clone.toolTipEnabled = this.toolTipEnabled;
			foreach (BarKeyboardShortcut shortcut in this.keyboardShortcuts) clone.keyboardShortcuts.Add(shortcut);
			return clone;
		}

		/// <summary>
		/// Creates a new link to the command.
		/// </summary>
		/// <returns>A <see cref="BarCommandLink"/> instance.</returns>
		public abstract BarCommandLink CreateCommandLink();

		/// <summary>
		/// Returns the type of the command when it is one of the command types of this assembly; otherwise <see langword="null"/>.
		/// </summary>
		internal Type GetCommandType() {
			return (this.GetType().Assembly == typeof(BarCommand).Assembly) ? this.GetType() : null;
		}

		/// <summary>
		/// Returns the keyboard shortcuts added and removed since the design-time shortcuts were taken.
		/// </summary>
		/// <param name="newKeyboardShortcuts">The shortcuts the command has and did not have at design time.</param>
		/// <param name="removeKeyboardShortcuts">The design-time shortcuts the command no longer has.</param>
		internal void GetKeyboardShortcutsForDesignTime(out BarKeyboardShortcutCollection newKeyboardShortcuts, out BarKeyboardShortcutCollection removeKeyboardShortcuts) {
			newKeyboardShortcuts = new BarKeyboardShortcutCollection(null);
			removeKeyboardShortcuts = new BarKeyboardShortcutCollection(null);
			foreach (BarKeyboardShortcut shortcut in this.keyboardShortcuts) {
				if ((this.designTimeKeyboardShortcuts == null) || (!this.designTimeKeyboardShortcuts.Contains(shortcut))) newKeyboardShortcuts.Add(shortcut);
			}
			if (this.designTimeKeyboardShortcuts != null) {
				foreach (BarKeyboardShortcut shortcut in this.designTimeKeyboardShortcuts) {
					if (!this.keyboardShortcuts.Contains(shortcut)) removeKeyboardShortcuts.Add(shortcut);
				}
			}
		}

		/// <summary>
		/// Raises the <see cref="ProcessingRequested"/> event.
		/// </summary>
		/// <param name="e">A <see cref="BarProcessEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnProcessingRequested(BarProcessEventArgs e) {
			if (this.ProcessingRequested != null) this.ProcessingRequested(this, e);
		}

		/// <summary>
		/// Processes a specific aspect or flag relevant to the command.
		/// </summary>
		/// <param name="e">A <see cref="BarProcessEventArgs"/> that contains the event data.</param>
		protected internal virtual void Process(BarProcessEventArgs e) {
			switch (e.Flag) {
				case BarProcessFlag.GetBarManager:
				case BarProcessFlag.GetModes:
					// Only the manager listening to the command can answer
					this.OnProcessingRequested(e);
					break;
			}
		}

		/// <summary>
		/// Keeps a copy of the current keyboard shortcuts as the design-time shortcuts.
		/// </summary>
		internal void TakeDesignTimeKeyboardShortcuts() {
			this.designTimeKeyboardShortcuts = new BarKeyboardShortcutCollection(null);
			foreach (BarKeyboardShortcut shortcut in this.keyboardShortcuts) this.designTimeKeyboardShortcuts.Add(shortcut);
		}

		/// <summary>
		/// Reads attributes from an Xml serializer.
		/// </summary>
		/// <param name="serializer">The <see cref="BarLayoutXmlSerializer"/> instance from which to read.</param>
		protected internal virtual void ReadAttributesFromXml(BarLayoutXmlSerializer serializer) {
			// Fields are set directly, so no layout request is raised while reading
			this.text = serializer.ReadStringAttribute(BarLayoutXmlSerializer.BarCommandXmlElementName, "Text", this.text);
			this.imageIndex = serializer.ReadIntegerAttribute(BarLayoutXmlSerializer.BarCommandXmlElementName, "ImageIndex", this.imageIndex);
			this.enabled = serializer.ReadBooleanAttribute(BarLayoutXmlSerializer.BarCommandXmlElementName, "enabled", this.enabled);
			this.toolTipEnabled = serializer.ReadBooleanAttribute(BarLayoutXmlSerializer.BarCommandXmlElementName, "toolTipEnabled", this.toolTipEnabled);
			this.canCustomizeKeyboardShortcuts = serializer.ReadBooleanAttribute(BarLayoutXmlSerializer.BarCommandXmlElementName, "canCustomizeKeyboardShortcuts", this.canCustomizeKeyboardShortcuts);
			string imageData = serializer.ReadStringAttribute(BarLayoutXmlSerializer.BarCommandXmlElementName, "image", null);
			if (imageData != null) this.image = serializer.GetImageFromString(imageData);
		}

		/// <summary>
		/// Reads a child element from an Xml serializer.
		/// </summary>
		/// <param name="serializer">The <see cref="BarLayoutXmlSerializer"/> instance from which to read.</param>
		protected internal virtual void ReadElementFromXml(BarLayoutXmlSerializer serializer) {
			switch (serializer.Reader.Name) {
				case "KeyboardShortcuts":
					if (!serializer.Reader.IsEmptyElement) {
						// The loop stops at the end tag of the KeyboardShortcuts element
						int depth = serializer.Reader.Depth;
						serializer.Reader.Read();
						while ((!serializer.Reader.EOF) && (serializer.Reader.Depth > depth)) {
							if (serializer.Reader.NodeType == XmlNodeType.Element) {
								switch (serializer.Reader.Name) {
									case "KeyboardShortcut":
										BarKeyboardShortcut keyboardShortcut = serializer.ReadKeyboardShortcut();
										if (!this.keyboardShortcuts.Contains(keyboardShortcut)) this.keyboardShortcuts.Add(keyboardShortcut);
										break;
									default:
										serializer.ThrowUnrecognizedTagException("KeyboardShortcuts");
										break;
								}
							}
							serializer.Reader.Read();
						}
					}
					break;
				default:
					serializer.ThrowUnrecognizedTagException(BarLayoutXmlSerializer.BarCommandXmlElementName);
					break;
			}
		}

		/// <summary>
		/// Writes attributes to an Xml serializer.
		/// </summary>
		/// <param name="serializer">The <see cref="BarLayoutXmlSerializer"/> instance to which to write.</param>
		protected internal virtual void WriteAttributesToXml(BarLayoutXmlSerializer serializer) {
			// Text and ImageIndex are read by the serializer to construct the command
			if (this.text != null) serializer.Writer.WriteAttributeString("Text", this.text);
			if (this.imageIndex != -1) serializer.Writer.WriteAttributeString("ImageIndex", this.imageIndex.ToString());
			if (!this.enabled) serializer.Writer.WriteAttributeString("enabled", this.enabled.ToString());
			if (this.ShouldSerializeToolTipEnabled()) serializer.Writer.WriteAttributeString("toolTipEnabled", this.toolTipEnabled.ToString());
			if (this.ShouldSerializeCanCustomizeKeyboardShortcuts()) serializer.Writer.WriteAttributeString("canCustomizeKeyboardShortcuts", this.canCustomizeKeyboardShortcuts.ToString());
			if (this.image != null) serializer.Writer.WriteAttributeString("image", serializer.GetStringFromImage(this.image));
		}

		/// <summary>
		/// Writes element child nodes to an Xml serializer.
		/// </summary>
		/// <param name="serializer">The <see cref="BarLayoutXmlSerializer"/> instance to which to write.</param>
		protected internal virtual void WriteElementsToXml(BarLayoutXmlSerializer serializer) {
			// The keyboard shortcuts, read back in the second pass of a complete layout
			if (this.keyboardShortcuts.Count > 0) {
				serializer.Writer.WriteStartElement("KeyboardShortcuts");
				foreach (BarKeyboardShortcut keyboardShortcut in this.keyboardShortcuts) serializer.WriteKeyboardShortcut(keyboardShortcut, false, false);
				serializer.Writer.WriteEndElement();
			}
		}
	}
}
