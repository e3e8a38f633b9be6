using System;



namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Represents a link that displays the text of a <see cref="BarCommand"/> as a label.
	/// </summary>
	public class BarLabelLink : BarCommandLink {

		/// <summary>
		/// Initializes a new instance of the <see cref="BarLabelLink"/> class.
		/// </summary>
		/// <param name="command">The <see cref="BarCommand"/> the link displays.</param>
		public BarLabelLink(BarCommand command) : base(command) {
		}

		/// <summary>
		/// Gets the <see cref="BarCommand"/> the link displays.
		/// </summary>
		public BarCommand Command {
			get { return (BarCommand)this.CommandCore; }
		}
	}
}
