namespace QuaneniaSoftware.Products.UIStudio.Bar {
	/// <summary>
	/// The icons embedded in the assembly, each a blank placeholder. The command-type members are
	/// looked up by the name of a command's type.
	/// </summary>
	internal enum IconResource {
		// The members start at 1: the Customize dialog loads only icons above zero.
		BarButtonCommand = 1,
		BarExpanderButtonCommand,
		BarPopupButtonCommand,
		BarSplitButtonCommand,
		BarTextBoxCommand,
		EditCopy,
		EditCut,
		EditDelete,
		EditFind,
		EditPaste,
		EditRedo,
		EditUndo,
		FileNew,
		FileOpen,
		FilePrint,
		FilePrintPreview,
		FileSave
	}
}
