using System;
using System.Windows.Forms;
using QuaneniaSoftware.UIStudio.Bar;

/// <summary>
/// Asks for the assembly and name of a command type, and replaces the command in the BarManager by a
/// clone of that type.
/// </summary>
internal class CommandTypeDialog : FieldDialog
{
	private BarManager barManager;
	private BarCommand command;
	private TextBox textBoxAssembly = new TextBox();
	private TextBox textBoxType = new TextBox();

	/// <summary>
	/// Instantiates a new instance of CommandTypeDialog; null names start from the command's own type.
	/// </summary>
	public CommandTypeDialog(BarManager barManager, BarCommand command, string assemblyName, string typeName)
	{
		this.barManager = barManager;
		this.command = command;
		textBoxAssembly.Text = (assemblyName != null) ? assemblyName : command.GetType().Assembly.GetName().Name;
		textBoxType.Text = (typeName != null) ? typeName : command.GetType().FullName;
		AddField(0, "&Assembly:", textBoxAssembly);
		AddField(1, "&Type:", textBoxType);
		AddButtons(2, "Command Type");
	}

	/// <summary>
	/// Refuses empty names, a type that is not found or is no command, and the command's own type;
	/// otherwise replaces the command.
	/// </summary>
	protected override bool Accept()
	{
		if ((GetAssemblyName().Length == 0) || (GetTypeName().Length == 0))
			return Refuse("Please enter an assembly and a type name.");
		Type type = Type.GetType(GetTypeName() + ", " + GetAssemblyName(), false);
		if ((type == null) || !type.IsSubclassOf(typeof(BarCommand)))
			return Refuse("The specified type was not found or is not a command type.");
		if (type == command.GetType())
			return Refuse("The command already has the specified type.");
		BarCommand clone = command.CloneToType(type);
		barManager.Commands.Remove(command);
		barManager.Commands.Add(clone);
		return true;
	}

	internal string GetAssemblyName()
	{
		return textBoxAssembly.Text.Trim();
	}

	internal string GetTypeName()
	{
		return textBoxType.Text.Trim();
	}
}
