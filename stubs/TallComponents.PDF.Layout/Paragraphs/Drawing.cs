// Replacement for the commercial TallComponents PDF Layout library (not available here):
// a small stand-in of our own with only the members FormBuilder calls; PDFsharp does the real work.
using System.Collections.Generic;
using TallComponents.PDF.Layout.Shapes;

namespace TallComponents.PDF.Layout.Paragraphs
{
    /// <summary>
    /// A drawing: shapes on an area of the given size in points, origin at the lower left.
    /// </summary>
    public class Drawing
    {
        private readonly double m_height;
        private readonly ShapeCollection m_shapes = new ShapeCollection();

        /// <param name="width">the width in points (the page's size is set by its section)</param>
        public Drawing(double width, double height)
        {
            m_height = height;
        }

        public double Height { get { return m_height; } }

        public ShapeCollection Shapes { get { return m_shapes; } }
    }

    /// <summary>The shapes of a drawing, in painting order.</summary>
    public class ShapeCollection : List<Shape>
    {
    }
}
