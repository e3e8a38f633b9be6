using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QuaneniaSoftware.ComponentModel;
using QuaneniaSoftware.Drawing;
using QuaneniaSoftware.Win32;
using Padding = QuaneniaSoftware.Drawing.Padding;

namespace QuaneniaSoftware.UIStudio.Bar
{

	/// <summary>
	/// Represents a renderer that draws statusbar elements in the Visual Studio 2005 style.
	/// </summary>
    public class VisualStudio2005StatusBarRenderer : StatusBarRenderer
    {
    	
    	private Color							statusBarPanelDefaultDisabledForeColor;
    	private Font							statusBarPanelDefaultFont;
    	private Color							statusBarPanelDefaultForeColor;
    	
		#region Constructor

		public VisualStudio2005StatusBarRenderer() {

			// Reset all properties
			ResetAll(true);

		}
		
		#endregion

		#region Event Handlers
		
		/// <summary>
		/// Relays a PropertyChanged from another object onto this renderer's event.
		/// </summary>
		private void OnPropertiesPropertyChanged(object sender, EventArgs e) {
			OnPropertyChanged(e);
		}

		#endregion
		
		#region Methods

        //=======================================================
		// PUBLIC Methods
		//=======================================================

		/// <summary>Draws the background of a statusbar.</summary>
		/// <param name="e">The paint event arguments.</param>
		/// <param name="bounds">The bounds to use in drawing.</param>
		/// <param name="statusBar">The <see cref="StatusBar"/> whose background is being drawn.</param>
		public override void DrawStatusBarBackground(PaintEventArgs e, Rectangle bounds, StatusBar statusBar) {

			// Visual styles paint the status bar background; with visual styles off, a plain
			// Control color fill replaces them.
			if (ThemeHelper.IsAppThemed) {

				ThemeHelper themeHelper = new ThemeHelper(statusBar, false);
				themeHelper.OpenThemeHandle("Status");
				themeHelper.DrawBackground(e.Graphics, 0, 1, bounds, e.ClipRectangle);
				// Dispose is not in a finally block, so an exception while drawing leaks the theme
				// handle.
				themeHelper.Dispose();
				
			}
			else
				SolidColorBackgroundFill.Draw(e.Graphics, bounds, SystemColors.Control);
			
		}

