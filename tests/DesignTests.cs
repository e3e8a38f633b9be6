/*
 * Tests the design-time pieces: the CodeDOM serializers for commands and links, the command
 * editor, the icon resources, the modes dialog and the popup menu designer. Serialization runs in
 * a DesignerSerializationManager session whose type resolver looks names up in the commands'
 * assembly. The written statements are collected by pushing a CodeStatementCollection onto the
 * manager's context. Deserializing those statements in a new session gives fresh instances, found
 * by their variable names. The UI tests open real forms and use a polling timer to close and count
 * any message boxes.
 */
using System;
using System.CodeDom;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Windows.Forms;
using QuaneniaSoftware.Products.UIStudio.Bar;
using Xunit;

namespace QuaneniaSoftware.UIStudio.Bar.Tests {
	public class DesignTests {

		// Finds the command types for DeserializeExpression, as the designer host does.
		private class TypeResolver : ITypeResolutionService {
			public Assembly GetAssembly(AssemblyName name) { return null; }
			public Assembly GetAssembly(AssemblyName name, bool throwOnError) { return null; }
			public string GetPathOfAssembly(AssemblyName name) { return null; }
			/// <summary>
			/// Looks names up only in BarCommand's assembly; the other overloads ignore
			/// throwOnError and case, and a name that isn't found gives null.
			/// </summary>
			public Type GetType(string name) { return typeof(BarCommand).Assembly.GetType(name); }
			public Type GetType(string name, bool throwOnError) { return GetType(name); }
			public Type GetType(string name, bool throwOnError, bool ignoreCase) { return GetType(name); }
			public void ReferenceAssembly(AssemblyName name) {}
		}

		/// <summary>
		/// A type-descriptor context that holds only an instance, with no container, property or
		/// services.
		/// </summary>
		private class Context : ITypeDescriptorContext {
			private object instance;
			public Context(object instance) { this.instance = instance; }
			public IContainer Container { get { return null; } }
			public object Instance { get { return instance; } }
			public PropertyDescriptor PropertyDescriptor { get { return null; } }
			public bool OnComponentChanging() { return true; }
			public void OnComponentChanged() {}
			public object GetService(Type serviceType) { return null; }
		}

		/// <summary>
		/// Each call gives a new manager with the type resolver registered and a fresh container.
		/// </summary>
		private static DesignerSerializationManager NewManager() {
			ServiceContainer services = new ServiceContainer();
			services.AddService(typeof(ITypeResolutionService), new TypeResolver());
			DesignerSerializationManager manager = new DesignerSerializationManager(services);
			manager.Container = new Container();
			return manager;
		}

		/// <summary>
		/// Asks the manager for the CodeDOM serializer of the value's runtime type.
		/// </summary>
		private static CodeDomSerializer SerializerFor(IDesignerSerializationManager manager, object value) {
			return (CodeDomSerializer)manager.GetSerializer(value.GetType(), typeof(CodeDomSerializer));
		}

		// Serializes the values in one session and returns the statements written.
		private static CodeStatementCollection Serialize(params object[] values) {
			DesignerSerializationManager session = NewManager();
			IDesignerSerializationManager manager = session;
			CodeStatementCollection statements = new CodeStatementCollection();
			using (session.CreateSession()) {
				// CodeDOM serializers append their statements to the statement collection on top
				// of the context stack.
				manager.Context.Push(statements);
				// A failing serializer shows a message box before it throws.
				Assert.Equal(0, MessageBoxesDuring(delegate {
					// Values are serialized in order, so the first statement declares the first
					// value.
					foreach (object value in values)
						SerializerFor(manager, value).Serialize(manager, value);
				}));
				// A value that already has a name gives a reference to it and no second statement.
				CodeVariableReferenceExpression again = (CodeVariableReferenceExpression)SerializerFor(manager, values[0]).Serialize(manager, values[0]);
				// The second call returns a reference named like the first declaration.
				Assert.Equal(((CodeVariableDeclarationStatement)statements[0]).Name, again.VariableName);
			}
			return statements;
		}

