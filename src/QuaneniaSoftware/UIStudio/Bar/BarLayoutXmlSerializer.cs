using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using QuaneniaSoftware.ComponentModel;

namespace QuaneniaSoftware.UIStudio.Bar
{

/////////////////////////////////////////////////////////////////////////////

/// <summary>
/// Represents a utility class that reads and writes <see cref="BarManager"/> layout information as XML.
/// </summary>
public class BarLayoutXmlSerializer {
	
	internal const string BarCommandLinkXmlElementName = "CommandLink";
	internal const string BarCommandXmlElementName = "Command";

	// Private
	private BarManager barManager;
	private bool       complete = false;
	private bool	   commandSetStage = false;
	private XmlTextReader xmlReader;
	private Stream xmlStream;
	private XmlTextWriter xmlWriter;
	
	#region Constructors/Destructor
	
	///////////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// Initializes a new instance of the <see cref="BarLayoutXmlSerializer"/> class.
	/// </summary>
	internal BarLayoutXmlSerializer() {
	}
	
	#endregion
	
	#region Methods
	
	///////////////////////////////////////////////////////////////////////////
	private void ReadBarElementFromXml() {
		
		// Check the serializer version
		string serializerVersion = xmlReader.GetAttribute(@"Version");
		// Only version "1.0" is accepted; the check is exact and case sensitive.
		if (serializerVersion != @"1.0")
			ThrowException(String.Format(@"Unsupported serializer version; version {0} is expected.", @"1.0"));
		
		// Read the attributes
		this.complete = ReadBooleanAttribute(@"Bar", @"Complete", false);
		
		if (!xmlReader.IsEmptyElement) {
			int depth = xmlReader.Depth;
			
			// Read the next node
			xmlReader.Read();

			// Continue reading until the end of the node list
			while (!xmlReader.EOF && (xmlReader.Depth > depth)) {
				switch (xmlReader.NodeType) {

					case XmlNodeType.Element:
						switch (xmlReader.Name) {
							case @"Commands":
								this.ReadCommandsElementFromXml();
								break;
							case @"BarContents":
								// In the second pass of a complete layout the bar contents were
								// already built by the first pass, so reading them again would
								// duplicate toolbars and popup menus.
								if ((this.complete) && (this.commandSetStage)) {
									xmlReader.Skip();
								}
								else
									this.ReadBarContentsElementFromXml();
								break;
							default:
								ThrowUnrecognizedTagException(@"Bar");
								break;
						}
						break;
						
				}
			
				// Read next node
				xmlReader.Read();
			}
		}
	}
	
	///////////////////////////////////////////////////////////////////////////
	internal BarCommand ReadNewCommand() {
		BarCommand command = null;
		
		// Read the type
		string commandType = this.ReadRequiredAttribute(@"Command", @"Type");
		
		// Read the category
		string category = this.ReadRequiredAttribute(@"Command", @"Category");
		
		// Read the name
		string name = this.ReadRequiredAttribute(@"Command", @"Name");
		
		// Read the text
		string text = this.ReadStringAttribute(@"Command", @"Text", null);
		
		// Read the image index
		int imageIndex = this.ReadIntegerAttribute(@"Command", @"ImageIndex", -1);
		
		// Check for missing assembly name (which causes FileNotFoundExceptions to occur during Activator.CreateInstance)
		if (commandType.IndexOf(',') == -1) {
			string barAssemblyName = this.GetType().Assembly.FullName;
			// Only the simple name before the first comma is kept, dropping version, culture and
			// public key token.
			int barCommaPos = barAssemblyName.IndexOf(',');
			if (barCommaPos > 0)
				barAssemblyName = barAssemblyName.Substring(0, barCommaPos);
			commandType = @"QuaneniaSoftware.UIStudio.Bar." + commandType + @", " + barAssemblyName;
		}
		
		// Attempt to cast
		Type tempType = null;
		try {
			// Type.GetType returns null rather than throwing when the type is not found, so that
			// case surfaces as the instantiation error below.
			tempType = Type.GetType(commandType);
		}
		catch {
			this.ThrowException(String.Format(@"Unable to load type '{0}'.", commandType));
		}

		// Attempt to instantiate
		try {
			// The command type must have a public constructor taking category, name, text and
			// image index in that order.
			command = (BarCommand)Activator.CreateInstance(tempType, new Object[] {category, name, text, imageIndex});
		}
		catch {
			this.ThrowException(String.Format(@"Unable to instantiate type '{0}'.", commandType));
	    }
		
		// Read the attributes
		command.ReadAttributesFromXml(this);
		
		// Child elements of a new command are read past and ignored; its state is read in the
		// second pass.
		if (!xmlReader.IsEmptyElement) {
			int depth = xmlReader.Depth;
			
			// Read the next node
			xmlReader.Read();

			// Continue reading until the end of the node list
			while (!xmlReader.EOF && (xmlReader.Depth > depth)) {
				
				// Read next node
				xmlReader.Read();
			}
		}
		
		// Return it
		return command;
	}
	
	///////////////////////////////////////////////////////////////////////////
	internal BarCommand ReadCommandState() {
		
		// Read the category
		string category = this.ReadRequiredAttribute(@"Command", @"Category");
		
		// Read the name
		string name = this.ReadRequiredAttribute(@"Command", @"Name");
		
		// Find existing command
		BarCommand command = barManager.Commands[category + @"." + name];
		
		if (!xmlReader.IsEmptyElement) {
			int depth = xmlReader.Depth;
			
			// Read the next node
			xmlReader.Read();

			// Continue reading until the end of the node list
			while (!xmlReader.EOF && (xmlReader.Depth > depth)) {
				
				// Read element if correct node type
				if (xmlReader.NodeType == XmlNodeType.Element)
					command.ReadElementFromXml(this);

				// Read next node
				xmlReader.Read();
			}
		}
		
		// Return it
		return command;
	}
	
