using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Security.Permissions;

using QuaneniaSoftware.Drawing;

namespace QuaneniaSoftware.UIStudio.Bar {
    /// <summary>
    /// Represents a Visual Studio 2002 status bar renderer.
    /// </summary>
    public class VisualStudio2002StatusBarRenderer : StatusBarRenderer {
        private BackgroundFill statusBarBackgroundFill = null;
        private Color statusBarDecorationDarkColor = Color.Empty;
        private Color statusBarDecorationLightColor = Color.Empty;
        private BackgroundFill statusBarPanelDefaultBackgroundFill = null;
        private SimpleBorder statusBarPanelDefaultBorder = null;
        private Color statusBarPanelDefaultDisabledForeColor = Color.Empty;
        private Font statusBarPanelDefaultFont = null;
        private Color statusBarPanelDefaultForeColor = Color.Empty;
        private BackgroundFill statusBarProgressBarPanelDefaultFilledBackgroundFill = null;
        private Color statusBarProgressBarPanelDefaultFilledForeColor = Color.Empty;
        private BackgroundFill statusBarProgressBarPanelDefaultUnfilledBackgroundFill = null;
        private Color statusBarProgressBarPanelDefaultUnfilledForeColor = Color.Empty;

        /// <summary>
        /// Initializes a new instance for the <see cref="VisualStudio2002StatusBarRenderer"/> class.
        /// </summary>
        public VisualStudio2002StatusBarRenderer() : base() {
            // The constructor forces every property to its default, so fields start Empty or null
            // only until this call returns. Drawing code reads the fields directly and relies on
            // the fills, border and font having been set here.
            this.ResetAll(true);
        }

        /// <summary>
        /// Responds to a property change event.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnChildPropertyChanged(object sender, EventArgs e) {
            // A change inside a subscribed fill or border is passed on as a change of this
            // renderer. Listeners then repaint even though the property reference itself did not
            // change.
            this.OnPropertyChanged(e);
        }

