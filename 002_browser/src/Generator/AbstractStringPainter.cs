using System;
using System.Drawing;
using System.Drawing.Text;

using VeldaTia.FormBuilder.Model.Themes;
using FontStyle = VeldaTia.FormBuilder.Model.Themes.FontStyle;

namespace VeldaTia.FormBuilder.Generator
{
	/// <summary>
	/// Measures and draws single lines of text in one font style. Measuring is done
	/// the same way for every output (with GDI+, in pixels, converted to millimetres)
	/// so that all outputs lay text out alike; drawing is left to the subclasses.
	/// </summary>
	public abstract class AbstractStringPainter : Painter, IStringPainter
	{
		private static readonly Graphics g_pixelGraphics = CreatePixelGraphics();
		private const float MEASURE_SCALE = 100F; // glyph advances are rounded to whole pixels: measure a larger font

		private FontStyle m_fontStyle;
		private ParagraphStyle m_paragraphStyle;
		private StringFormat m_stringFormat = new StringFormat(StringFormat.GenericTypographic);
		private bool m_isHighlight;
		private Font m_font;
		private Font m_measureFont;

		protected AbstractStringPainter(FontStyle fontStyle, ParagraphStyle paragraphStyle)
		{
			m_fontStyle = fontStyle;
			m_paragraphStyle = paragraphStyle;
			m_font = new Font(fontStyle.Family, fontStyle.Size, DrawingFontStyle, GraphicsUnit.Point);
			m_measureFont = new Font(fontStyle.Family, fontStyle.Size * MEASURE_SCALE, DrawingFontStyle, GraphicsUnit.Point);
		}

		private static Graphics CreatePixelGraphics()
		{
			// MeasureString answers in pixels whatever the page unit on Mono: measure in pixels everywhere.
			Graphics graphics = Graphics.FromImage(new Bitmap(1, 1));
			graphics.PageUnit = GraphicsUnit.Pixel;
			graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
			return graphics;
		}

		public FontStyle FontStyle
		{
			get { return m_fontStyle; }
		}

		public ParagraphStyle ParagraphStyle
		{
			get { return m_paragraphStyle; }
		}

		public StringFormat StringFormat
		{
			get { return m_stringFormat; }
		}

		public bool IsHighlight
		{
			get { return m_isHighlight; }
			set { m_isHighlight = value; }
		}

		/// <summary>The font measured and drawn with.</summary>
		protected Font Font
		{
			get { return m_font; }
		}

		/// <summary>The GDI+ style of the font style: bold, italic, underline and strikeout.</summary>
		protected System.Drawing.FontStyle DrawingFontStyle
		{
			get
			{
				System.Drawing.FontStyle style = (System.Drawing.FontStyle) m_fontStyle.Style;
				if (m_fontStyle.Underline) style |= System.Drawing.FontStyle.Underline;
				if (m_fontStyle.Strikethrough) style |= System.Drawing.FontStyle.Strikeout;
				return style;
			}
		}

		/// <summary>The ascent of the font (mm).</summary>
		public float Ascent
		{
			get { return FontMetric(m_font.FontFamily.GetCellAscent(m_font.Style)); }
		}

		/// <summary>The descent of the font (mm).</summary>
		public float Descent
		{
			get { return FontMetric(m_font.FontFamily.GetCellDescent(m_font.Style)); }
		}

		private float FontMetric(int designUnits)
		{
			return m_font.SizeInPoints * designUnits / m_font.FontFamily.GetEmHeight(m_font.Style) * 25.4F / 72F;
		}

		/// <summary>The height of a line of text (mm).</summary>
		protected float LineHeight
		{
			get { return PixelsToMM(m_font.GetHeight(g_pixelGraphics)); }
		}

		public SizeF Measure(string text, float maxWidth)
		{
			int chars;
			return Measure(text, maxWidth, true, out chars);
		}

		public SizeF Measure(string text, float maxWidth, out int chars)
		{
			return Measure(text, maxWidth, true, out chars);
		}

