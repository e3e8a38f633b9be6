using System;
using System.Drawing;
using System.Windows.Forms;
using QuaneniaSoftware.WinUICore;
using Padding = QuaneniaSoftware.Drawing.Padding;

namespace QuaneniaSoftware.UIStudio.Bar
{

	/// <summary>
	/// Represents a statusbar whose panels and gripper are drawn by a <see cref="StatusBarRenderer"/>.
	/// </summary>
	public class StatusBar : Control
	{

		private StatusBarLabelPanel				mouseCapturedPanel;
		private StatusBarPanelCollection		panels;
		private StatusBarRenderer				renderer;
		private bool							rendererIsDefault;

		#region Constructor

		/// <summary>Initializes a new instance of the <c>StatusBar</c> class.</summary>
		public StatusBar() {
			// The layout depends on the width, so a resize repaints everything.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			this.panels = new StatusBarPanelCollection(this);
			this.Renderer = null;
		}

		#endregion

		#region Methods

		/// <summary>Releases the resources used by the statusbar.</summary>
		/// <param name="disposing"><see langword="true" /> to release managed and unmanaged resources; <see langword="false" /> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				this.renderer.PropertyChanged -= new EventHandler(this.OnRendererPropertyChanged);
				// Only the renderer the statusbar made itself is disposed; a renderer that was set
				// belongs to its maker.
				if (this.rendererIsDefault)
					this.renderer.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>Returns the bounds of each panel, in the order of <see cref="Panels"/>.</summary>
		/// <returns>The bounds of the panels.</returns>
		internal Rectangle[] GetPanelBounds() {
			// Panels run left to right inside the renderer's padding, a panel margin apart; the
			// gripper takes its width at the right.
			Padding padding = this.renderer.StatusBarPadding;
			int height = this.ClientSize.Height - padding.Top - padding.Bottom;
			int x = padding.Left;
			Rectangle[] bounds = new Rectangle[this.panels.Count];
			for (int i = 0; i < bounds.Length; i++) {
				bounds[i] = new Rectangle(x, padding.Top, this.panels[i].Width, height);
				x += this.panels[i].Width + this.renderer.StatusBarPanelMargin;
			}
			return bounds;
		}

		/// <summary>Returns the bounds of the gripper.</summary>
		/// <returns>The bounds of the gripper.</returns>
		internal Rectangle GetGripperBounds() {
			return new Rectangle(this.ClientSize.Width - this.renderer.StatusBarGripperWidth, 0, this.renderer.StatusBarGripperWidth, this.ClientSize.Height);
		}

		/// <summary>Presses a link label panel under the left button.</summary>
		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left)
				return;
			Rectangle[] bounds = GetPanelBounds();
			for (int i = 0; i < bounds.Length; i++) {
				StatusBarLabelPanel panel = this.panels[i] as StatusBarLabelPanel;
				if ((panel != null) && (panel.IsLink) && (panel.Enabled) && (bounds[i].Contains(e.Location))) {
					this.mouseCapturedPanel = panel;
					panel.SetMouseCaptured(true);
					break;
				}
			}
		}

		/// <summary>Repaints so that hover underlines leave with the pointer.</summary>
		protected override void OnMouseLeave(EventArgs e) {
			base.OnMouseLeave(e);
			Invalidate();
		}

		/// <summary>Repaints so that hover underlines follow the pointer.</summary>
		protected override void OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove(e);
			Invalidate();
		}

		/// <summary>Releases the pressed link label panel.</summary>
		protected override void OnMouseUp(MouseEventArgs e) {
			base.OnMouseUp(e);
			if (this.mouseCapturedPanel != null) {
				this.mouseCapturedPanel.SetMouseCaptured(false);
				this.mouseCapturedPanel = null;
			}
		}

		/// <summary>Paints the background, each panel, then the gripper through the renderer.</summary>
		protected override void OnPaint(PaintEventArgs e) {
			this.renderer.DrawStatusBarBackground(e, this.ClientRectangle, this);
			Rectangle[] bounds = GetPanelBounds();
			for (int i = 0; i < bounds.Length; i++)
				this.panels[i].Draw(e, bounds[i], this.renderer);
			this.renderer.DrawStatusBarGripper(e, GetGripperBounds(), this);
			base.OnPaint(e);
		}

		private void OnRendererPropertyChanged(object sender, EventArgs e) {
			Invalidate();
		}

		#endregion

		#region Properties

		/// <summary>Gets the default size of the statusbar.</summary>
		protected override Size					DefaultSize {
			get { return new Size(200, 22); }
		}

		/// <summary>Gets the panels, from left to right.</summary>
		public StatusBarPanelCollection			Panels {
			get { return this.panels; }
		}

		/// <summary>Gets or sets the renderer; <see langword="null" /> sets the renderer that <c>StatusBarRendererFactory</c> picks for the system.</summary>
		public StatusBarRenderer				Renderer {
			get { return this.renderer; }
			set {
				if ((value != null) && (this.renderer == value))
					return;
				if (this.renderer != null) {
					this.renderer.PropertyChanged -= new EventHandler(this.OnRendererPropertyChanged);
					if (this.rendererIsDefault)
						this.renderer.Dispose();
				}
				this.rendererIsDefault = (value == null);
				this.renderer = (value != null ? value : (StatusBarRenderer)((IUIRendererFactory)new StatusBarRendererFactory()).CreateRenderer());
				this.renderer.PropertyChanged += new EventHandler(this.OnRendererPropertyChanged);
				Invalidate();
			}
		}

		#endregion

	}

}
