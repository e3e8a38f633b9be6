using System;



namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Represents the method that handles a processing request of a command, a link or a bar control.
	/// </summary>
	public delegate void BarProcessEventHandler(object sender, BarProcessEventArgs e);

	/// <summary>
	/// Specifies the aspect that a <see cref="BarProcessEventArgs"/> asks to be processed.
	/// </summary>
	public enum BarProcessFlag {
		/// <summary>The layout must be updated.</summary>
		Layout,
		/// <summary>The display must be repainted.</summary>
		Paint,
		/// <summary>Returns the <see cref="BarManager"/> in <see cref="BarProcessEventArgs.ReturnValue"/>.</summary>
		GetBarManager,
		/// <summary>Returns the modes of the <see cref="BarManager"/> in <see cref="BarProcessEventArgs.ReturnValue"/>.</summary>
		GetModes,
		/// <summary>A command (Param1) was added to a category.</summary>
		NotifyCategoryItemAdded,
		/// <summary>A command (Param1) was removed from its category.</summary>
		NotifyCategoryItemRemoved,
		/// <summary>A keyboard shortcut (Param1) was added to a command (Param2).</summary>
		NotifyKeyboardShortcutAdded,
		/// <summary>A keyboard shortcut (Param1) was removed from a command (Param2).</summary>
		NotifyKeyboardShortcutRemoved,
		/// <summary>A mode (Param1) was added.</summary>
		NotifyModeAdded,
		/// <summary>Raises the click event for a link (Param1).</summary>
		RaiseCommandClickEvent,
		/// <summary>Raises the popup event for a link (Param1).</summary>
		RaiseCommandPopupEvent,
		/// <summary>Removes every link to a command (Param1).</summary>
		RemoveCommandLinksForCommand,
		/// <summary>Synchronizes the commands of links with a <see cref="BarManager"/> (Param1) as a <see cref="SyncState"/> (Param2) says.</summary>
		SyncCommands,
		/// <summary>Makes the current state of each link its designer default.</summary>
		UpdateCommandLinkDesignerDefaults,
		/// <summary>Updates the mnemonics of the links.</summary>
		UpdateCommandLinkMnemonics
	}

	/// <summary>
	/// Provides data for a processing request.
	/// </summary>
	public class BarProcessEventArgs : EventArgs {

		// Member variables
		private BarProcessFlag flag;
		private object param1;
		private object param2;
		private object returnValue;

		/// <summary>
		/// Initializes a new instance of the <see cref="BarProcessEventArgs"/> class.
		/// </summary>
		/// <param name="flag">The aspect to process.</param>
		/// <param name="param1">The first parameter.</param>
		public BarProcessEventArgs(BarProcessFlag flag, object param1) : this(flag, param1, null) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="BarProcessEventArgs"/> class.
		/// </summary>
		/// <param name="flag">The aspect to process.</param>
		/// <param name="param1">The first parameter.</param>
		/// <param name="param2">The second parameter.</param>
		public BarProcessEventArgs(BarProcessFlag flag, object param1, object param2) {
			this.flag = flag;
			this.param1 = param1;
			this.param2 = param2;
		}

		/// <summary>
		/// Gets the aspect to process.
		/// </summary>
		public BarProcessFlag Flag {
			get { return this.flag; }
		}

		/// <summary>
		/// Gets the first parameter.
		/// </summary>
		public object Param1 {
			get { return this.param1; }
		}

		/// <summary>
		/// Gets the second parameter.
		/// </summary>
		public object Param2 {
			get { return this.param2; }
		}

		/// <summary>
		/// Gets or sets the value returned by the handler.
		/// </summary>
		public object ReturnValue {
			get { return this.returnValue; }
			set { this.returnValue = value; }
		}
	}
}
