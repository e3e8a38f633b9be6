namespace QuaneniaSoftware.Products.WinUICore {
	/// <summary>
	/// Names the cursors embedded in the assembly as Cursors/&lt;member&gt;.cur.
	/// </summary>
	internal enum CursorResource {
		/// <summary>The cursor shown while a menu is torn off.</summary>
		BarMenuTearOffCursor,
		/// <summary>The cursor shown while links are dragged to be copied.</summary>
		BarLinksDragDropCopyCursor,
		/// <summary>The cursor shown where dragged links can't be dropped.</summary>
		BarLinksForceDropMoveCursor
	}
}
