using System;
using System.Collections;

namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Represents the popup menus of a <see cref="BarManager"/>. A menu added gets the manager,
	/// which listens to its <see cref="PopupMenu.Popup"/> event; a menu removed loses both.
	/// </summary>
	internal class PopupMenuCollection : CollectionBase {
		private BarManager barManager;

		/// <summary>
		/// Initializes a new instance of the <see cref="PopupMenuCollection"/> class.
		/// </summary>
		internal PopupMenuCollection(BarManager barManager) {
			this.barManager = barManager;
		}

		/// <summary>
		/// Adds a popup menu.
		/// </summary>
		internal void Add(PopupMenu popupMenu) {
			this.List.Add(popupMenu);
		}

		/// <summary>
		/// Removes a popup menu.
		/// </summary>
		internal void Remove(PopupMenu popupMenu) {
			this.List.Remove(popupMenu);
		}

		protected override void OnInsertComplete(int index, object value) {
			PopupMenu popupMenu = (PopupMenu)value;
			popupMenu.BarManager = this.barManager;
			popupMenu.Popup += new EventHandler(this.barManager.menu_Popup);
		}

		protected override void OnRemoveComplete(int index, object value) {
			this.Release((PopupMenu)value);
		}

		protected override void OnClear() {
			foreach (PopupMenu popupMenu in this.List)
				this.Release(popupMenu);
		}

		/// <summary>
		/// Unsubscribes the manager and clears the menu's manager.
		/// </summary>
		private void Release(PopupMenu popupMenu) {
			popupMenu.Popup -= new EventHandler(this.barManager.menu_Popup);
			popupMenu.BarManager = null;
		}
	}
}
