using System;
using System.Drawing;
using System.Windows.Forms;
using QuaneniaSoftware.Drawing;
using Padding = QuaneniaSoftware.Drawing.Padding;

namespace QuaneniaSoftware.UIStudio.Bar
{

	/// <summary>
	/// Provides an abstract base class for a panel of a <see cref="StatusBar"/>.
	/// </summary>
	public abstract class StatusBarPanel
	{

		private SimpleBorder					border;
		private Padding							padding						= new Padding(2);
		private StatusBar						statusBar;
		private string							text;
		private StringTrimming					textTrimming				= StringTrimming.EllipsisCharacter;
		private int								width						= 100;

		#region Methods

		/// <summary>Draws the panel through the renderer method for its kind.</summary>
		/// <param name="e">The paint event arguments.</param>
		/// <param name="bounds">The bounds of the panel.</param>
		/// <param name="renderer">The renderer to draw with.</param>
		internal abstract void Draw(PaintEventArgs e, Rectangle bounds, IStatusBarRenderer renderer);

		/// <summary>Repaints the <see cref="StatusBar"/> that holds the panel after a drawn property changed.</summary>
		protected void OnPropertyChanged() {
			if (this.statusBar != null)
				this.statusBar.Invalidate();
		}

		#endregion

		#region Properties

		/// <summary>Gets or sets the border of the panel; <see langword="null" /> uses the renderer's default.</summary>
		public SimpleBorder						Border {
			get { return this.border; }
			set {
				if (this.border == value)
					return;
				this.border = value;
				OnPropertyChanged();
			}
		}

		/// <summary>Gets or sets the space between the panel's edges and its content.</summary>
		public Padding							Padding {
			get { return this.padding; }
			set {
				if (this.padding == value)
					return;
				this.padding = value;
				OnPropertyChanged();
			}
		}

		/// <summary>Gets the <see cref="StatusBar"/> that holds the panel.</summary>
		public StatusBar						StatusBar {
			get { return this.statusBar; }
		}

		/// <summary>Gets or sets the text of the panel.</summary>
		public string							Text {
			get { return this.text; }
			set {
				if (this.text == value)
					return;
				this.text = value;
				OnPropertyChanged();
			}
		}

		/// <summary>Gets or sets how text that does not fit is trimmed.</summary>
		public StringTrimming					TextTrimming {
			get { return this.textTrimming; }
			set {
				if (this.textTrimming == value)
					return;
				this.textTrimming = value;
				OnPropertyChanged();
			}
		}

		/// <summary>Gets or sets the width of the panel.</summary>
		public int								Width {
			get { return this.width; }
			set {
				if (this.width == value)
					return;
				this.width = value;
				OnPropertyChanged();
			}
		}

		#endregion

		#region Internal

		/// <summary>Sets the <see cref="StatusBar"/> that holds the panel.</summary>
		internal void SetStatusBar(StatusBar statusBar) {
			this.statusBar = statusBar;
		}

		#endregion

	}

}
