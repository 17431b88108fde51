// Replacement for the commercial TallComponents PDF Layout library (not available here):
// a small stand-in of our own with only the members FormBuilder calls; PDFsharp does the real work.
using TallComponents.PDF.Layout.Pens;

namespace TallComponents.PDF.Layout.Shapes
{
    /// <summary>A straight line.</summary>
    public class LineShape : Shape
    {
        private readonly double m_x1, m_y1, m_x2, m_y2;
        private readonly Pen m_pen;

        public LineShape(double x1, double y1, double x2, double y2, Pen pen)
        {
            m_x1 = x1;
            m_y1 = y1;
            m_x2 = x2;
            m_y2 = y2;
            m_pen = pen;
        }

        internal override void Render(RenderContext context)
        {
            context.Graphics.DrawLine(m_pen.ToXPen(OpacityFraction), m_x1, context.Top(m_y1), m_x2, context.Top(m_y2));
        }
    }
}
