using System.Collections;

namespace QuaneniaSoftware.WinUICore.Commands {
	/// <summary>
	/// Represents the collection of command links of an <see cref="ICommandTarget"/>.
	/// </summary>
	public class CommandLinkCollection : CollectionBase {
	}
}
