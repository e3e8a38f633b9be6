using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using QuaneniaSoftware.UIStudio.Bar;

namespace QuaneniaSoftware.UIStudio.Bar.Design
{
	using System;
	using System.CodeDom;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.ComponentModel.Design.Serialization;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Text;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;

	internal class BarCommandLinkCodeDomSerializer : QuaneniaSoftware.ComponentModel.Design.Serialization.QuaneniaCodeDomSerializer
	{
		public BarCommandLinkCodeDomSerializer()
		{
		}

		public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
		{
			return DeserializeWithInstanceDescriptorSerializer(manager, codeObject);
		}

		public override object Serialize(IDesignerSerializationManager manager, object value)
		{
			try
			{
				// A link that already has a name is emitted as a reference to that variable, so
				// each link is constructed in generated code only once.
				if (manager.GetName(value) != null)
					return new CodeVariableReferenceExpression(manager.GetName(value));

				// Get the statement cache
				CodeStatementCollection statementCache = (CodeStatementCollection)manager.Context[typeof(CodeStatementCollection)];

				// Check whether we are serializing create components, or a generic object
				bool isGlobalObject = false;
				// With no statement collection on the context stack the link is being serialized
				// outside component creation, so a temporary collection is pushed for the instance
				// descriptor serializer to write into and popped afterwards.
				if (statementCache == null)
				{
					isGlobalObject = true;
					statementCache = new CodeStatementCollection();
				}

				if (statementCache != null)
				{
					if (value is BarCommandLink)
					{
						BarCommandLink barCommandLink = (BarCommandLink)value;

						// Figure out what to name it
						StringBuilder buf = new StringBuilder();
						// Only letters of the command's full name are kept, so digits, dots and
						// spaces never reach the identifier; a name with no letters leaves the
						// base name empty.
						foreach (char c in barCommandLink.CommandCore.FullName)
							if (Char.IsLetter(c))
								buf.Append(c);
						// FindUnusedInstanceName picks a name not yet taken, and the name is set
						// on the manager before serializing so later references resolve to it.
						string identifier = base.FindUnusedInstanceName(manager, buf.ToString(), barCommandLink.GetType().Name, false);
						manager.SetName(barCommandLink, identifier);

						// Push the cache on the stack
						if (isGlobalObject)
							manager.Context.Push(statementCache);

						try {
							return base.SerializeWithInstanceDescriptorSerializer(manager, barCommandLink);
						}
						finally {
							// Remove the cache from the stack, even when the base serializer throws
							if (isGlobalObject)
								manager.Context.Pop();
						}
					}
				}
			}
			catch (Exception e)
			{
				string msg = "Serialization Error \r\n" + e.Message + Environment.NewLine + e.StackTrace + Environment.NewLine + "Object Type: ";
				MessageBox.Show(msg, "Serialization Error");
				// The error is shown to the designer user and then rethrown so serialization still
				// fails.
				throw e;
			}

			// Values that are not BarCommandLink produce no expression.
			return null;
		}
	}
}

/// <summary>
/// Opens the bar editor for a BarCommand or a DockableToolBar; other instances are left untouched.
/// </summary>
internal class BarCommandEditor : UITypeEditor
{
	/// <summary>
	/// Edits the value of the specified object using the editor style indicated by the GetEditStyle method.
	/// </summary>
	/// <param name="context">An <see cref="ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
	/// <param name="provider">An <see cref="IServiceProvider"/> that this editor can use to obtain services.</param>
	/// <param name="value">The object to edit.</param>
	/// <returns>The new value of the object. If the value of the object hasn't changed, this method returns the same object it was passed.</returns>
	public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
	{
		if (context.Instance is BarCommand)
		{
			BarCommand barCommand = (BarCommand)context.Instance;

			// The command is asked for its BarManager through Process, and the editor opens only
			// if a BarManager comes back.
			BarProcessEventArgs e = new BarProcessEventArgs(BarProcessFlag.GetBarManager, barCommand);
			barCommand.Process(e);

			if ((e.ReturnValue != null) && (e.ReturnValue is BarManager))
				BarEditorHelper.EditBars((BarManager)e.ReturnValue, barCommand);
		}
		else if (context.Instance is DockableToolBar)
			BarEditorHelper.EditBars((DockableToolBar)context.Instance);

		// The bars are edited in place, so the same value is always returned.
		return value;
	}

	/// <summary>
	/// Gets the editor style used by the <see cref="EditValue"/> method.
	/// </summary>
	/// <param name="context">An <see cref="ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
	/// <returns>A <see cref="UITypeEditorEditStyle"/> value that indicates the style of editor used by the <see cref="EditValue"/> method.</returns>
	public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
	{
		return UITypeEditorEditStyle.Modal;
	}
}

/// <summary>
/// Lets the user build a list of modes from the available ones; GetModes returns the result. Both
/// arrays must be non-null.
/// </summary>
internal class ModesDialog : Form
{
	private string[] availableModes;
	private string[] currentModes;

	private Button buttonAdd;
	private Button buttonCancel;
	private Label labelComboBox;
	private ListBox listBoxItems;
	private Label labelItems;
	private Button buttonRemove;
	private ComboBox comboBoxItem;
	private System.ComponentModel.Container components = null;

