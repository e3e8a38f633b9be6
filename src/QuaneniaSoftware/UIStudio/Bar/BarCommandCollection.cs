using System;
using System.Collections;



namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Represents the commands of a <see cref="BarManager"/>, found by their full names.
	/// </summary>
	/// <remarks>
	/// The manager hears the processing requests of the commands in the collection and is told of their
	/// categories and keyboard shortcuts; removing a command also removes every link to it.
	/// </remarks>
	public class BarCommandCollection : IEnumerable {

		// Member variables
		private BarManager barManager;
		private ArrayList list = new ArrayList();

		/// <summary>
		/// Initializes a new instance of the <see cref="BarCommandCollection"/> class.
		/// </summary>
		/// <param name="barManager">The <see cref="BarManager"/> owning the commands, or <see langword="null"/>.</param>
		public BarCommandCollection(BarManager barManager) {
			this.barManager = barManager;
		}

		/// <summary>
		/// Gets the number of commands.
		/// </summary>
		public int Count {
			get { return this.list.Count; }
		}

		/// <summary>
		/// Gets the command at an index.
		/// </summary>
		public BarCommand this[int index] {
			get { return (BarCommand)this.list[index]; }
		}

		/// <summary>
		/// Gets the command with a full name, or <see langword="null"/>.
		/// </summary>
		/// <param name="fullName">The full name, for example "Standard.New".</param>
		public BarCommand this[string fullName] {
			get {
				foreach (BarCommand command in this.list) {
					if (command.FullName == fullName) return command;
				}
				return null;
			}
		}

		/// <summary>
		/// Adds a command; its current keyboard shortcuts become its design-time shortcuts.
		/// </summary>
		/// <param name="command">The <see cref="BarCommand"/> to add.</param>
		public void Add(BarCommand command) {
			this.list.Add(command);
			command.CommandCollection = this;
			command.TakeDesignTimeKeyboardShortcuts();
			if (this.barManager == null) return;

			// The manager hears the command from now on
			command.ProcessingRequested += new BarProcessEventHandler(this.barManager.LinkHandler);
			command.OnProcessingRequested(new BarProcessEventArgs(BarProcessFlag.NotifyCategoryItemAdded, command));
			foreach (BarKeyboardShortcut shortcut in command.KeyboardShortcuts) command.OnProcessingRequested(new BarProcessEventArgs(BarProcessFlag.NotifyKeyboardShortcutAdded, shortcut, command));
		}

		/// <summary>
		/// Removes every command.
		/// </summary>
		public void Clear() {
			for (int index = this.list.Count - 1; index >= 0; index--) this.Remove((BarCommand)this.list[index]);
		}

		/// <summary>
		/// Returns whether a command with a full name is in the collection.
		/// </summary>
		/// <param name="fullName">The full name, for example "Standard.New".</param>
		public bool Contains(string fullName) {
			return (this[fullName] != null);
		}

		/// <summary>
		/// Returns an enumerator over the commands.
		/// </summary>
		public IEnumerator GetEnumerator() {
			return this.list.GetEnumerator();
		}

		/// <summary>
		/// Removes a command, and every link to it from the manager's bar controls and commands.
		/// </summary>
		/// <param name="command">The <see cref="BarCommand"/> to remove.</param>
		public void Remove(BarCommand command) {
			int index = this.list.IndexOf(command);
			if (index == -1) return;
			this.list.RemoveAt(index);
			command.CommandCollection = null;
			if (this.barManager == null) return;

			command.OnProcessingRequested(new BarProcessEventArgs(BarProcessFlag.NotifyCategoryItemRemoved, command));
			foreach (BarKeyboardShortcut shortcut in command.KeyboardShortcuts) command.OnProcessingRequested(new BarProcessEventArgs(BarProcessFlag.NotifyKeyboardShortcutRemoved, shortcut, command));
			this.barManager.OnProcess(new BarProcessEventArgs(BarProcessFlag.RemoveCommandLinksForCommand, command));

			// The manager no longer hears the command
			command.ProcessingRequested -= new BarProcessEventHandler(this.barManager.LinkHandler);
		}
	}
}
