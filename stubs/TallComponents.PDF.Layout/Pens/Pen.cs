// Replacement for the commercial TallComponents PDF Layout library (not available here):
// a small stand-in of our own with only the members FormBuilder calls; PDFsharp does the real work.
using System.Drawing;
using PdfSharp.Drawing;

namespace TallComponents.PDF.Layout.Pens
{
    /// <summary>A pen: colour, width in points and dash pattern.</summary>
    public class Pen
    {
        private Color m_color;
        private double m_width;
        private DashPattern m_pattern = DashPattern.Solid;

        public Pen(Color color, double width)
        {
            m_color = color;
            m_width = width;
        }

        public double Width
        {
            get { return m_width; }
            set { m_width = value; }
        }

        public DashPattern Pattern
        {
            get { return m_pattern; }
            set { m_pattern = value; }
        }

        internal XPen ToXPen(double opacity)
        {
            XPen pen = new XPen(Shapes.Shape.ToXColor(m_color, opacity), m_width);
            double[] segments = m_pattern == null ? new double[0] : m_pattern.Segments;
            if (segments.Length > 0 && m_width > 0)
            {
                // PDFsharp takes the dash lengths in multiples of the pen's width
                double[] dashes = new double[segments.Length];
                for (int i = 0; i < segments.Length; i++) dashes[i] = segments[i] / m_width;
                pen.DashPattern = dashes;
            }
            return pen;
        }
    }
}
