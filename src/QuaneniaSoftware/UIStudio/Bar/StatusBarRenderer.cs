using System;
using System.ComponentModel;
using System.Drawing;
using QuaneniaSoftware.ComponentModel;
using QuaneniaSoftware.Drawing;
using QuaneniaSoftware.Win32;
using QuaneniaSoftware.WinUICore;
using Microsoft.Win32;

namespace QuaneniaSoftware.UIStudio.Bar
{

	/// <summary>
	/// Represents a renderer that draws statusbar elements in various styles.
	/// </summary>
    [TypeConverter(typeof(GenericExpandableNullableObjectConverter))]
    public abstract class StatusBarRenderer : DisposableObject, IStatusBarRenderer, IUIRenderer
    {
    	
    	/// <summary>
    	/// The field name doubles "reset"; the public property without the doubling is the only
    	/// accessor.
    	/// </summary>
    	private bool							resetResetAllPropertiesOnSystemColorChange;
    	private int								statusBarGripperWidth;
    	private Padding							statusBarPadding;
    	private Size							statusBarPanelImageDefaultSize;
    	private int								statusBarPanelImageTextMargin;
    	private Color							statusBarPanelLinkColor;
    	private Color							statusBarPanelVisitedLinkColor;
    	private int								statusBarPanelMargin;
    	private Color							statusBarPanelActiveLinkColor;

	#region Events

		/// <summary>Occurs after a property is changed.</summary>
		[Category("Action"), Description("Occurs after a property is changed.")]
		public event EventHandler				PropertyChanged;

		#endregion

		#region Constructor

		public StatusBarRenderer() {
			
			// SystemEvents holds a static reference to this handler, so the renderer stays alive
			// until Dispose unhooks it; a renderer never disposed is never collected.
			Microsoft.Win32.SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler(this.OnSystemEventsUserPreferenceChanged);
			
			// Reset all properties
			ResetResetAllPropertiesOnSystemColorChange();
			// ResetAll is virtual, so this call runs the most derived override before derived
			// constructors have run; derived field initializers have already run, but anything set
			// in a derived constructor body has not.
			ResetAll(true);
			
		}

		private void OnSystemEventsUserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e) {

			// Only color preference changes trigger a reset, and the reset is forced, so every
			// value set in code or the designer is replaced with its default.
			if ((this.resetResetAllPropertiesOnSystemColorChange) && (e.Category == UserPreferenceCategory.Color))
				ResetAll(true);
			
		}

		#endregion

		#region Static Properties

		/// <summary>Gets the default renderer.</summary>
		public static StatusBarRenderer			DefaultRenderer {
			// Each access builds a new renderer that hooks SystemEvents, so callers own the
			// instance and should dispose it.
			get { return new VisualStudio2002StatusBarRenderer(); }
		}

		#endregion

		#region Methods
		
        //=======================================================
		// PUBLIC Methods
		//=======================================================

		/// <include file='..\CodeDocs\BarDocs.xml' path='descendant::Member[@name="M:Dispose"]/*' />
		protected override void Dispose(bool disposing) {

			// Base dispose runs first, then the SystemEvents handler is removed; removal uses a
			// new delegate to the same method and target, which matches the one added in the
			// constructor.
			base.Dispose(disposing);

			if (disposing) {

				// Release global event handlers
				Microsoft.Win32.SystemEvents.UserPreferenceChanged -= new UserPreferenceChangedEventHandler(this.OnSystemEventsUserPreferenceChanged);
				
			}
		
		}
		
		/// <summary>Returns whether this object is equal to the given object.</summary>
		/// <param name="obj">The object to determine equality with.</param>
		/// <returns><see langword="true" /> if objects are considered equal based on the state of each object; otherwise, <see langword="false" />.</returns>
		public override bool Equals(object obj) {
			// Always false, even when obj is this instance, so renderers never compare equal and
			// collections relying on Equals cannot find them by lookup.
			return false;
		}
		
		/// <summary>Returns the hash code for this object.</summary>
		/// <returns>The hash code for this object.</returns>
		public override int GetHashCode() {
			return base.GetHashCode();
		}

		//=======================================================
		// PROTECTED Methods
		//=======================================================

