using System.Drawing;
using System.IO;
using System.Reflection;

namespace QuaneniaSoftware.Products.UIStudio.Bar {
	/// <summary>
	/// Loads the icons embedded in the assembly as Icons/&lt;member&gt;.ico.
	/// </summary>
	internal class AssemblyResources {

		/// <summary>
		/// Gets the icon of the resource, or <see langword="null"/> when it has no art.
		/// </summary>
		internal Icon GetIcon(IconResource resource) {
			Assembly assembly = typeof(AssemblyResources).Assembly;
			// The manifest name starts with the folders of the file, so the name is matched by its end.
			string suffix = ".Icons." + resource.ToString() + ".ico";
			foreach (string name in assembly.GetManifestResourceNames()) {
				if (name.EndsWith(suffix)) {
					using (Stream stream = assembly.GetManifestResourceStream(name))
						return new Icon(stream);
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the icon of the resource as an image.
		/// </summary>
		internal Image GetImage(IconResource resource) {
			return this.GetIcon(resource).ToBitmap();
		}
	}
}
