using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace QuaneniaSoftware.Products.WinUICore {
	/// <summary>
	/// Loads the cursors embedded in the assembly as Cursors/&lt;member&gt;.cur.
	/// </summary>
	internal class AssemblyResources {

		/// <summary>
		/// Gets the cursor of the resource.
		/// </summary>
		internal Cursor GetCursor(CursorResource resource) {
			Assembly assembly = typeof(AssemblyResources).Assembly;
			// The manifest name starts with the folders of the file, so the name is matched by its end.
			string suffix = ".WinUICore.Cursors." + resource.ToString() + ".cur";
			foreach (string name in assembly.GetManifestResourceNames()) {
				if (name.EndsWith(suffix)) {
					using (Stream stream = assembly.GetManifestResourceStream(name))
						return new Cursor(stream);
				}
			}
			return null;
		}
	}
}
