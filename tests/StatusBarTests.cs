/*
 * Tests a status bar control and its renderers. Panels are painted to bitmaps, and exact pixel
 * colours are checked at positions worked out from widths, borders and progress values. Protected
 * mouse handlers are called through reflection, and Invalidated or PropertyChanged events are
 * counted. Paint draws a single panel straight through a renderer without a StatusBar, while the
 * bar tests go through DrawToBitmap. Several tests expect the classic colour scheme with visual
 * styles off, which is what leads the factory to pick the Visual Studio 2002 renderer.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Reflection;
using System.Windows.Forms;
using QuaneniaSoftware.Drawing;
using QuaneniaSoftware.WinUICore;
using Xunit;
using Padding = QuaneniaSoftware.Drawing.Padding;

namespace QuaneniaSoftware.UIStudio.Bar.Tests
{

	public class StatusBarTests
	{

		private static bool SameColor(Color a, Color b) {
			// Compares packed ARGB values rather than using Color equality, because Color equality
			// also weighs the known-colour name, so a SystemColors value never equals the unnamed
			// colour GetPixel returns.
			return a.ToArgb() == b.ToArgb();
		}

		private static bool AnyPixel(Bitmap bitmap, Rectangle area, Func<Color, bool> test) {
			// Scans the area column by column, with right and bottom exclusive, and stops at the
			// first match; an empty area yields false, and an area reaching outside the bitmap
			// makes GetPixel throw.
			for (int x = area.Left; x < area.Right; x++)
				for (int y = area.Top; y < area.Bottom; y++)
					if (test(bitmap.GetPixel(x, y)))
						return true;
			return false;
		}

		private static bool IsDark(Color c) {
			// The channel sum ranges from 0 to 765; below 200 catches black text but not the
			// Control grey or a white background.
			return c.R + c.G + c.B < 200;
		}

		// Paints a panel through the renderer onto a white bitmap.
		private static Bitmap Paint(StatusBarRenderer renderer, StatusBarPanel panel, Size size) {
			Bitmap bitmap = new Bitmap(size.Width, size.Height);
			using (Graphics g = Graphics.FromImage(bitmap)) {
				g.Clear(Color.White);
				// Single-bit text has no blended edge pixels, so glyphs come out in the exact
				// foreground colour that the colour-matching tests look for.
				g.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
				// The clip rectangle spans the whole bitmap and is also passed as the panel
				// bounds, so the panel fills the image.
				PaintEventArgs e = new PaintEventArgs(g, new Rectangle(Point.Empty, size));
				// Any panel that is not a label is cast to a progress bar panel, so another panel
				// type would throw InvalidCastException here.
				if (panel is StatusBarLabelPanel)
					renderer.DrawStatusBarLabelPanel(e, e.ClipRectangle, (StatusBarLabelPanel)panel);
				else
					renderer.DrawStatusBarProgressBarPanel(e, e.ClipRectangle, (StatusBarProgressBarPanel)panel);
			}
			// The caller owns the returned bitmap and disposes it.
			return bitmap;
		}

		private static void InvokeMouse(StatusBar bar, string method, int x, int y) {
			// The mouse handlers are protected, so they are found through non-public instance
			// reflection; the event carries one left click with no wheel delta.
			typeof(StatusBar).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(bar, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
		}

		[Fact]
		public void StatusBarPaintsItsPanelsAndGripperThroughTheFactoryRenderer() {
			using (StatusBar bar = new StatusBar())
			using (Bitmap image = new Bitmap(16, 16))
			using (Bitmap bitmap = new Bitmap(400, 22)) {
				// Matching the bar's size to the bitmap makes bar coordinates and pixel
				// coordinates the same.
				bar.Size = bitmap.Size;
				StatusBarLabelPanel label = new StatusBarLabelPanel();
				label.Text = "Ready";
				label.Image = image;
				label.Width = 100;
				StatusBarLabelPanel link = new StatusBarLabelPanel();
				link.Text = "Help";
				link.IsLink = true;
				link.Width = 60;
				StatusBarProgressBarPanel progress = new StatusBarProgressBarPanel();
				progress.Width = 104;
				progress.Maximum = 120;
				progress.Value = 30;
				bar.Panels.Add(label);
				bar.Panels.Add(link);
				bar.Panels.Add(progress);

				bar.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));

				// Visual styles are off here, so the factory picked the Visual Studio 2002 renderer:
				// padding (0, 1, 0, 0), panels 1 px apart, each with a ControlDark border.
				Assert.IsType<VisualStudio2002StatusBarRenderer>(bar.Renderer);
				// The vertical middle of the 22 px high bar.
				int middle = 11;
				Assert.True(SameColor(SystemColors.ControlDark, bitmap.GetPixel(0, middle)));
				Assert.True(SameColor(SystemColors.Control, bitmap.GetPixel(100, middle)));
				// The label fills 0..99 and column 100 is the gap, so the link's border starts at
				// 101. The link is 60 px wide, so it spans 101..160, with column 161 as the next
				// gap.
				Assert.True(SameColor(SystemColors.ControlDark, bitmap.GetPixel(101, middle)));
				// The progress panel's left border, one gap after the link ends at 160.
				Assert.True(SameColor(SystemColors.ControlDark, bitmap.GetPixel(162, middle)));

				// The blank image takes 16 + 3 px left of the label's text.
				Assert.False(AnyPixel(bitmap, new Rectangle(2, 3, 19, 17), IsDark));
				// The text area starts after the image, at 2 + 19 = 21, and stays inside the
				// label's right border at 99.
				Assert.True(AnyPixel(bitmap, new Rectangle(21, 3, 78, 17), IsDark));
				// The link text is told apart by its strongly blue pixels in 103..158, inside the
				// link's borders.
				Assert.True(AnyPixel(bitmap, new Rectangle(103, 3, 56, 17), c => c.B > 200 && c.R < 100 && c.G < 100));

				// The progress content runs from 164 for 100 px; 30 of 0..120 fills 25 px.
				Assert.True(SameColor(SystemColors.Highlight, bitmap.GetPixel(164, middle)));
				// 30 / 120 of the 100 px content is 25 px, so columns 164..188 are filled and 189
				// is not.
				Assert.True(SameColor(SystemColors.Highlight, bitmap.GetPixel(188, middle)));
				Assert.False(SameColor(SystemColors.Highlight, bitmap.GetPixel(189, middle)));

				// The gripper's bottom-right dot sits 4 px inside the corner.
				Assert.True(SameColor(SystemColors.ControlDark, bitmap.GetPixel(396, 18)));
			}
		}

		[Fact]
		public void FactoryPicksVisualStudio2002WhileVisualStylesAreOff() {
			// A precondition for the factory's choice; under another colour scheme a different
			// renderer type could be returned.
			Assert.Equal(WindowsColorSchemeType.WindowsClassic, UIRendererManager.ColorScheme.ColorSchemeType);
			// CreateRenderer is reached through the factory interface and its result is cast.
			using (StatusBarRenderer renderer = (StatusBarRenderer)((IUIRendererFactory)new StatusBarRendererFactory()).CreateRenderer())
				Assert.IsType<VisualStudio2002StatusBarRenderer>(renderer);
		}

		[Fact]
		public void MarqueeDrawsABlockCentredOnTheValueWhereContinuousFillsFromTheLeft() {
			using (VisualStudio2002StatusBarRenderer renderer = new VisualStudio2002StatusBarRenderer()) {
				StatusBarProgressBarPanel panel = new StatusBarProgressBarPanel();
				panel.Value = 50;
				Size size = new Size(104, 20);
				Color fill = SystemColors.Highlight;

				// Content 2..101: continuous fills 2..51.
				using (Bitmap bitmap = Paint(renderer, panel, size)) {
					// The 104 px panel loses 2 px on each side, leaving 100 px of content. The
					// filled width is the value's share of the range times that width, and here it
					// ends at 51.
					Assert.True(SameColor(fill, bitmap.GetPixel(2, 10)));
					Assert.True(SameColor(fill, bitmap.GetPixel(51, 10)));
					Assert.False(SameColor(fill, bitmap.GetPixel(52, 10)));
				}

				// Marquee: a 40 px block centred on 52, from 32 to 71.
				panel.Style = StatusBarProgressBarPanelStyle.Marquee;
				using (Bitmap bitmap = Paint(renderer, panel, size)) {
					// In marquee style the value only sets the block's centre, 2 + 50 = 52, so the
					// left end stays empty.
					Assert.False(SameColor(fill, bitmap.GetPixel(2, 10)));
					Assert.False(SameColor(fill, bitmap.GetPixel(31, 10)));
					Assert.True(SameColor(fill, bitmap.GetPixel(32, 10)));
					Assert.True(SameColor(fill, bitmap.GetPixel(71, 10)));
					Assert.False(SameColor(fill, bitmap.GetPixel(72, 10)));
				}
			}
		}

		[Theory]
		[InlineData(typeof(VisualStudio2002StatusBarRenderer))]
		[InlineData(typeof(VisualStudio2005StatusBarRenderer))]
		public void EmptyRangeDrawsNothing(Type rendererType) {
			// Each renderer type is built through its parameterless constructor so both run the
			// same checks.
			using (StatusBarRenderer renderer = (StatusBarRenderer)Activator.CreateInstance(rendererType)) {
				StatusBarProgressBarPanel panel = new StatusBarProgressBarPanel();
				panel.Text = "Working";
				panel.Minimum = 10;
				panel.Maximum = 10;
				// Minimum equals maximum, so the range is zero. The test expects every pixel to
				// stay the white that Paint cleared to, with no border, fill or text.
				panel.Value = 10;
				using (Bitmap bitmap = Paint(renderer, panel, new Size(60, 20)))
					Assert.False(AnyPixel(bitmap, new Rectangle(0, 0, 60, 20), c => !SameColor(c, Color.White)));
			}
		}

		[Theory]
		[InlineData(typeof(VisualStudio2002StatusBarRenderer))]
		[InlineData(typeof(VisualStudio2005StatusBarRenderer))]
		public void DisabledTextKeepsTheDisabledColourAndLinksTakeTheLinkColours(Type rendererType) {
			using (StatusBarRenderer renderer = (StatusBarRenderer)Activator.CreateInstance(rendererType)) {
				// The font and disabled colour are set by property name on the concrete type. The
				// large font makes "MMMM" cover enough pixels to be found.
				rendererType.GetProperty("StatusBarPanelDefaultFont").SetValue(renderer, new Font(FontFamily.GenericSansSerif, 16));
				// The green is distinct from the teal ForeColor, so the two colours can't be
				// confused.
				rendererType.GetProperty("StatusBarPanelDefaultDisabledForeColor").SetValue(renderer, Color.FromArgb(0, 128, 0));
				Size size = new Size(120, 30);
				StatusBarLabelPanel panel = new StatusBarLabelPanel();
				panel.Text = "MMMM";
				panel.ForeColor = Color.FromArgb(0, 128, 128);
				panel.Enabled = false;

				// Disabled: neither the panel's ForeColor nor, for a link, a link colour.
				panel.IsLink = true;
				using (Bitmap bitmap = Paint(renderer, panel, size)) {
					Assert.True(AnyPixel(bitmap, new Rectangle(Point.Empty, size), c => SameColor(c, Color.FromArgb(0, 128, 0))));
					Assert.False(AnyPixel(bitmap, new Rectangle(Point.Empty, size), c => SameColor(c, panel.ForeColor) || SameColor(c, renderer.StatusBarPanelLinkColor)));
				}

				// Enabled link: pressed over visited over normal, whatever the ForeColor.
				panel.Enabled = true;
				panel.LinkVisited = true;
				// Marks the panel as pressed without any mouse input, which selects the active
				// link colour.
				panel.SetMouseCaptured(true);
				using (Bitmap bitmap = Paint(renderer, panel, size))
					Assert.True(AnyPixel(bitmap, new Rectangle(Point.Empty, size), c => SameColor(c, renderer.StatusBarPanelActiveLinkColor)));
				panel.SetMouseCaptured(false);
				using (Bitmap bitmap = Paint(renderer, panel, size))
					Assert.True(AnyPixel(bitmap, new Rectangle(Point.Empty, size), c => SameColor(c, renderer.StatusBarPanelVisitedLinkColor)));
				panel.LinkVisited = false;
				using (Bitmap bitmap = Paint(renderer, panel, size))
					Assert.True(AnyPixel(bitmap, new Rectangle(Point.Empty, size), c => SameColor(c, renderer.StatusBarPanelLinkColor)));
			}
		}

		[Fact]
		public void LinkPanelIsMouseCapturedFromMouseDownToMouseUp() {
			using (StatusBar bar = new StatusBar()) {
				bar.Size = new Size(300, 22);
				StatusBarLabelPanel label = new StatusBarLabelPanel();
				StatusBarLabelPanel link = new StatusBarLabelPanel();
				link.IsLink = true;
				bar.Panels.Add(label);
				bar.Panels.Add(link);

				// A press on a plain label captures nothing; the link starts at 101.
				InvokeMouse(bar, "OnMouseDown", 50, 10);
				Assert.False(label.IsMouseCaptured);
				InvokeMouse(bar, "OnMouseUp", 50, 10);

				InvokeMouse(bar, "OnMouseDown", 150, 10);
				Assert.True(link.IsMouseCaptured);
				// Releasing outside the link still ends its capture.
				InvokeMouse(bar, "OnMouseUp", 250, 10);
				Assert.False(link.IsMouseCaptured);

				link.Enabled = false;
				// A disabled link does not take capture on a press.
				InvokeMouse(bar, "OnMouseDown", 150, 10);
				Assert.False(link.IsMouseCaptured);
			}
		}

		[Fact]
		public void BarRepaintsWhenItsRendererOrAPanelItHoldsChanges() {
			using (Form form = new Form())
			using (StatusBar bar = new StatusBar())
			using (VisualStudio2005StatusBarRenderer renderer = new VisualStudio2005StatusBarRenderer()) {
				form.Controls.Add(bar);
				form.CreateControl();
				// Reading Handle forces the handle to be created; without a handle, Invalidate
				// raises no Invalidated event and the counts would stay 0.
				IntPtr handle = bar.Handle;
				int invalidated = 0;
				bar.Invalidated += delegate { invalidated++; };
				StatusBarProgressBarPanel panel = new StatusBarProgressBarPanel();
				bar.Panels.Add(panel);

				bar.Renderer = renderer;
				// Assigning the renderer may itself invalidate, so the counter starts from zero
				// after it.
				invalidated = 0;
				renderer.StatusBarPanelMargin = 5;
				Assert.Equal(1, invalidated);
				panel.Value = 40;
				// The counter is cumulative: one repaint for the renderer margin and one for the
				// panel value.
				Assert.Equal(2, invalidated);

				// A removed panel no longer belongs to the bar.
				bar.Panels.Remove(panel);
				invalidated = 0;
				panel.Value = 60;
				Assert.Null(panel.StatusBar);
				// Removing the panel clears its StatusBar link, so its changes no longer reach the
				// bar.
				Assert.Equal(0, invalidated);

				// A null renderer goes back to the factory's, and the set one is left alone.
				bar.Renderer = null;
				Assert.IsType<VisualStudio2002StatusBarRenderer>(bar.Renderer);
				invalidated = 0;
				renderer.StatusBarPanelMargin = 6;
				// After the switch the old renderer's changes no longer repaint the bar.
				Assert.Equal(0, invalidated);
			}
		}

		[Fact]
		public void FreshRendererDefaultsCompareByValueSoNothingIsSerialized() {
			using (VisualStudio2002StatusBarRenderer renderer = new VisualStudio2002StatusBarRenderer()) {
				// Each default is a fresh object, so these return false only if the comparison is
				// by value and not by reference.
				Assert.False(renderer.ShouldSerializeStatusBarPadding());
				Assert.False(renderer.ShouldSerializeStatusBarBackgroundFill());
				Assert.False(renderer.ShouldSerializeStatusBarPanelDefaultBorder());
				Assert.False(renderer.ShouldSerializeStatusBarProgressBarPanelDefaultFilledBackgroundFill());

				// A change inside the fill reaches the renderer's listeners and makes it non-default.
				int changed = 0;
				renderer.PropertyChanged += delegate { changed++; };
				((SolidColorBackgroundFill)renderer.StatusBarBackgroundFill).Color = Color.Red;
				Assert.Equal(1, changed);
				Assert.True(renderer.ShouldSerializeStatusBarBackgroundFill());
			}
		}

	}

}
