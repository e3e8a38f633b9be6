namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Gives the strings the bar code looks up by name.
	/// </summary>
	internal static class BarResourceStrings {

		/// <summary>
		/// Hands the name back unchanged: the strings are not decoded.
		/// </summary>
		internal static string GetString(string name) {
			return name;
		}
	}
}
