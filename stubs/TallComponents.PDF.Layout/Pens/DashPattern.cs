// Replacement for the commercial TallComponents PDF Layout library (not available here):
// a small stand-in of our own with only the members FormBuilder calls; PDFsharp does the real work.
using System;
using System.Globalization;

namespace TallComponents.PDF.Layout.Pens
{
    /// <summary>The lengths (in points) of the dashes and gaps of a line.</summary>
    public class DashPattern
    {
        private readonly double[] m_segments;

        private DashPattern(double[] segments)
        {
            m_segments = segments;
        }

        internal double[] Segments { get { return m_segments; } }

        /// <summary>A solid line.</summary>
        public static DashPattern Solid { get { return new DashPattern(new double[0]); } }

        /// <summary>Parses comma-separated dash and gap lengths, such as "3,1".</summary>
        public static DashPattern Parse(string pattern)
        {
            string[] parts = pattern.Split(',');
            double[] segments = new double[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                segments[i] = double.Parse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            return new DashPattern(segments);
        }
    }
}
