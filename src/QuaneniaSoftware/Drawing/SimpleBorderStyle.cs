namespace QuaneniaSoftware.Drawing
{

	/// <summary>
	/// Specifies the style of a <see cref="SimpleBorder"/>.
	/// </summary>
	public enum SimpleBorderStyle
	{
		/// <summary>A solid one-pixel line.</summary>
		Solid
	}

}
