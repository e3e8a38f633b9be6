using System;
using System.Windows.Forms;



namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Represents a link to a <see cref="BarCustomControlCommand"/>, displayed as a combo box.
	/// </summary>
	public class BarComboBoxLink : BarCommandLink {

		// Member variables
		private ComboBox control;

		/// <summary>
		/// Initializes a new instance of the <see cref="BarComboBoxLink"/> class.
		/// </summary>
		/// <param name="command">The <see cref="BarCustomControlCommand"/> the link displays.</param>
		public BarComboBoxLink(BarCustomControlCommand command) : base(command) {
			this.control = new ComboBox();
		}

		/// <summary>
		/// Returns a copy of the link, with a combo box of its own.
		/// </summary>
		internal override BarCommandLink Clone() {
			BarComboBoxLink clone = (BarComboBoxLink)base.Clone();
			clone.control = new ComboBox();
			return clone;
		}

		/// <summary>
		/// Gets the <see cref="BarCustomControlCommand"/> the link displays.
		/// </summary>
		public BarCustomControlCommand Command {
			get { return (BarCustomControlCommand)this.CommandCore; }
		}

		/// <summary>
		/// Gets the combo box the link hosts.
		/// </summary>
		public Control Control {
			get { return this.control; }
		}
	}
}
