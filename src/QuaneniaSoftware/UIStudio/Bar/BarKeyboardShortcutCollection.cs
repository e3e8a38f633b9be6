using System;
using System.Collections;



namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Represents the keyboard shortcuts of a <see cref="BarCommand"/>.
	/// </summary>
	/// <remarks>
	/// Adding and removing a shortcut is reported through the command's <see cref="BarCommand.ProcessingRequested"/>
	/// event, with the shortcut and the command, so that the command's <see cref="BarManager"/> can update its shortcut table.
	/// </remarks>
	public class BarKeyboardShortcutCollection : IEnumerable {

		// Member variables
		private BarCommand command;
		private ArrayList list = new ArrayList();

		/// <summary>
		/// Initializes a new instance of the <see cref="BarKeyboardShortcutCollection"/> class.
		/// </summary>
		/// <param name="command">The command that owns the shortcuts, or <see langword="null"/> for a plain list.</param>
		internal BarKeyboardShortcutCollection(BarCommand command) {
			this.command = command;
		}

		/// <summary>
		/// Gets the number of shortcuts.
		/// </summary>
		public int Count {
			get { return this.list.Count; }
		}

		/// <summary>
		/// Adds a shortcut.
		/// </summary>
		/// <param name="shortcut">The <see cref="BarKeyboardShortcut"/> to add.</param>
		public void Add(BarKeyboardShortcut shortcut) {
			this.list.Add(shortcut);
			if (this.command != null) this.command.OnProcessingRequested(new BarProcessEventArgs(BarProcessFlag.NotifyKeyboardShortcutAdded, shortcut, this.command));
		}

		/// <summary>
		/// Returns whether an equal shortcut is in the collection.
		/// </summary>
		/// <param name="shortcut">The <see cref="BarKeyboardShortcut"/> to look for.</param>
		/// <returns><b>true</b> if an equal shortcut is in the collection; otherwise, <b>false</b>.</returns>
		public bool Contains(BarKeyboardShortcut shortcut) {
			return this.list.Contains(shortcut);
		}

		/// <summary>
		/// Returns an enumerator over the shortcuts.
		/// </summary>
		public IEnumerator GetEnumerator() {
			return this.list.GetEnumerator();
		}

		/// <summary>
		/// Removes the shortcut equal to the one given.
		/// </summary>
		/// <param name="shortcut">The <see cref="BarKeyboardShortcut"/> to remove.</param>
		public void Remove(BarKeyboardShortcut shortcut) {
			int index = this.list.IndexOf(shortcut);
			if (index == -1) return;
			this.list.RemoveAt(index);
			if (this.command != null) this.command.OnProcessingRequested(new BarProcessEventArgs(BarProcessFlag.NotifyKeyboardShortcutRemoved, shortcut, this.command));
		}

		/// <summary>
		/// Returns the shortcuts as an array.
		/// </summary>
		internal BarKeyboardShortcut[] ToArray() {
			return (BarKeyboardShortcut[])this.list.ToArray(typeof(BarKeyboardShortcut));
		}
	}
}
