using System;
using System.ComponentModel;



namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Represents a <see cref="BarCommand"/> usually displayed as a button.
	/// </summary>
	public class BarButtonCommand : BarCommand {

		/// <summary>
		/// Occurs when a <see cref="BarCommand"/> is clicked.
		/// </summary>
		[Category("Action")]
		[Description("Occurs when a BarCommand is clicked.")]
		public event BarCommandLinkEventHandler Click;

		/// <summary>
		/// Initializes a new instance of the <see cref="BarButtonCommand"/> class.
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
		public BarButtonCommand(string category, string name, string text, int imageIndex) : base(category, name, text, imageIndex) {
		}

		/// <summary>
		/// Resets the <see cref="BarCommand.CanCustomizeKeyboardShortcuts"/> property to its default value.
		/// </summary>
		public override void ResetCanCustomizeKeyboardShortcuts() {
			// Buttons allow keyboard shortcut customization by default, so only false is persisted.
			this.CanCustomizeKeyboardShortcuts = true;
		}

		/// <summary>
		/// Returns a value indicating whether the <see cref="BarCommand.CanCustomizeKeyboardShortcuts"/> property should be persisted.
		/// </summary>
		/// <returns><b>true</b> if the property should be persisted; otherwise, <b>false</b>.</returns>
		public override bool ShouldSerializeCanCustomizeKeyboardShortcuts() {
			return !this.CanCustomizeKeyboardShortcuts;
		}

		/// <summary>
		/// Creates a new instance of <see cref="BarButtonLink"/>.
		/// </summary>
		/// <returns>A <see cref="BarCommandLink"/> instance.</returns>
		public override BarCommandLink CreateCommandLink() {
			return new BarButtonLink(this);
		}

		/// <summary>
		/// Raises the <see cref="Click"/> event.
		/// </summary>
		/// <param name="e">A <see cref="BarCommandLinkEventArgs"/> that contains the event data.</param>
		protected virtual void OnClick(BarCommandLinkEventArgs e) {
			if (this.Click != null) this.Click(this, e);
		}

		/// <summary>
		/// Raises the <see cref="Click"/> event.
		/// </summary>
		/// <param name="e">A <see cref="BarCommandLinkEventArgs"/> that contains the event data.</param>
		public void RaiseClickEvent(BarCommandLinkEventArgs e) {
			this.OnClick(e);
		}
	}
}