		private static string NameOf(CodeStatement statement) {
			return ((CodeVariableDeclarationStatement)statement).Name;
		}

		[Fact]
		public void SerializersDeclareCommandsAndLinksUnderDistinctNames() {
			BarButtonCommand save = new BarButtonCommand("File", "Save", "Save", -1);
			BarButtonCommand save2 = new BarButtonCommand("File", "Save 2", "Save 2", -1);
			BarCommandLink link = save.CreateCommandLink();
			// The declarations, without the property assignments that follow them.
			CodeStatementCollection statements = new CodeStatementCollection();
			// Names come from the letters of category and name, so Save 2 also yields FileSave; as
			// clashes follow, the second command gets FileSave1 and the link FileSave2.
			foreach (CodeStatement statement in Serialize(save, save2, link))
				if (statement is CodeVariableDeclarationStatement)
					statements.Add(statement);

			Assert.Equal(3, statements.Count);
			Assert.Equal("FileSave", NameOf(statements[0]));
			Assert.Equal("FileSave1", NameOf(statements[1]));
			Assert.Equal("FileSave2", NameOf(statements[2]));
			CodeObjectCreateExpression create = (CodeObjectCreateExpression)((CodeVariableDeclarationStatement)statements[1]).InitExpression;
			Assert.Equal(typeof(BarButtonCommand).FullName, create.CreateType.BaseType);
			// The second constructor argument holds Save 2.
			Assert.Equal("Save 2", ((CodePrimitiveExpression)create.Parameters[1]).Value);
			// The link is made from the command's variable.
			create = (CodeObjectCreateExpression)((CodeVariableDeclarationStatement)statements[2]).InitExpression;
			Assert.Equal(link.GetType().FullName, create.CreateType.BaseType);
			Assert.Equal("FileSave", ((CodeVariableReferenceExpression)create.Parameters[0]).VariableName);
		}

		[Fact]
		public void CommandWithoutLettersIsNamedAfterItsType() {
			// With no letters in category or name, the name is the type name with a counter.
			CodeStatementCollection statements = Serialize(new BarButtonCommand("1", "2", "3", -1));
			Assert.Equal("BarButtonCommand1", NameOf(statements[0]));
		}

		[Fact]
		public void PropertiesAndDefaultLinksAreWrittenAfterTheDeclarationAndReadBack() {
			BarPopupButtonCommand recent = new BarPopupButtonCommand("File", "Recent", "Recent", -1);
			recent.Enabled = false;
			// An image has no expression here: it is left out without failing the serialization.
			recent.Image = new System.Drawing.Bitmap(1, 1);
			recent.DefaultCommandLinks.Add(new BarButtonCommand("File", "First", "First", -1).CreateCommandLink());
			BarCommandLink second = new BarButtonCommand("File", "Second", "Second", -1).CreateCommandLink();
			second.BeginAGroup = true;
			second.Text = "Second link";
			recent.DefaultCommandLinks.Add(second);
			CodeStatementCollection statements = Serialize(recent);
			// Every assignment written has a right-hand side, so the image that has no expression
			// left no half-written statement.
			foreach (CodeStatement statement in statements)
				if (statement is CodeAssignStatement)
					Assert.NotNull(((CodeAssignStatement)statement).Right);

			DesignerSerializationManager session = NewManager();
			IDesignerSerializationManager manager = session;
			using (session.CreateSession()) {
				// Deserializing in a new session creates a separate instance named FileRecent,
				// with its state and default links set.
				SerializerFor(manager, recent).Deserialize(manager, statements);
				BarPopupButtonCommand copy = (BarPopupButtonCommand)manager.GetInstance("FileRecent");
				Assert.NotSame(recent, copy);
				Assert.False(copy.Enabled);
				Assert.Equal(2, copy.DefaultCommandLinks.Count);
				Assert.Equal("File.First", copy.DefaultCommandLinks[0].CommandCore.FullName);
				// The first link kept its defaults: it starts no group and has no text.
				Assert.False(copy.DefaultCommandLinks[0].BeginAGroup);
				Assert.Null(copy.DefaultCommandLinks[0].Text);
				Assert.Equal("File.Second", copy.DefaultCommandLinks[1].CommandCore.FullName);
				Assert.True(copy.DefaultCommandLinks[1].BeginAGroup);
				Assert.Equal("Second link", copy.DefaultCommandLinks[1].Text);
			}
		}