		/// <summary>Draws the gripper of a statusbar.</summary>
		/// <param name="e">The paint event arguments.</param>
		/// <param name="bounds">The bounds to use in drawing.</param>
		/// <param name="statusBar">The <see cref="StatusBar"/> whose gripper is being drawn.</param>
		public override void DrawStatusBarGripper(PaintEventArgs e, Rectangle bounds, StatusBar statusBar) {
			
			// The gripper is six 3x3 dots: three along the bottom row, two in the row above, one
			// at the top, stepping 4 px (size plus a 1 px gap) toward the lower right corner.
			Size squareSize = new Size(3, 3);
			int x = bounds.Right - squareSize.Width - 1;
			int y = bounds.Bottom - squareSize.Height - 1;
			
			Color shadowColor = SystemColors.ControlLightLight;
			Color highlightColor = SystemColors.ControlDark;
			
			// Each dot draws a 2x2 light square offset by 1 px under a 2x2 dark square, which
			// gives the embossed look; the dark one is drawn last so it stays on top.
			SolidColorBackgroundFill.Draw(e.Graphics, new Rectangle(x + 1, y + 1, squareSize.Width - 1, squareSize.Height - 1), shadowColor);
			SolidColorBackgroundFill.Draw(e.Graphics, new Rectangle(x, y, squareSize.Width - 1, squareSize.Height - 1), highlightColor);
			x -= squareSize.Width + 1;
			SolidColorBackgroundFill.Draw(e.Graphics, new Rectangle(x + 1, y + 1, squareSize.Width - 1, squareSize.Height - 1), shadowColor);
			SolidColorBackgroundFill.Draw(e.Graphics, new Rectangle(x, y, squareSize.Width - 1, squareSize.Height - 1), highlightColor);
			x -= squareSize.Width + 1;
			SolidColorBackgroundFill.Draw(e.Graphics, new Rectangle(x + 1, y + 1, squareSize.Width - 1, squareSize.Height - 1), shadowColor);
			SolidColorBackgroundFill.Draw(e.Graphics, new Rectangle(x, y, squareSize.Width - 1, squareSize.Height - 1), highlightColor);
			// Moves back one step to the right and one row up, leaving the leftmost column empty
			// to form the diagonal.
			x += squareSize.Width + 1;
			y -= squareSize.Height + 1;
			SolidColorBackgroundFill.Draw(e.Graphics, new Rectangle(x + 1, y + 1, squareSize.Width - 1, squareSize.Height - 1), shadowColor);
			SolidColorBackgroundFill.Draw(e.Graphics, new Rectangle(x, y, squareSize.Width - 1, squareSize.Height - 1), highlightColor);
			x += squareSize.Width + 1;
			SolidColorBackgroundFill.Draw(e.Graphics, new Rectangle(x + 1, y + 1, squareSize.Width - 1, squareSize.Height - 1), shadowColor);
			SolidColorBackgroundFill.Draw(e.Graphics, new Rectangle(x, y, squareSize.Width - 1, squareSize.Height - 1), highlightColor);
			y -= squareSize.Height + 1;
			SolidColorBackgroundFill.Draw(e.Graphics, new Rectangle(x + 1, y + 1, squareSize.Width - 1, squareSize.Height - 1), shadowColor);
			SolidColorBackgroundFill.Draw(e.Graphics, new Rectangle(x, y, squareSize.Width - 1, squareSize.Height - 1), highlightColor);

		}

