using System.Collections;

namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Represents a collection of keys.
	/// </summary>
	internal class KeysCollection : CollectionBase {
	}
}
