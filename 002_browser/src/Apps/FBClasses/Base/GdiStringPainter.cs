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

		protected override void DrawText(string text, PointF location, float width, float wordSpacing)
		{
			Color color = IsHighlight ? SystemColors.HighlightText : FontStyle.Color;
			if (IsHighlight)
			{
				Graphics.FillRectangle(SystemBrushes.Highlight, location.X, location.Y, width, LineHeight);
			}
			// Mono's libgdiplus places text in pixels whatever the page unit: draw text in pixels everywhere.
			GraphicsState state = Graphics.Save();
			GraphicsUnit pageUnit = Graphics.PageUnit;
			float scaleX = Graphics.DpiX / 25.4F;
			float scaleY = Graphics.DpiY / 25.4F;
			Graphics.PageUnit = GraphicsUnit.Pixel;
			try
			{
				using (Brush brush = new SolidBrush(color))
				{
					if (wordSpacing > 0)
					{
						ForEachWord(text, location, wordSpacing, (word, wordLocation) =>
							Graphics.DrawString(word, Font, brush, wordLocation.X * scaleX, wordLocation.Y * scaleY, StringFormat));
					}
					else
					{
						Graphics.DrawString(text, Font, brush, location.X * scaleX, location.Y * scaleY, StringFormat);
					}
				}
			}
			finally
			{
				Graphics.Restore(state);
				Graphics.PageUnit = pageUnit;
			}
		}
	}
}