		/// <summary>Draws a label panel.</summary>
		/// <param name="e">The paint event arguments.</param>
		/// <param name="bounds">The bounds to use in drawing the label panel.</param>
		/// <param name="panel">The <see cref="StatusBarLabelPanel"/> to draw.</param>
		public override void DrawStatusBarLabelPanel(PaintEventArgs e, Rectangle bounds, StatusBarLabelPanel panel) {

			// Calculate the bounds
			Rectangle panelBounds = new Rectangle(
				bounds.Left + panel.Padding.Left, 
				bounds.Top + panel.Padding.Top, 
				bounds.Width - panel.Padding.Left - panel.Padding.Right, 
				bounds.Height - panel.Padding.Top - panel.Padding.Bottom
			);

			// Draw the image
			Image image = panel.GetActiveImage();
			if (image != null) {
				
				// With ImageSizeToFit, the image is scaled to StatusBarPanelImageDefaultSize
				// (16x16 by default) rather than drawn at its own size.
				Size imageSize = image.Size;
				if (panel.ImageSizeToFit)
					imageSize = this.StatusBarPanelImageDefaultSize;

				// Calculate the bounds
				int width = imageSize.Width + this.StatusBarPanelImageTextMargin;
				// Centered vertically, e.g. a panel 22 high and image 16 high gives a top offset
				// of 3.
				int imageY = panelBounds.Top + ((panelBounds.Height - imageSize.Height) / 2);
				int imageX;
				// The image width plus the text margin is taken from the text area on the image
				// side, e.g. 16 + 3 = 19 px; when the image is on the right, only the width
				// shrinks.
				if (panel.ImageLayoutStyle == StatusBarLabelPanelImageLayoutStyle.ImageThenText) {
					imageX = panelBounds.Left;
					panelBounds.X += width;
					panelBounds.Width -= width;
				}
				else {
					imageX = panelBounds.Right - imageSize.Width;
					panelBounds.Width -= width;
				}
				
				// Draw the image
				e.Graphics.DrawImage(image, imageX, imageY, imageSize.Width, imageSize.Height);
				
			}

			// Draw the text
			if (panel.Text != null) {

				StringFormat stringFormat = DrawingHelper.GetStringFormat(
					(
						(panel.HorizontalAlignment == HorizontalAlignment.Left) ?
						StringAlignment.Near :
						((panel.HorizontalAlignment == HorizontalAlignment.Center) ?
						StringAlignment.Center : StringAlignment.Far)
					),
					StringAlignment.Center,
					panel.TextTrimming,
					false,
					false
				);

                // Disabled panels ignore ForeColor; an empty ForeColor falls back to the renderer
                // default.
                Color textColor = (panel.Enabled ? (panel.ForeColor != Color.Empty ? panel.ForeColor : this.StatusBarPanelDefaultForeColor) : this.StatusBarPanelDefaultDisabledForeColor);
                bool underline = false;

                if (panel.IsLink) {

                    // Determine the color to use
                    if (panel.Enabled) {
                        // Link priority: captured (pressed) over visited over normal, and only
                        // when enabled; a disabled link keeps the disabled color.
                        if (panel.IsMouseCaptured)
                            textColor = this.StatusBarPanelActiveLinkColor;
                        else if (panel.LinkVisited)
                            textColor = this.StatusBarPanelVisitedLinkColor;
                        else
                            textColor = this.StatusBarPanelLinkColor;
                    }

                    // Determine if to underline
                    switch (panel.LinkBehavior) {
                        case StatusBarLabelPanelLinkBehavior.AlwaysUnderline:
                            underline = true;
                            break;
                        case StatusBarLabelPanelLinkBehavior.HoverUnderline:
                            // Hover is tested against the live mouse position at paint time, so
                            // the underline changes only when the panel is repainted.
                            if ((panel.IsMouseCaptured) || (panel.StatusBar.RectangleToScreen(bounds).Contains(Control.MousePosition)))
                                underline = true;
                            break;
                    }
                    
                }

				// Draw the text
                Font font = (underline ? new Font(this.statusBarPanelDefaultFont, FontStyle.Underline) : this.statusBarPanelDefaultFont);
                // The underlined font is created per paint and disposed here; the shared default
                // font is never disposed by this method.
                DrawingHelper.DrawString(e.Graphics, panel.Text, font, textColor, panelBounds, stringFormat);
                if (underline)
                    font.Dispose();
				stringFormat.Dispose();
				
			}
			
		}

