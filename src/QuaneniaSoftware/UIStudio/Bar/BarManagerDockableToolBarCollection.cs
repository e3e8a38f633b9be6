using System.Collections;

namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Represents the dockable toolbars of a <see cref="BarManager"/>. A toolbar added gets the
	/// manager; a toolbar removed is first taken out of its dock area, then loses the manager.
	/// </summary>
	internal class BarManagerDockableToolBarCollection : CollectionBase {
		private BarManager barManager;

		/// <summary>
		/// Initializes a new instance of the <see cref="BarManagerDockableToolBarCollection"/> class.
		/// </summary>
		internal BarManagerDockableToolBarCollection(BarManager barManager) {
			this.barManager = barManager;
		}

		/// <summary>
		/// Gets the toolbar at an index.
		/// </summary>
		internal DockableToolBar this[int index] {
			get { return (DockableToolBar)this.List[index]; }
		}

		/// <summary>
		/// Gets the toolbar with a key, or null.
		/// </summary>
		internal DockableToolBar this[string key] {
			get {
				foreach (DockableToolBar toolBar in this.List)
					if (toolBar.Key == key)
						return toolBar;
				return null;
			}
		}

		/// <summary>
		/// Adds a toolbar.
		/// </summary>
		internal void Add(DockableToolBar toolBar) {
			this.List.Add(toolBar);
		}

		/// <summary>
		/// Removes a toolbar.
		/// </summary>
		internal void Remove(DockableToolBar toolBar) {
			this.List.Remove(toolBar);
		}

		/// <summary>
		/// Gets whether the collection holds a toolbar.
		/// </summary>
		internal bool Contains(DockableToolBar toolBar) {
			return this.List.Contains(toolBar);
		}

		/// <summary>
		/// Gets whether the collection holds a toolbar with a key.
		/// </summary>
		internal bool Contains(string key) {
			return this[key] != null;
		}

		protected override void OnInsertComplete(int index, object value) {
			((DockableToolBar)value).BarManager = this.barManager;
			((DockableToolBar)value).AllowDrop = (this.barManager.CustomizeMode != BarCustomizeMode.None);
		}

		protected override void OnRemove(int index, object value) {
			this.Release((DockableToolBar)value);
		}

		protected override void OnClear() {
			foreach (DockableToolBar toolBar in this.List)
				this.Release(toolBar);
		}

		/// <summary>
		/// Takes an active toolbar out of its dock area and clears its manager.
		/// </summary>
		private void Release(DockableToolBar toolBar) {
			if (toolBar.Active)
				this.barManager.DeactivateDockableToolBarInternal(toolBar, true, false);
			toolBar.BarManager = null;
		}
	}
}
