/*
 * Contract for painting a background box at a location and size, and for painting straight lines.
 */
using System.Drawing;

namespace VeldaTia.FormBuilder.Generator
{
	public interface IBackPainter
	{
		void Draw(PointF location, SizeF size);
		void DrawLine(float x1, float y1, float x2, float y2);
	}
}
