using System.Drawing;
using System.Drawing.Drawing2D;

using VeldaTia.FormBuilder.Model.Themes;
using FontStyle = VeldaTia.FormBuilder.Model.Themes.FontStyle;

namespace VeldaTia.FormBuilder.Generator
{
	/// <summary>
	/// Draws lines of text onto a GDI+ graphics (preview and printing).
	/// </summary>
	public class GdiStringPainter : AbstractStringPainter
	{
		private const float PATH_SCALE = 100F;

		private Graphics m_graphics;

		public GdiStringPainter(Graphics graphics, FontStyle fontStyle, ParagraphStyle paragraphStyle)
			: base(fontStyle, paragraphStyle)
		{
			m_graphics = graphics;
			Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
			Graphics.PageUnit = GraphicsUnit.Millimeter;
			Graphics.PageScale = 1F;
		}

		protected Graphics Graphics
		{
			get { return m_graphics; }
		}

		private static PointF Scale(PointF point)
		{
			return new PointF(point.X * PATH_SCALE, point.Y * PATH_SCALE);
		}

		protected override void DrawText(string text, PointF location, float width, float wordSpacing)
		{
			Color color = IsHighlight ? SystemColors.HighlightText : FontStyle.Color;
			if (IsHighlight)
			{
				Graphics.FillRectangle(SystemBrushes.Highlight, location.X, location.Y, width, LineHeight);
			}
			// Text is drawn as a path: libgdiplus places DrawString text in pixels whatever the
			// page unit, while paths are placed like the other shapes, in millimetres here.
			// The path is laid out PATH_SCALE times larger, as glyph advances are rounded to whole units.
			float emSize = Font.SizeInPoints * 25.4F / 72F;
			int style = (int) (Font.Style & (System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic));
			using (GraphicsPath path = new GraphicsPath())
			using (Brush brush = new SolidBrush(color))
			{
				if (wordSpacing > 0)
				{
					ForEachWord(text, location, wordSpacing, (word, wordLocation) =>
						path.AddString(word, Font.FontFamily, style, emSize * PATH_SCALE, Scale(wordLocation), StringFormat));
				}
				else
				{
					path.AddString(text, Font.FontFamily, style, emSize * PATH_SCALE, Scale(location), StringFormat);
				}
				using (Matrix shrink = new Matrix(1F / PATH_SCALE, 0, 0, 1F / PATH_SCALE, 0, 0))
				{
					path.Transform(shrink);
				}
				SmoothingMode smoothingMode = Graphics.SmoothingMode;
				Graphics.SmoothingMode = SmoothingMode.AntiAlias;
				Graphics.FillPath(brush, path);
				Graphics.SmoothingMode = smoothingMode;

				float lineWidth = emSize / 16;
				if (FontStyle.Underline)
				{
					Graphics.FillRectangle(brush, location.X, location.Y + Ascent + lineWidth, width, lineWidth);
				}
				if (FontStyle.Strikethrough)
				{
					Graphics.FillRectangle(brush, location.X, location.Y + Ascent * 0.65F, width, lineWidth);
				}
			}
		}
	}
}
