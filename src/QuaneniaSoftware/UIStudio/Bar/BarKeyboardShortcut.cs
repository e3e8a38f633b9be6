using System;
using System.Windows.Forms;



namespace QuaneniaSoftware.UIStudio.Bar {
	/// <summary>
	/// Represents a keyboard shortcut of a <see cref="BarCommand"/>: a key, optionally after a chord key, in a mode.
	/// </summary>
	/// <remarks>Two shortcuts are equal when their mode, chord key and key are equal.</remarks>
	public class BarKeyboardShortcut {

		// Member variables
		private string mode;
		private Keys chordKey;
		private Keys key;
		private bool enabled;

		/// <summary>
		/// Initializes a new instance of the <see cref="BarKeyboardShortcut"/> class.
		/// </summary>
		/// <param name="mode">The mode in which the shortcut applies, or <see langword="null"/> for the default mode.</param>
		/// <param name="chordKey">The key (with modifiers) to press first, or 0 for none.</param>
		/// <param name="key">The key (with modifiers).</param>
		/// <param name="enabled">Whether the shortcut is enabled.</param>
		public BarKeyboardShortcut(string mode, int chordKey, int key, bool enabled) {
			this.mode = mode;
			this.chordKey = (Keys)chordKey;
			this.key = (Keys)key;
			this.enabled = enabled;
		}

		/// <summary>
		/// Gets the key (with modifiers) to press before <see cref="Key"/>, or <see cref="Keys.None"/>.
		/// </summary>
		public Keys ChordKey {
			get { return this.chordKey; }
		}

		/// <summary>
		/// Gets a readable description of the keys, for example "Ctrl+K, Ctrl+C".
		/// </summary>
		public string Description {
			get {
				if (this.chordKey == Keys.None) return GetKeysText(this.key);
				return GetKeysText(this.chordKey) + ", " + GetKeysText(this.key);
			}
		}

		/// <summary>
		/// Gets whether the shortcut is enabled.
		/// </summary>
		public bool Enabled {
			get { return this.enabled; }
		}

		/// <summary>
		/// Gets the key (with modifiers).
		/// </summary>
		public Keys Key {
			get { return this.key; }
		}

		/// <summary>
		/// Gets the mode in which the shortcut applies, or <see langword="null"/> for the default mode.
		/// </summary>
		public string Mode {
			get { return this.mode; }
		}

		/// <summary>
		/// Returns whether an object is a shortcut with the same mode, chord key and key.
		/// </summary>
		public override bool Equals(object obj) {
			BarKeyboardShortcut shortcut = obj as BarKeyboardShortcut;
			if (shortcut == null) return false;
			return (this.mode == shortcut.mode) && (this.chordKey == shortcut.chordKey) && (this.key == shortcut.key);
		}

		/// <summary>
		/// Returns a hash code built from the mode, chord key and key.
		/// </summary>
		public override int GetHashCode() {
			return ((this.mode != null) ? this.mode.GetHashCode() : 0) ^ ((int)this.chordKey * 31) ^ (int)this.key;
		}

		/// <summary>
		/// Returns the text of a key with its modifiers, for example "Ctrl+Shift+S".
		/// </summary>
		private static string GetKeysText(Keys keys) {
			string text = string.Empty;
			if ((keys & Keys.Control) == Keys.Control) text += "Ctrl+";
			if ((keys & Keys.Shift) == Keys.Shift) text += "Shift+";
			if ((keys & Keys.Alt) == Keys.Alt) text += "Alt+";
			return text + (keys & Keys.KeyCode).ToString();
		}
	}
}