		/// <summary>Draws a progress bar panel.</summary>
		/// <param name="e">The paint event arguments.</param>
		/// <param name="bounds">The bounds to use in drawing the panel.</param>
		/// <param name="panel">The <see cref="StatusBarProgressBarPanel"/> to draw.</param>
		public override void DrawStatusBarProgressBarPanel(PaintEventArgs e, Rectangle bounds, StatusBarProgressBarPanel panel) {

			// Calculate the rects
			Rectangle rect = bounds;
			Rectangle contentRect = rect;
			// Content sits 2 px inside each edge; a panel 4 px wide or narrower, or a range of
			// zero or less, draws nothing, not even the background.
			contentRect.Inflate(-2, -2);
			
			// Check width
			if ((contentRect.Width <= 0) || ((panel.Maximum - panel.Minimum) <= 0))
				return;

			// Calculate the percent complete
			float percentComplete = ((float)(panel.Value - panel.Minimum) / (float)(panel.Maximum - panel.Minimum));

			// Calculate the grey filled rect
			Rectangle filledRect = contentRect;
			// emptyRect is only computed, not drawn.
			Rectangle emptyRect = contentRect;
			// In Marquee style Value sets the center of a block 40% of the width wide, clipped to
			// the content, e.g. width 100 at 50% spans 30 to 70 past the left edge.
			if (panel.Style == StatusBarProgressBarPanelStyle.Marquee) {

				// Calculate the filled rect
				filledRect = new Rectangle(contentRect.Left + (int)(percentComplete * contentRect.Width), contentRect.Top, (int)(contentRect.Width * 0.4f), contentRect.Height);
				
				// Adjust the rect
				filledRect.X -= filledRect.Width / 2;
				filledRect = Rectangle.Intersect(filledRect, contentRect);
				
			}
			else {

				// Calculate the filled rect
				filledRect.Width = (int)(percentComplete * contentRect.Width);
				
				// Calculate the empty rect
				emptyRect.X += filledRect.Width;
				// percentComplete is not clamped, so a Value outside the range can give a negative
				// or oversized fill.
				emptyRect.Width = contentRect.Width - filledRect.Width;
				
			}

			// Prepare the text format
			StringFormat stringFormat = DrawingHelper.GetStringFormat(StringAlignment.Center, StringAlignment.Center, panel.TextTrimming, false, false);
			// The clip is restricted to the content for the text, then restored afterward.
			RectangleF saveClipBounds = e.Graphics.ClipBounds;

			// Without visual styles, no bar or fill is drawn, only the text.
			ThemeHelper themeHelper;
			if (ThemeHelper.IsAppThemed) {
				themeHelper = new ThemeHelper(panel.StatusBar, false);
				themeHelper.OpenThemeHandle("Progress");
				// Part 1 is the bar frame over the full bounds; part 3 is the fill, drawn only
				// when it is at least 1 px wide.
				themeHelper.DrawBackground(e.Graphics, 1, 1, bounds, e.ClipRectangle);
				themeHelper.Dispose();
			}

			if ((filledRect.Width > 0) && (ThemeHelper.IsAppThemed)) {
				themeHelper = new ThemeHelper(panel.StatusBar, false);
				themeHelper.OpenThemeHandle("Progress");
				themeHelper.DrawBackground(e.Graphics, 3, 1, filledRect, e.ClipRectangle);
				themeHelper.Dispose();
			}

			e.Graphics.SetClip(RectangleF.Intersect(saveClipBounds, contentRect));

			// Draw the text
			if (panel.Text != null)
				DrawingHelper.DrawString(e.Graphics, panel.Text, this.statusBarPanelDefaultFont, this.StatusBarPanelDefaultForeColor, contentRect, stringFormat);

			e.Graphics.SetClip(saveClipBounds);
			stringFormat.Dispose();

		}

		/// <summary>Resets all of the renderer's basic properties to their default values.</summary>
		/// <param name="force"><see langword="true" /> to force a reset; otherwise, <see langword="false" /> to only reset properties that are not currently set.</param>
		/// <remarks>This method is used for derived renderers to override and reset new properties, while preserving the non-new ones.</remarks>
		protected override void ResetAll(bool force) {
			
			// Base properties are reset first, then this class's three additions under the same
			// force rule.
			base.ResetAll(force);

			if ((force) || (!this.ShouldSerializeStatusBarPanelDefaultDisabledForeColor()))
				ResetStatusBarPanelDefaultDisabledForeColor();
			if ((force) || (!this.ShouldSerializeStatusBarPanelDefaultFont()))
				ResetStatusBarPanelDefaultFont();
			if ((force) || (!this.ShouldSerializeStatusBarPanelDefaultForeColor()))
				ResetStatusBarPanelDefaultForeColor();

		}


		#endregion

		#region Properties

		//=======================================================
		// PUBLIC Properties
		//=======================================================

		/// <summary>Resets the <see cref="StatusBarRenderer.StatusBarPadding"/> property to its default value."/></summary>
		public override void ResetStatusBarPadding() {
			this.StatusBarPadding = new Padding(0, 3, 0, 1);
		}
		
		/// <include file='..\CodeDocs\BarDocs.xml' path='descendant::Member[@name="M:ShouldSerializeStatusBarPadding"]/*' />
		public override bool ShouldSerializeStatusBarPadding() {
			return (this.StatusBarPadding != new Padding(0, 3, 0, 1));
		}

