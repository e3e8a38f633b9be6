using System.ComponentModel.Design;

namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// The designer of the <see cref="BarManager"/> component.
	/// </summary>
	internal class BarManagerDesigner : ComponentDesigner {
	}
}