	///////////////////////////////////////////////////////////////////////////
	private void ReadCommandElementFromXmlInDesigner() {
		
		// Read the category
		string category = this.ReadRequiredAttribute(@"Command", @"Category");
		
		// Read the name
		string name = this.ReadRequiredAttribute(@"Command", @"Name");
		
		// Find existing command; for a command that no longer exists the children are skipped
		BarCommand command = barManager.Commands[category + @"." + name];
		
		if (!xmlReader.IsEmptyElement) {
			int depth = xmlReader.Depth;
			
			// Read the next node
			xmlReader.Read();

			// Continue reading until the end of the node list
			while (!xmlReader.EOF && (xmlReader.Depth > depth)) {
				XmlNodeType nodeType = xmlReader.NodeType;

				// Check for the correct node type
				if ((command != null) && (nodeType == XmlNodeType.Element)) {
					switch (xmlReader.Name) {
						case @"KeyboardShortcuts":
							// Read the keyboard shortcuts
							this.ReadKeyboardShortcutsElementFromXml(command);
							break;
							
						default:
							ThrowUnrecognizedTagException(@"Command");
							break;
					}
				}

				// Read next node
				xmlReader.Read();
			}
		}
	}
	
	///////////////////////////////////////////////////////////////////////////
	internal BarCommandLink ReadCommandLink(BarCommandLink commandLink) {
		
		// Create the command link from its command if none was supplied
		if (commandLink == null) {
			string commandName = this.ReadRequiredAttribute(@"CommandLink", @"Command");
			// An unknown command name yields a null link; its attributes and children are then
			// skipped rather than reported.
			BarCommand command = barManager.Commands[commandName];
			if (command != null)
				commandLink = command.CreateCommandLink();
		}
		
		// Read the attributes
		if (commandLink != null)
			commandLink.ReadAttributesFromXml(this);
		
		if (!xmlReader.IsEmptyElement) {
			int depth = xmlReader.Depth;
			
			// Read the next node
			xmlReader.Read();

			// Continue reading until the end of the node list
			while (!xmlReader.EOF && (xmlReader.Depth > depth)) {
				
				// Read element if correct node type
				if ((commandLink != null) && (xmlReader.NodeType == XmlNodeType.Element))
					commandLink.ReadElementFromXml(this);

				// Read next node
				xmlReader.Read();
			}
		}
		
		// Return it
		return commandLink;
	}
	
	///////////////////////////////////////////////////////////////////////////
	private void ReadCommandsElementFromXml() {
		
		// Clear existing or prepare for complete only if applicable
		if (!this.complete)
			foreach (BarCommand command in barManager.Commands)
				command.ClearAllKeyboardShortcuts();
		else if (this.commandSetStage)
		{
			// Only the first pass of a complete layout clears the command set; the second pass
			// must keep the commands created here because ReadCommandState looks them up by
			// category and name.
			barManager.ResetAsserter();
			barManager.Commands.Clear();
		}
		
		// Read in command definitions
		if (!xmlReader.IsEmptyElement) {
			int depth = xmlReader.Depth;
			
			// Read the next node
			xmlReader.Read();

			// Continue reading until the end of the node list
			while (!xmlReader.EOF && (xmlReader.Depth > depth)) {
				XmlNodeType nodeType = xmlReader.NodeType;

				// Check for the correct node type
				if (nodeType == XmlNodeType.Element) {
					switch (xmlReader.Name) {
						case @"Command":

							// Three cases: complete first pass creates new commands, complete
							// second pass reads state into existing commands, and a partial layout
							// only applies keyboard shortcut changes to commands that already
							// exist.
							if (this.complete)
							{
								if (this.commandSetStage)
								{
									// Read the command
									BarCommand command = this.ReadNewCommand();
									
									// Check for null
									if (command == null)
										break;
									
									// Append the command
									barManager.Commands.Add(command);
								}
								else
									ReadCommandState();
							}
							else 
								ReadCommandElementFromXmlInDesigner();
							break;

						default:
							ThrowUnrecognizedTagException(@"Commands");
							break;
					}
				}

				// Read next node
				xmlReader.Read();
			}
		}
	}
	
	///////////////////////////////////////////////////////////////////////////
	private DockableToolBar ReadDockableToolBarElementFromXml() {
		DockableToolBar dockableToolBar;
		
		// Read the key
		string key = this.ReadRequiredAttribute(@"DockableToolBar", @"Key");
		
		if (this.complete) {
			// The type is only read for complete layouts
			string dockableToolBarType = this.ReadRequiredAttribute(@"DockableToolBar", @"Type");
			
			switch (dockableToolBarType) {
				case @"MenuBar":
					// Create the new menu bar
					dockableToolBar = new MenuBar(key);
					break;
				default:
					// Create the new dockable toolbar
					dockableToolBar = new DockableToolBar(key);
					break;
			}
		}
		else if (barManager.DockableToolBars.Contains(key)) {
			// Get a reference to the existing dockable toolbar
			dockableToolBar = barManager.DockableToolBars[key];
			// An existing toolbar is reset before its attributes are applied so that values absent
			// from a partial layout return to defaults.
			dockableToolBar.Reset();
		}
		else {
			// Create the new dockable toolbar
			dockableToolBar = new DockableToolBar(key);
			
			// Set the creation style to custom
			dockableToolBar.CreationStyle = DockableToolBarCreationStyle.Custom;
		}
		
		// Read the position
		dockableToolBar.Position = (DockableToolBarPosition)Enum.Parse(typeof(DockableToolBarPosition), this.ReadRequiredAttribute(@"DockableToolBar", @"Position"), true);
		
		// Read the default position
		dockableToolBar.SetDefaultPosition(this.ReadStringAttribute(@"DockableToolBar", @"DefaultPosition", dockableToolBar.GetDefaultPosition()));
		
		// Read the attributes
		dockableToolBar.ReadAttributesFromXml(this);

		// Reset the row collection
		dockableToolBar.GetRowCollection().Reset(dockableToolBar);

		if (!xmlReader.IsEmptyElement) {
			int depth = xmlReader.Depth;
			
			// Read the next node
			xmlReader.Read();

			// Continue reading until the end of the node list
			while (!xmlReader.EOF && (xmlReader.Depth > depth)) {
				XmlNodeType nodeType = xmlReader.NodeType;

				// Check for the correct node type
				if (nodeType == XmlNodeType.Element) {
					switch (xmlReader.Name) {
						case @"Rows":
							dockableToolBar.GetRowCollection().ReadFromXml(xmlReader);
							break;
							
						default:
							// Read element
							dockableToolBar.ReadElementFromXml(this);
							break;
					}
				}

				// Read next node
				xmlReader.Read();
			}
		}
		
		// Return the instance
		return dockableToolBar;
	}
	
