using System.ComponentModel;

namespace QuaneniaSoftware.Products {
	/// <summary>
	/// Represents a licence granted to a component.
	/// </summary>
	internal class QuaneniaLicense : License {
		private string licenseKey;

		/// <summary>
		/// Initializes a new instance of the <see cref="QuaneniaLicense"/> class.
		/// </summary>
		internal QuaneniaLicense(string licenseKey) {
			this.licenseKey = licenseKey;
		}

		/// <summary>
		/// Gets the licence key.
		/// </summary>
		public override string LicenseKey {
			get { return this.licenseKey; }
		}

		/// <summary>
		/// Releases the licence; it holds nothing to release.
		/// </summary>
		public override void Dispose() {
		}
	}
}
