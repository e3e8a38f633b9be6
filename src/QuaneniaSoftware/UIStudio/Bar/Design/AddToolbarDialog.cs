using System.Windows.Forms;
using QuaneniaSoftware.UIStudio.Bar;

/// <summary>
/// Asks for the name and display style of a new toolbar, menu bar or popup menu.
/// </summary>
internal class AddToolbarDialog : FieldDialog
{
	private BarManager barManager;
	private TextBox textBoxName = new TextBox();
	private ComboBox comboBoxStyle = new ComboBox();

	/// <summary>
	/// Instantiates a new instance of AddToolbarDialog.
	/// </summary>
	public AddToolbarDialog(BarManager barManager)
	{
		this.barManager = barManager;
		comboBoxStyle.DropDownStyle = ComboBoxStyle.DropDownList;
		comboBoxStyle.Items.AddRange(new object[] { BarControlDisplayStyle.ToolBar, BarControlDisplayStyle.MenuBar, BarControlDisplayStyle.PopupMenu });
		comboBoxStyle.SelectedIndex = 0;
		AddField(0, "&Name:", textBoxName);
		AddField(1, "&Type:", comboBoxStyle);
		AddButtons(2, "New Toolbar");
	}

	/// <summary>
	/// Refuses an empty name or one that a toolbar or popup menu already has.
	/// </summary>
	protected override bool Accept()
	{
		string name = GetToolbarName();
		if (name.Length == 0)
			return Refuse("Please enter a name.");
		foreach (DockableToolBar toolBar in barManager.DockableToolBars)
			if (toolBar.Key == name)
				return Refuse("A toolbar or menu with the specified name already exists.");
		foreach (PopupMenu popupMenu in barManager.PopupMenus)
			if (popupMenu.Key == name)
				return Refuse("A toolbar or menu with the specified name already exists.");
		return true;
	}

	internal string GetToolbarName()
	{
		return textBoxName.Text.Trim();
	}

	internal BarControlDisplayStyle GetDisplayStyle()
	{
		return (BarControlDisplayStyle)comboBoxStyle.SelectedItem;
	}
}