	///////////////////////////////////////////////////////////////////////////
	private void ReadDockableToolBarsElementFromXml() {
		
		// Read in dockable toolbar definitions
		if (!xmlReader.IsEmptyElement) {
			int depth = xmlReader.Depth;
			
			// Read the next node
			xmlReader.Read();

			// Continue reading until the end of the node list
			while (!xmlReader.EOF && (xmlReader.Depth > depth)) {
				XmlNodeType nodeType = xmlReader.NodeType;

				// Check for the correct node type
				if (nodeType == XmlNodeType.Element) {
					switch (xmlReader.Name) {
						case @"DockableToolBar":
						
							// Read the dockable toolbar
							DockableToolBar dockableToolBar = this.ReadDockableToolBarElementFromXml();
							
							// Check for null
							if (dockableToolBar == null)
								break;
							
							// Add new custom dockable toolbar to bar manager
							if (!barManager.DockableToolBars.Contains(dockableToolBar))
								barManager.DockableToolBars.Add(dockableToolBar);
							
							// Activate dockable toolbar
							if ((dockableToolBar.IsDockable() == true) && (dockableToolBar.Modes.Count > 0)) {
								if (dockableToolBar.Modes.Contains(barManager.SelectedMode) == true)
									barManager.ActivateDockableToolBarInternal(dockableToolBar);
								else
									dockableToolBar.DeactivateInternal(false);
							}
							else {
								if (dockableToolBar.Active == true)
									barManager.ActivateDockableToolBarInternal(dockableToolBar);
							}
							break;

						default:
							ThrowUnrecognizedTagException(@"DockableToolBars");
							break;
					}
				}

				// Read next node
				xmlReader.Read();
			}
		}
	}
	
	///////////////////////////////////////////////////////////////////////////
	internal BarKeyboardShortcut ReadKeyboardShortcut() {
		// Missing ChordKey and Key read as 0, and a missing Enabled reads as true, matching what
		// WriteKeyboardShortcut leaves out.
		string mode		 = this.ReadStringAttribute(@"KeyboardShortcut", @"Mode", null);
		int chordKey	 = this.ReadIntegerAttribute(@"KeyboardShortcut", @"ChordKey", 0);
		int key			 = this.ReadIntegerAttribute(@"KeyboardShortcut", @"Key", 0);
		bool enabled     = this.ReadBooleanAttribute(@"KeyboardShortcut", @"Enabled", true);

		BarKeyboardShortcut keyboardShortcut = new BarKeyboardShortcut(mode, chordKey, key, enabled);

		if (!xmlReader.IsEmptyElement) {
			int depth = xmlReader.Depth;
			
			// Read the next node
			xmlReader.Read();

			// Continue reading until the end of the node list
			while (!xmlReader.EOF && (xmlReader.Depth > depth)) {
				XmlNodeType nodeType = xmlReader.NodeType;

				// Check for the correct node type
				if (nodeType == XmlNodeType.Element) {
					switch (xmlReader.Name) {
						default:
							ThrowUnrecognizedTagException(@"KeyboardShortcut");
							break;
					}
				}

				// Read next node
				xmlReader.Read();
			}
		}
		
		return keyboardShortcut;
	}
	
	///////////////////////////////////////////////////////////////////////////
	private void ReadKeyboardShortcutElementFromXml(BarCommand command) {
		
		// Read the action attribute
		string action = xmlReader.GetAttribute(@"Action");
		
		// Any Action other than "Remove", including none, adds the shortcut; duplicates are not
		// added twice.
		if (action == @"Remove") {
			// Read the keyboard shortcut to remove
			BarKeyboardShortcut keyboardShortcut = this.ReadKeyboardShortcut();

			// Remove the keyboard shortcut
			if (command.KeyboardShortcuts.Contains(keyboardShortcut))
				command.KeyboardShortcuts.Remove(keyboardShortcut);
		}
		else {
			// Read the keyboard shortcut to add
			BarKeyboardShortcut keyboardShortcut = this.ReadKeyboardShortcut();

			// Add the keyboard shortcut
			if (!command.KeyboardShortcuts.Contains(keyboardShortcut))
				command.KeyboardShortcuts.Add(keyboardShortcut);
		}
	}
	
