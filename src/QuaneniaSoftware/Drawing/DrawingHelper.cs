using System;
using System.Drawing;
using System.Drawing.Text;

namespace QuaneniaSoftware.Drawing
{

	/// <summary>
	/// Provides helper methods for drawing text.
	/// </summary>
	public static class DrawingHelper
	{

		/// <summary>Creates a <see cref="StringFormat"/>; the caller disposes it.</summary>
		/// <param name="alignment">The horizontal alignment.</param>
		/// <param name="lineAlignment">The vertical alignment.</param>
		/// <param name="trimming">How text that does not fit is trimmed.</param>
		/// <param name="wordWrap">Whether text wraps onto more lines.</param>
		/// <param name="showHotkeyPrefix">Whether an ampersand underlines the next character.</param>
		/// <returns>A new <see cref="StringFormat"/>.</returns>
		public static StringFormat GetStringFormat(StringAlignment alignment, StringAlignment lineAlignment, StringTrimming trimming, bool wordWrap, bool showHotkeyPrefix) {
			StringFormat stringFormat = new StringFormat();
			stringFormat.Alignment = alignment;
			stringFormat.LineAlignment = lineAlignment;
			stringFormat.Trimming = trimming;
			if (!wordWrap)
				stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
			stringFormat.HotkeyPrefix = (showHotkeyPrefix ? HotkeyPrefix.Show : HotkeyPrefix.None);
			return stringFormat;
		}

		/// <summary>Draws text in a color within bounds.</summary>
		/// <param name="g">The <see cref="Graphics"/> to draw on.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="font">The font of the text.</param>
		/// <param name="color">The color of the text.</param>
		/// <param name="bounds">The bounds to draw the text in.</param>
		/// <param name="format">The layout of the text within the bounds.</param>
		public static void DrawString(Graphics g, string text, Font font, Color color, Rectangle bounds, StringFormat format) {
			using (SolidBrush brush = new SolidBrush(color))
				g.DrawString(text, font, brush, bounds, format);
		}

	}

}