		/// <summary>Raises the <c>PropertyChanged</c> event.</summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnPropertyChanged(EventArgs e) {
			// The event is read twice, so a handler removed on another thread between the check
			// and the call can cause a NullReferenceException.
			if (PropertyChanged != null)
				PropertyChanged(this, e);
		}
		
		/// <summary>Resets all of the renderer's basic properties to their default values.</summary>
		/// <param name="force"><see langword="true" /> to force a reset; otherwise, <see langword="false" /> to only reset properties that are not currently set.</param>
		/// <remarks>This method is used for derived renderers to override and reset new properties, while preserving the non-new ones.</remarks>
		protected virtual void ResetAll(bool force) {

			// With force false, each property is reset only when its ShouldSerialize method
			// reports it already matches the default, so customized values survive.
			if ((force) || (!this.ShouldSerializeStatusBarPadding()))
				ResetStatusBarPadding();
			if ((force) || (!this.ShouldSerializeStatusBarGripperWidth()))
				ResetStatusBarGripperWidth();
			if ((force) || (!this.ShouldSerializeStatusBarPanelActiveLinkColor()))
				ResetStatusBarPanelActiveLinkColor();
			if ((force) || (!this.ShouldSerializeStatusBarPanelImageDefaultSize()))
				ResetStatusBarPanelImageDefaultSize();
			if ((force) || (!this.ShouldSerializeStatusBarPanelImageTextMargin()))
				ResetStatusBarPanelImageTextMargin();
			if ((force) || (!this.ShouldSerializeStatusBarPanelLinkColor()))
				ResetStatusBarPanelLinkColor();
			if ((force) || (!this.ShouldSerializeStatusBarPanelMargin()))
				ResetStatusBarPanelMargin();
			if ((force) || (!this.ShouldSerializeStatusBarPanelVisitedLinkColor()))
				ResetStatusBarPanelVisitedLinkColor();
			
		}


		#endregion

		#region Properties

		//=======================================================
		// PUBLIC Properties
		//=======================================================

		/// <summary>Gets or sets whether to reset all properties when a system color change event occurs.</summary>
		[Category("Behavior"), DefaultValue(true), Description("Whether to reset all properties when a system color change event occurs.")]
		public bool							ResetAllPropertiesOnSystemColorChange {
			get { return this.resetResetAllPropertiesOnSystemColorChange; }
			set { this.resetResetAllPropertiesOnSystemColorChange = value; }
		}

		/// <summary>Resets the <see cref="ResetAllPropertiesOnSystemColorChange"/> property to its default value.</summary>
		public virtual void ResetResetAllPropertiesOnSystemColorChange() {
			// The default is true, so a new renderer follows system color changes unless a caller
			// turns this off.
			this.ResetAllPropertiesOnSystemColorChange = true;
		}

		/// <summary>Gets the width of a statusbar gripper.</summary>
		[Category("Appearance"), Description("The width of a statusbar gripper.")]
        public int StatusBarGripperWidth {
			get { return this.statusBarGripperWidth; }
			set {
				// Each setter skips equal values so PropertyChanged fires only on a real change;
				// the reset during construction raises it before any handler is attached.
				if (this.statusBarGripperWidth == value)
					return;
				this.statusBarGripperWidth = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}
		
		/// <summary>Resets the <see cref="StatusBarGripperWidth"/> property to its default value."/></summary>
		public virtual void ResetStatusBarGripperWidth() {
			// Must stay equal to the value compared in ShouldSerializeStatusBarGripperWidth, or
			// the designer will serialize the default.
			this.StatusBarGripperWidth = 18;
		}
		
		/// <include file='..\CodeDocs\BarDocs.xml' path='descendant::Member[@name="M:ShouldSerializeStatusBarGripperWidth"]/*' />
		public virtual bool ShouldSerializeStatusBarGripperWidth() {
			return (this.StatusBarGripperWidth != 18);
		}

		/// <summary>Gets the padding inside of a statusbar.</summary>
		[Category("Appearance"), Description("The padding inside of a statusbar.")]
        public Padding StatusBarPadding {
			get { return this.statusBarPadding; }
			set {
				if (this.statusBarPadding == value)
					return;
				this.statusBarPadding = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}
		
		/// <summary>Resets the <see cref="StatusBarPadding"/> property to its default value."/></summary>
		public virtual void ResetStatusBarPadding() {
            // Derived renderers override this pair together; VisualStudio2005StatusBarRenderer
            // uses (0, 3, 0, 1).
            this.StatusBarPadding = new Padding(0, 1, 0, 0);
		}
		
		/// <include file='..\CodeDocs\BarDocs.xml' path='descendant::Member[@name="M:ShouldSerializeStatusBarPadding"]/*' />
		public virtual bool ShouldSerializeStatusBarPadding() {
			// Padding is compared by value, so a newly built Padding with equal sides counts as
			// the default.
			return (this.StatusBarPadding != new Padding(0, 1, 0, 0));
		}

		/// <summary>Gets the color of active link text.</summary>
		[Category("Appearance"), Description("The color of active link text.")]
		public Color						StatusBarPanelActiveLinkColor {
			get { return this.statusBarPanelActiveLinkColor; }
			set {
				if (this.statusBarPanelActiveLinkColor == value)
					return;
				this.statusBarPanelActiveLinkColor = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}
		
		/// <summary>Resets the <see cref="StatusBarPanelActiveLinkColor"/> property to its default value."/></summary>
		public virtual void ResetStatusBarPanelActiveLinkColor() {
			// Active link default is pure red, ARGB 255,255,0,0; FromArgb with three arguments
			// sets alpha to 255.
			this.StatusBarPanelActiveLinkColor = Color.FromArgb(255, 0, 0);
		}
		
		/// <include file='..\CodeDocs\BarDocs.xml' path='descendant::Member[@name="M:ShouldSerializeStatusBarPanelActiveLinkColor"]/*' />
		public virtual bool ShouldSerializeStatusBarPanelActiveLinkColor() {
			return (this.StatusBarPanelActiveLinkColor != Color.FromArgb(255, 0, 0));
		}
		
		/// <summary>Gets the default size of a statusbar panel image, which is used when sizing to fit.</summary>
		[Category("Appearance"), Description("The default size of a statusbar panel image, which is used when sizing to fit.")]
		public Size							StatusBarPanelImageDefaultSize {
			get { return this.statusBarPanelImageDefaultSize; }
			set {
				if (this.statusBarPanelImageDefaultSize == value)
					return;
				this.statusBarPanelImageDefaultSize = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}
		
		/// <summary>Resets the <see cref="StatusBarPanelImageDefaultSize"/> property to its default value."/></summary>
		public virtual void ResetStatusBarPanelImageDefaultSize() {
			this.StatusBarPanelImageDefaultSize = new Size(16, 16);
		}
		
		/// <include file='..\CodeDocs\BarDocs.xml' path='descendant::Member[@name="M:ShouldSerializeStatusBarPanelImageDefaultSize"]/*' />
		public virtual bool ShouldSerializeStatusBarPanelImageDefaultSize() {
			// Each Reset value and its ShouldSerialize comparison must change together.
			return !this.StatusBarPanelImageDefaultSize.Equals(new Size(16, 16));
		}
		
		/// <summary>Gets the margin between statusbar panel images and their text.</summary>
		[Category("Appearance"), Description("The margin between statusbar panel images and their text.")]
		public int							StatusBarPanelImageTextMargin {
			get { return this.statusBarPanelImageTextMargin; }
			set {
				if (this.statusBarPanelImageTextMargin == value)
					return;
				this.statusBarPanelImageTextMargin = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}
		
		/// <summary>Resets the <see cref="StatusBarPanelImageTextMargin"/> property to its default value."/></summary>
		public virtual void ResetStatusBarPanelImageTextMargin() {
			this.StatusBarPanelImageTextMargin = 3;
		}
		
		/// <include file='..\CodeDocs\BarDocs.xml' path='descendant::Member[@name="M:ShouldSerializeStatusBarPanelImageTextMargin"]/*' />
		public virtual bool ShouldSerializeStatusBarPanelImageTextMargin() {
			return (this.StatusBarPanelImageTextMargin != 3);
		}
		
		/// <summary>Gets the color of link text.</summary>
		[Category("Appearance"), Description("The color of link text.")]
		public Color						StatusBarPanelLinkColor {
			get { return this.statusBarPanelLinkColor; }
			set {
				if (this.statusBarPanelLinkColor == value)
					return;
				this.statusBarPanelLinkColor = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}
		
		/// <summary>Resets the <see cref="StatusBarPanelLinkColor"/> property to its default value."/></summary>
		public virtual void ResetStatusBarPanelLinkColor() {
			this.StatusBarPanelLinkColor = Color.FromArgb(0, 0, 255);
		}
		
		/// <include file='..\CodeDocs\BarDocs.xml' path='descendant::Member[@name="M:ShouldSerializeStatusBarPanelLinkColor"]/*' />
		public virtual bool ShouldSerializeStatusBarPanelLinkColor() {
			return (this.StatusBarPanelLinkColor != Color.FromArgb(0, 0, 255));
		}

		/// <summary>Gets the margin between statusbar panels.</summary>
		[Category("Appearance"), Description("The margin between statusbar panels.")]
        public int StatusBarPanelMargin {
			get { return this.statusBarPanelMargin; }
			set {
				if (this.statusBarPanelMargin == value)
					return;
				this.statusBarPanelMargin = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}
		
		/// <summary>Resets the <see cref="StatusBarPanelMargin"/> property to its default value."/></summary>
		public virtual void ResetStatusBarPanelMargin() {
			this.StatusBarPanelMargin = 1;
		}
		
		/// <include file='..\CodeDocs\BarDocs.xml' path='descendant::Member[@name="M:ShouldSerializeStatusBarPanelMargin"]/*' />
		public virtual bool ShouldSerializeStatusBarPanelMargin() {
			return (this.StatusBarPanelMargin != 1);
		}

		/// <summary>Gets the color of visited link text.</summary>
		[Category("Appearance"), Description("The color of visited link text.")]
		public Color						StatusBarPanelVisitedLinkColor {
			get { return this.statusBarPanelVisitedLinkColor; }
			set {
				if (this.statusBarPanelVisitedLinkColor == value)
					return;
				this.statusBarPanelVisitedLinkColor = value;
				OnPropertyChanged(EventArgs.Empty);
			}
		}
		
		/// <summary>Resets the <see cref="StatusBarPanelVisitedLinkColor"/> property to its default value."/></summary>
		public virtual void ResetStatusBarPanelVisitedLinkColor() {
			this.StatusBarPanelVisitedLinkColor = Color.FromArgb(128, 0, 128);
		}
		
		/// <include file='..\CodeDocs\BarDocs.xml' path='descendant::Member[@name="M:ShouldSerializeStatusBarPanelVisitedLinkColor"]/*' />
		public virtual bool ShouldSerializeStatusBarPanelVisitedLinkColor() {
			return (this.StatusBarPanelVisitedLinkColor != Color.FromArgb(128, 0, 128));
		}

		
		#endregion

		#region IStatusBarRenderer Members

		/// <summary>Draws the background of a statusbar.</summary>
		/// <param name="e">The paint event arguments.</param>
		/// <param name="bounds">The bounds to use in drawing.</param>
		/// <param name="statusBar">The <see cref="StatusBar"/> whose background is being drawn.</param>
		public abstract void DrawStatusBarBackground(System.Windows.Forms.PaintEventArgs e, Rectangle bounds, StatusBar statusBar);

		/// <summary>Draws the gripper of a statusbar.</summary>
		/// <param name="e">The paint event arguments.</param>
		/// <param name="bounds">The bounds to use in drawing.</param>
		/// <param name="statusBar">The <see cref="StatusBar"/> whose gripper is being drawn.</param>
		public abstract void DrawStatusBarGripper(System.Windows.Forms.PaintEventArgs e, Rectangle bounds, StatusBar statusBar);

		/// <summary>Draws a label panel in a statusbar.</summary>
		/// <param name="e">The paint event arguments.</param>
		/// <param name="bounds">The bounds to use in drawing the label panel.</param>
		/// <param name="panel">The <see cref="StatusBarLabelPanel"/> to draw.</param>
		public abstract void DrawStatusBarLabelPanel(System.Windows.Forms.PaintEventArgs e, Rectangle bounds, StatusBarLabelPanel panel);

		/// <summary>Draws a progress bar panel in a statusbar.</summary>
		/// <param name="e">The paint event arguments.</param>
		/// <param name="bounds">The bounds to use in drawing the progress bar panel.</param>
		/// <param name="panel">The <see cref="StatusBarProgressBarPanel"/> to draw.</param>
		public abstract void DrawStatusBarProgressBarPanel(System.Windows.Forms.PaintEventArgs e, Rectangle bounds, StatusBarProgressBarPanel panel);

			
		#endregion

    }

}
