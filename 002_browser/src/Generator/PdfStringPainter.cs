using System.Drawing;

using TallComponents.PDF.Layout;
using TallComponents.PDF.Layout.Paragraphs;
using TallComponents.PDF.Layout.Shapes;
using VeldaTia.FormBuilder.Model.Themes;
using FontStyle = VeldaTia.FormBuilder.Model.Themes.FontStyle;

namespace VeldaTia.FormBuilder.Generator
{
	/// <summary>
	/// Draws lines of text into a PDF drawing. The font family is drawn with the
	/// nearest of the PDF standard fonts (Courier, Times or Helvetica).
	/// </summary>
	public class PdfStringPainter : AbstractStringPainter
	{
		private Drawing m_drawing;

		public PdfStringPainter(Drawing drawing, FontStyle fontStyle, ParagraphStyle paragraphStyle)
			: base(fontStyle, paragraphStyle)
		{
			m_drawing = drawing;
		}

		/// <summary>The standard font nearest to the font style's family.</summary>
		private FillableStyle.FieldFont StandardFont
		{
			get
			{
				string family = FontStyle.Family.ToLowerInvariant();
				if (family.Contains("courier") || family.Contains("mono"))
					return FillableStyle.FieldFont.Courier;
				// "serif" counts only without "sans", so names such as "Sans Serif" stay
				// Helvetica.
				if (family.Contains("times") || (family.Contains("serif") && !family.Contains("sans")))
					return FillableStyle.FieldFont.Times;
				return FillableStyle.FieldFont.Helvetica;
			}
		}

		protected override void DrawText(string text, PointF location, float width, float wordSpacing)
		{
			// each word where the shared measuring puts it, as the standard font may be narrower than the style's family
			ForEachWord(text, location, wordSpacing, (word, wordLocation) => AddText(word, wordLocation));
		}

		private void AddText(string text, PointF location)
		{
			TallComponents.PDF.Layout.Fonts.Font font = GetFont(StandardFont, FontStyle.Style);
			// PDF y runs up from the bottom, so the baseline is the drawing height minus the top
			// plus ascent in points. E.g. height 800 pt and 10 mm (about 28.35 pt) gives about
			// 771.65.
			double baseline = m_drawing.Height - Points(location.Y + Ascent);
			TextShape shape = new TextShape(Points(location.X), baseline, text, font, FontStyle.Size);
			shape.TextColor = FontStyle.Color;
			shape.Underline = FontStyle.Underline;
			shape.Strikeout = FontStyle.Strikethrough;
			m_drawing.Shapes.Add(shape);
		}

		private static double Points(float mm)
		{
			// 25.4 mm is 72 points.
			return Unit.Parse(mm + "mm").Points;
		}
	}
}