	///////////////////////////////////////////////////////////////////////////
	private void ReadKeyboardShortcutsElementFromXml(BarCommand command) {
		
		if (!xmlReader.IsEmptyElement) {
			int depth = xmlReader.Depth;
			
			// Read the next node
			xmlReader.Read();

			// Continue reading until the end of the node list
			while (!xmlReader.EOF && (xmlReader.Depth > depth)) {
				XmlNodeType nodeType = xmlReader.NodeType;

				// Check for the correct node type
				if (nodeType == XmlNodeType.Element) {
					switch (xmlReader.Name) {
						case @"KeyboardShortcut":
							// Add or remove the keyboard shortcut
							this.ReadKeyboardShortcutElementFromXml(command);
							break;
							
						default:
							ThrowUnrecognizedTagException(@"KeyboardShortcuts");
							break;
					}
				}

				// Read next node
				xmlReader.Read();
			}
		}
	}
	
	///////////////////////////////////////////////////////////////////////////
	private void ReadBarContentsElementFromXml() {
		
		// Deactivate existing dockable toolbars and remove custom ones
		for (int index = barManager.DockableToolBars.Count - 1; index >= 0; index--) {
			DockableToolBar dockableToolBar = barManager.DockableToolBars[index];
			if (dockableToolBar.Active)
				barManager.DeactivateDockableToolBarInternal(dockableToolBar, true, false);
			if (dockableToolBar.CreationStyle == DockableToolBarCreationStyle.Custom)
				barManager.DockableToolBars.Remove(dockableToolBar);
		}

		if (!xmlReader.IsEmptyElement) {
			int depth = xmlReader.Depth;
			
			// Read the next node
			xmlReader.Read();

			// Continue reading until the end of the node list
			while (!xmlReader.EOF && (xmlReader.Depth > depth)) {
				XmlNodeType nodeType = xmlReader.NodeType;

				// Check for the correct node type
				if (nodeType == XmlNodeType.Element) {
					switch (xmlReader.Name) {
						case @"DockableToolBars":
							
							// Define the dockable toolbars
							this.ReadDockableToolBarsElementFromXml();
							break;
						case @"PopupMenus":
							
							// Define the popup menus
							this.ReadPopupMenusElementFromXml();
							break;
							
						default:
							ThrowUnrecognizedTagException(@"BarContents");
							break;
					}
				}

				// Read next node
				xmlReader.Read();
			}
		}
	}
	
	///////////////////////////////////////////////////////////////////////////
	private PopupMenu ReadPopupMenuElementFromXml() {
		
		// Read the key
		string key = this.ReadRequiredAttribute(@"PopupMenu", @"Key");
		
		// Create the new popup menu
		PopupMenu popupMenu = new PopupMenu(key);
		
		// Read the attributes
		popupMenu.ReadAttributesFromXml(this);
   		
		if (!xmlReader.IsEmptyElement) {
			int depth = xmlReader.Depth;
			
			// Read the next node
			xmlReader.Read();

			// Continue reading until the end of the node list
			while (!xmlReader.EOF && (xmlReader.Depth > depth)) {
				
				// Read element if correct node type
				if (xmlReader.NodeType == XmlNodeType.Element)
					popupMenu.ReadElementFromXml(this);

				// Read next node
				xmlReader.Read();
			}
		}
		
		// Return the instance
		return popupMenu;
	}
	
	///////////////////////////////////////////////////////////////////////////
	private void ReadPopupMenusElementFromXml() {
		
		// Read in popup menu definitions
		if (!xmlReader.IsEmptyElement) {
			int depth = xmlReader.Depth;
			
			// Read the next node
			xmlReader.Read();

			// Continue reading until the end of the node list
			while (!xmlReader.EOF && (xmlReader.Depth > depth)) {
				XmlNodeType nodeType = xmlReader.NodeType;

				// Check for the correct node type
				if (nodeType == XmlNodeType.Element) {
					switch (xmlReader.Name) {
						case @"PopupMenu":
						
							// Read the popup menu
							PopupMenu popupMenu = this.ReadPopupMenuElementFromXml();
							
							// Check for null
							if (popupMenu == null)
								break;
							
							// Add the popup menu
							barManager.PopupMenus.Add(popupMenu);
							break;
							
						default:
							ThrowUnrecognizedTagException(@"PopupMenus");
							break;
					}
				}

				// Read next node
				xmlReader.Read();
			}
		}
	}
	
	///////////////////////////////////////////////////////////////////////////
	private void WriteCommandElementToXml(BarCommand command, bool writeBlank) {
		
		// Get the commands full type name
		string commandType = command.GetType().Assembly.FullName;
		int commandCommaPos = commandType.IndexOf(',');
		if (commandCommaPos > 0)
			commandType = commandType.Substring(0, commandCommaPos);
		commandType = command.GetType().FullName + ", " + commandType;
		
		// If the command is in the same assembly as this class, don't embed the assembly
		if (command.GetType().Assembly == Assembly.GetExecutingAssembly()) {
			Type commandClass = command.GetType();
			commandType = commandClass.Name;
		}

		// Write start element tag
		xmlWriter.WriteStartElement(@"Command");
		
		// Write the command's type
		xmlWriter.WriteAttributeString(@"Type", commandType);

		// Write the command's category
		xmlWriter.WriteAttributeString(@"Category", command.Category);
		
		// Write the command's name
		xmlWriter.WriteAttributeString(@"Name", command.Name);

		// A blank command writes only its identifying attributes and leaves the element open, so
		// the caller can add child elements and must write the matching end tag itself.
		if (!writeBlank) {

			// Write attributes
			command.WriteAttributesToXml(this);
		
			// Write elements
			command.WriteElementsToXml(this);

			// Write end element tag
			xmlWriter.WriteEndElement();
		}
	}
	
	///////////////////////////////////////////////////////////////////////////
	internal void WriteCommandLinkElement(BarCommandLink commandLink) {
		this.WriteCommandLinkElementToXml(commandLink, null, false, -1);
	}
	