		/// <summary>Gets the default disabled foreground color of statusbar panel text.</summary>
		[Category("Appearance"), Description("The default disabled foreground color of statusbar panel text.")]
		public Color						StatusBarPanelDefaultDisabledForeColor {
			get { return this.statusBarPanelDefaultDisabledForeColor; }
			set {
				if (this.statusBarPanelDefaultDisabledForeColor == value)
					return;
				this.statusBarPanelDefaultDisabledForeColor = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}
		
		/// <summary>Resets the <see cref="StatusBarPanelDefaultDisabledForeColor"/> property to its default value."/></summary>
		public virtual void ResetStatusBarPanelDefaultDisabledForeColor() {
			this.StatusBarPanelDefaultDisabledForeColor = SystemColors.ControlDark;
		}
		
		/// <include file='..\CodeDocs\BarDocs.xml' path='descendant::Member[@name="M:ShouldSerializeStatusBarPanelDefaultDisabledForeColor"]/*' />
		public virtual bool ShouldSerializeStatusBarPanelDefaultDisabledForeColor() {
			return (this.StatusBarPanelDefaultDisabledForeColor != SystemColors.ControlDark);
		}

		/// <summary>Gets the default <see cref="Font"/> to use when drawing statusbar panel text.</summary>
		[Category("Appearance"), Description("The default Font to use when drawing statusbar panel text.")]
		public virtual Font					StatusBarPanelDefaultFont {
			get { return this.statusBarPanelDefaultFont; }
			set {
				// Null is rejected because painting and ShouldSerialize use the font without a
				// null check.
				if (value == null) throw new ArgumentNullException();
				if ((this.statusBarPanelDefaultFont != null) && (this.statusBarPanelDefaultFont.Equals(value)))
					return;
				this.statusBarPanelDefaultFont = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}
		
		/// <summary>Resets the <see cref="StatusBarPanelDefaultFont"/> property to its default value."/></summary>
		public virtual void ResetStatusBarPanelDefaultFont() {
			// The menu font is read when reset, so a color preference reset also picks up the
			// current system menu font.
			this.StatusBarPanelDefaultFont = SystemInformation.MenuFont;
		}
		
		/// <include file='..\CodeDocs\BarDocs.xml' path='descendant::Member[@name="M:ShouldSerializeStatusBarPanelDefaultFont"]/*' />
		public virtual bool ShouldSerializeStatusBarPanelDefaultFont() {
			// Compared by value against the current menu font, so a change in system fonts can
			// make a stored font count as customized.
			// SystemInformation.MenuFont makes a new font on each call, so it is disposed here.
			using (Font menuFont = SystemInformation.MenuFont)
				return (!this.StatusBarPanelDefaultFont.Equals(menuFont));
		}

		/// <summary>Gets the default foreground color of statusbar panel text.</summary>
		[Category("Appearance"), Description("The default foreground color of statusbar panel text.")]
		public Color						StatusBarPanelDefaultForeColor {
			get { return this.statusBarPanelDefaultForeColor; }
			set {
				if (this.statusBarPanelDefaultForeColor == value)
					return;
				this.statusBarPanelDefaultForeColor = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}
		
		/// <summary>Resets the <see cref="StatusBarPanelDefaultForeColor"/> property to its default value."/></summary>
		public virtual void ResetStatusBarPanelDefaultForeColor() {
			this.StatusBarPanelDefaultForeColor = SystemColors.ControlText;
		}
		
		/// <include file='..\CodeDocs\BarDocs.xml' path='descendant::Member[@name="M:ShouldSerializeStatusBarPanelDefaultForeColor"]/*' />
		public virtual bool ShouldSerializeStatusBarPanelDefaultForeColor() {
			return (this.StatusBarPanelDefaultForeColor != SystemColors.ControlText);
		}


		#endregion

	}

}
