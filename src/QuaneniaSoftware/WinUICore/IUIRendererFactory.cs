namespace QuaneniaSoftware.WinUICore
{

	/// <summary>
	/// Represents a factory that creates the default renderer for a kind of element.
	/// </summary>
	public interface IUIRendererFactory
	{

		/// <summary>Creates and returns the default <see cref="IUIRenderer"/>.</summary>
		/// <returns>The default <see cref="IUIRenderer"/>.</returns>
		IUIRenderer CreateRenderer();

	}

}