	///////////////////////////////////////////////////////////////////////////
	private void WriteCommandLinkElementToXml(BarCommandLink commandLink, BarCommandLink defaultCommandLink, bool writeBlank, int index) {
		
		// Write start element tag
		xmlWriter.WriteStartElement(@"CommandLink");

		if (!complete)
		{
			// If not written blank, write the action
			if (writeBlank)
				xmlWriter.WriteAttributeString(@"Action", @"Remove");
			else if (defaultCommandLink == null)
				xmlWriter.WriteAttributeString(@"Action", @"Add");
			else
				xmlWriter.WriteAttributeString(@"Action", @"Modify");
		
			// Write the command's ending index
			xmlWriter.WriteAttributeString(@"EndingIndex", index.ToString());
		}

		// Write the command ID
		xmlWriter.WriteAttributeString(@"Command", commandLink.CommandCore.FullName);
			
		if (!writeBlank) {
			
			// Write attributes
			commandLink.WriteAttributesToXml(this, defaultCommandLink);
			
			// Write elements
			commandLink.WriteElementsToXml(this, defaultCommandLink);
		}
		else
		{
			// Write the command link default text
			if (commandLink.ShouldSerializeDefaultText())
				xmlWriter.WriteAttributeString("DefaultText", commandLink.DefaultText);
		}

		// Write end element tag
		xmlWriter.WriteEndElement();
	}
	
	///////////////////////////////////////////////////////////////////////////
	internal void WriteCommandLinks(BarCommandLinkCollection commandLinks, BarCommandLinkCollection defaultCommandLinks) {
		BarCommandLinkCollection newCommandLinks = new BarCommandLinkCollection(null, false);
		System.Collections.ArrayList moveToIndexes = new System.Collections.ArrayList();
		System.Collections.ArrayList relocateToIndexes = new System.Collections.ArrayList();
		BarCommandLinkCollection removeCommandLinks = new BarCommandLinkCollection(null, false);

		int defaultIndex = 0;
		for (int i = 0; i < commandLinks.Count; i++) {
			BarCommandLink commandLink = commandLinks[i];
			
			// Check that the command link can be added or removed
			if (commandLink.IsAddRemovable()) {
				
				if (defaultIndex < defaultCommandLinks.Count) {
					// The search starts at defaultIndex, so a default link that appears earlier
					// than defaultIndex can't be matched; a link found before the expected slot
					// falls through to the new-item branch. Example: defaults A,B,C and current
					// A,C gives A matched at 0, then C found at 2 > 1, so B goes to the remove
					// list and C is re-examined and matched at 2.
					int foundIndex = defaultCommandLinks.IndexOf(commandLink.CommandCore.FullName, commandLink.DefaultText, defaultIndex, false);
					
					// If found index is exactly where we expect it
					if (foundIndex == defaultIndex) {
						
						// Write if different
						if (commandLink.IsDifferentFromDefault(defaultCommandLinks[defaultIndex])) {
							
							// Append to our move lists
							newCommandLinks.Add(commandLink);
							moveToIndexes.Add(i);
							relocateToIndexes.Add(defaultIndex);
						}
						
						// Increment the index
						defaultIndex++;
					}
					else if (foundIndex > defaultIndex) {
						// There is at least one item that has been removed, copy over the items into the remove collection
						for (; defaultIndex < foundIndex; defaultIndex++) {
							removeCommandLinks.Add(defaultCommandLinks[defaultIndex]);
						}
						
						// Stepping i back makes the same link be compared again against the
						// now-advanced defaultIndex, which at this point equals foundIndex and so
						// takes the matching branch next time.
						i--;
					}
					else {
						// It's a new item in the middle
						newCommandLinks.Add(commandLink);
						moveToIndexes.Add(i);
						// -1 marks a link with no default counterpart, so it is written with the
						// Add action rather than Modify.
						relocateToIndexes.Add(-1);
					}
				}
				else {
					// Just append it to the end, must be a new item
					newCommandLinks.Add(commandLink);
					moveToIndexes.Add(i);
					relocateToIndexes.Add(-1);
				}
			}
		}
		
		// Loop through remaining default items that are remove
		for (; defaultIndex < defaultCommandLinks.Count; defaultIndex++) {
			removeCommandLinks.Add(defaultCommandLinks[defaultIndex]);
		}
		
		// Now save as new or removed items
		if ((newCommandLinks.Count + removeCommandLinks.Count) > 0) {
			xmlWriter.WriteStartElement(@"CommandLinks");
		
			// Removals are written before additions and modifications; removed links carry their
			// index in the default list, others carry their index in the current list as
			// EndingIndex.
			foreach (BarCommandLink commandLink in removeCommandLinks) {
				// Write new command link, take the index of the command link as the ending index since it is being removed
				WriteCommandLinkElementToXml(commandLink, null, true, defaultCommandLinks.IndexOf(commandLink));
			}
			
			for (int i = 0; i < newCommandLinks.Count; i++) {
				BarCommandLink newCommandLink = newCommandLinks[i];
				int relocateTo = (int)relocateToIndexes[i];
				
				if (relocateTo != -1)
					// Write relocated command link
					WriteCommandLinkElementToXml(newCommandLink, defaultCommandLinks[relocateTo], false, (int)moveToIndexes[i]);
				else
					// Write new command link
					WriteCommandLinkElementToXml(newCommandLink, null, false, (int)moveToIndexes[i]);
			}
			
			xmlWriter.WriteEndElement();
		}
	}
	
