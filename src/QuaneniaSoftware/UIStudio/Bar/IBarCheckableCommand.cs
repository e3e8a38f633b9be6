namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Represents a command that can be checked and be part of a check group.
	/// </summary>
	public interface IBarCheckableCommand {

		/// <summary>
		/// Gets the full name of the command.
		/// </summary>
		string FullName { get; }

		/// <summary>
		/// Gets or sets whether the command is checkable.
		/// </summary>
		bool Checkable { get; set; }

		/// <summary>
		/// Gets or sets whether the command is checked.
		/// </summary>
		bool Checked { get; set; }

		/// <summary>
		/// Gets or sets the name of the check group.
		/// </summary>
		string CheckGroupName { get; set; }
	}
}
