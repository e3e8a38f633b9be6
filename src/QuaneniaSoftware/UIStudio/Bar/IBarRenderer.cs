using QuaneniaSoftware.WinUICore;

namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Represents a renderer that draws bar controls.
	/// </summary>
	public interface IBarRenderer : IUIRenderer {
	}
}
