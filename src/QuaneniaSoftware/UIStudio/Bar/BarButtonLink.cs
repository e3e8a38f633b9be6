using System;



namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Represents a link to a <see cref="BarButtonCommand"/>, displayed as a button.
	/// </summary>
	public class BarButtonLink : BarCommandLink {

		/// <summary>
		/// Initializes a new instance of the <see cref="BarButtonLink"/> class.
		/// </summary>
		/// <param name="command">The <see cref="BarButtonCommand"/> the link displays.</param>
		public BarButtonLink(BarButtonCommand command) : base(command) {
		}

		/// <summary>
		/// Gets the <see cref="BarButtonCommand"/> the link displays.
		/// </summary>
		public BarButtonCommand Command {
			get { return (BarButtonCommand)this.CommandCore; }
		}
	}
}
