using System.Windows.Forms;
using QuaneniaSoftware.UIStudio.Bar;

/// <summary>
/// Asks for the text of a new popup button, made from the "Menu.Menu" command.
/// </summary>
internal class PopupButtonDialog : FieldDialog
{
	private BarManager barManager;
	private TextBox textBoxText = new TextBox();

	/// <summary>
	/// Instantiates a new instance of PopupButtonDialog.
	/// </summary>
	public PopupButtonDialog(BarManager barManager)
	{
		this.barManager = barManager;
		AddField(0, "&Text:", textBoxText);
		AddButtons(1, "New Popup Button");
	}

	/// <summary>
	/// Refuses an empty text, and a manager without the "Menu.Menu" command the button is made from.
	/// </summary>
	protected override bool Accept()
	{
		if (GetText().Length == 0)
			return Refuse("Please enter a text.");
		if (!barManager.Commands.Contains("Menu.Menu"))
			return Refuse("The command 'Menu.Menu' does not exist. Create the standard commands first.");
		return true;
	}

	internal string GetText()
	{
		return textBoxText.Text.Trim();
	}
}
