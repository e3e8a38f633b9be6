namespace QuaneniaSoftware.ComponentModel
{

	/// <summary>
	/// Specifies a boolean value that can also take its default.
	/// </summary>
	public enum DefaultableBoolean
	{
		/// <summary>The default value applies.</summary>
		Default,
		/// <summary>False.</summary>
		False,
		/// <summary>True.</summary>
		True
	}

}
