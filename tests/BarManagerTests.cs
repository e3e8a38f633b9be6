using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using Xunit;

namespace QuaneniaSoftware.UIStudio.Bar.Tests
{
	public class BarManagerTests
	{
		// A plain subclass: LicenseManager only looks at the attribute declared on the type itself.
		private class DerivedBarManager : BarManager
		{
		}

		[Fact]
		public void NewBarManager_IsRefusedByTheLicenceCheck()
		{
			Assert.Throws<LicenseException>(() => new BarManager());
		}

		[Fact]
		public void NewSubclassOfBarManager_IsRefusedToo()
		{
			Assert.Throws<LicenseException>(() => new DerivedBarManager());
		}

		private static ApplicationException ReadLayout(string xml)
		{
			// No manager: both refusals come before the serializer touches one.
			using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
				return Assert.Throws<ApplicationException>(() => new BarLayoutXmlSerializer().ReadLayout(null, stream));
		}

		[Fact]
		public void ReadLayout_RefusesAnotherVersion()
		{
			ApplicationException e = ReadLayout("<Bar Version=\"2.0\" Complete=\"True\"/>");
			Assert.Contains("Unsupported serializer version; version 1.0 is expected.", e.Message);
		}

		[Fact]
		public void ReadLayout_RefusesAnUnknownRootTag()
		{
			ApplicationException e = ReadLayout("<Layout Version=\"1.0\"/>");
			Assert.Contains("During processing of the \"Root\" element, unrecognized child tag \"Layout\" was encountered.", e.Message);
		}

		[Fact]
		public void WriteLayout_WritesItsHeaderCommentAndTheBarElement()
		{
			// No manager: the header and the Bar element are written before the first use of one.
			StringWriter text = new StringWriter();
			XmlTextWriter writer = new XmlTextWriter(text);
			Assert.Throws<NullReferenceException>(() => new BarLayoutXmlSerializer().WriteLayout(null, writer, true));
			writer.Flush();
			Assert.Contains("<!--", text.ToString());
			Assert.Contains("<Bar Version=\"1.0\" Complete=\"True\"", text.ToString());
		}

		[Fact]
		public void ReadNewCommand_ExpandsABareTypeNameIntoTheCommandsNamespace_AndKeepsCategoryAndName()
		{
			XmlTextReader reader = new XmlTextReader(new StringReader("<Command Type=\"BarButtonCommand\" Category=\"Standard\" Name=\"New\" Text=\"New\" ImageIndex=\"2\"/>"));
			reader.MoveToContent();
			BarLayoutXmlSerializer serializer = new BarLayoutXmlSerializer();
			typeof(BarLayoutXmlSerializer).GetField("xmlReader", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(serializer, reader);

			BarCommand command = serializer.ReadNewCommand();

			Assert.IsType<BarButtonCommand>(command);
			Assert.Equal("Standard.New", command.FullName);
			Assert.Equal(2, command.ImageIndex);
		}

		// Adds a link to the parent menu and opens a popup menu from it.
		private static PopupMenu OpenFrom(BarPopupService service, PopupMenu parent)
		{
			BarCommandLink link = new BarButtonCommand("Menu", parent.Key, parent.Key, -1).CreateCommandLink();
			parent.CommandLinks.Add(link);
			PopupMenu popupMenu = new PopupMenu(parent.Key + ".Popup");
			popupMenu.Tag = link;
			service.ShowPopup(popupMenu);
			return popupMenu;
		}

		[Fact]
		public void SelectNearestControl_GivesThePopupOpenedFromTheControl_NotTheNewest()
		{
			BarPopupService service = new BarPopupService();
			PopupMenu file = new PopupMenu("File");
			PopupMenu edit = new PopupMenu("Edit");
			PopupMenu filePopup = OpenFrom(service, file);
			OpenFrom(service, edit);

			Assert.Same(filePopup, service.SelectNearestControl(file));
		}

		[Fact]
		public void ClosePopups_ClosesOnlyTheNewest_UnlessAllAreAskedFor()
		{
			BarPopupService service = new BarPopupService();
			PopupMenu file = new PopupMenu("File");
			PopupMenu filePopup = OpenFrom(service, file);
			OpenFrom(service, filePopup);

			service.ClosePopups(BarPopupCloseReason.CloseCalled, false);
			Assert.Null(service.SelectNearestControl(filePopup));
			Assert.Same(filePopup, service.SelectNearestControl(file));

			service.ClosePopups(BarPopupCloseReason.CloseCalled, true);
			Assert.Null(service.SelectNearestControl(file));
		}
	}
}
