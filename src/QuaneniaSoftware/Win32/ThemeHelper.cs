using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace QuaneniaSoftware.Win32
{

	/// <summary>
	/// Draws parts of the current visual style theme for a control.
	/// </summary>
	internal class ThemeHelper : IDisposable
	{

		private string							className;

		#region Constructor

		/// <summary>Initializes a new instance of the <c>ThemeHelper</c> class.</summary>
		/// <param name="control">The control the theme parts are drawn for.</param>
		/// <param name="nonClient">Whether the parts are drawn in the non-client area; <see cref="VisualStyleRenderer"/> draws both areas alike.</param>
		public ThemeHelper(Control control, bool nonClient) {
		}

		#endregion

		#region Methods

		/// <summary>Releases the theme class opened by <see cref="OpenThemeHandle"/>.</summary>
		public void Dispose() {
			this.className = null;
		}

		/// <summary>Draws the background of a theme part.</summary>
		/// <param name="g">The <see cref="Graphics"/> to draw on.</param>
		/// <param name="partId">The part of the theme class.</param>
		/// <param name="stateId">The state of the part.</param>
		/// <param name="bounds">The bounds of the part.</param>
		/// <param name="clipRectangle">The area outside which nothing is drawn.</param>
		public void DrawBackground(Graphics g, int partId, int stateId, Rectangle bounds, Rectangle clipRectangle) {
			new VisualStyleRenderer(this.className, partId, stateId).DrawBackground(g, bounds, clipRectangle);
		}

		/// <summary>Opens the theme class whose parts <see cref="DrawBackground"/> draws.</summary>
		/// <param name="className">The theme class name, such as "Status" or "Progress".</param>
		public void OpenThemeHandle(string className) {
			this.className = className;
		}

		#endregion

		#region Static Properties

		/// <summary>Gets whether the application draws its controls with visual styles.</summary>
		public static bool						IsAppThemed {
			get { return Application.RenderWithVisualStyles; }
		}

		/// <summary>Gets whether the user has visual styles turned on.</summary>
		public static bool						IsThemeActive {
			get { return VisualStyleInformation.IsEnabledByUser; }
		}

		#endregion

	}

}
