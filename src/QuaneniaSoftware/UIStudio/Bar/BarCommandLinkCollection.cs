using System;
using System.Collections;
using System.Xml;



namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Represents a collection of <see cref="BarCommandLink"/> objects.
	/// </summary>
	/// <remarks>
	/// A collection owned by a bar control puts the links added to it on that control; one owned by a link puts
	/// them on the link's bar control.
	/// </remarks>
	public class BarCommandLinkCollection : CollectionBase {

		/// <summary>
		/// The name of the Xml element that holds a collection of links.
		/// </summary>
		internal const string XmlElementName = "CommandLinks";

		// Member variables
		private bool holdsDefaults;
		private object owner;

		/// <summary>
		/// Initializes a new instance of the <see cref="BarCommandLinkCollection"/> class.
		/// </summary>
		/// <param name="owner">The <see cref="IBarControl"/> or <see cref="BarCommandLink"/> owning the collection, or <see langword="null"/>.</param>
		/// <param name="holdsDefaults">
		/// <see langword="true"/> if the collection holds default links, which serve as templates and are put on no bar control.
		/// </param>
		public BarCommandLinkCollection(object owner, bool holdsDefaults) {
			this.owner = owner;
			this.holdsDefaults = holdsDefaults;
		}

		/// <summary>
		/// Gets the link at an index.
		/// </summary>
		public BarCommandLink this[int index] {
			get { return (BarCommandLink)this.List[index]; }
		}

		/// <summary>
		/// Adds a link.
		/// </summary>
		/// <param name="commandLink">The <see cref="BarCommandLink"/> to add.</param>
		/// <returns>The index of the link.</returns>
		public int Add(BarCommandLink commandLink) {
			return this.List.Add(commandLink);
		}

		/// <summary>
		/// Adds links.
		/// </summary>
		/// <param name="commandLinks">The links to add.</param>
		public void AddRange(BarCommandLink[] commandLinks) {
			foreach (BarCommandLink commandLink in commandLinks) this.Add(commandLink);
		}

		/// <summary>
		/// Returns copies of the links, sub-links included.
		/// </summary>
		public BarCommandLink[] CloneToArray() {
			BarCommandLink[] result = new BarCommandLink[this.Count];
			for (int index = 0; index < this.Count; index++) result[index] = this[index].Clone();
			return result;
		}

		/// <summary>
		/// Returns the bar control that the links of the collection are put on, or <see langword="null"/>.
		/// </summary>
		private IBarControl GetBarControl() {
			if (this.owner is IBarControl) return (IBarControl)this.owner;
			if (this.owner is BarCommandLink) return ((BarCommandLink)this.owner).BarControl;
			return null;
		}

		/// <summary>
		/// Returns the index of a link, or -1.
		/// </summary>
		/// <param name="commandLink">The <see cref="BarCommandLink"/> to look for.</param>
		public int IndexOf(BarCommandLink commandLink) {
			return this.List.IndexOf(commandLink);
		}

		/// <summary>
		/// Returns the index of the first link at or after an index that links to a command and has a default text, or -1.
		/// </summary>
		/// <param name="commandFullName">The full name of the command.</param>
		/// <param name="defaultText">The default text of the link.</param>
		/// <param name="startIndex">The index to start at.</param>
		/// <param name="ignoreDefaultText"><see langword="true"/> to find a link to the command whatever its default text.</param>
		public int IndexOf(string commandFullName, string defaultText, int startIndex, bool ignoreDefaultText) {
			for (int index = startIndex; index < this.Count; index++) {
				if ((this[index].CommandCore.FullName == commandFullName) && ((ignoreDefaultText) || (this[index].DefaultText == defaultText))) return index;
			}
			return -1;
		}

		/// <summary>
		/// Inserts a link at an index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="commandLink">The <see cref="BarCommandLink"/> to insert.</param>
		public void Insert(int index, BarCommandLink commandLink) {
			this.List.Insert(index, commandLink);
		}

		/// <summary>
		/// Removes a link.
		/// </summary>
		/// <param name="commandLink">The <see cref="BarCommandLink"/> to remove.</param>
		public void Remove(BarCommandLink commandLink) {
			this.List.Remove(commandLink);
		}

		/// <summary>
		/// Takes the links off the bar control before they are cleared.
		/// </summary>
		protected override void OnClear() {
			foreach (BarCommandLink commandLink in this.List) this.ReleaseCommandLink(commandLink);
		}

		/// <summary>
		/// Puts an added link on the bar control of the collection.
		/// </summary>
		protected override void OnInsertComplete(int index, object value) {
			if ((this.owner != null) && (!this.holdsDefaults)) ((BarCommandLink)value).SetBarControl(this.GetBarControl());
		}

		/// <summary>
		/// Takes a removed link off the bar control of the collection.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value) {
			this.ReleaseCommandLink((BarCommandLink)value);
		}

		/// <summary>
		/// Takes a link off the bar control of the collection, if it is still on it.
		/// </summary>
		private void ReleaseCommandLink(BarCommandLink commandLink) {
			if ((this.owner != null) && (!this.holdsDefaults) && (commandLink.BarControl != null) && (commandLink.BarControl == this.GetBarControl())) commandLink.SetBarControl(null);
		}

		/// <summary>
		/// Reads the links from the <see cref="XmlElementName"/> element at the reader. A complete layout replaces
		/// the links; a partial one applies its Remove, Add and Modify actions to the links, which must then be
		/// copies of the default links.
		/// </summary>
		/// <param name="serializer">The <see cref="BarLayoutXmlSerializer"/> instance from which to read.</param>
		internal void ReadFromXml(BarLayoutXmlSerializer serializer) {
			if (serializer.IsComplete) this.Clear();
			if (serializer.Reader.IsEmptyElement) return;

			// Removals come first, each with its index in the default links: the offset counts the links
			// already removed. Additions and modifications follow by rising index in the final links.
			int removedCount = 0;
			int depth = serializer.Reader.Depth;
			serializer.Reader.Read();
			while ((!serializer.Reader.EOF) && (serializer.Reader.Depth > depth)) {
				if (serializer.Reader.NodeType == XmlNodeType.Element) {
					if (serializer.Reader.Name != BarLayoutXmlSerializer.BarCommandLinkXmlElementName) serializer.ThrowUnrecognizedTagException(XmlElementName);

					BarCommandLink commandLink;
					if (serializer.IsComplete) {
						commandLink = serializer.ReadCommandLink(null);
						if (commandLink != null) this.Add(commandLink);
					}
					else {
						string action = serializer.ReadStringAttribute(BarLayoutXmlSerializer.BarCommandLinkXmlElementName, "Action", "Add");
						int index = serializer.ReadIntegerAttribute(BarLayoutXmlSerializer.BarCommandLinkXmlElementName, "EndingIndex", this.Count);
						string commandFullName = serializer.ReadStringAttribute(BarLayoutXmlSerializer.BarCommandLinkXmlElementName, "Command", null);
						switch (action) {
							case "Remove":
								// Only the link the layout names is removed
								index -= removedCount;
								if ((index >= 0) && (index < this.Count) && (this[index].CommandCore.FullName == commandFullName) && (this[index].DefaultText == serializer.ReadStringAttribute(BarLayoutXmlSerializer.BarCommandLinkXmlElementName, "DefaultText", null))) {
									this.RemoveAt(index);
									removedCount++;
								}
								break;
							case "Modify":
								// The link already sits at its ending index, as the links before it are in place
								if ((index >= 0) && (index < this.Count) && (this[index].CommandCore.FullName == commandFullName)) {
									serializer.ReadCommandLink(this[index]);
									break;
								}
								goto default;
							default:
								commandLink = serializer.ReadCommandLink(null);
								if (commandLink != null) this.Insert(Math.Max(0, Math.Min(index, this.Count)), commandLink);
								break;
						}
					}
				}
				serializer.Reader.Read();
			}
		}

		/// <summary>
		/// Writes the links in a <see cref="XmlElementName"/> element: all of them in a complete layout, and in a
		/// partial one only the differences from the default links.
		/// </summary>
		/// <param name="serializer">The <see cref="BarLayoutXmlSerializer"/> instance to which to write.</param>
		/// <param name="defaultCommandLinks">The default links that a partial layout compares against.</param>
		internal void WriteToXml(BarLayoutXmlSerializer serializer, BarCommandLinkCollection defaultCommandLinks) {
			if (serializer.IsComplete) {
				// Written even when empty, so that reading replaces the links a new link starts with
				serializer.Writer.WriteStartElement(XmlElementName);
				foreach (BarCommandLink commandLink in this) serializer.WriteCommandLinkElement(commandLink);
				serializer.Writer.WriteEndElement();
			}
			else serializer.WriteCommandLinks(this, defaultCommandLinks);
		}
	}
}
