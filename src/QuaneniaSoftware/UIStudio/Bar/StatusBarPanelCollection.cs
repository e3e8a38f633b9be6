using System.Collections.ObjectModel;

namespace QuaneniaSoftware.UIStudio.Bar
{

	/// <summary>
	/// Represents the panels of a <see cref="StatusBar"/>, in order from left to right.
	/// </summary>
	public class StatusBarPanelCollection : Collection<StatusBarPanel>
	{

		private StatusBar						statusBar;

		/// <summary>Initializes a new instance of the <c>StatusBarPanelCollection</c> class.</summary>
		/// <param name="statusBar">The <see cref="StatusBar"/> that holds the panels.</param>
		internal StatusBarPanelCollection(StatusBar statusBar) {
			this.statusBar = statusBar;
		}

		/// <summary>Removes every panel.</summary>
		protected override void ClearItems() {
			foreach (StatusBarPanel panel in this)
				panel.SetStatusBar(null);
			base.ClearItems();
			this.statusBar.Invalidate();
		}

		/// <summary>Inserts a panel.</summary>
		protected override void InsertItem(int index, StatusBarPanel item) {
			base.InsertItem(index, item);
			item.SetStatusBar(this.statusBar);
			this.statusBar.Invalidate();
		}

		/// <summary>Removes a panel.</summary>
		protected override void RemoveItem(int index) {
			this[index].SetStatusBar(null);
			base.RemoveItem(index);
			this.statusBar.Invalidate();
		}

		/// <summary>Replaces a panel.</summary>
		protected override void SetItem(int index, StatusBarPanel item) {
			this[index].SetStatusBar(null);
			base.SetItem(index, item);
			item.SetStatusBar(this.statusBar);
			this.statusBar.Invalidate();
		}

	}

}
