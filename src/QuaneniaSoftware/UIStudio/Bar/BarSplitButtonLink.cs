using System;
using System.ComponentModel;



namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Represents a link to a <see cref="BarSplitButtonCommand"/>, displayed as a button with an arrow that opens a popup of links.
	/// </summary>
	public class BarSplitButtonLink : BarCommandLink, IBarPopupCommandLink {

		// Member variables
		private BarCommandLinkCollection commandLinks;

		/// <summary>
		/// Initializes a new instance of the <see cref="BarSplitButtonLink"/> class.
		/// </summary>
		/// <param name="command">The <see cref="BarSplitButtonCommand"/> the link displays.</param>
		public BarSplitButtonLink(BarSplitButtonCommand command) : base(command) {
			this.commandLinks = new BarCommandLinkCollection(this, false);
		}

		/// <summary>
		/// Returns a copy of the link, with copies of its sub-links.
		/// </summary>
		internal override BarCommandLink Clone() {
			BarSplitButtonLink clone = (BarSplitButtonLink)base.Clone();
			clone.commandLinks = new BarCommandLinkCollection(clone, false);
			clone.commandLinks.AddRange(this.commandLinks.CloneToArray());
			return clone;
		}

		/// <summary>
		/// Gets the <see cref="BarSplitButtonCommand"/> the link displays.
		/// </summary>
		public BarSplitButtonCommand Command {
			get { return (BarSplitButtonCommand)this.CommandCore; }
		}

		/// <summary>
		/// The <see cref="BarCommandLinkCollection"/> containing the links displayed in the popup.
		/// </summary>
		[Category("Data")]
		[Description("The BarCommandLinkCollection containing the links displayed in the popup.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BarCommandLinkCollection CommandLinks {
			get { return this.commandLinks; }
		}

		/// <summary>
		/// Returns the links displayed in the popup.
		/// </summary>
		internal override BarCommandLinkCollection GetCommandLinks() {
			return this.commandLinks;
		}

		/// <summary>
		/// Returns the default links of the command, which a new link starts with.
		/// </summary>
		internal override BarCommandLinkCollection GetDefaultCommandLinks() {
			return this.Command.DefaultCommandLinks;
		}
	}
}
