using System.Windows.Forms;

namespace QuaneniaSoftware.Products.UIStudio.Bar {
	/// <summary>
	/// The property grid the Customize dialog shows toolbars, commands and links in.
	/// </summary>
	internal class ObjectPropertyGrid : PropertyGrid {
	}
}
