using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuaneniaSoftware.UIStudio.Bar
{

	/// <summary>
	/// Represents a <see cref="StatusBar"/> panel that shows progress.
	/// </summary>
	public class StatusBarProgressBarPanel : StatusBarPanel
	{

		private int								maximum						= 100;
		private int								minimum;
		private StatusBarProgressBarPanelStyle	style						= StatusBarProgressBarPanelStyle.Continuous;
		private int								value;

		#region Methods

		/// <summary>Draws the panel through <see cref="IStatusBarRenderer.DrawStatusBarProgressBarPanel"/>.</summary>
		internal override void Draw(PaintEventArgs e, Rectangle bounds, IStatusBarRenderer renderer) {
			renderer.DrawStatusBarProgressBarPanel(e, bounds, this);
		}

		#endregion

		#region Properties

		/// <summary>Gets or sets the value at which the panel is full.</summary>
		public int								Maximum {
			get { return this.maximum; }
			set {
				if (this.maximum == value)
					return;
				this.maximum = value;
				OnPropertyChanged();
			}
		}

		/// <summary>Gets or sets the value at which the panel is empty.</summary>
		public int								Minimum {
			get { return this.minimum; }
			set {
				if (this.minimum == value)
					return;
				this.minimum = value;
				OnPropertyChanged();
			}
		}

		/// <summary>Gets or sets how the panel shows its value.</summary>
		public StatusBarProgressBarPanelStyle	Style {
			get { return this.style; }
			set {
				if (this.style == value)
					return;
				this.style = value;
				OnPropertyChanged();
			}
		}

		/// <summary>Gets or sets the progress value.</summary>
		public int								Value {
			get { return this.value; }
			set {
				if (this.value == value)
					return;
				this.value = value;
				OnPropertyChanged();
			}
		}

		#endregion

	}

}
