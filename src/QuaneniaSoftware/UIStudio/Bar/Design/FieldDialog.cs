using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// A dialog of labelled fields with OK and Cancel buttons; OK closes it only when <see cref="Accept"/> agrees.
/// </summary>
internal class FieldDialog : Form
{
	/// <summary>
	/// Adds a labelled field on the given row.
	/// </summary>
	protected void AddField(int row, string text, Control field)
	{
		Label label = new Label();
		label.Text = text;
		label.SetBounds(8, 11 + row * 28, 88, 16);
		field.SetBounds(96, 8 + row * 28, 224, 21);
		Controls.Add(label);
		Controls.Add(field);
	}

	/// <summary>
	/// Adds the OK and Cancel buttons below the given number of rows and sets up the form.
	/// </summary>
	protected void AddButtons(int rows, string text)
	{
		Button buttonOK = new Button();
		buttonOK.Text = "OK";
		buttonOK.SetBounds(164, 16 + rows * 28, 75, 23);
		buttonOK.Click += new EventHandler(this.buttonOK_Click);
		Button buttonCancel = new Button();
		buttonCancel.Text = "&Cancel";
		buttonCancel.DialogResult = DialogResult.Cancel;
		buttonCancel.SetBounds(245, 16 + rows * 28, 75, 23);
		Controls.Add(buttonOK);
		Controls.Add(buttonCancel);
		AcceptButton = buttonOK;
		CancelButton = buttonCancel;
		ClientSize = new Size(328, 47 + rows * 28);
		FormBorderStyle = FormBorderStyle.FixedDialog;
		MaximizeBox = false;
		MinimizeBox = false;
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterParent;
		Text = text;
	}

	/// <summary>
	/// Checks the fields and does the dialog's work; returns whether the dialog may close.
	/// </summary>
	protected virtual bool Accept()
	{
		return true;
	}

	/// <summary>
	/// Shows why the fields are refused and returns <see langword="false"/>.
	/// </summary>
	protected bool Refuse(string message)
	{
		MessageBox.Show(this, message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		return false;
	}

	private void buttonOK_Click(object sender, EventArgs e)
	{
		if (Accept())
			DialogResult = DialogResult.OK;
	}
}
