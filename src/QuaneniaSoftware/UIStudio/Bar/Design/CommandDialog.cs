using System;
using System.Windows.Forms;
using QuaneniaSoftware.UIStudio.Bar;

/// <summary>
/// Asks for the category, name, text and type of a new command, and adds the command to the BarManager.
/// </summary>
internal class CommandDialog : FieldDialog
{
	private BarManager barManager;
	private ComboBox comboBoxCategory = new ComboBox();
	private TextBox textBoxName = new TextBox();
	private TextBox textBoxText = new TextBox();
	private ComboBox comboBoxType = new ComboBox();

	/// <summary>
	/// Instantiates a new instance of CommandDialog.
	/// </summary>
	/// <param name="barManager">The BarManager the command is added to.</param>
	/// <param name="forToolBarLink"><see langword="true"/> when the command is made for a new link on a toolbar.</param>
	/// <param name="category">The category to start with.</param>
	/// <param name="name">The name to start with, or <see langword="null"/>.</param>
	public CommandDialog(BarManager barManager, bool forToolBarLink, string category, string name)
	{
		this.barManager = barManager;
		comboBoxCategory.Items.AddRange(barManager.GetAllCategories());
		comboBoxCategory.Text = category;
		textBoxName.Text = name;
		textBoxText.Text = name;
		// Every concrete command type of this assembly; a new command is a button unless chosen otherwise.
		comboBoxType.DropDownStyle = ComboBoxStyle.DropDownList;
		comboBoxType.Sorted = true;
		foreach (Type type in typeof(BarCommand).Assembly.GetTypes())
			if (type.IsSubclassOf(typeof(BarCommand)) && !type.IsAbstract)
				comboBoxType.Items.Add(type.Name);
		comboBoxType.SelectedItem = typeof(BarButtonCommand).Name;
		AddField(0, "C&ategory:", comboBoxCategory);
		AddField(1, "&Name:", textBoxName);
		AddField(2, "&Text:", textBoxText);
		AddField(3, "T&ype:", comboBoxType);
		AddButtons(4, forToolBarLink ? "New Command for the Toolbar" : "New Command");
	}

	/// <summary>
	/// Refuses an empty category or name, or a command that already exists; otherwise adds the command.
	/// </summary>
	protected override bool Accept()
	{
		if (GetCategory().Length == 0)
			return Refuse("Please enter a category.");
		if (GetName().Length == 0)
			return Refuse("Please enter a name.");
		if (barManager.Commands.Contains(GetCategory() + '.' + GetName()))
			return Refuse("A command with the specified category and name already exists.");
		Type type = typeof(BarCommand).Assembly.GetType(typeof(BarCommand).Namespace + "." + comboBoxType.SelectedItem);
		barManager.Commands.Add((BarCommand)Activator.CreateInstance(type, new object[] { GetCategory(), GetName(), textBoxText.Text, -1 }));
		return true;
	}

	internal string GetCategory()
	{
		return comboBoxCategory.Text.Trim();
	}

	internal string GetName()
	{
		return textBoxName.Text.Trim();
	}
}