		/// <summary>
		/// Measures the part of the text that fits on one line of the given width.
		/// </summary>
		/// <param name="text">the text</param>
		/// <param name="maxWidth">the width of the line (mm)</param>
		/// <param name="lineEmpty">whether the line is empty so far: then at least one character is taken</param>
		/// <param name="chars">the number of characters that fit, a line break included</param>
		/// <returns>the size of the part that fits (mm)</returns>
		public SizeF Measure(string text, float maxWidth, bool lineEmpty, out int chars)
		{
			int newline = text.IndexOf('\n');
			string line = newline >= 0 ? text.Substring(0, newline) : text;

			if (MeasureWidth(line) <= maxWidth)
			{
				chars = newline >= 0 ? newline + 1 : text.Length;
			}
			else
			{
				chars = 0;
				if (StringFormat.Trimming != StringTrimming.Character)
				{
					// the longest run of whole words (with the spaces after them) that fits
					for (int i = 1; i < line.Length; i++)
					{
						if (line[i - 1] == ' ' && line[i] != ' ')
						{
							if (MeasureWidth(line.Substring(0, i)) > maxWidth) break;
							chars = i;
						}
					}
				}
				if (chars == 0 && (lineEmpty || StringFormat.Trimming == StringTrimming.Character))
				{
					while (chars < line.Length && MeasureWidth(line.Substring(0, chars + 1)) <= maxWidth)
					{
						chars++;
					}
					if (chars == 0 && lineEmpty && line.Length > 0) chars = 1;
				}
				line = line.Substring(0, chars);
			}
			return new SizeF(MeasureWidth(line), LineHeight);
		}

		/// <summary>The width of a text on one line (mm).</summary>
		protected float MeasureWidth(string text)
		{
			if ((StringFormat.FormatFlags & StringFormatFlags.MeasureTrailingSpaces) == 0)
			{
				text = text.TrimEnd(' ');
			}
			if (text.Length == 0) return 0;
			using (StringFormat format = new StringFormat(StringFormat))
			{
				format.FormatFlags |= StringFormatFlags.NoWrap | StringFormatFlags.MeasureTrailingSpaces;
				format.Trimming = StringTrimming.None;
				return PixelsToMM(g_pixelGraphics.MeasureString(text, m_measureFont, new PointF(0, 0), format).Width) / MEASURE_SCALE;
			}
		}

		private static float PixelsToMM(float pixels)
		{
			return pixels * 25.4F / g_pixelGraphics.DpiX;
		}

		/// <summary>
		/// Draws one line of text, aligned in the given width as the paragraph style says;
		/// justified lines are stretched to the width unless they are the last of the paragraph.
		/// </summary>
		/// <param name="text">the text of the line</param>
		/// <param name="location">the top left corner of the line (mm)</param>
		/// <param name="maxWidth">the width of the line (mm)</param>
		/// <param name="isLast">whether this is the last line of the paragraph</param>
		public void DrawLine(string text, PointF location, float maxWidth, bool isLast)
		{
			string trimmed = text.TrimEnd(' ');
			float width = MeasureWidth(trimmed);
			float wordSpacing = 0;
			switch (ParagraphStyle.HorizontalAlignment)
			{
				case HorizontalAlignment.Center:
					location.X += Math.Max(0, maxWidth - width) / 2;
					break;
				case HorizontalAlignment.Right:
					location.X += Math.Max(0, maxWidth - width);
					break;
				case HorizontalAlignment.Justified:
					int spaces = trimmed.TrimStart(' ').Split(' ').Length - 1;
					if (!isLast && spaces > 0 && maxWidth > width)
					{
						wordSpacing = (maxWidth - width) / spaces;
					}
					break;
			}
			if (trimmed.Length > 0)
			{
				DrawText(trimmed, location, wordSpacing > 0 ? maxWidth : width, wordSpacing);
			}
		}

		/// <summary>
		/// Draws text at the given top left corner (mm), adding wordSpacing (mm) to each space.
		/// </summary>
		protected abstract void DrawText(string text, PointF location, float width, float wordSpacing);

		/// <summary>
		/// Calls draw for each word of a justified line, at the x where it starts.
		/// </summary>
		protected void ForEachWord(string text, PointF location, float wordSpacing, Action<string, PointF> draw)
		{
			float spaceWidth = MeasureWidth("a a") - MeasureWidth("aa");
			float spacing = 0; // the spaces before the first word are not stretched
			foreach (string word in text.Split(' '))
			{
				if (word.Length > 0)
				{
					draw(word, location);
					location.X += MeasureWidth(word);
					spacing = wordSpacing;
				}
				location.X += spaceWidth + spacing;
			}
		}
	}
}
