using System;



namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Represents a link to a <see cref="BarExpanderButtonCommand"/>, which expands into a list of items.
	/// </summary>
	public class BarExpanderButtonLink : BarCommandLink, IBarPopupCommandLink {

		/// <summary>
		/// Initializes a new instance of the <see cref="BarExpanderButtonLink"/> class.
		/// </summary>
		/// <param name="command">The <see cref="BarExpanderButtonCommand"/> the link displays.</param>
		public BarExpanderButtonLink(BarExpanderButtonCommand command) : base(command) {
		}

		/// <summary>
		/// Gets the <see cref="BarExpanderButtonCommand"/> the link displays.
		/// </summary>
		public BarExpanderButtonCommand Command {
			get { return (BarExpanderButtonCommand)this.CommandCore; }
		}
	}
}
