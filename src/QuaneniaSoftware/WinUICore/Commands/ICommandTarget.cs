namespace QuaneniaSoftware.WinUICore.Commands {
	/// <summary>
	/// Represents an object that command links target.
	/// </summary>
	public interface ICommandTarget {

		/// <summary>
		/// Gets the command links of the target.
		/// </summary>
		CommandLinkCollection CommandLinks { get; }
	}
}
