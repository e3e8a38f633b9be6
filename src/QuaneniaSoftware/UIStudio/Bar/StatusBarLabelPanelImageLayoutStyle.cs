namespace QuaneniaSoftware.UIStudio.Bar
{

	/// <summary>
	/// Specifies where the image of a <see cref="StatusBarLabelPanel"/> sits beside its text.
	/// </summary>
	public enum StatusBarLabelPanelImageLayoutStyle
	{
		/// <summary>The image is on the left of the text.</summary>
		ImageThenText,
		/// <summary>The image is on the right of the text.</summary>
		TextThenImage
	}

}
