/*
 * Contract for measuring and drawing paragraph text within a maximum width, with an option to
 * count trailing spaces.
 */
using System.Drawing;

namespace VeldaTia.FormBuilder.Generator
{
	public interface IParagraphPainter
	{
		SizeF Measure(string text, float maxWidth);
		void Draw(string text, PointF location, float maxWidth, bool stretchToFit);
		bool MeasureTrailingSpaces {get; set;}
	}
}
