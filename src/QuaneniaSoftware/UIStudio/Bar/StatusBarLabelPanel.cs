using System;
using System.Drawing;
using System.Windows.Forms;
using QuaneniaSoftware.Drawing;

namespace QuaneniaSoftware.UIStudio.Bar
{

	/// <summary>
	/// Represents a <see cref="StatusBar"/> panel that shows text and an image, optionally as a link.
	/// </summary>
	public class StatusBarLabelPanel : StatusBarPanel
	{

		private BackgroundFill					backgroundFill;
		private bool							enabled						= true;
		private Color							foreColor					= Color.Empty;
		private HorizontalAlignment				horizontalAlignment			= HorizontalAlignment.Left;
		private Image							image;
		private StatusBarLabelPanelImageLayoutStyle	imageLayoutStyle		= StatusBarLabelPanelImageLayoutStyle.ImageThenText;
		private bool							imageSizeToFit;
		private bool							isLink;
		private bool							isMouseCaptured;
		private StatusBarLabelPanelLinkBehavior	linkBehavior				= StatusBarLabelPanelLinkBehavior.AlwaysUnderline;
		private bool							linkVisited;

		#region Methods

		/// <summary>Returns the image to draw.</summary>
		/// <returns>The image to draw, or <see langword="null" /> for none.</returns>
		public Image GetActiveImage() {
			return this.image;
		}

		/// <summary>Draws the panel through <see cref="IStatusBarRenderer.DrawStatusBarLabelPanel"/>.</summary>
		internal override void Draw(PaintEventArgs e, Rectangle bounds, IStatusBarRenderer renderer) {
			renderer.DrawStatusBarLabelPanel(e, bounds, this);
		}

		/// <summary>Sets whether the mouse is pressed on the link.</summary>
		internal void SetMouseCaptured(bool value) {
			if (this.isMouseCaptured == value)
				return;
			this.isMouseCaptured = value;
			OnPropertyChanged();
		}

		#endregion

		#region Properties

		/// <summary>Gets or sets the background fill; <see langword="null" /> uses the renderer's default.</summary>
		public BackgroundFill					BackgroundFill {
			get { return this.backgroundFill; }
			set {
				if (this.backgroundFill == value)
					return;
				this.backgroundFill = value;
				OnPropertyChanged();
			}
		}

		/// <summary>Gets or sets whether the panel is enabled.</summary>
		public bool								Enabled {
			get { return this.enabled; }
			set {
				if (this.enabled == value)
					return;
				this.enabled = value;
				OnPropertyChanged();
			}
		}

		/// <summary>Gets or sets the text color; <see cref="Color.Empty"/> uses the renderer's default.</summary>
		public Color							ForeColor {
			get { return this.foreColor; }
			set {
				if (this.foreColor == value)
					return;
				this.foreColor = value;
				OnPropertyChanged();
			}
		}

		/// <summary>Gets or sets the horizontal alignment of the text.</summary>
		public HorizontalAlignment				HorizontalAlignment {
			get { return this.horizontalAlignment; }
			set {
				if (this.horizontalAlignment == value)
					return;
				this.horizontalAlignment = value;
				OnPropertyChanged();
			}
		}

		/// <summary>Gets or sets the image.</summary>
		public Image							Image {
			get { return this.image; }
			set {
				if (this.image == value)
					return;
				this.image = value;
				OnPropertyChanged();
			}
		}

		/// <summary>Gets or sets on which side of the text the image sits.</summary>
		public StatusBarLabelPanelImageLayoutStyle	ImageLayoutStyle {
			get { return this.imageLayoutStyle; }
			set {
				if (this.imageLayoutStyle == value)
					return;
				this.imageLayoutStyle = value;
				OnPropertyChanged();
			}
		}

		/// <summary>Gets or sets whether the image is drawn at the renderer's default image size.</summary>
		public bool								ImageSizeToFit {
			get { return this.imageSizeToFit; }
			set {
				if (this.imageSizeToFit == value)
					return;
				this.imageSizeToFit = value;
				OnPropertyChanged();
			}
		}

		/// <summary>Gets or sets whether the panel is a link.</summary>
		public bool								IsLink {
			get { return this.isLink; }
			set {
				if (this.isLink == value)
					return;
				this.isLink = value;
				OnPropertyChanged();
			}
		}

		/// <summary>Gets whether the mouse is pressed on the link.</summary>
		public bool								IsMouseCaptured {
			get { return this.isMouseCaptured; }
		}

		/// <summary>Gets or sets when the link text is underlined.</summary>
		public StatusBarLabelPanelLinkBehavior	LinkBehavior {
			get { return this.linkBehavior; }
			set {
				if (this.linkBehavior == value)
					return;
				this.linkBehavior = value;
				OnPropertyChanged();
			}
		}

		/// <summary>Gets or sets whether the link is drawn as visited.</summary>
		public bool								LinkVisited {
			get { return this.linkVisited; }
			set {
				if (this.linkVisited == value)
					return;
				this.linkVisited = value;
				OnPropertyChanged();
			}
		}

		#endregion

	}

}
