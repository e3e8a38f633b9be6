namespace QuaneniaSoftware.WinUICore {
	/// <summary>
	/// Represents a part of a user interface that a renderer draws, such as a menu gripper.
	/// </summary>
	public interface IUIElement {
	}
}
