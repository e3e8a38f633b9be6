using System;

namespace QuaneniaSoftware.WinUICore
{

	/// <summary>
	/// Represents a renderer that draws user interface elements; the owner disposes it.
	/// </summary>
	public interface IUIRenderer : IDisposable
	{
	}

}
