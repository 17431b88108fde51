/*
 * Contract for measuring text and drawing it line by line, with each call told whether it draws
 * the last line.
 */
using System.Drawing;

namespace VeldaTia.FormBuilder.Generator
{
	public interface IStringPainter
	{
		SizeF Measure(string text, float maxWidth);
		void DrawLine(string text, PointF location, float maxWidth, bool isLast);
	}
}
