// Replacement for the commercial TallComponents PDF Layout library (not available here):
// a small stand-in of our own with only the members FormBuilder calls; PDFsharp does the real work.
using System.Drawing;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace TallComponents.PDF.Layout.Shapes
{
    /// <summary>
    /// A shape of a drawing. Coordinates are in points with the origin at the
    /// lower left corner of the drawing, as in PDF.
    /// </summary>
    public abstract class Shape
    {
        private int m_opacity = 255;

        /// <summary>The opacity, from 0 (transparent) to 255 (opaque).</summary>
        public int Opacity
        {
            get { return m_opacity; }
            set { m_opacity = value; }
        }

        internal abstract void Render(RenderContext context);

        internal static XColor ToXColor(Color color, double opacity)
        {
            return XColor.FromArgb((int)(color.A * opacity), color.R, color.G, color.B);
        }

        internal double OpacityFraction
        {
            get { return System.Math.Max(0, System.Math.Min(255, m_opacity)) / 255.0; }
        }
    }

    /// <summary>What a shape is rendered onto: one PDF page.</summary>
    internal class RenderContext
    {
        internal XGraphics Graphics;
        internal PdfDocument Document;
        internal PdfPage Page;
        /// <summary>The height of the drawing in points (to turn PDF coordinates into top-down ones).</summary>
        internal double Height;

        internal double Top(double y)
        {
            return Height - y;
        }
    }
}
