using System;



namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Represents the method that handles an event about a <see cref="BarCommandLink"/>.
	/// </summary>
	public delegate void BarCommandLinkEventHandler(object sender, BarCommandLinkEventArgs e);

	/// <summary>
	/// Provides data for an event about a <see cref="BarCommandLink"/>.
	/// </summary>
	public class BarCommandLinkEventArgs : EventArgs {

		// Member variables
		private BarManager barManager;
		private BarCommandLink commandLink;

		/// <summary>
		/// Initializes a new instance of the <see cref="BarCommandLinkEventArgs"/> class.
		/// </summary>
		/// <param name="barManager">The <see cref="BarManager"/> raising the event, or <see langword="null"/>.</param>
		/// <param name="commandLink">The <see cref="BarCommandLink"/> concerned.</param>
		public BarCommandLinkEventArgs(BarManager barManager, BarCommandLink commandLink) {
			this.barManager = barManager;
			this.commandLink = commandLink;
		}

		/// <summary>
		/// Gets the <see cref="BarManager"/> raising the event.
		/// </summary>
		public BarManager BarManager {
			get { return this.barManager; }
		}

		/// <summary>
		/// Gets the <see cref="BarCommandLink"/> concerned.
		/// </summary>
		public BarCommandLink CommandLink {
			get { return this.commandLink; }
		}
	}
}
