using System;
using System.Collections;
using System.Windows.Forms;

namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Keeps track of the open popup menus of the thread, so that they can be closed together,
	/// and of the form that owns the popups of each <see cref="BarManager"/>.
	/// </summary>
	internal class BarPopupService {
		[ThreadStatic]
		private static BarPopupService current;

		// Open popup menus, oldest first
		private ArrayList popupMenus = new ArrayList();

		// BarManager -> owner Form
		private Hashtable owners = new Hashtable();

		/// <summary>
		/// Gets the service of the current thread.
		/// </summary>
		internal static BarPopupService GetCurrent() {
			if (current == null)
				current = new BarPopupService();
			return current;
		}

		/// <summary>
		/// Sets the form that owns the popups of a manager; null clears it. When the owner changes, the
		/// manager's open popups close.
		/// </summary>
		internal void SetPopupOwner(BarManager barManager, Form owner) {
			if (this.owners[barManager] == owner)
				return;
			if (owner == null)
				this.owners.Remove(barManager);
			else
				this.owners[barManager] = owner;

			for (int index = this.popupMenus.Count - 1; index >= 0; index--) {
				// Closing a menu may close others
				if (index >= this.popupMenus.Count)
					continue;
				PopupMenu popupMenu = (PopupMenu)this.popupMenus[index];
				if (popupMenu.BarManager == barManager) {
					this.popupMenus.RemoveAt(index);
					popupMenu.Close();
				}
			}
		}

		/// <summary>
		/// Records a popup menu that opened. PopupMenu calls it when it is shown.
		/// </summary>
		internal void ShowPopup(PopupMenu popupMenu) {
			if (!this.popupMenus.Contains(popupMenu))
				this.popupMenus.Add(popupMenu);
		}

		/// <summary>
		/// Forgets a popup menu that closed. PopupMenu calls it when it is closed.
		/// </summary>
		internal void OnPopupClosed(PopupMenu popupMenu) {
			this.popupMenus.Remove(popupMenu);
		}

		/// <summary>
		/// Closes the open popup menus, newest first: all of them, or only the newest when
		/// <paramref name="closeAll"/> is false. The menus close the same way for every reason.
		/// </summary>
		internal void ClosePopups(BarPopupCloseReason reason, bool closeAll) {
			while (this.popupMenus.Count > 0) {
				PopupMenu popupMenu = (PopupMenu)this.popupMenus[this.popupMenus.Count - 1];
				this.popupMenus.RemoveAt(this.popupMenus.Count - 1);
				popupMenu.Close();
				if (!closeAll)
					break;
			}
		}

		/// <summary>
		/// Gets the newest open popup menu that a link of the control opened (a popup menu's Tag is
		/// the link that opened it), or null.
		/// </summary>
		internal IBarControl SelectNearestControl(IBarControl control) {
			for (int index = this.popupMenus.Count - 1; index >= 0; index--) {
				PopupMenu popupMenu = (PopupMenu)this.popupMenus[index];
				BarCommandLink openingLink = popupMenu.Tag as BarCommandLink;
				if ((openingLink != null) && (openingLink.BarControl == control))
					return popupMenu;
			}
			return null;
		}
	}
}