	/// <summary>
	/// Instantiates a new instance of ModesDialog.
	/// </summary>
	public ModesDialog(string[] availableModes, string[] currentModes)
	{
		InitializeComponent();

		this.availableModes = availableModes;
		this.currentModes = currentModes;

		InitializeData();
	}

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (components != null)
				components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region Windows Form Designer generated code

	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		this.buttonAdd = new System.Windows.Forms.Button();
		this.buttonCancel = new System.Windows.Forms.Button();
		this.labelComboBox = new System.Windows.Forms.Label();
		this.listBoxItems = new System.Windows.Forms.ListBox();
		this.buttonRemove = new System.Windows.Forms.Button();
		this.labelItems = new System.Windows.Forms.Label();
		this.comboBoxItem = new System.Windows.Forms.ComboBox();
		this.SuspendLayout();
		// 
		// buttonAdd
		// 
		this.buttonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.buttonAdd.Location = new System.Drawing.Point(236, 23);
		this.buttonAdd.Name = "buttonAdd";
		this.buttonAdd.TabIndex = 2;
		this.buttonAdd.Text = "Add";
		this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
		// 
		// buttonCancel
		// 
		this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.buttonCancel.Location = new System.Drawing.Point(235, 181);
		this.buttonCancel.Name = "buttonCancel";
		this.buttonCancel.TabIndex = 30;
		this.buttonCancel.Text = "&Cancel";
		// 
		// labelComboBox
		// 
		this.labelComboBox.AutoSize = true;
		this.labelComboBox.Location = new System.Drawing.Point(7, 8);
		this.labelComboBox.Name = "labelComboBox";
		this.labelComboBox.Size = new System.Drawing.Size(61, 13);
		this.labelComboBox.TabIndex = 0;
		this.labelComboBox.Text = "Available:";
		// 
		// listBoxItems
		// 
		this.listBoxItems.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
		| System.Windows.Forms.AnchorStyles.Left) 
		| System.Windows.Forms.AnchorStyles.Right)));
		this.listBoxItems.Location = new System.Drawing.Point(8, 68);
		this.listBoxItems.Name = "listBoxItems";
		this.listBoxItems.Size = new System.Drawing.Size(224, 108);
		this.listBoxItems.Sorted = true;
		this.listBoxItems.TabIndex = 4;
		this.listBoxItems.SelectedIndexChanged += new System.EventHandler(this.applicationListBox_SelectedIndexChanged);
		// 
		// buttonRemove
		// 
		this.buttonRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.buttonRemove.Enabled = false;
		this.buttonRemove.Location = new System.Drawing.Point(236, 68);
		this.buttonRemove.Name = "buttonRemove";
		this.buttonRemove.TabIndex = 5;
		this.buttonRemove.Text = "Remove";
		this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
		// 
		// labelItems
		// 
		this.labelItems.AutoSize = true;
		this.labelItems.Location = new System.Drawing.Point(8, 52);
		this.labelItems.Name = "labelItems";
		this.labelItems.Size = new System.Drawing.Size(41, 13);
		this.labelItems.TabIndex = 3;
		this.labelItems.Text = "Items";
		// 
		// comboBoxItem
		// 
		this.comboBoxItem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
		| System.Windows.Forms.AnchorStyles.Right)));
		this.comboBoxItem.Location = new System.Drawing.Point(8, 24);
		this.comboBoxItem.Name = "comboBoxItem";
		this.comboBoxItem.Size = new System.Drawing.Size(224, 21);
		this.comboBoxItem.TabIndex = 1;
		// 
		// ModesDialog
		// 
		this.AcceptButton = this.buttonAdd;
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.CancelButton = this.buttonCancel;
		this.ClientSize = new System.Drawing.Size(318, 212);
		this.Controls.Add(this.comboBoxItem);
		this.Controls.Add(this.labelItems);
		this.Controls.Add(this.labelComboBox);
		this.Controls.Add(this.buttonRemove);
		this.Controls.Add(this.listBoxItems);
		this.Controls.Add(this.buttonCancel);
		this.Controls.Add(this.buttonAdd);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "AvailableModesForm";
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.Text = "Available Modes";
		this.ResumeLayout(false);
	}
	#endregion

	/// <summary>
	/// Initializes the controls and data.
	/// </summary>
	private void InitializeData()
	{
		// Add available modes
		if (availableModes.Length > 0)
			comboBoxItem.Items.AddRange(availableModes);

		// Process current modes
		if (currentModes.Length > 0)
		{
			// The list is sorted, so index 0 is the alphabetically first mode, not the first in
			// currentModes.
			listBoxItems.Items.AddRange(currentModes);
			listBoxItems.SelectedIndex = 0;
		}
	}

	private void buttonAdd_Click(object sender, System.EventArgs e)
	{
		// Text is used rather than the selected item, so typed values not in the available list
		// can be added too.
		string appIdentifier = comboBoxItem.Text.Trim();

		if (appIdentifier.Length == 0)
		{
			MessageBox.Show(this, "Please select an item from the list.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return;
		}

		// Contains compares the trimmed text with existing entries, which blocks exact duplicates
		// only.
		if (listBoxItems.Items.Contains(appIdentifier))
		{
			MessageBox.Show(this, "The specified item has already been added to the list.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return;
		}

		// Add returns the sorted position, so the new item is selected wherever it lands.
		listBoxItems.SelectedIndex = listBoxItems.Items.Add(appIdentifier);

		comboBoxItem.SelectAll();
		comboBoxItem.Focus();
	}

	private void applicationListBox_SelectedIndexChanged(object sender, System.EventArgs e)
	{
		buttonRemove.Enabled = (listBoxItems.SelectedIndex != -1);
	}

	private void buttonRemove_Click(object sender, System.EventArgs e)
	{
		if (listBoxItems.SelectedIndex != -1)
			listBoxItems.Items.RemoveAt(listBoxItems.SelectedIndex);

		// After removal the first item is selected so Remove stays usable while items remain.
		if (listBoxItems.Items.Count > 0)
			listBoxItems.SelectedIndex = 0;
	}

	internal string[] GetModes()
	{
		string[] result = new string[listBoxItems.Items.Count];
		if (listBoxItems.Items.Count > 0)
			listBoxItems.Items.CopyTo(result, 0);
		return result;
	}
}
