using System;
using System.ComponentModel;



namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Represents the base class of a <see cref="BarCommand"/> that hosts a control, such as a text box.
	/// </summary>
	public abstract class BarCustomControlCommand : BarCommand {

		// Member variables
		private string controlValue;

		/// <summary>
		/// Initializes a new instance of the <see cref="BarCustomControlCommand"/> class.
		/// </summary>
		/// <param name="category">The name of the category.</param>
		/// <param name="name">A name to use programmatically to identify the command.</param>
		/// <param name="text">The text of the command.</param>
		/// <param name="imageIndex">The index of the image to display for the command in its bar item representation.</param>
		/// <exception cref="ArgumentException">
		///		<para><paramref name="category"/> is a zero-length <see cref="String"/> or <see langword="null"/>.</para>
		///		<para>-or-</para>
		///		<para><paramref name="name"/> is a zero-length <see cref="String"/> or <see langword="null"/>.</para>
		/// </exception>
		protected BarCustomControlCommand(string category, string name, string text, int imageIndex) : base(category, name, text, imageIndex) {
		}

		/// <summary>
		/// Returns a clone of the command.
		/// </summary>
		protected internal override BarCommand CloneToType(Type targetType) {
			BarCommand clone = base.CloneToType(targetType);
			// A target type that hosts no control has no value to keep
			if (clone is BarCustomControlCommand) ((BarCustomControlCommand)clone).controlValue = this.controlValue;
			return clone;
		}

		/// <summary>
		/// The value of the hosted control, shared by every link to the command.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ControlValue {
			get { return this.controlValue; }
			set {
				if (this.controlValue == value) return;
				this.controlValue = value;

				// Request a repaint of the links showing the value
				this.OnProcessingRequested(new BarProcessEventArgs(BarProcessFlag.Paint, this));
			}
		}
	}
}
