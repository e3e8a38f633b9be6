using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace QuaneniaSoftware.UIStudio.Bar.Tests {

	// The controls here have no BarManager (the licence check refuses every one), so they lay out and
	// paint with the shared renderer made by OfficeBarRendererFactory.
	public class BarControlTests {

		// Clicks through the toolbar's own mouse handling
		private class ClickableToolBar : DockableToolBar {
			public ClickableToolBar(string key) : base(key) {}
			public void ClickAt(Point point) {
				this.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
			}
		}

		private static BarCommandLink ButtonLink(string name, bool beginAGroup) {
			BarCommandLink link = new BarButtonCommand("Test", name, name + " text", -1).CreateCommandLink();
			link.BeginAGroup = beginAGroup;
			return link;
		}

		private static Point Center(Rectangle bounds) {
			return new Point(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
		}

		// A serializer reading the given XML, with the reader on the first element under the root
		private static BarLayoutXmlSerializer Reading(string xml, bool complete) {
			BarLayoutXmlSerializer serializer = new BarLayoutXmlSerializer();
			XmlTextReader reader = new XmlTextReader(new StringReader(xml));
			BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
			typeof(BarLayoutXmlSerializer).GetField("xmlReader", flags).SetValue(serializer, reader);
			typeof(BarLayoutXmlSerializer).GetField("complete", flags).SetValue(serializer, complete);
			reader.Read();
			reader.Read();
			while (reader.NodeType != XmlNodeType.Element) reader.Read();
			return serializer;
		}

		[Fact]
		public void ToolBarLaysOutItsLinksWithMeasureCommandLinkAndPaintsThem() {
			BarRenderer renderer = BarLinkLayout.GetRenderer(null);
			Assert.IsType<Office2003BarRenderer>(renderer);
			using (DockableToolBar toolBar = new DockableToolBar("Standard")) {
				// The first link begins a group too, but no separator comes before the first link
				BarCommandLink first = ButtonLink("New", true);
				BarCommandLink second = ButtonLink("Open", false);
				BarCommandLink third = ButtonLink("Save", true);
				toolBar.CommandLinks.Add(first);
				toolBar.CommandLinks.Add(second);
				toolBar.CommandLinks.Add(third);
				((IBarControl)toolBar).Process(new BarProcessEventArgs(BarProcessFlag.Layout, null));

				Rectangle[] bounds = new Rectangle[3];
				for (int index = 0; index < 3; index++) {
					bounds[index] = toolBar.LinkLayout.GetCommandLinkBounds(toolBar.CommandLinks[index]);
					using (Graphics g = BarLinkLayout.CreateMeasureGraphics())
						Assert.Equal(renderer.MeasureCommandLink(g, toolBar.CommandLinks[index]).Width, bounds[index].Width);
				}
				Assert.Equal(renderer.DockableToolBarDockedPadding.Left + renderer.DockableToolBarGripperExtent, bounds[0].Left);
				Assert.Equal(bounds[0].Right, bounds[1].Left);
				Assert.Equal(bounds[1].Right + renderer.ToolBarSeparatorExtent, bounds[2].Left);
				Assert.Equal(bounds[2].Right + renderer.DockableToolBarDockedPadding.Right, toolBar.Width);

				using (Bitmap bitmap = new Bitmap(toolBar.Width, toolBar.Height)) {
					toolBar.DrawToBitmap(bitmap, new Rectangle(Point.Empty, toolBar.Size));
					Color background = bitmap.GetPixel(bounds[1].Right, Center(bounds[1]).Y);
					// Each link draws its text; the separator draws a line in its gap and the gripper its dots
					foreach (Rectangle linkBounds in bounds)
						Assert.True(HasPixelOtherThan(bitmap, linkBounds, background));
					Assert.True(HasPixelOtherThan(bitmap, new Rectangle(bounds[1].Right, bounds[1].Top, renderer.ToolBarSeparatorExtent, bounds[1].Height), background));
					Assert.True(HasPixelOtherThan(bitmap, toolBar.LinkLayout.GripperBounds, background));
				}
			}
		}

		private static bool HasPixelOtherThan(Bitmap bitmap, Rectangle area, Color color) {
			for (int x = area.Left; x < area.Right; x++)
				for (int y = area.Top; y < area.Bottom; y++)
					if (bitmap.GetPixel(x, y).ToArgb() != color.ToArgb())
						return true;
			return false;
		}

		[Fact]
		public void ClickOnAPopupLinkShowsItsLinksInAPopupMenuTaggedWithTheLink_AndASecondClickClosesIt() {
			using (Form form = new Form()) {
				ClickableToolBar toolBar = new ClickableToolBar("Menu");
				form.Controls.Add(toolBar);
				BarPopupButtonLink popupLink = (BarPopupButtonLink)new BarPopupButtonCommand("Menu", "File", "File", -1).CreateCommandLink();
				BarCommandLink open = ButtonLink("Open", false);
				BarCommandLink save = ButtonLink("Save", true);
				popupLink.CommandLinks.Add(open);
				popupLink.CommandLinks.Add(save);
				toolBar.CommandLinks.Add(ButtonLink("New", false));
				toolBar.CommandLinks.Add(popupLink);
				((IBarControl)toolBar).Process(new BarProcessEventArgs(BarProcessFlag.Layout, null));

				PopupMenu popupMenu = toolBar.LinkLayout.GetChildPopupMenu();
				int popups = 0;
				popupMenu.Popup += delegate(object sender, EventArgs e) {
					// Raised before the menu shows, with the link already in Tag
					Assert.Same(popupLink, ((PopupMenu)sender).Tag);
					popups++;
				};
				Point center = Center(toolBar.LinkLayout.GetCommandLinkBounds(popupLink));
				toolBar.ClickAt(center);

				try {
					Assert.Equal(1, popups);
					Assert.True(popupMenu.IsOpen);
					Assert.Same(popupLink, popupMenu.Tag);
					Assert.Equal(2, popupMenu.CommandLinks.Count);
					// While shown, the links are on the menu, which lays them out downwards with a menu separator
					Assert.Same(popupMenu, open.BarControl);
					Rectangle openBounds = popupMenu.LinkLayout.GetCommandLinkBounds(open);
					Rectangle saveBounds = popupMenu.LinkLayout.GetCommandLinkBounds(save);
					Assert.Equal(openBounds.Width, saveBounds.Width);
					Assert.Equal(openBounds.Bottom + BarLinkLayout.GetRenderer(null).MenuSeparatorHeight, saveBounds.Top);
				}
				finally {
					toolBar.ClickAt(center);
				}

				Assert.Equal(1, popups);
				Assert.False(popupMenu.IsOpen);
				// The links go back to the popup link's toolbar
				Assert.Same(toolBar, open.BarControl);
				Assert.Same(toolBar, save.BarControl);
				Assert.Equal(2, popupLink.CommandLinks.Count);
			}
		}

		[Fact]
		public void ClickOnAButtonInAPopupMenuClosesTheMenus() {
			using (Form form = new Form()) {
				ClickableToolBar toolBar = new ClickableToolBar("Menu");
				form.Controls.Add(toolBar);
				BarPopupButtonLink outer = (BarPopupButtonLink)new BarPopupButtonCommand("Menu", "File", "File", -1).CreateCommandLink();
				BarPopupButtonLink inner = (BarPopupButtonLink)new BarPopupButtonCommand("Menu", "Recent", "Recent", -1).CreateCommandLink();
				BarCommandLink button = ButtonLink("Last", false);
				inner.CommandLinks.Add(button);
				outer.CommandLinks.Add(inner);
				toolBar.CommandLinks.Add(outer);
				((IBarControl)toolBar).Process(new BarProcessEventArgs(BarProcessFlag.Layout, null));

				toolBar.ClickAt(Center(toolBar.LinkLayout.GetCommandLinkBounds(outer)));
				PopupMenu outerMenu = toolBar.LinkLayout.GetChildPopupMenu();
				outerMenu.LinkLayout.Click(toolBar, Center(outerMenu.LinkLayout.GetCommandLinkBounds(inner)));
				PopupMenu innerMenu = outerMenu.LinkLayout.GetChildPopupMenu();
				Assert.True(innerMenu.IsOpen);
				Assert.Same(inner, innerMenu.Tag);

				innerMenu.LinkLayout.Click(toolBar, Center(innerMenu.LinkLayout.GetCommandLinkBounds(button)));

				Assert.False(innerMenu.IsOpen);
				Assert.False(outerMenu.IsOpen);
				Assert.Same(toolBar, button.BarControl);
			}
		}

		[Fact]
		public void RemoveCommandLinksForCommandRemovesTheLinksToTheCommandFromEveryCollection() {
			BarButtonCommand cut = new BarButtonCommand("Edit", "Cut", "Cut", -1);
			using (DockableToolBar toolBar = new DockableToolBar("Edit")) {
				BarPopupButtonLink popupLink = (BarPopupButtonLink)new BarPopupButtonCommand("Menu", "Edit", "Edit", -1).CreateCommandLink();
				BarCommandLink copy = ButtonLink("Copy", false);
				popupLink.CommandLinks.Add(cut.CreateCommandLink());
				popupLink.CommandLinks.Add(copy);
				toolBar.CommandLinks.Add(cut.CreateCommandLink());
				toolBar.CommandLinks.Add(popupLink);
				toolBar.DefaultCommandLinks.Add(cut.CreateCommandLink());
				((IBarControl)toolBar).Process(new BarProcessEventArgs(BarProcessFlag.Layout, null));

				((IBarControl)toolBar).Process(new BarProcessEventArgs(BarProcessFlag.RemoveCommandLinksForCommand, cut));

				Assert.Same(popupLink, Assert.Single(toolBar.CommandLinks));
				Assert.Same(copy, Assert.Single(popupLink.CommandLinks));
				Assert.Empty(toolBar.DefaultCommandLinks);
				// Laid out again without the removed link
				BarRenderer renderer = BarLinkLayout.GetRenderer(null);
				Assert.Equal(renderer.DockableToolBarDockedPadding.Left + renderer.DockableToolBarGripperExtent, toolBar.LinkLayout.GetCommandLinkBounds(popupLink).Left);
			}
		}

		[Fact]
		public void PartialLayoutAppliesItsRemoveAndModifyActionsToTheDefaultLinksAfterReset() {
			using (DockableToolBar toolBar = new DockableToolBar("Standard")) {
				BarCommandLink newLink = ButtonLink("New", false);
				BarCommandLink openLink = ButtonLink("Open", false);
				BarCommandLink saveLink = ButtonLink("Save", false);
				toolBar.DefaultCommandLinks.Add(newLink);
				toolBar.DefaultCommandLinks.Add(openLink);
				toolBar.DefaultCommandLinks.Add(saveLink);
				// The current links differ from the defaults; a partial layout starts again from the defaults
				toolBar.CommandLinks.Add(ButtonLink("Print", false));
				toolBar.Reset();
				Assert.Equal(3, toolBar.CommandLinks.Count);
				Assert.NotSame(newLink, toolBar.CommandLinks[0]);

				BarLayoutXmlSerializer serializer = Reading(
					"<DockableToolBar><CommandLinks>" +
					"<CommandLink Action=\"Remove\" EndingIndex=\"1\" Command=\"Test.Open\"/>" +
					"<CommandLink Action=\"Modify\" EndingIndex=\"1\" Command=\"Test.Save\" Text=\"Save all\" BeginAGroup=\"True\"/>" +
					"</CommandLinks></DockableToolBar>", false);
				toolBar.ReadElementFromXml(serializer);

				Assert.Equal(2, toolBar.CommandLinks.Count);
				Assert.Equal("Test.New", toolBar.CommandLinks[0].CommandCore.FullName);
				Assert.Equal("Test.Save", toolBar.CommandLinks[1].CommandCore.FullName);
				Assert.Equal("Save all", toolBar.CommandLinks[1].GetText());
				Assert.True(toolBar.CommandLinks[1].BeginAGroup);
				Assert.Same(toolBar, toolBar.CommandLinks[1].BarControl);
				// The defaults are left as they were
				Assert.Equal(3, toolBar.DefaultCommandLinks.Count);
				Assert.Equal("Save text", saveLink.GetText());
			}
		}

		[Fact]
		public void RowsWrittenForADockedToolBarBringAnotherBackIntoTheSameRow() {
			using (BarDockArea dockArea = new BarDockArea(null)) {
				dockArea.Dock = DockStyle.Top;
				DockableToolBar first = new DockableToolBar("First");
				DockableToolBar second = new DockableToolBar("Second");
				dockArea.AddToolBar(first);
				dockArea.AddToolBar(second);
				Assert.Equal(2, dockArea.Rows.Count);
				Assert.Equal(first.Height + second.Height, dockArea.Height);
				Assert.Equal(first.Bottom, second.Top);

				StringWriter text = new StringWriter();
				XmlTextWriter writer = new XmlTextWriter(text);
				writer.WriteStartElement("Rows");
				second.GetRowCollection().WriteToXml(writer);
				writer.WriteEndElement();
				writer.Flush();
				Assert.Equal("<Rows><Row Position=\"Top\" Index=\"1\" /></Rows>", text.ToString());

				DockableToolBar third = new DockableToolBar("Third");
				XmlTextReader reader = new XmlTextReader(new StringReader(text.ToString() + "<After/>"));
				reader.Read();
				third.GetRowCollection().ReadFromXml(reader);
				// The reader is left on the end of the element it read
				Assert.Equal(XmlNodeType.EndElement, reader.NodeType);
				Assert.Equal("Rows", reader.Name);

				dockArea.AddToolBar(third);
				Assert.Equal(2, dockArea.Rows.Count);
				Assert.Equal(second.Right, third.Left);
				Assert.Equal(second.Top, third.Top);

				// Taken out, a toolbar remembers its row; its emptied row goes
				dockArea.RemoveToolBar(first);
				Assert.Single(dockArea.Rows);
				Assert.Equal(0, first.GetRowCollection().GetRowIndex(DockableToolBarPosition.Top));
				Assert.Equal(0, second.Top);
			}
		}
	}
}