		[Fact]
		public void CommandEditorLeavesTheValueWhenTheCommandHasNoManager() {
			BarButtonCommand command = new BarButtonCommand("File", "Save", "Save", -1);
			object value = new object();
			// Without a manager the editor returns the given value unchanged, even with a null
			// provider.
			Assert.Same(value, new BarCommandEditor().EditValue(new Context(command), null, value));
		}

		[Fact]
		public void EveryIconResourceHasEmbeddedArt() {
			// Each enum value must load an image from the assembly's resources.
			foreach (IconResource resource in Enum.GetValues(typeof(IconResource)))
				Assert.NotNull(AssemblyInfo.Instance.Resources.GetImage(resource));
		}

		// Closes every message box that opens while the action runs and returns how many there were.
		private static int MessageBoxesDuring(Action action) {
			int count = 0;
			// A WinForms timer ticks on the UI thread, so it runs only while messages are pumped,
			// as in a message box's own modal loop.
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate {
				foreach (Form form in Application.OpenForms) {
					// Closes at most one message box per tick and counts it.
					if (form.GetType().FullName.Contains("MessageBox")) {
						form.Close();
						count++;
						break;
					}
				}
			};
			timer.Start();
			action();
			// The timer is stopped and disposed once the action returns, so its ticks end with the
			// action.
			timer.Stop();
			timer.Dispose();
			return count;
		}

		[Fact]
		public void ModesDialogAddsRefusesEmptyAndRepeatedEntriesAndRemoves() {
			using (ModesDialog dialog = new ModesDialog(new string[] { "Edit", "View" }, new string[] { "View" })) {
				dialog.Show();
				Control combo = dialog.Controls["comboBoxItem"];
				Button add = (Button)dialog.Controls["buttonAdd"];
				Button remove = (Button)dialog.Controls["buttonRemove"];

				// The entry is trimmed and added, so the modes, which began as View alone, become
				// Edit and View.
				combo.Text = " Edit ";
				Assert.Equal(0, MessageBoxesDuring(add.PerformClick));
				Assert.Equal(new string[] { "Edit", "View" }, dialog.GetModes());

				// A blank entry and an entry already present each raise one message box and leave
				// the modes unchanged.
				combo.Text = "  ";
				Assert.Equal(1, MessageBoxesDuring(add.PerformClick));
				combo.Text = "View";
				Assert.Equal(1, MessageBoxesDuring(add.PerformClick));
				Assert.Equal(new string[] { "Edit", "View" }, dialog.GetModes());

				// The added entry is selected, so Remove takes it.
				remove.PerformClick();
				Assert.Equal(new string[] { "View" }, dialog.GetModes());
			}
		}

		[Fact]
		public void PopupMenuDesignerListsTheLinksAgainOnRefresh() {
			BarButtonCommand save = new BarButtonCommand("File", "Save", "Save", -1);
			PopupMenu menu = new PopupMenu("Context");
			menu.CommandLinks.Add(save.CreateCommandLink());
			using (Form owner = new Form()) {
				owner.Show();
				// The designer is kept in a static property of BarEditorHelper, so the test closes
				// it at the end; closing sets that property back to null.
				BarEditorHelper.ShowPopupMenuDesigner(owner, menu);
				ListBox list = (ListBox)BarEditorHelper.PopupMenuDesigner.Controls[0];
				// The designer's first control is a list of the links' texts.
				Assert.Equal("Save", list.Items[0]);
				menu.CommandLinks.Add(new BarButtonCommand("File", "Open", "Open", -1).CreateCommandLink());
				BarEditorHelper.PopupMenuDesigner.RefreshItems();
				Assert.Equal(2, list.Items.Count);
				BarEditorHelper.ClosePopupMenuDesigner();
				Assert.Null(BarEditorHelper.PopupMenuDesigner);
			}
		}
	}
}
