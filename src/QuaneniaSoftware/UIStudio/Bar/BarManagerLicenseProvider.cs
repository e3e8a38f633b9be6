using System;
using System.ComponentModel;

namespace QuaneniaSoftware.UIStudio.Bar {
	// STAND-IN: the maker's licence key check can't be had here, so this provider ALWAYS refuses.
	// It grants no licence for any key, trial, setting, subclass or LicenseContext: every
	// BarManager constructor ends in a LicenseException.

	/// <summary>
	/// The licence provider of <see cref="BarManager"/>: a stand-in that refuses every licence.
	/// </summary>
	internal class BarManagerLicenseProvider : LicenseProvider {

		/// <summary>
		/// Refuses the licence: throws a <see cref="LicenseException"/> when
		/// <paramref name="allowExceptions"/> is true, otherwise returns null.
		/// </summary>
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions) {
			if (allowExceptions)
				throw new LicenseException(type, instance, "No licence can be granted for " + type.FullName + ": the licence provider is a stand-in that always refuses.");
			return null;
		}
	}
}
