using System;



namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Represents a link to a <see cref="BarTextBoxCommand"/>, displayed as a text box.
	/// </summary>
	public class BarTextBoxLink : BarCommandLink {

		/// <summary>
		/// Initializes a new instance of the <see cref="BarTextBoxLink"/> class.
		/// </summary>
		/// <param name="command">The <see cref="BarTextBoxCommand"/> the link displays.</param>
		public BarTextBoxLink(BarTextBoxCommand command) : base(command) {
		}

		/// <summary>
		/// Gets the <see cref="BarTextBoxCommand"/> the link displays.
		/// </summary>
		public BarTextBoxCommand Command {
			get { return (BarTextBoxCommand)this.CommandCore; }
		}
	}
}