        /// <summary>
        /// Releases the unmanaged resources allocated by the <see cref="VisualStudio2002StatusBarRenderer"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing) {
            // Each subscribed child fill and border is detached below, so it no longer holds a
            // delegate back to this renderer. The field is then cleared.
            base.Dispose(disposing);
            if (disposing) {
                if (this.statusBarBackgroundFill != null) { this.statusBarBackgroundFill.PropertyChanged -= new EventHandler(this.OnChildPropertyChanged); this.statusBarBackgroundFill = null; }
                if (this.statusBarPanelDefaultBackgroundFill != null) { this.statusBarPanelDefaultBackgroundFill.PropertyChanged -= new EventHandler(this.OnChildPropertyChanged); this.statusBarPanelDefaultBackgroundFill = null; }
                if (this.statusBarPanelDefaultBorder != null) { this.statusBarPanelDefaultBorder.PropertyChanged -= new EventHandler(this.OnChildPropertyChanged); this.statusBarPanelDefaultBorder = null; }
                if (this.statusBarProgressBarPanelDefaultFilledBackgroundFill != null) { this.statusBarProgressBarPanelDefaultFilledBackgroundFill.PropertyChanged -= new EventHandler(this.OnChildPropertyChanged); this.statusBarProgressBarPanelDefaultFilledBackgroundFill = null; }
                if (this.statusBarProgressBarPanelDefaultUnfilledBackgroundFill != null) { this.statusBarProgressBarPanelDefaultUnfilledBackgroundFill.PropertyChanged -= new EventHandler(this.OnChildPropertyChanged); this.statusBarProgressBarPanelDefaultUnfilledBackgroundFill = null; }
            }
        }

        #region Background Methods

        /// <summary>
        /// Draws the statusbar background.
        /// </summary>
        /// <param name="e">The associated <see cref="PaintEventArgs"/>.</param>
        /// <param name="bounds">The bounds of the item.</param>
        /// <param name="statusBar">The associated <see cref="StatusBar"/>.</param>
        public override void DrawStatusBarBackground(PaintEventArgs e, Rectangle bounds, StatusBar statusBar) {
            // This fill is never null once the constructor has run, because its setter rejects
            // null. Both rectangles are the full bounds, so the fill covers the whole status bar.
            this.statusBarBackgroundFill.Draw(e.Graphics, bounds, bounds);
        }
        #endregion

        #region Decoration Methods

        /// <summary>
        /// Draws the statusbar gripper.
        /// </summary>
        /// <param name="e">The associated <see cref="PaintEventArgs"/>.</param>
        /// <param name="bounds">The bounds of the item.</param>
        /// <param name="statusBar">The associated <see cref="StatusBar"/>.</param>
        public override void DrawStatusBarGripper(PaintEventArgs e, Rectangle bounds, StatusBar statusBar) {
            // Each grip dot takes a 3x3 cell. The light and dark squares inside a cell are 2x2,
            // offset by one pixel, which gives a raised look.
            Size gripDotSize = new Size(3, 3);
            
            // Determine bottom right corner
            int dirtyX = bounds.Right - gripDotSize.Width - 1;
            // These are the top-left coordinates of the bottom-right dot. With bounds ending at
            // Right=100 and Bottom=20, the first dot starts at (96,16).
            int dirtyY = bounds.Bottom - gripDotSize.Height - 1;
            
            // Draw triangular grip with one dot less on each row going up
            for (int i = 0; i < 3; i++) {
                // Row i draws 3 - i dots, running right to left: 3 on the bottom row, then 2, then
                // 1. The result is a triangle that hugs the corner.
                for (int j = i; j < 3; j++) {
                    // The light square is drawn first, one pixel down and to the right. The dark
                    // square drawn after it overlaps it and leaves only a light edge showing.
                    SolidColorBackgroundFill.Draw(e.Graphics, new Rectangle(dirtyX + 1, dirtyY + 1, gripDotSize.Width - 1, gripDotSize.Height - 1), this.statusBarDecorationLightColor);
                    SolidColorBackgroundFill.Draw(e.Graphics, new Rectangle(dirtyX, dirtyY, gripDotSize.Width - 1, gripDotSize.Height - 1), this.statusBarDecorationDarkColor);

                    // Dots are spaced 4 pixels apart, a 3-pixel cell plus a 1-pixel gap. In the
                    // example the dots sit at x=96, 92 and 88.
                    dirtyX -= gripDotSize.Width + 1;
                }
                // Each new row starts again at the right edge and moves 4 pixels up. In the
                // example the rows sit at y=16, 12 and 8.
                dirtyX = bounds.Right - gripDotSize.Width - 1;
                dirtyY -= gripDotSize.Height + 1;
            }
        }
        #endregion

        #region Panel Methods

        /// <summary>
        /// Draws the specified label panel.
        /// </summary>
        /// <param name="e">The associated <see cref="PaintEventArgs"/>.</param>
        /// <param name="bounds">The bounds of the item.</param>
        /// <param name="panel">The panel.</param>
        public override void DrawStatusBarLabelPanel(PaintEventArgs e, Rectangle bounds, StatusBarLabelPanel panel) {
            // Check if an individual BackgroundFill is specified, otherwise use default
            if (panel.BackgroundFill != null)
                panel.BackgroundFill.Draw(e.Graphics, bounds);
            else if (this.StatusBarPanelDefaultBackgroundFill != null)
                this.StatusBarPanelDefaultBackgroundFill.Draw(e.Graphics, bounds);

            // Calculate the working bounds
            Rectangle workingBounds = new Rectangle(bounds.Left + panel.Padding.Left, bounds.Top + panel.Padding.Top, bounds.Width - panel.Padding.Left - panel.Padding.Right, bounds.Height - panel.Padding.Top - panel.Padding.Bottom);

            // Check for an image
            Image image = panel.GetActiveImage();
            // The image takes space out of workingBounds before the text is laid out. Text
            // therefore never overlaps the image.
            if (image != null) {
                Size imageSize = image.Size;
                // With ImageSizeToFit set, the image is scaled to the default size and its own
                // size is ignored.
                if (panel.ImageSizeToFit)
                    imageSize = StatusBarPanelImageDefaultSize;
                // The reserved width includes the gap between image and text. A 16-pixel image
                // with a margin of m takes 16 + m pixels from the text area.
                int width = imageSize.Width + StatusBarPanelImageTextMargin;
                // The image is centred vertically in the padded area. A 16-pixel image in a
                // 20-pixel area gets a top offset of 2.
                int imageTop = workingBounds.Top + (workingBounds.Height - imageSize.Height) / 2;
                int imageLeft;
                if (panel.ImageLayoutStyle == StatusBarLabelPanelImageLayoutStyle.ImageThenText) {
                    imageLeft = workingBounds.Left;
                    workingBounds.X += width;
                    workingBounds.Width -= width;
                }
                else {
                    // For right layout the image sits flush with the right edge. The text area
                    // only shrinks in width; its left edge stays where it was.
                    imageLeft = workingBounds.Right - imageSize.Width;
                    workingBounds.Width -= width;
                }
                e.Graphics.DrawImage(image, imageLeft, imageTop, imageSize.Width, imageSize.Height);
            }

            // Draw the text, if there is any
            if (panel.Text != null) {
                // Determine the string format
                StringFormat stringFormat = DrawingHelper.GetStringFormat(panel.HorizontalAlignment == HorizontalAlignment.Left ? StringAlignment.Near : (panel.HorizontalAlignment == HorizontalAlignment.Right ? StringAlignment.Far : StringAlignment.Center), StringAlignment.Center, panel.TextTrimming, false, false);

                // Determine text color
                Color textColor = (panel.Enabled ? (panel.ForeColor != Color.Empty ? panel.ForeColor : this.StatusBarPanelDefaultForeColor) : this.StatusBarPanelDefaultDisabledForeColor);
                
                // Set up link (underline and colors)
                bool drawUnderlined = false;
                // A disabled link keeps the disabled colour, but it can still be underlined by the
                // LinkBehavior switch below.
                if (panel.IsLink) {
                    if (panel.Enabled) {
                        // Link colours take precedence over the panel ForeColor. The active colour
                        // applies while the mouse is captured, then the visited colour, then the
                        // normal link colour.
                        if (panel.IsMouseCaptured)
                            textColor = StatusBarPanelActiveLinkColor;
                        else if (panel.LinkVisited)
                            textColor = StatusBarPanelVisitedLinkColor;
                        else
                            textColor = StatusBarPanelLinkColor;
                    }

                    // Any link behaviour not listed here leaves the text without an underline.
                    switch (panel.LinkBehavior) {
                        case StatusBarLabelPanelLinkBehavior.AlwaysUnderline:
                            drawUnderlined = true;
                            break;
                        case StatusBarLabelPanelLinkBehavior.HoverUnderline:
                            // Bounds are in status bar client coordinates, while
                            // Control.MousePosition is in screen coordinates. The bounds are
                            // converted to screen coordinates before the hit test.
                            if (panel.IsMouseCaptured || panel.StatusBar.RectangleToScreen(bounds).Contains(Control.MousePosition))
                                drawUnderlined = true;
                            break;
                    }
                }

                // Create the Font instance
                Font font = new Font(this.statusBarPanelDefaultFont, (drawUnderlined ? FontStyle.Underline : FontStyle.Regular));

                // Draw text
                DrawingHelper.DrawString(e.Graphics, panel.Text, font, textColor, workingBounds, stringFormat);

                // Dispose of local objects
                font.Dispose();
                // A new Font and StringFormat are created on every paint, so both are disposed
                // here to avoid leaking GDI handles.
                stringFormat.Dispose();
            }

            // Check if an individual Border is specified, otherwise use default
            if (panel.Border != null)
                panel.Border.Draw(e.Graphics, bounds);
            else if (this.StatusBarPanelDefaultBorder != null)
                this.StatusBarPanelDefaultBorder.Draw(e.Graphics, bounds);
        }

        /// <summary>
        /// Draws the specified progress bar panel.
        /// </summary>
        /// <param name="e">The associated <see cref="PaintEventArgs"/>.</param>
        /// <param name="bounds">The bounds of the item.</param>
        /// <param name="panel">The panel.</param>
        public override void DrawStatusBarProgressBarPanel(PaintEventArgs e, Rectangle bounds, StatusBarProgressBarPanel panel) {
            // Calculate the working bounds
            Rectangle workingBounds = new Rectangle(bounds.Left + panel.Padding.Left, bounds.Top + panel.Padding.Top, bounds.Width - panel.Padding.Left - panel.Padding.Right, bounds.Height - panel.Padding.Top - panel.Padding.Bottom);
            // This returns before dividing when the range is zero or negative, or when there is no
            // room after padding. The border is not drawn in that case.
            if ((workingBounds.Width <= 0) || (panel.Maximum - panel.Minimum <= 0))
                return;

            // Determine fill areas
            float valuePercent = (float)(panel.Value - panel.Minimum) / (float)(panel.Maximum - panel.Minimum);
            Rectangle filledBounds = workingBounds;
            Rectangle unfilledBounds = workingBounds;
            if (panel.Style == StatusBarProgressBarPanelStyle.Marquee) {
                // The marquee block is 40% of the width and centred on the value position. With a
                // width of 100 and a fraction of 0.25, the block starts at 25 - 20 = 5 and is 40
                // pixels wide.
                filledBounds = new Rectangle(workingBounds.Left + (int)(valuePercent * workingBounds.Width), workingBounds.Top, (int)((float)0.4 * workingBounds.Width), workingBounds.Height);
                filledBounds.X -= filledBounds.Width / 2;
                // The intersection trims the block where it runs past either end, so near 0 or 1
                // the visible block is narrower. In marquee style the unfilled area stays as the
                // full working area, and the filled block is painted over it.
                filledBounds = Rectangle.Intersect(filledBounds, workingBounds);
            }
            else {
                // The fill width is truncated toward zero. A fraction of 0.25 on a width of 99
                // gives 24, and the unfilled part takes the remaining 75.
                filledBounds.Width = (int)(valuePercent * workingBounds.Width);
                unfilledBounds.X += filledBounds.Width;
                unfilledBounds.Width = workingBounds.Width - filledBounds.Width;
            }

            // Determine the string format
            StringFormat stringFormat = DrawingHelper.GetStringFormat(StringAlignment.Center, StringAlignment.Center, panel.TextTrimming, false, false);

            // Save the pre-existing Regions
            RectangleF previousClipRectangle = e.Graphics.ClipBounds;

            // Draw unfilled part
            if (unfilledBounds.Width > 0) {
                // The fill and the text are each drawn across the whole working area but clipped
                // to one part. This lets the text change colour exactly at the fill boundary, and
                // a fill keeps the same geometry in both parts.
                e.Graphics.SetClip(RectangleF.Intersect(previousClipRectangle, unfilledBounds));
                if (this.statusBarProgressBarPanelDefaultUnfilledBackgroundFill != null)
                    this.statusBarProgressBarPanelDefaultUnfilledBackgroundFill.Draw(e.Graphics, workingBounds);
                if (panel.Text != null)
                    DrawingHelper.DrawString(e.Graphics, panel.Text, this.statusBarPanelDefaultFont, this.statusBarProgressBarPanelDefaultUnfilledForeColor, workingBounds, stringFormat);
            }

            // Draw filled part
            if (filledBounds.Width > 0) {
                // This runs after the unfilled part so the filled area paints on top. That
                // ordering matters for marquee style, where the two areas overlap.
                e.Graphics.SetClip(RectangleF.Intersect(previousClipRectangle, filledBounds));
                if (this.statusBarProgressBarPanelDefaultFilledBackgroundFill != null)
                    this.statusBarProgressBarPanelDefaultFilledBackgroundFill.Draw(e.Graphics, workingBounds);
                if (panel.Text != null)
                    DrawingHelper.DrawString(e.Graphics, panel.Text, this.statusBarPanelDefaultFont, this.statusBarProgressBarPanelDefaultFilledForeColor, workingBounds, stringFormat);
            }

            // Reset region
            e.Graphics.SetClip(previousClipRectangle);

            // Dispose of local objects
            stringFormat.Dispose();

            // Check if an individual Border is specified, otherwise use default
            if (panel.Border != null)
                panel.Border.Draw(e.Graphics, bounds);
            else if (this.StatusBarPanelDefaultBorder != null)
                this.StatusBarPanelDefaultBorder.Draw(e.Graphics, bounds);
        }
        #endregion


        /// <summary>
        /// Resets all settings on the item.
        /// </summary>
        /// <param name="force">True to force the reset; otherwise, false to obey ShouldSerializeXXX methods.</param>
        protected override void ResetAll(bool force) {
            // The base settings are reset first, then each property of this renderer. When force
            // is false, only properties that report no need for serialization are reset.
            base.ResetAll(force);

            if (force || !this.ShouldSerializeStatusBarBackgroundFill())
                this.ResetStatusBarBackgroundFill();
            if (force || !this.ShouldSerializeStatusBarDecorationDarkColor())
                this.ResetStatusBarDecorationDarkColor();
            if (force || !this.ShouldSerializeStatusBarDecorationLightColor())
                this.ResetStatusBarDecorationLightColor();
            if (force || !this.ShouldSerializeStatusBarPanelDefaultBackgroundFill())
                this.ResetStatusBarPanelDefaultBackgroundFill();
            if (force || !this.ShouldSerializeStatusBarPanelDefaultBorder())
                this.ResetStatusBarPanelDefaultBorder();
            if (force || !this.ShouldSerializeStatusBarPanelDefaultDisabledForeColor())
                this.ResetStatusBarPanelDefaultDisabledForeColor();
            if (force || !this.ShouldSerializeStatusBarPanelDefaultFont())
                this.ResetStatusBarPanelDefaultFont();
            if (force || !this.ShouldSerializeStatusBarPanelDefaultForeColor())
                this.ResetStatusBarPanelDefaultForeColor();
            if (force || !this.ShouldSerializeStatusBarProgressBarPanelDefaultFilledBackgroundFill())
                this.ResetStatusBarProgressBarPanelDefaultFilledBackgroundFill();
            if (force || !this.ShouldSerializeStatusBarProgressBarPanelDefaultFilledForeColor())
                this.ResetStatusBarProgressBarPanelDefaultFilledForeColor();
            if (force || !this.ShouldSerializeStatusBarProgressBarPanelDefaultUnfilledBackgroundFill())
                this.ResetStatusBarProgressBarPanelDefaultUnfilledBackgroundFill();
            if (force || !this.ShouldSerializeStatusBarProgressBarPanelDefaultUnfilledForeColor())
                this.ResetStatusBarProgressBarPanelDefaultUnfilledForeColor();
        }


        #region Appearance Category

        /// <summary>
        /// Gets or sets the <see cref="BackgroundFill"/> for a statusbar.
        /// </summary>
        /// <value>A <see cref="BackgroundFill"/></value>
        /// <exception cref="ArgumentNullException">The <see cref="BackgroundFill"/> is a null reference (Nothing in Visual Basic).</exception>
        [
        Category("Appearance"),
        Description("The BackgroundFill for a statusbar.")
        ]
        public BackgroundFill StatusBarBackgroundFill {
            // This is never null after construction, because the setter rejects null and the reset
            // assigns a new fill.
            get {
                return this.statusBarBackgroundFill;
            }
            set {
                // Null is rejected because the background is drawn without a null check.
                if (value == null)
                    throw new ArgumentNullException();
                // Assigning the same instance again does nothing, so no duplicate subscription is
                // made and no change is raised.
                if (this.statusBarBackgroundFill == value)
                    return;
                // The handler is moved from the old fill to the new one, so only the current fill
                // reports changes to this renderer.
                if (this.statusBarBackgroundFill != null)
                    this.statusBarBackgroundFill.PropertyChanged -= new EventHandler(this.OnChildPropertyChanged);
                this.statusBarBackgroundFill = value;
                if (this.statusBarBackgroundFill != null)
                    this.statusBarBackgroundFill.PropertyChanged += new EventHandler(this.OnChildPropertyChanged);
                this.OnPropertyChanged(EventArgs.Empty);
            }
        }

		/// <summary>
		/// Resets the StatusBarBackgroundFill property to its default value.
		/// </summary>
        public virtual void ResetStatusBarBackgroundFill() {
            // A new instance is created on each reset, so the default is never shared with another
            // renderer.
            this.StatusBarBackgroundFill = new SolidColorBackgroundFill(SystemColors.Control);
        }

		/// <summary>
		/// Returns a value indicating if the StatusBarBackgroundFill property should be serialized.
		/// </summary>
		/// <returns>True if the property should be serialized; otherwise false.</returns>
        public virtual bool ShouldSerializeStatusBarBackgroundFill() {
            // The value is compared by Equals against a new default fill, so an equal fill that is
            // a different instance is not serialized.
            return ((this.StatusBarBackgroundFill == null) || (!this.StatusBarBackgroundFill.Equals(new SolidColorBackgroundFill(SystemColors.Control))));
        }

        /// <summary>
        /// Gets or sets the dark <see cref="Color"/> of decorations.
        /// </summary>
        /// <value>A <see cref="Color"/>.</value>
        [
        Category("Appearance"),
        Description("The dark Color of decorations.")
        ]
        public Color StatusBarDecorationDarkColor {
            get {
                return this.statusBarDecorationDarkColor;
            }
            set {
                // An unchanged value does not raise PropertyChanged, which avoids needless
                // repaints.
                if (this.statusBarDecorationDarkColor == value)
                    return;
                this.statusBarDecorationDarkColor = value;
                this.OnPropertyChanged(EventArgs.Empty);
            }
        }

		/// <summary>
		/// Resets the StatusBarDecorationDarkColor property to its default value.
		/// </summary>
        public virtual void ResetStatusBarDecorationDarkColor() {
            this.StatusBarDecorationDarkColor = SystemColors.ControlDark;
        }

		/// <summary>
		/// Returns a value indicating if the StatusBarDecorationDarkColor property should be serialized.
		/// </summary>
		/// <returns>True if the property should be serialized; otherwise false.</returns>
        public virtual bool ShouldSerializeStatusBarDecorationDarkColor() {
            // Comparing against SystemColors.ControlDark means this default follows the system
            // colour in use when the check runs.
            return (this.StatusBarDecorationDarkColor != SystemColors.ControlDark);
        }

        /// <summary>
        /// Gets or sets the light <see cref="Color"/> of decorations.
        /// </summary>
        /// <value>A <see cref="Color"/>.</value>
        [
        Category("Appearance"),
        Description("The light Color of decorations.")
        ]
        public Color StatusBarDecorationLightColor {
            get {
                return this.statusBarDecorationLightColor;
            }
            set {
                if (this.statusBarDecorationLightColor == value)
                    return;
                this.statusBarDecorationLightColor = value;
                this.OnPropertyChanged(EventArgs.Empty);
            }
        }

		/// <summary>
		/// Resets the StatusBarDecorationLightColor property to its default value.
		/// </summary>
        public virtual void ResetStatusBarDecorationLightColor() {
            this.StatusBarDecorationLightColor = SystemColors.ControlLightLight;
        }

		/// <summary>
		/// Returns a value indicating if the StatusBarDecorationLightColor property should be serialized.
		/// </summary>
		/// <returns>True if the property should be serialized; otherwise false.</returns>
        public virtual bool ShouldSerializeStatusBarDecorationLightColor() {
            // Comparing against SystemColors.ControlLightLight means this default follows the
            // system colour in use when the check runs.
            return (this.StatusBarDecorationLightColor != SystemColors.ControlLightLight);
        }

        /// <summary>
        /// Gets or sets the default <see cref="BackgroundFill"/> for a statusbar panel.
        /// </summary>
        /// <value>A <see cref="BackgroundFill"/>.</value>
        [
        Category("Appearance"),
        Description("The default BackgroundFill for a statusbar panel.")
        ]
        public BackgroundFill StatusBarPanelDefaultBackgroundFill {
            get {
                return this.statusBarPanelDefaultBackgroundFill;
            }
            set {
                // Null is allowed here and means panels draw no default background.
                if (this.statusBarPanelDefaultBackgroundFill == value)
                    return;
                if (this.statusBarPanelDefaultBackgroundFill != null)
                    this.statusBarPanelDefaultBackgroundFill.PropertyChanged -= new EventHandler(this.OnChildPropertyChanged);
                this.statusBarPanelDefaultBackgroundFill = value;
                if (this.statusBarPanelDefaultBackgroundFill != null)
                    this.statusBarPanelDefaultBackgroundFill.PropertyChanged += new EventHandler(this.OnChildPropertyChanged);
                this.OnPropertyChanged(EventArgs.Empty);
            }
        }

		/// <summary>
		/// Resets the StatusBarPanelDefaultBackgroundFill property to its default value.
		/// </summary>
        public virtual void ResetStatusBarPanelDefaultBackgroundFill() {
            // The default is null, so panels without their own fill draw no background.
            this.StatusBarPanelDefaultBackgroundFill = null;
        }

		/// <summary>
		/// Returns a value indicating if the StatusBarPanelDefaultBackgroundFill property should be serialized.
		/// </summary>
		/// <returns>True if the property should be serialized; otherwise false.</returns>
        public virtual bool ShouldSerializeStatusBarPanelDefaultBackgroundFill() {
            // Any non-null fill counts as non-default, because the default is null.
            return (this.StatusBarPanelDefaultBackgroundFill != null);
        }

        /// <summary>
        /// Gets or sets the default <see cref="SimpleBorder"/> for a statusbar panel.
        /// </summary>
        /// <value>A <see cref="SimpleBorder"/>.</value>
        /// <exception cref="ArgumentNullException">The <see cref="SimpleBorder"/> is a null reference (Nothing in Visual Basic).</exception>
        [
        Category("Appearance"),
        Description("The default SimpleBorder for a statusbar panel.")
        ]
        public SimpleBorder StatusBarPanelDefaultBorder {
            get {
                return this.statusBarPanelDefaultBorder;
            }
            set {
                // Null is rejected here, although drawing code checks this border for null before
                // using it.
                if (value == null)
                    throw new ArgumentNullException();
                if (this.statusBarPanelDefaultBorder == value)
                    return;
                if (this.statusBarPanelDefaultBorder != null)
                    this.statusBarPanelDefaultBorder.PropertyChanged -= new EventHandler(this.OnChildPropertyChanged);
                this.statusBarPanelDefaultBorder = value;
                if (this.statusBarPanelDefaultBorder != null)
                    this.statusBarPanelDefaultBorder.PropertyChanged += new EventHandler(this.OnChildPropertyChanged);
                this.OnPropertyChanged(EventArgs.Empty);
            }
        }

		/// <summary>
		/// Resets the StatusBarPanelDefaultBorder property to its default value.
		/// </summary>
        public virtual void ResetStatusBarPanelDefaultBorder() {
            // A new SimpleBorder is created on each reset, so the instance is not shared.
            this.StatusBarPanelDefaultBorder = new SimpleBorder(SimpleBorderStyle.Solid, SystemColors.ControlDark);
        }

		/// <summary>
		/// Returns a value indicating if the StatusBarPanelDefaultBorder property should be serialized.
		/// </summary>
		/// <returns>True if the property should be serialized; otherwise false.</returns>
        public virtual bool ShouldSerializeStatusBarPanelDefaultBorder() {
            // The border is compared by value against a new default border.
            return ((this.StatusBarPanelDefaultBorder == null) || (!this.StatusBarPanelDefaultBorder.Equals(new SimpleBorder(SimpleBorderStyle.Solid, SystemColors.ControlDark))));
        }

        /// <summary>
        /// Gets or sets the default disabled foreground color of statusbar panel text.
        /// </summary>
        /// <value>A <see cref="Color"/>.</value>
        [
        Category("Appearance"),
        Description("The default disabled foreground color of statusbar panel text.")
        ]
        public Color StatusBarPanelDefaultDisabledForeColor {
            get {
                return this.statusBarPanelDefaultDisabledForeColor;
            }
            set {
                // An unchanged value does not raise PropertyChanged, which avoids needless
                // repaints.
                if (this.statusBarPanelDefaultDisabledForeColor == value)
                    return;
                this.statusBarPanelDefaultDisabledForeColor = value;
                this.OnPropertyChanged(EventArgs.Empty);
            }
        }

		/// <summary>
		/// Resets the StatusBarPanelDefaultDisabledForeColor property to its default value.
		/// </summary>
        public virtual void ResetStatusBarPanelDefaultDisabledForeColor() {
            this.StatusBarPanelDefaultDisabledForeColor = SystemColors.ControlDark;
        }

		/// <summary>
		/// Returns a value indicating if the StatusBarPanelDefaultDisabledForeColor property should be serialized.
		/// </summary>
		/// <returns>True if the property should be serialized; otherwise false.</returns>
        public virtual bool ShouldSerializeStatusBarPanelDefaultDisabledForeColor() {
            // Disabled text always uses this colour, even when the panel has its own ForeColor.
            return (this.StatusBarPanelDefaultDisabledForeColor != SystemColors.ControlDark);
        }

        /// <summary>
        /// Gets or sets the default <see cref="Font"/> to use when drawing statusbar panel text.
        /// </summary>
        /// <value>A <see cref="Font"/>.</value>
        /// <exception cref="ArgumentNullException">The <see cref="Font"/> is a null reference (Nothing in Visual Basic).</exception>
        [
        Category("Appearance"),
        Description("The default Font to use when drawing statusbar panel text.")
        ]
        public virtual Font StatusBarPanelDefaultFont {
            get {
                return this.statusBarPanelDefaultFont;
            }
            set {
                // Null is rejected because both label and progress text build on this font without
                // a null check.
                if (value == null)
                    throw new ArgumentNullException();
                // Fonts are compared with Equals, so a different instance with the same properties
                // counts as no change.
                if ((this.statusBarPanelDefaultFont != null) && (this.statusBarPanelDefaultFont.Equals(value)))
                    return;
                this.statusBarPanelDefaultFont = value;
                this.OnPropertyChanged(EventArgs.Empty);
            }
        }

		/// <summary>
		/// Resets the StatusBarPanelDefaultFont property to its default value.
		/// </summary>
        public virtual void ResetStatusBarPanelDefaultFont() {
            // The default follows the system menu font in use when the reset runs.
            this.StatusBarPanelDefaultFont = SystemInformation.MenuFont;
        }

		/// <summary>
		/// Returns a value indicating if the StatusBarPanelDefaultFont property should be serialized.
		/// </summary>
		/// <returns>True if the property should be serialized; otherwise false.</returns>
        public virtual bool ShouldSerializeStatusBarPanelDefaultFont() {
            // This assumes the font is not null, which the setter guarantees.
            // SystemInformation.MenuFont makes a new font on each call, so it is disposed here.
            using (Font menuFont = SystemInformation.MenuFont)
                return (!this.StatusBarPanelDefaultFont.Equals(menuFont));
        }

        /// <summary>
        /// Gets or sets the default foreground color of statusbar panel text.
        /// </summary>
        /// <value>A <see cref="Color"/>.</value>
        [
        Category("Appearance"),
        Description("The default foreground color of statusbar panel text.")
        ]
        public Color StatusBarPanelDefaultForeColor {
            get {
                return this.statusBarPanelDefaultForeColor;
            }
            set {
                // An unchanged value does not raise PropertyChanged, which avoids needless
                // repaints.
                if (this.statusBarPanelDefaultForeColor == value)
                    return;
                this.statusBarPanelDefaultForeColor = value;
                this.OnPropertyChanged(EventArgs.Empty);
            }
        }

		/// <summary>
		/// Resets the StatusBarPanelDefaultForeColor property to its default value.
		/// </summary>
        public virtual void ResetStatusBarPanelDefaultForeColor() {
            this.StatusBarPanelDefaultForeColor = SystemColors.ControlText;
        }

		/// <summary>
		/// Returns a value indicating if the StatusBarPanelDefaultForeColor property should be serialized.
		/// </summary>
		/// <returns>True if the property should be serialized; otherwise false.</returns>
        public virtual bool ShouldSerializeStatusBarPanelDefaultForeColor() {
            // This colour is used only when an enabled panel has no ForeColor of its own and is
            // not a link.
            return (this.StatusBarPanelDefaultForeColor != SystemColors.ControlText);
        }

        /// <summary>
        /// Gets or sets the default <see cref="BackgroundFill"/> for a progress bar panel's filled area.
        /// </summary>
        /// <value>A <see cref="BackgroundFill"/>.</value>
        [
        Category("Appearance"),
        Description("The default BackgroundFill for a progress bar panel's filled area.")
        ]
        public BackgroundFill StatusBarProgressBarPanelDefaultFilledBackgroundFill {
            get {
                return this.statusBarProgressBarPanelDefaultFilledBackgroundFill;
            }
            set {
                // Null is allowed here, and then the filled area gets no background.
                if (this.statusBarProgressBarPanelDefaultFilledBackgroundFill == value)
                    return;
                if (this.statusBarProgressBarPanelDefaultFilledBackgroundFill != null)
                    this.statusBarProgressBarPanelDefaultFilledBackgroundFill.PropertyChanged -= new EventHandler(this.OnChildPropertyChanged);
                this.statusBarProgressBarPanelDefaultFilledBackgroundFill = value;
                if (this.statusBarProgressBarPanelDefaultFilledBackgroundFill != null)
                    this.statusBarProgressBarPanelDefaultFilledBackgroundFill.PropertyChanged += new EventHandler(this.OnChildPropertyChanged);
                this.OnPropertyChanged(EventArgs.Empty);
            }
        }

		/// <summary>
		/// Resets the StatusBarProgressBarPanelDefaultFilledBackgroundFill property to its default value.
		/// </summary>
        public virtual void ResetStatusBarProgressBarPanelDefaultFilledBackgroundFill() {
            // A new fill is created on each reset, so the instance is not shared.
            this.StatusBarProgressBarPanelDefaultFilledBackgroundFill = new SolidColorBackgroundFill(SystemColors.Highlight);
        }

		/// <summary>
		/// Returns a value indicating if the StatusBarProgressBarPanelDefaultFilledBackgroundFill property should be serialized.
		/// </summary>
		/// <returns>True if the property should be serialized; otherwise false.</returns>
        public virtual bool ShouldSerializeStatusBarProgressBarPanelDefaultFilledBackgroundFill() {
            // The fill is compared by value. A null value differs from the default and is
            // therefore serialized.
            return ((this.StatusBarProgressBarPanelDefaultFilledBackgroundFill == null) || (!this.StatusBarProgressBarPanelDefaultFilledBackgroundFill.Equals(new SolidColorBackgroundFill(SystemColors.Highlight))));
        }

        /// <summary>
        /// Gets or sets the default foreground <see cref="Color"/> for a progress bar panel's filled area.
        /// </summary>
        /// <value>A <see cref="Color"/>.</value>
        [
        Category("Appearance"),
        Description("The default foreground color for a progress bar panel's filled area.")
        ]
        public Color StatusBarProgressBarPanelDefaultFilledForeColor {
            get {
                return this.statusBarProgressBarPanelDefaultFilledForeColor;
            }
            set {
                // An unchanged value does not raise PropertyChanged, which avoids needless
                // repaints.
                if (this.statusBarProgressBarPanelDefaultFilledForeColor == value)
                    return;
                this.statusBarProgressBarPanelDefaultFilledForeColor = value;
                this.OnPropertyChanged(EventArgs.Empty);
            }
        }

		/// <summary>
		/// Resets the StatusBarProgressBarPanelDefaultFilledForeColor property to its default value.
		/// </summary>
        public virtual void ResetStatusBarProgressBarPanelDefaultFilledForeColor() {
            this.StatusBarProgressBarPanelDefaultFilledForeColor = SystemColors.HighlightText;
        }

		/// <summary>
		/// Returns a value indicating if the StatusBarProgressBarPanelDefaultFilledForeColor property should be serialized.
		/// </summary>
		/// <returns>True if the property should be serialized; otherwise false.</returns>
        public virtual bool ShouldSerializeStatusBarProgressBarPanelDefaultFilledForeColor() {
            // This colour is used for progress text inside the filled area.
            return (this.StatusBarProgressBarPanelDefaultFilledForeColor != SystemColors.HighlightText);
        }

        /// <summary>
        /// Gets or sets the default <see cref="BackgroundFill"/> for a progress bar panel's unfilled area.
        /// </summary>
        /// <value>A <see cref="BackgroundFill"/>.</value>
        [
        Category("Appearance"),
        Description("The default BackgroundFill for a progress bar panel's unfilled area.")
        ]
        public BackgroundFill StatusBarProgressBarPanelDefaultUnfilledBackgroundFill {
            get {
                return this.statusBarProgressBarPanelDefaultUnfilledBackgroundFill;
            }
            set {
                // Null is allowed and is the default, so the unfilled area shows whatever was
                // painted beneath it.
                if (this.statusBarProgressBarPanelDefaultUnfilledBackgroundFill == value)
                    return;
                if (this.statusBarProgressBarPanelDefaultUnfilledBackgroundFill != null)
                    this.statusBarProgressBarPanelDefaultUnfilledBackgroundFill.PropertyChanged -= new EventHandler(this.OnChildPropertyChanged);
                this.statusBarProgressBarPanelDefaultUnfilledBackgroundFill = value;
                if (this.statusBarProgressBarPanelDefaultUnfilledBackgroundFill != null)
                    this.statusBarProgressBarPanelDefaultUnfilledBackgroundFill.PropertyChanged += new EventHandler(this.OnChildPropertyChanged);
                this.OnPropertyChanged(EventArgs.Empty);
            }
        }

		/// <summary>
		/// Resets the StatusBarProgressBarPanelDefaultUnfilledBackgroundFill property to its default value.
		/// </summary>
        public virtual void ResetStatusBarProgressBarPanelDefaultUnfilledBackgroundFill() {
            // The default is null, so the unfilled area draws no fill.
            this.StatusBarProgressBarPanelDefaultUnfilledBackgroundFill = null;
        }

		/// <summary>
		/// Returns a value indicating if the StatusBarProgressBarPanelDefaultUnfilledBackgroundFill property should be serialized.
		/// </summary>
		/// <returns>True if the property should be serialized; otherwise false.</returns>
        public virtual bool ShouldSerializeStatusBarProgressBarPanelDefaultUnfilledBackgroundFill() {
            // Any non-null fill counts as non-default, because the default is null.
            return (this.StatusBarProgressBarPanelDefaultUnfilledBackgroundFill != null);
        }

        /// <summary>
        /// Gets or sets the default foreground <see cref="Color"/> for a progress bar panel's unfilled area.
        /// </summary>
        /// <value>A <see cref="Color"/>.</value>
        [
        Category("Appearance"),
        Description("The default foreground color for a progress bar panel's unfilled area.")
        ]
        public Color StatusBarProgressBarPanelDefaultUnfilledForeColor {
            get {
                return this.statusBarProgressBarPanelDefaultUnfilledForeColor;
            }
            set {
                // An unchanged value does not raise PropertyChanged, which avoids needless
                // repaints.
                if (this.statusBarProgressBarPanelDefaultUnfilledForeColor == value)
                    return;
                this.statusBarProgressBarPanelDefaultUnfilledForeColor = value;
                this.OnPropertyChanged(EventArgs.Empty);
            }
        }

		/// <summary>
		/// Resets the StatusBarProgressBarPanelDefaultUnfilledForeColor property to its default value.
		/// </summary>
        public virtual void ResetStatusBarProgressBarPanelDefaultUnfilledForeColor() {
            this.StatusBarProgressBarPanelDefaultUnfilledForeColor = SystemColors.ControlText;
        }

		/// <summary>
		/// Returns a value indicating if the StatusBarProgressBarPanelDefaultUnfilledForeColor property should be serialized.
		/// </summary>
		/// <returns>True if the property should be serialized; otherwise false.</returns>
        public virtual bool ShouldSerializeStatusBarProgressBarPanelDefaultUnfilledForeColor() {
            // This colour is used for progress text outside the filled area.
            return (this.StatusBarProgressBarPanelDefaultUnfilledForeColor != SystemColors.ControlText);
        }

        #endregion
    }
}
