namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Specifies how <see cref="BarManager.SyncCommands"/> synchronizes the commands of links with a <see cref="BarManager"/>.
	/// </summary>
	public enum SyncState {
		/// <summary>The commands of the links join the manager's commands.</summary>
		Add,
		/// <summary>The commands of the links leave the manager's commands.</summary>
		Remove
	}
}
