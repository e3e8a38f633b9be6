/*
 * Checks the Office 2003 bar renderer in two ways: by painting a toolbar and its links onto
 * bitmaps and reading pixels back, and by asking whether a link shows a drop-down arrow. The pixel
 * tests build a DockableToolBar with links and measure each link with MeasureCommandLink. They
 * place each link at its measured size and draw it, then compare pixels with the toolbar color
 * expected for the current color scheme. The arrow tests go through a small subclass that exposes
 * the protected ShouldDisplayDropDownArrow. They set PopupButtonLinkArrowStyle first, then vary
 * the bar control holding the link and whether the link has an image.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using QuaneniaSoftware.Drawing;
using QuaneniaSoftware.WinUICore;
using Xunit;

namespace QuaneniaSoftware.UIStudio.Bar.Tests
{

	public class BarRendererTests
	{

		// The toolbar margin along the bar and the drop-down arrow's width, as the renderer's defaults.
		private const int Margin = 3;
		private const int Arrow = 5;

		// Reaches the protected ShouldDisplayDropDownArrow.
		private class ArrowRenderer : Office2003BarRenderer
		{
			public ArrowRenderer() : base(UIRendererManager.ColorScheme) {
			}

			/// <summary>
			/// Hands back the protected method's answer, so a test can assert on it directly.
			/// </summary>
			public bool Arrow(BarCommandLink link) {
				return this.ShouldDisplayDropDownArrow(link);
			}
		}

		/// <summary>
		/// Goes through the factory interface, as callers do; the first test asserts the result is
		/// an Office2003BarRenderer.
		/// </summary>
		private static BarRenderer CreateRenderer() {
			return (BarRenderer)((IUIRendererFactory)new OfficeBarRendererFactory()).CreateRenderer();
		}

		private static Color ToolBarColor {
			// The background a toolbar is expected to have: a fixed color under the Luna scheme,
			// and the system control color under any other scheme.
			get { return (UIRendererManager.ColorScheme.ColorSchemeType == WindowsColorSchemeType.WindowsLuna) ? Color.FromArgb(196, 218, 250) : SystemColors.Control; }
		}

		private static bool SameColor(Color a, Color b) {
			// Compares ARGB values rather than Color structs, because Color equality also compares
			// names, and a pixel read back from a bitmap is never a named color.
			return a.ToArgb() == b.ToArgb();
		}

		/// <summary>
		/// Counts the pixels in the area that pass the test, column by column; an empty area gives
		/// 0, and an area reaching outside the bitmap makes GetPixel throw.
		/// </summary>
		private static int CountPixels(Bitmap bitmap, Rectangle area, Func<Color, bool> test) {
			int count = 0;
			for (int x = area.Left; x < area.Right; x++)
				for (int y = area.Top; y < area.Bottom; y++)
					if (test(bitmap.GetPixel(x, y)))
						count++;
			return count;
		}

		/// <summary>
		/// Links a new popup command with the given image (null for none) and adds the link to the
		/// toolbar when one is given, so the link either has a bar control or has none.
		/// </summary>
		private static BarCommandLink PopupLink(DockableToolBar toolBar, Image image) {
			BarPopupButtonCommand command = new BarPopupButtonCommand("File", "Recent", "Recent", -1);
			command.Image = image;
			BarCommandLink link = command.CreateCommandLink();
			if (toolBar != null)
				toolBar.CommandLinks.Add(link);
			return link;
		}

		// The drop-down arrow of a toolbar link: 5, 3 and 1 pixels on three rows, at the far end.
		private static Rectangle ArrowBounds(Rectangle bounds) {
			// For bounds at (2, 2) with width W and height 22, the arrow starts at x = 2 + W - 3 -
			// 5 and y = 2 + 11 - 1 = 12, and is 5 wide and 3 tall.
			return new Rectangle(bounds.Right - Margin - Arrow, bounds.Top + bounds.Height / 2 - 1, Arrow, 3);
		}

		private static void AssertArrow(Bitmap bitmap, Rectangle bounds, bool drawn) {
			Rectangle arrow = ArrowBounds(bounds);
			Color text = SystemColors.ControlText;
			// The arrow's top-left pixel and its tip (two columns in, on the third row) must be in
			// text color exactly when an arrow is expected.
			Assert.Equal(drawn, SameColor(bitmap.GetPixel(arrow.Left, arrow.Top), text));
			Assert.Equal(drawn, SameColor(bitmap.GetPixel(arrow.Left + 2, arrow.Top + 2), text));
			// Beside the tip, on the arrow's last row, is background in both cases.
			Assert.True(SameColor(bitmap.GetPixel(arrow.Left, arrow.Top + 2), ToolBarColor));
		}

		[Fact]
		public void DrawsToolBarBackgroundAndItsButtonAndPopupLinks() {
			BarRenderer renderer = CreateRenderer();
			Assert.IsType<Office2003BarRenderer>(renderer);
			DockableToolBar toolBar = new DockableToolBar("Standard");
			BarCommandLink button = new BarButtonCommand("File", "Save", "&Save", -1).CreateCommandLink();
			toolBar.CommandLinks.Add(button);
			BarCommandLink popup = PopupLink(toolBar, null);

			using (Bitmap bitmap = new Bitmap(200, 40))
			using (Graphics g = Graphics.FromImage(bitmap)) {
				// Magenta marks untouched pixels, so any pixel still magenta after drawing was
				// never painted.
				g.Clear(Color.Magenta);
				// Single-bit text keeps glyphs free of anti-aliased fringes that could spill into
				// the margins checked below.
				g.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
				PaintEventArgs e = new PaintEventArgs(g, new Rectangle(0, 0, 200, 40));
				// The bar is 30 pixels tall inside a 40-pixel bitmap, so the strip below the bar
				// shows whether the background stays inside its bounds.
				Rectangle barBounds = new Rectangle(0, 0, 200, 30);
				renderer.DrawDockableToolBarBackground(e, barBounds, toolBar);
				// Each link gets the size the renderer measures and starts at y 2; the popup
				// starts at the button's Right, so the two links touch.
				Rectangle buttonBounds = new Rectangle(new Point(2, 2), renderer.MeasureCommandLink(g, button));
				Rectangle popupBounds = new Rectangle(new Point(buttonBounds.Right, 2), renderer.MeasureCommandLink(g, popup));
				renderer.DrawButtonLink(e, buttonBounds, (BarButtonLink)button);
				renderer.DrawPopupButtonLink(e, popupBounds, (BarPopupButtonLink)popup);

				// A docked toolbar: its color, a shadow line along the bottom, nothing drawn outside it.
				Assert.True(SameColor(bitmap.GetPixel(190, 10), ToolBarColor));
				// Row 29, the bar's last row, is the shadow line and differs from the bar color;
				// row 30 is just outside the bar and still magenta.
				Assert.False(SameColor(bitmap.GetPixel(190, 29), ToolBarColor));
				Assert.True(SameColor(bitmap.GetPixel(190, 30), Color.Magenta));
				// Both links are as tall as an image with the margin around it.
				Assert.Equal(16 + 2 * Margin, buttonBounds.Height);
				Assert.Equal(buttonBounds.Height, popupBounds.Height);

				// The button's text lies inside its bounds: the margin before it and the gap between the
				// two links' texts (the button's last column and the popup's margin) are empty.
				Func<Color, bool> isText = c => !SameColor(c, ToolBarColor);
				// Anything not in the toolbar color counts as text, including the shadow line, so
				// the empty regions checked below stop above row 29.
				Assert.True(CountPixels(bitmap, buttonBounds, isText) > 0);
				Assert.Equal(0, CountPixels(bitmap, new Rectangle(buttonBounds.Left, buttonBounds.Top, Margin, buttonBounds.Height), isText));
				// A strip four pixels wide, made of the button's last column and the popup's first
				// three columns.
				Assert.Equal(0, CountPixels(bitmap, new Rectangle(buttonBounds.Right - 1, buttonBounds.Top, 1 + Margin, buttonBounds.Height), isText));
				// The popup (no image, default TextOnly style) has its text and an arrow at its far end.
				Assert.True(CountPixels(bitmap, new Rectangle(popupBounds.Left, popupBounds.Top, popupBounds.Width - Margin - Arrow, popupBounds.Height), isText) > 0);
				// Text was looked for only left of the arrow, in the popup's width less the margin
				// and the arrow.
				AssertArrow(bitmap, popupBounds, true);
				// Nothing between the popup and the shadow line or the toolbar's end.
				Assert.Equal(0, CountPixels(bitmap, new Rectangle(popupBounds.Right, 0, barBounds.Right - popupBounds.Right, 29), isText));
				// The strip under both links, from their bottom edge (2 + 22 = 24) down to the
				// shadow line, across the whole bar.
				Assert.Equal(0, CountPixels(bitmap, new Rectangle(0, popupBounds.Bottom, barBounds.Width, 29 - popupBounds.Bottom), isText));
			}
		}

		[Fact]
		public void PopupLinkWithoutArrowIsNarrowerAndDrawsNone() {
			BarRenderer renderer = CreateRenderer();
			DockableToolBar toolBar = new DockableToolBar("Standard");
			BarCommandLink popup = PopupLink(toolBar, null);

			using (Bitmap bitmap = new Bitmap(120, 30))
			using (Graphics g = Graphics.FromImage(bitmap)) {
				PaintEventArgs e = new PaintEventArgs(g, new Rectangle(0, 0, 120, 30));
				// Measured first with the default style, under which the previous test shows a
				// text-only popup drawing an arrow.
				Size withArrow = renderer.MeasureCommandLink(g, popup);
				// ImageOnly: a popup showing its text has no arrow.
				renderer.PopupButtonLinkArrowStyle = BarPopupButtonLinkArrowStyle.ImageOnly;
				Size withoutArrow = renderer.MeasureCommandLink(g, popup);
				// Leaving out the arrow removes both its width and one margin: 5 + 3 = 8 pixels
				// narrower.
				Assert.Equal(withArrow.Width - Arrow - Margin, withoutArrow.Width);

				renderer.DrawDockableToolBarBackground(e, new Rectangle(0, 0, 120, 30), toolBar);
				// The link is drawn in the wider bounds measured with the arrow, so the arrow's
				// place exists but must stay background.
				Rectangle bounds = new Rectangle(new Point(2, 2), withArrow);
				renderer.DrawPopupButtonLink(e, bounds, (BarPopupButtonLink)popup);
				AssertArrow(bitmap, bounds, false);
			}
		}

		[Fact]
		public void LinkWithNoBarControlIsMeasuredAndDrawnWithoutArrow() {
			BarRenderer renderer = CreateRenderer();
			BarCommandLink popup = PopupLink(null, null);
			// An identical popup link held by a toolbar gives the reference size, arrow included.
			BarCommandLink held = PopupLink(new DockableToolBar("Standard"), null);

			using (Bitmap bitmap = new Bitmap(120, 30))
			using (Graphics g = Graphics.FromImage(bitmap)) {
				// No background is drawn in this test, so the bitmap is cleared to the color
				// AssertArrow expects beside the tip.
				g.Clear(ToolBarColor);
				Size heldSize = renderer.MeasureCommandLink(g, held);
				// A link with no bar control measures 8 pixels narrower, the same as a link with
				// no arrow.
				Assert.Equal(heldSize.Width - Arrow - Margin, renderer.MeasureCommandLink(g, popup).Width);
				Rectangle bounds = new Rectangle(new Point(2, 2), heldSize);
				renderer.DrawPopupButtonLink(new PaintEventArgs(g, new Rectangle(0, 0, 120, 30)), bounds, (BarPopupButtonLink)popup);
				AssertArrow(bitmap, bounds, false);
			}
		}

		[Theory]
		[InlineData(BarPopupButtonLinkArrowStyle.TextOnly, false, true)]
		[InlineData(BarPopupButtonLinkArrowStyle.TextOnly, true, false)]
		[InlineData(BarPopupButtonLinkArrowStyle.ImageOnly, true, true)]
		[InlineData(BarPopupButtonLinkArrowStyle.ImageOnly, false, false)]
		[InlineData(BarPopupButtonLinkArrowStyle.ImageAndText, true, true)]
		[InlineData(BarPopupButtonLinkArrowStyle.None, false, false)]
		public void PopupLinkOnToolBarShowsArrowByArrowStyle(BarPopupButtonLinkArrowStyle style, bool withImage, bool expected) {
			// The rows show the rules: TextOnly shows an arrow only on a link without an image,
			// ImageOnly only on a link with one, ImageAndText on a link with an image, and None on
			// a link without one shows no arrow.
			ArrowRenderer renderer = new ArrowRenderer();
			renderer.PopupButtonLinkArrowStyle = style;
			// A toolbar shows a link's text only when it has no image.
			BarCommandLink popup = PopupLink(new DockableToolBar("Standard"), withImage ? new Bitmap(16, 16) : null);
			Assert.Equal(expected, renderer.Arrow(popup));
		}

		[Fact]
		public void PopupLinkInPopupMenuAlwaysShowsArrow() {
			ArrowRenderer renderer = new ArrowRenderer();
			// None would hide the arrow on a toolbar; in a popup menu the arrow shows anyway.
			renderer.PopupButtonLinkArrowStyle = BarPopupButtonLinkArrowStyle.None;
			PopupMenu menu = new PopupMenu("Context");
			BarCommandLink popup = new BarPopupButtonCommand("File", "Recent", "Recent", -1).CreateCommandLink();
			menu.CommandLinks.Add(popup);
			Assert.True(renderer.Arrow(popup));
		}

		[Fact]
		public void OtherLinkKindsShowArrowOnlyForSplitAndExpander() {
			// Uses the default arrow style: split and expander links report an arrow on a toolbar,
			// while a plain button and a text box do not.
			ArrowRenderer renderer = new ArrowRenderer();
			DockableToolBar toolBar = new DockableToolBar("Standard");
			BarCommandLink split = new BarSplitButtonCommand("Edit", "Undo", "Undo", -1).CreateCommandLink();
			BarCommandLink expander = new BarExpanderButtonCommand("Window", "List", "Windows", -1).CreateCommandLink();
			BarCommandLink button = new BarButtonCommand("File", "Save", "Save", -1).CreateCommandLink();
			BarCommandLink textBox = new BarTextBoxCommand("Edit", "Find", "Find", -1).CreateCommandLink();
			toolBar.CommandLinks.AddRange(new BarCommandLink[] { split, expander, button, textBox });
			Assert.True(renderer.Arrow(split));
			Assert.True(renderer.Arrow(expander));
			Assert.False(renderer.Arrow(button));
			Assert.False(renderer.Arrow(textBox));
		}

	}

}
