namespace QuaneniaSoftware.Products.WinUICore {
	/// <summary>
	/// Gives access to the resources of the assembly.
	/// </summary>
	internal class AssemblyInfo {
		private static AssemblyInfo instance = new AssemblyInfo();
		private AssemblyResources resources = new AssemblyResources();

		/// <summary>
		/// Gets the single instance.
		/// </summary>
		internal static AssemblyInfo Instance {
			get { return instance; }
		}

		/// <summary>
		/// Gets the embedded resources.
		/// </summary>
		internal AssemblyResources Resources {
			get { return this.resources; }
		}
	}
}