	///////////////////////////////////////////////////////////////////////////
	private void WriteDockableToolBarElementToXml(DockableToolBar dockableToolBar) {
		
		// Write start element tag
		xmlWriter.WriteStartElement(@"DockableToolBar");

		if (complete)
			// Write the dockable toolbar's type
			xmlWriter.WriteAttributeString(@"Type", (dockableToolBar is MenuBar ? "MenuBar" : "DockableToolBar"));
		
		// Write the dockable toolbar's key
		xmlWriter.WriteAttributeString(@"Key", dockableToolBar.Key);
		
		// Write the dockable toolbar's position
		xmlWriter.WriteAttributeString(@"Position", dockableToolBar.Position.ToString());

		// Write the dockable toolbar's default position
		xmlWriter.WriteAttributeString(@"DefaultPosition", dockableToolBar.GetDefaultPosition());

		// Write attributes
		dockableToolBar.WriteAttributesToXml(this);

		// Write the rows
		xmlWriter.WriteStartElement(@"Rows");
		dockableToolBar.GetRowCollection().WriteToXml(xmlWriter);
		xmlWriter.WriteEndElement();
		
		// Write elements
		dockableToolBar.WriteElementsToXml(this);

		// Write end element tag
		xmlWriter.WriteEndElement();
	}
	
	///////////////////////////////////////////////////////////////////////////
	internal void WriteKeyboardShortcut(BarKeyboardShortcut keyboardShortcut, bool add, bool remove) {
		
		// Write start element tag
		xmlWriter.WriteStartElement(@"KeyboardShortcut");

		// If add and remove were both true the Action attribute would be written twice; callers
		// pass at most one.
		if (add)
			xmlWriter.WriteAttributeString(@"Action", @"Add");
		
		if (remove)
			xmlWriter.WriteAttributeString(@"Action", @"Remove");
		
		// Write the keyboard shortcut mode
		if (keyboardShortcut.Mode != null)
			xmlWriter.WriteAttributeString(@"Mode", keyboardShortcut.Mode);
		
		// Write the keyboard shortcut's chord key
		if (keyboardShortcut.ChordKey != Keys.None)
			xmlWriter.WriteAttributeString(@"ChordKey", ((int)keyboardShortcut.ChordKey).ToString());
		
		// Write the keyboard shortcut's key
		xmlWriter.WriteAttributeString(@"Key", ((int)keyboardShortcut.Key).ToString());

		// Write the description
		xmlWriter.WriteAttributeString(@"Description", keyboardShortcut.Description);

		// Write whether the shortcut is enabled
		if (!keyboardShortcut.Enabled)
			xmlWriter.WriteAttributeString(@"Enabled", keyboardShortcut.Enabled.ToString());
		
		// Write end element tag
		xmlWriter.WriteEndElement();
	}
	
	///////////////////////////////////////////////////////////////////////////
	private void WritePopupMenuElementToXml(PopupMenu popupMenu) {
		
		// Write start element tag
		xmlWriter.WriteStartElement(@"PopupMenu");
		
		// Write the popup menu's key
		xmlWriter.WriteAttributeString(@"Key", popupMenu.Key);
		
		// Write attributes
		popupMenu.WriteAttributesToXml(this);
			
		// Write elements
		popupMenu.WriteElementsToXml(this);

		// Write end element tag
		xmlWriter.WriteEndElement();
	}
	
	///////////////////////////////////////////////////////////////////////////
	internal void ReadLayout(BarManager barManager, Stream stream) {
		this.barManager = barManager;
		this.xmlStream = stream;
		xmlReader = new XmlTextReader(stream);
		// A null resolver stops the reader from fetching external DTDs or entities referenced by
		// the layout file.
		xmlReader.XmlResolver = null;
		commandSetStage = true;
		try {
			
			// Read in the document
			while (!xmlReader.EOF) {
				
				// Read the next node
				xmlReader.Read();
				
				// Check node type
				XmlNodeType nodeType = xmlReader.NodeType;
				if (nodeType == XmlNodeType.Element) {
					switch (xmlReader.Name) {
						case @"Bar":
							// Read the bar element
							ReadBarElementFromXml();
							break;

						default:
							ThrowUnrecognizedTagException(@"Root");
							break;
					}
				}
			}

			// A complete layout is read in two passes over the same stream: the first pass
			// (commandSetStage true) rebuilds the command set and the bar contents, and this
			// second pass applies per-command state while skipping BarContents. The stream must
			// therefore be seekable, and the first pass must finish before commands are looked up
			// by name here.
			if (complete) {
				// Rewind the stream
				stream.Position = 0;
				xmlReader = new XmlTextReader(stream);
				xmlReader.XmlResolver = null;
				commandSetStage = false;

				while (!xmlReader.EOF) {
		
					// Read the next node
					xmlReader.Read();
				
					// Check node type
					XmlNodeType nodeType = xmlReader.NodeType;
					if (nodeType == XmlNodeType.Element) {
						switch (xmlReader.Name) {
							case @"Bar":
								// Read the bar element
								ReadBarElementFromXml();
								break;

							default:
								ThrowUnrecognizedTagException(@"Root");
								break;
						}
					}
				}

				// Runs only after a complete layout has been read in both passes.
				barManager.OnProcess(new BarProcessEventArgs(BarProcessFlag.UpdateCommandLinkDesignerDefaults, null));
			}
		}
		finally {

			// Clean up
			this.barManager = null;
			xmlStream = null;
			xmlReader = null;
		}
	}
	
