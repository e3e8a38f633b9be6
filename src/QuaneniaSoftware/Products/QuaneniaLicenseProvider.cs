using System;
using System.ComponentModel;

namespace QuaneniaSoftware.Products {
	/// <summary>
	/// Makes sure that a component's licence check goes through the component's licence provider.
	/// </summary>
	internal static class QuaneniaLicenseProvider {

		/// <summary>
		/// Called just before <see cref="LicenseManager.Validate(Type, object)"/> for the component's own
		/// type. LicenseManager only uses a <see cref="LicenseProviderAttribute"/> declared on that very
		/// type, so a derived type (or one that declares another provider) would skip the check. For
		/// such a type the check is made here, through <paramref name="licenseProviderType"/>.
		/// </summary>
		internal static void EnsureLicenseProvider(object component, Type licenseProviderType) {
			Type type = component.GetType();
			LicenseProviderAttribute attribute = (LicenseProviderAttribute)Attribute.GetCustomAttribute(type, typeof(LicenseProviderAttribute), false);
			if ((attribute != null) && (attribute.LicenseProvider == licenseProviderType))
				return;

			LicenseProvider provider = (LicenseProvider)Activator.CreateInstance(licenseProviderType);
			License license = provider.GetLicense(LicenseManager.CurrentContext, type, component, true);
			if (license == null)
				throw new LicenseException(type, component);
			license.Dispose();
		}
	}
}
