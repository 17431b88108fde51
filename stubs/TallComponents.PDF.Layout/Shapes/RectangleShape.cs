// Replacement for the commercial TallComponents PDF Layout library (not available here):
// a small stand-in of our own with only the members FormBuilder calls; PDFsharp does the real work.
using System.Drawing;
using PdfSharp.Drawing;
using TallComponents.PDF.Layout.Pens;
using Pen = TallComponents.PDF.Layout.Pens.Pen;

namespace TallComponents.PDF.Layout.Shapes
{
    /// <summary>A rectangle, optionally with rounded corners, filled and/or outlined.</summary>
    public class RectangleShape : Shape
    {
        private readonly double m_x, m_y, m_width, m_height;
        private Pen m_pen;
        private Color? m_fillColor;
        private double m_radius;

        /// <param name="x">left edge</param>
        /// <param name="y">bottom edge</param>
        public RectangleShape(double x, double y, double width, double height)
        {
            m_x = x;
            m_y = y;
            m_width = width;
            m_height = height;
        }

        /// <summary>The outline, or null for none.</summary>
        public Pen Pen
        {
            get { return m_pen; }
            set { m_pen = value; }
        }

        /// <summary>The fill colour, or null for none.</summary>
        public Color? FillColor
        {
            get { return m_fillColor; }
            set { m_fillColor = value; }
        }

        /// <summary>The corner radius in points.</summary>
        public double Radius
        {
            get { return m_radius; }
            set { m_radius = value; }
        }

        internal override void Render(RenderContext context)
        {
            XPen pen = m_pen == null ? null : m_pen.ToXPen(OpacityFraction);
            XBrush brush = m_fillColor.HasValue ? new XSolidBrush(ToXColor(m_fillColor.Value, OpacityFraction)) : null;
            if (pen == null && brush == null) return;
            double top = context.Top(m_y + m_height);
            if (m_radius > 0)
            {
                if (brush != null) context.Graphics.DrawRoundedRectangle(brush, m_x, top, m_width, m_height, 2 * m_radius, 2 * m_radius);
                if (pen != null) context.Graphics.DrawRoundedRectangle(pen, m_x, top, m_width, m_height, 2 * m_radius, 2 * m_radius);
            }
            else
            {
                if (brush != null) context.Graphics.DrawRectangle(brush, m_x, top, m_width, m_height);
                if (pen != null) context.Graphics.DrawRectangle(pen, m_x, top, m_width, m_height);
            }
        }
    }
}