	///////////////////////////////////////////////////////////////////////////
	internal void WriteLayout(BarManager barManager, XmlTextWriter xmlWriter, bool complete) {
		
		this.barManager = barManager;
		this.xmlWriter  = xmlWriter;
		this.complete   = complete;
		
		try {
			xmlWriter.Formatting = Formatting.Indented;
			xmlWriter.Indentation = 1;
			// Tab character, one per indentation level.
			xmlWriter.IndentChar = '\x0009';
			
			// Begin the document
			xmlWriter.WriteStartDocument();
			
			// Write the header comment
			xmlWriter.WriteComment(@"======================================================================
<Bar.Manager>
   <CommandSet>
      <Commands>
         <Command Type=""BarSeparatorCommand"" Category=""File"" Name=""Separator""/>
      </Commands>
      <BarContents>
         <DockableToolBars>
            <DockableToolBar Type=""DockableToolBar"" Key=""File"" ChordKey=""Menu""/>
         </DockableToolBars>
         <PopupMenus>
            <PopupMenu Key=""File.New""/>
         </PopupMenus>
      </BarContents>
   </CommandSet>
</Bar.Manager>
======================================================================");
			
			xmlWriter.WriteStartElement(@"Bar");
			xmlWriter.WriteAttributeString(@"Version", @"1.0");
			// bool.ToString writes "True" or "False", which Convert.ToBoolean accepts on read.
			xmlWriter.WriteAttributeString(@"Complete", complete.ToString());
			
			if (complete) {
				
				// Write out all of the command elements
				xmlWriter.WriteStartElement(@"Commands");
				foreach (BarCommand command in barManager.Commands)
					this.WriteCommandElementToXml(command, false);
				xmlWriter.WriteEndElement();
			}
			else {
				
				// Name commands
				xmlWriter.WriteStartElement(@"Commands");
				foreach (BarCommand command in barManager.Commands) {
					
					// Get default keyboard shortcuts
					BarKeyboardShortcutCollection removeKeyboardShortcuts;
					BarKeyboardShortcutCollection newKeyboardShortcuts;
					command.GetKeyboardShortcutsForDesignTime(out newKeyboardShortcuts, out removeKeyboardShortcuts);
					
					if ((removeKeyboardShortcuts.Count + newKeyboardShortcuts.Count) > 0) {
						
						// Write the command
						this.WriteCommandElementToXml(command, true);
						
						// Write keyboard shortcuts
						xmlWriter.WriteStartElement(@"KeyboardShortcuts");
						// Removals are written before additions, so a shortcut that is replaced is
						// removed before the new one is added on read.
						foreach (BarKeyboardShortcut keyboardShortcut in removeKeyboardShortcuts)
							this.WriteKeyboardShortcut(keyboardShortcut, false, true);
						foreach (BarKeyboardShortcut keyboardShortcut in newKeyboardShortcuts)
							this.WriteKeyboardShortcut(keyboardShortcut, true, false);
						xmlWriter.WriteEndElement();
						
						// Closes the Command element opened by WriteCommandElementToXml in blank
						// mode.
						xmlWriter.WriteEndElement();
					}
				}
				xmlWriter.WriteEndElement();
			}

			// Write the BarContents element
			xmlWriter.WriteStartElement(@"BarContents");

				// Write out all of the dockable toolbar elements
				xmlWriter.WriteStartElement(@"DockableToolBars");
				// Docked toolbars are written area by area in Left, Top, Right, Bottom order and
				// row order, so reading them back rebuilds the rows in the same order.
				BarDockArea barDockArea = null;
				barDockArea = barManager.GetDockArea(DockableToolBarPosition.Left);
				if (barDockArea != null) {
					foreach (DockableToolBarRow row in barDockArea.Rows)
						foreach (DockableToolBar dockableToolBar in row.ToolBars)
							WriteDockableToolBarElementToXml(dockableToolBar);
				}
				barDockArea = barManager.GetDockArea(DockableToolBarPosition.Top);
				if (barDockArea != null) {
					foreach (DockableToolBarRow row in barDockArea.Rows)
						foreach (DockableToolBar dockableToolBar in row.ToolBars)
							WriteDockableToolBarElementToXml(dockableToolBar);
				}
				barDockArea = barManager.GetDockArea(DockableToolBarPosition.Right);
				if (barDockArea != null) {
					foreach (DockableToolBarRow row in barDockArea.Rows)
						foreach (DockableToolBar dockableToolBar in row.ToolBars)
							WriteDockableToolBarElementToXml(dockableToolBar);
				}
				barDockArea = barManager.GetDockArea(DockableToolBarPosition.Bottom);
				if (barDockArea != null) {
					foreach (DockableToolBarRow row in barDockArea.Rows)
						foreach (DockableToolBar dockableToolBar in row.ToolBars)
							WriteDockableToolBarElementToXml(dockableToolBar);
				}
				// Inactive and floating toolbars are not in any dock area row, so they are written
				// after the docked ones to avoid writing a toolbar twice.
				foreach (DockableToolBar dockableToolBar in barManager.DockableToolBars) {
					if ((!dockableToolBar.Active) || (dockableToolBar.Position == DockableToolBarPosition.Floating))
						WriteDockableToolBarElementToXml(dockableToolBar);
				}
				xmlWriter.WriteEndElement();
				
				// Popup menus are written only for complete layouts; partial layouts leave them as
				// designed.
				if (complete) {
					
					// Write out all of the popup menu elements
					xmlWriter.WriteStartElement(@"PopupMenus");
					foreach (PopupMenu popupMenu in barManager.PopupMenus)
						this.WritePopupMenuElementToXml(popupMenu);
						
					xmlWriter.WriteEndElement();
				}

			xmlWriter.WriteEndElement();

			xmlWriter.WriteEndElement();

			// End the document
			xmlWriter.WriteEndDocument();
			
			// Flush the writer
			xmlWriter.Flush();
		}
		finally {
			// Clean up
			this.barManager = null;
			this.xmlWriter  = null;
		}
	}
	
	#endregion
	
	#region Properties
	
	///////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Gets the associated <see cref="BarManager"/>.
	/// </summary>
	/// <value>The associated <see cref="BarManager"/>.</value>
	public BarManager BarManager {
		get {
			return barManager;
		}
	}
	
	///////////////////////////////////////////////////////////////////////////
	public System.Drawing.Image GetImageFromString(string imageData) {
		byte[] buffer = Convert.FromBase64String(imageData);
		MemoryStream ms = new MemoryStream(buffer);
		// The bitmap keeps reading from the memory stream, so the stream is left open for the
		// bitmap's lifetime.
		Bitmap formerBitmap = new Bitmap(ms);
		return formerBitmap;
	}
	
	///////////////////////////////////////////////////////////////////////////
	public string GetStringFromImage(System.Drawing.Image image) {
		MemoryStream memoryStream = new MemoryStream();
		// Images are always stored as PNG, whatever their original format.
		image.Save(memoryStream, ImageFormat.Png);
		byte[] buffer = memoryStream.ToArray();
		memoryStream.Close();
		return Convert.ToBase64String(buffer);
	}
	
	///////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Gets a value indicating whether the deserialization is complete.
	/// </summary>
	/// <value>
	/// <b>true</b> if the deserialization is complete; otherwise, <b>false</b>.
	/// </value>
	public bool IsComplete {
		get { return complete; }
	}
	
	///////////////////////////////////////////////////////////////////////////
	public bool ReadBooleanAttribute(string tagName, string attributeName, bool defaultValue) {
		string attribute = xmlReader.GetAttribute(attributeName);
										
		// Check for null or empty
		if ((attribute == null) || (attribute.Length == 0))
			return defaultValue;

		// Convert.ToBoolean accepts only "True" or "False" ignoring case; other text throws
		// FormatException rather than the layout exception.
		return Convert.ToBoolean(attribute);
	}
	
	///////////////////////////////////////////////////////////////////////////
	public DefaultableBoolean ReadDefaultableBooleanAttribute(string tagName, string attributeName, DefaultableBoolean defaultValue) {
		string attribute = xmlReader.GetAttribute(attributeName);
										
		// Check for null or empty
		if ((attribute == null) || (attribute.Length == 0))
			return defaultValue;

		return (DefaultableBoolean)Enum.Parse(typeof(DefaultableBoolean), attribute, true);
	}
	
	///////////////////////////////////////////////////////////////////////////
	public int ReadIntegerAttribute(string tagName, string attributeName, int defaultValue) {
		string attribute = xmlReader.GetAttribute(attributeName);
										
		// Check for null or empty
		if ((attribute == null) || (attribute.Length == 0))
			return defaultValue;

		return Convert.ToInt32(attribute);
	}
	
	///////////////////////////////////////////////////////////////////////////
	public Point ReadPointAttribute(string tagName, string attributeName, Point defaultValue) {
		string attribute = xmlReader.GetAttribute(attributeName);
										
		// Check for null or empty
		if ((attribute == null) || (attribute.Length == 0))
			return defaultValue;
			
		PointConverter converter = new PointConverter();
		// Invariant-culture parsing keeps a layout written on one locale readable on another.
		return (Point)converter.ConvertFromInvariantString(attribute);
	}
	
	///////////////////////////////////////////////////////////////////////////
	public Rectangle ReadRectangleAttribute(string tagName, string attributeName, Rectangle defaultValue) {
		string attribute = xmlReader.GetAttribute(attributeName);
										
		// Check for null or empty
		if ((attribute == null) || (attribute.Length == 0))
			return defaultValue;
			
		RectangleConverter converter = new RectangleConverter();
		return (Rectangle)converter.ConvertFromInvariantString(attribute);
	}
	
	///////////////////////////////////////////////////////////////////////////
	public string ReadRequiredAttribute(string tagName, string attributeName) {
		string attribute = xmlReader.GetAttribute(attributeName);
										
		// Check for null or empty
		if ((attribute == null) || (attribute.Length == 0))
			ThrowException(@"Required attribute ""'" + attributeName + @"'"" for the """ + tagName + @""" tag is missing.");

		return attribute;
	}
	
	///////////////////////////////////////////////////////////////////////////
	public Size ReadSizeAttribute(string tagName, string attributeName, Size defaultValue) {
		string attribute = xmlReader.GetAttribute(attributeName);
										
		// Check for null or empty
		if ((attribute == null) || (attribute.Length == 0))
			return defaultValue;
			
		SizeConverter converter = new SizeConverter();
		return (Size)converter.ConvertFromInvariantString(attribute);
	}
	
	///////////////////////////////////////////////////////////////////////////
	public string ReadStringAttribute(string tagName, string attributeName, string defaultValue) {
		string attribute = xmlReader.GetAttribute(attributeName);
										
		// Check for null
		if (attribute == null)
			return defaultValue;

		return attribute;
	}
	
	///////////////////////////////////////////////////////////////////////////
	public XmlReader Reader {
		get { return xmlReader; }
	}
	
	///////////////////////////////////////////////////////////////////////////
	public void ThrowException(string message) {
		// Line and position come from the reader's current node, so they point at the element
		// being processed when the error was raised.
		throw new ApplicationException("An error occurred while processing the bar layout XML: " + message + " The error occurred at line " + xmlReader.LineNumber.ToString() + ", position " + xmlReader.LinePosition.ToString());
	}
	
	///////////////////////////////////////////////////////////////////////////
	public void ThrowUnrecognizedTagException(string parentTagName) {
		ThrowException(@"During processing of the """ + parentTagName + @""" element, unrecognized child tag """ + xmlReader.Name + @""" was encountered.");
	}
	
	///////////////////////////////////////////////////////////////////////////
	public XmlWriter Writer {
		get { return xmlWriter; }
	}
	
	#endregion
	
}

/////////////////////////////////////////////////////////////////////////////

}
