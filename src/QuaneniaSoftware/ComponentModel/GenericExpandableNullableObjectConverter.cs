using System.ComponentModel;

namespace QuaneniaSoftware.ComponentModel
{

	/// <summary>
	/// Provides a type converter that shows an object property, which may be null, as expandable.
	/// </summary>
	public class GenericExpandableNullableObjectConverter : ExpandableObjectConverter
	{
	}

}
