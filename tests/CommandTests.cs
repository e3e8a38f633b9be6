/*
 * Exercises bar commands, their links and link collections without a BarManager. The tests cover
 * creating links from commands, cloning, removing the links for a command, shortcut equality and
 * change notices, lookup by full name, and XML layout round trips. The sub-link test attaches
 * links to a FakeBarControl that counts layout requests, so it can see which bar control each link
 * and sub-link points to. The XML tests build a BarLayoutXmlSerializer by setting its private
 * writer, reader and complete fields through reflection. They write a command or link inside a
 * wrapping element, reparse the text, and read it back into a fresh object.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using QuaneniaSoftware.UIStudio.Bar;
using Xunit;

namespace QuaneniaSoftware.UIStudio.Bar.Tests {

	public class CommandTests {

		/// <summary>
		/// A subclass with the same constructor shape, used as the target type for CloneToType.
		/// </summary>
		private class DerivedPopupButtonCommand : BarPopupButtonCommand {
			public DerivedPopupButtonCommand(string category, string name, string text, int imageIndex) : base(category, name, text, imageIndex) {}
		}

		/// <summary>
		/// A minimal IBarControl that owns a link collection created with itself as owner and
		/// counts only Layout requests; its other members do nothing or return fixed values.
		/// </summary>
		private class FakeBarControl : IBarControl {
			public int LayoutRequests;
			private BarCommandLinkCollection commandLinks;
			public FakeBarControl() { this.commandLinks = new BarCommandLinkCollection(this, false); }
			public void Process(BarProcessEventArgs e) { if (e.Flag == BarProcessFlag.Layout) this.LayoutRequests++; }
			public void SelectNextCommandLink() {}
			public BarCommandLink SelectedCommandLink { set {} }
			public BarCommandLinkCollection CommandLinks { get { return this.commandLinks; } }
			public BarControlDisplayStyle DisplayStyle { get { return BarControlDisplayStyle.ToolBar; } }
			public BarManager BarManager { get { return null; } }
			public Orientation LayoutOrientation { get { return Orientation.Horizontal; } }
		}

		[Fact]
		public void NewPopupButtonLinkStartsWithCopiesOfTheDefaultLinks() {
			// The new link must hold its own copy of each default link, and each copy still points
			// at the same command.
			BarButtonCommand open = new BarButtonCommand("File", "Open", "Open", -1);
			BarPopupButtonCommand file = new BarPopupButtonCommand("Menu", "File", "File", -1);
			file.DefaultCommandLinks.Add(open.CreateCommandLink());

			BarPopupButtonLink link = (BarPopupButtonLink)file.CreateCommandLink();

			Assert.Single(link.CommandLinks);
			Assert.NotSame(file.DefaultCommandLinks[0], link.CommandLinks[0]);
			Assert.Same(open, link.CommandLinks[0].CommandCore);
			// Later changes to the defaults don't reach the link
			file.DefaultCommandLinks.Clear();
			Assert.Single(link.CommandLinks);
		}

		[Fact]
		public void CloneToTypeKeepsTheStateAndTheDefaultLinks() {
			BarButtonCommand save = new BarButtonCommand("File", "Save", "Save", -1);
			BarPopupButtonCommand file = new BarPopupButtonCommand("Menu", "File", "File", 3, false);
			file.CanTearOff = true;
			file.KeyboardShortcuts.Add(new BarKeyboardShortcut(null, 0, (int)(Keys.Alt | Keys.F), true));
			file.DefaultCommandLinks.Add(save.CreateCommandLink());

			// The clone is an instance of the derived type, carrying over name, text, image index,
			// enabled state, tear-off, shortcuts and copies of the default links.
			BarCommand clone = file.CloneToType(typeof(DerivedPopupButtonCommand));

			DerivedPopupButtonCommand derived = Assert.IsType<DerivedPopupButtonCommand>(clone);
			// FullName joins category and name with a dot.
			Assert.Equal("Menu.File", derived.FullName);
			Assert.Equal("File", derived.Text);
			Assert.Equal(3, derived.ImageIndex);
			Assert.False(derived.Enabled);
			Assert.True(derived.CanTearOff);
			// Contains matches by equality, since a new, equal shortcut instance is passed in.
			Assert.True(derived.KeyboardShortcuts.Contains(new BarKeyboardShortcut(null, 0, (int)(Keys.Alt | Keys.F), true)));
			Assert.Single(derived.DefaultCommandLinks);
			Assert.NotSame(file.DefaultCommandLinks[0], derived.DefaultCommandLinks[0]);
			Assert.Same(save, derived.DefaultCommandLinks[0].CommandCore);
		}

		[Fact]
		public void RemoveCommandLinksForCommandRemovesLinksFromTheDefaultLinksAndTheirSubLinks() {
			BarButtonCommand cut = new BarButtonCommand("Edit", "Cut", "Cut", -1);
			BarButtonCommand copy = new BarButtonCommand("Edit", "Copy", "Copy", -1);
			BarSplitButtonCommand paste = new BarSplitButtonCommand("Edit", "Paste", "Paste", -1);
			BarPopupButtonCommand edit = new BarPopupButtonCommand("Menu", "Edit", "Edit", -1);
			BarSplitButtonLink pasteLink = (BarSplitButtonLink)paste.CreateCommandLink();
			pasteLink.CommandLinks.Add(cut.CreateCommandLink());
			pasteLink.CommandLinks.Add(copy.CreateCommandLink());
			edit.DefaultCommandLinks.Add(cut.CreateCommandLink());
			edit.DefaultCommandLinks.Add(pasteLink);

			// Removing for cut takes out the direct default link to cut and also the cut link
			// nested under the split link, while the split link itself stays.
			edit.Process(new BarProcessEventArgs(BarProcessFlag.RemoveCommandLinksForCommand, cut));

			Assert.Single(edit.DefaultCommandLinks);
			Assert.Same(pasteLink, edit.DefaultCommandLinks[0]);
			Assert.Single(pasteLink.CommandLinks);
			Assert.Same(copy, pasteLink.CommandLinks[0].CommandCore);
		}

		[Fact]
		public void SplitButtonThatIsNotCheckableStaysUnchecked() {
			BarSplitButtonCommand bold = new BarSplitButtonCommand("Format", "Bold", "Bold", -1);

			// Setting Checked is ignored while Checkable is false, and turning Checkable off again
			// clears a check set earlier.
			bold.Checked = true;
			Assert.False(bold.Checked);

			bold.Checkable = true;
			bold.Checked = true;
			bold.Checkable = false;
			Assert.False(bold.Checked);
		}

		[Fact]
		public void RaiseClickEventRaisesClick() {
			BarTextBoxCommand find = new BarTextBoxCommand("Edit", "Find", "Find", -1);
			BarCommandLinkEventArgs args = new BarCommandLinkEventArgs(null, find.CreateCommandLink());
			object sender = null;
			BarCommandLinkEventArgs received = null;
			find.Click += delegate(object s, BarCommandLinkEventArgs e) { sender = s; received = e; };

			// The sender seen by the handler is the command itself, and the same args object
			// passes through unchanged.
			find.RaiseClickEvent(args);

			Assert.Same(find, sender);
			Assert.Same(args, received);
		}

		[Fact]
		public void FullNameFindsTheCommandInACommandCollection() {
			BarCommandCollection commands = new BarCommandCollection(null);
			BarPopupButtonCommand menu = new BarPopupButtonCommand("Menu", "Menu", "Menu", -1);
			commands.Add(new BarButtonCommand("Standard", "New", "New", -1));
			commands.Add(menu);

			Assert.True(commands.Contains("Menu.Menu"));
			Assert.Same(menu, commands["Menu.Menu"]);
			// Lookup is by the exact dotted full name; any other separator finds nothing, and the
			// indexer returns null rather than throwing.
			Assert.Null(commands["Menu:Menu"]);

			commands.Remove(menu);
			Assert.False(commands.Contains("Menu.Menu"));
		}

		[Fact]
		public void EmptyCategoryOrNameIsRefused() {
			// An empty category and a null name each make the constructor throw ArgumentException.
			Assert.Throws<ArgumentException>(() => new BarPopupButtonCommand("", "New", "New", -1));
			Assert.Throws<ArgumentException>(() => new BarSplitButtonCommand("Standard", null, "New", -1));
		}

		[Fact]
		public void ShortcutsAreEqualOnModeChordKeyAndKeyOnly() {
			BarKeyboardShortcut shortcut = new BarKeyboardShortcut("Edit", (int)(Keys.Control | Keys.K), (int)(Keys.Control | Keys.C), true);
			BarKeyboardShortcut disabled = new BarKeyboardShortcut("Edit", (int)(Keys.Control | Keys.K), (int)(Keys.Control | Keys.C), false);

			// Enabled is left out of equality, so two shortcuts differing only in it are equal and
			// hash alike; the mode and the chord key do count.
			Assert.Equal(shortcut, disabled);
			Assert.Equal(shortcut.GetHashCode(), disabled.GetHashCode());
			Assert.NotEqual(shortcut, new BarKeyboardShortcut(null, (int)(Keys.Control | Keys.K), (int)(Keys.Control | Keys.C), true));
			Assert.NotEqual(shortcut, new BarKeyboardShortcut("Edit", 0, (int)(Keys.Control | Keys.C), true));
			// The description lists the chord key, then the key, separated by a comma.
			Assert.Equal("Ctrl+K, Ctrl+C", shortcut.Description);

			// The serializer removes with a new, equal instance
			BarButtonCommand copy = new BarButtonCommand("Edit", "Copy", "Copy", -1);
			copy.KeyboardShortcuts.Add(shortcut);
			// Remove matches by equality, so the disabled twin removes the enabled shortcut.
			copy.KeyboardShortcuts.Remove(disabled);
			Assert.Empty(copy.KeyboardShortcuts);
		}

		[Fact]
		public void ShortcutChangesAreReportedWithTheShortcutAndTheCommand() {
			BarButtonCommand save = new BarButtonCommand("File", "Save", "Save", -1);
			BarKeyboardShortcut shortcut = new BarKeyboardShortcut(null, 0, (int)(Keys.Control | Keys.S), true);
			BarProcessEventArgs added = null, removed = null;
			// The handler keeps the last args seen for each of the two notice flags.
			save.ProcessingRequested += delegate(object s, BarProcessEventArgs e) {
				if (e.Flag == BarProcessFlag.NotifyKeyboardShortcutAdded) added = e;
				if (e.Flag == BarProcessFlag.NotifyKeyboardShortcutRemoved) removed = e;
			};

			save.KeyboardShortcuts.Add(shortcut);
			// Removing a shortcut that is not in the collection raises no removal notice.
			save.KeyboardShortcuts.Remove(new BarKeyboardShortcut(null, 0, (int)(Keys.Control | Keys.O), true));
			Assert.Null(removed);
			save.KeyboardShortcuts.Remove(shortcut);

			// Param1 carries the shortcut and Param2 the command.
			Assert.Same(shortcut, added.Param1);
			Assert.Same(save, added.Param2);
			Assert.Same(shortcut, removed.Param1);
			Assert.Same(save, removed.Param2);
		}

		[Fact]
		public void ShortcutChangesAreMeasuredAgainstTheSetTakenWhenTheCommandJoinedACollection() {
			BarKeyboardShortcut ctrlS = new BarKeyboardShortcut(null, 0, (int)(Keys.Control | Keys.S), true);
			BarKeyboardShortcut f12 = new BarKeyboardShortcut(null, 0, (int)Keys.F12, true);
			BarSplitButtonCommand save = new BarSplitButtonCommand("File", "Save", "Save", -1);
			save.KeyboardShortcuts.Add(ctrlS);
			// Joining a collection takes a snapshot of the command's shortcuts, here only Ctrl+S;
			// later changes are measured against it.
			new BarCommandCollection(null).Add(save);
			save.KeyboardShortcuts.Remove(ctrlS);
			save.KeyboardShortcuts.Add(f12);

			BarKeyboardShortcutCollection added, removed;
			// Both lists are differences from the snapshot: F12 was added since, and Ctrl+S was
			// removed.
			save.GetKeyboardShortcutsForDesignTime(out added, out removed);
			Assert.Equal(new BarKeyboardShortcut[] { f12 }, added.ToArray());
			Assert.Equal(new BarKeyboardShortcut[] { ctrlS }, removed.ToArray());

			// A partial layout starts again from the design-time set
			save.ClearAllKeyboardShortcuts();
			Assert.Equal(new BarKeyboardShortcut[] { ctrlS }, save.KeyboardShortcuts.ToArray());
		}

		[Fact]
		public void IndexOfFindsTheFirstLinkAtOrAfterStartWithTheCommandAndDefaultText() {
			BarButtonCommand print = new BarButtonCommand("File", "Print", "Print", -1);
			BarCommandLinkCollection links = new BarCommandLinkCollection(null, false);
			// Four links to the same command; the last one keeps no default text.
			for (int i = 0; i < 4; i++) links.Add(print.CreateCommandLink());
			links[0].DefaultText = "Print";
			links[1].DefaultText = "Print All";
			links[2].DefaultText = "Print";

			// From 0, Print matches link 0; from 1 it skips Print All and finds 2; null text
			// matches only link 3, which has none; with true the text is ignored, so the first
			// link from 1 wins; from 3 no link has text Print.
			Assert.Equal(0, links.IndexOf("File.Print", "Print", 0, false));
			Assert.Equal(2, links.IndexOf("File.Print", "Print", 1, false));
			Assert.Equal(3, links.IndexOf("File.Print", null, 0, false));
			Assert.Equal(1, links.IndexOf("File.Print", "x", 1, true));
			Assert.Equal(-1, links.IndexOf("File.Print", "Print", 3, false));
			Assert.Equal(-1, links.IndexOf("File.Open", "Print", 0, false));
		}

		[Fact]
		public void SubLinksFollowTheBarControlOfTheirLinkAndCopiesAreOnNone() {
			FakeBarControl toolBar = new FakeBarControl();
			BarPopupButtonCommand view = new BarPopupButtonCommand("Menu", "View", "View", -1);
			BarPopupButtonLink viewLink = (BarPopupButtonLink)view.CreateCommandLink();
			viewLink.CommandLinks.Add(new BarButtonCommand("View", "Zoom", "Zoom", -1).CreateCommandLink());

			// Adding the link to the bar control's collection also sets its sub-links' bar
			// control, and sub-links added later take it too.
			toolBar.CommandLinks.Add(viewLink);
			Assert.Same(toolBar, viewLink.CommandLinks[0].BarControl);
			viewLink.CommandLinks.Add(new BarButtonCommand("View", "Full", "Full", -1).CreateCommandLink());
			Assert.Same(toolBar, viewLink.CommandLinks[1].BarControl);

			// Changing the link's text sends one layout request to its bar control.
			viewLink.Text = "Show";
			Assert.Equal(1, toolBar.LayoutRequests);

			// CloneToArray copies links without a bar control, sub-links included, but keeps text
			// that was changed.
			BarPopupButtonLink copy = (BarPopupButtonLink)toolBar.CommandLinks.CloneToArray()[0];
			Assert.Null(copy.BarControl);
			Assert.Null(copy.CommandLinks[0].BarControl);
			Assert.Equal("Show", copy.GetText());

			// Removing the link clears the bar control on it and on every sub-link.
			toolBar.CommandLinks.Remove(viewLink);
			Assert.Null(viewLink.BarControl);
			Assert.Null(viewLink.CommandLinks[1].BarControl);
		}

		/// <summary>
		/// Builds a serializer around a given writer or reader by setting private fields through
		/// reflection; the tests pass true for a full layout and false for a partial one, and a
		/// renamed field makes GetField return null and the call fail.
		/// </summary>
		private static BarLayoutXmlSerializer NewSerializer(XmlTextWriter writer, XmlTextReader reader, bool complete) {
			BarLayoutXmlSerializer serializer = new BarLayoutXmlSerializer();
			BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
			typeof(BarLayoutXmlSerializer).GetField("xmlWriter", flags).SetValue(serializer, writer);
			typeof(BarLayoutXmlSerializer).GetField("xmlReader", flags).SetValue(serializer, reader);
			typeof(BarLayoutXmlSerializer).GetField("complete", flags).SetValue(serializer, complete);
			return serializer;
		}

		/// <summary>
		/// Reparses the written text and stops on the first element with that name; if there is
		/// none, the reader ends at the end of the input.
		/// </summary>
		private static XmlTextReader ReaderAt(StringWriter text, string elementName) {
			XmlTextReader reader = new XmlTextReader(new StringReader(text.ToString()));
			while (reader.Read()) {
				if ((reader.NodeType == XmlNodeType.Element) && (reader.Name == elementName)) break;
			}
			return reader;
		}

		[Fact]
		public void CommandAttributesAndShortcutsAreReadBackAsWritten() {
			// The assertions below show this constructor setting image index 4, disabled and
			// checked.
			BarSplitButtonCommand save = new BarSplitButtonCommand("File", "Save", "Save", 4, false, true, true);
			save.KeyboardShortcuts.Add(new BarKeyboardShortcut("Text", (int)(Keys.Control | Keys.K), (int)Keys.S, false));
			save.KeyboardShortcuts.Add(new BarKeyboardShortcut(null, 0, (int)Keys.F12, true));
			StringWriter text = new StringWriter();
			XmlTextWriter writer = new XmlTextWriter(text);
			writer.WriteStartElement("Command");
			BarLayoutXmlSerializer serializer = NewSerializer(writer, null, true);
			// Attributes must be written while the Command element is still open, before any child
			// element, so the attribute call comes first.
			save.WriteAttributesToXml(serializer);
			save.WriteElementsToXml(serializer);
			writer.WriteEndElement();
			writer.Flush();

			// A fresh command with the same category and name but no text, so its text can only
			// come from the XML.
			BarSplitButtonCommand read = new BarSplitButtonCommand("File", "Save", null, -1);
			XmlTextReader reader = ReaderAt(text, "Command");
			serializer = NewSerializer(null, reader, true);
			read.ReadAttributesFromXml(serializer);
			// Moves from the Command element onto its first child before the element content is
			// read.
			Assert.True(reader.Read());
			read.ReadElementFromXml(serializer);

			Assert.Equal("Save", read.Text);
			Assert.Equal(4, read.ImageIndex);
			Assert.False(read.Enabled);
			Assert.True(read.Checked);
			Assert.Equal(save.KeyboardShortcuts.ToArray(), read.KeyboardShortcuts.ToArray());
			// The first shortcut comes back disabled, even though equality would not have told it
			// apart.
			Assert.False(read.KeyboardShortcuts.ToArray()[0].Enabled);
		}

		[Fact]
		public void PartialLayoutBringsBackRemovedAndRenamedSubLinksAgainstTheDefaults() {
			BarCommandCollection commands = new BarCommandCollection(null);
			BarPopupButtonCommand file = new BarPopupButtonCommand("Menu", "File", "File", -1);
			string[] names = { "New", "Open", "Save", "Close", "Exit" };
			foreach (string name in names) {
				BarButtonCommand command = new BarButtonCommand("File", name, name, -1);
				commands.Add(command);
				file.DefaultCommandLinks.Add(command.CreateCommandLink());
			}
			commands.Add(file);
			// This link stands in for the designer's defaults.
			BarPopupButtonLink defaultLink = (BarPopupButtonLink)file.CreateCommandLink();
			// The designer defaults: each sub-link's current text becomes its default text
			defaultLink.Text = "Files";
			defaultLink.CommandLinks[4].Text = "Quit";
			// After this call each sub-link's current text is its default text, so Exit's default
			// becomes Quit.
			defaultLink.Process(new BarProcessEventArgs(BarProcessFlag.UpdateCommandLinkDesignerDefaults, null));
			Assert.Equal("Quit", defaultLink.CommandLinks[4].DefaultText);

			// The clone starts from the defaults: five sub-links, with Exit shown as Quit.
			BarPopupButtonLink link = (BarPopupButtonLink)defaultLink.Clone();
			link.CommandLinks.RemoveAt(3);
			// Removing index 3 before index 1 keeps the indices valid: Close goes, then Open,
			// which leaves New, Save and Exit.
			link.CommandLinks.RemoveAt(1);
			link.CommandLinks[1].Text = "Save All";
			// A null text clears the Quit override, and the link read back then shows the
			// command's own text, Exit.
			link.CommandLinks[2].Text = null;
			Assert.True(link.IsDifferentFromDefault(defaultLink));

			StringWriter text = new StringWriter();
			XmlTextWriter writer = new XmlTextWriter(text);
			writer.WriteStartElement("CommandLink");
			// The link is written as a partial layout against defaultLink.
			link.WriteElementsToXml(NewSerializer(writer, null, false), defaultLink);
			writer.WriteEndElement();
			writer.Flush();

			// Reading also starts from a clone of the defaults, which the XML turns into the
			// edited three links.
			BarPopupButtonLink read = (BarPopupButtonLink)defaultLink.Clone();
			// The reader is placed on the link collection's element, which the read begins from.
			XmlTextReader reader = ReaderAt(text, BarCommandLinkCollection.XmlElementName);
			read.ReadElementFromXml(NewSerializer(null, reader, false));

			Assert.Equal(3, read.CommandLinks.Count);
			Assert.Equal("File.New", read.CommandLinks[0].CommandCore.FullName);
			Assert.Equal("Save All", read.CommandLinks[1].GetText());
			Assert.Equal("Save", read.CommandLinks[1].DefaultText);
			Assert.Null(read.CommandLinks[2].Text);
			Assert.Equal("Exit", read.CommandLinks[2].GetText());
			// The link read back matches the edited link.
			Assert.False(read.IsDifferentFromDefault(link));
		}
	}
}
