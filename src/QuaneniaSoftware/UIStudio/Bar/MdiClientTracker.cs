using System.Windows.Forms;

namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Holds the MDI client whose events a <see cref="BarManager"/> is subscribed to.
	/// </summary>
	internal class MdiClientTracker {
		private MdiClient mdiClient;

		/// <summary>
		/// Gets the tracked MDI client, or <see langword="null"/>.
		/// </summary>
		internal MdiClient GetMdiClient() {
			return this.mdiClient;
		}

		/// <summary>
		/// Sets the tracked MDI client.
		/// </summary>
		internal void SetMdiClient(MdiClient mdiClient) {
			this.mdiClient = mdiClient;
		}
	}
}
