namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Specifies whether a <see cref="BarManager"/> is being customized.
	/// </summary>
	public enum BarCustomizeMode {
		/// <summary>The bars are not being customized.</summary>
		None,
		/// <summary>The bars are being customized from the designer.</summary>
		Designer
	}
}
