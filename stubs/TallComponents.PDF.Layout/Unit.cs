// Replacement for the commercial TallComponents PDF Layout library (not available here):
// a small stand-in of our own with only the members FormBuilder calls; PDFsharp does the real work.
using System;
using System.Globalization;

namespace TallComponents.PDF.Layout
{
    /// <summary>A length, kept in points.</summary>
    public struct Unit
    {
        private readonly double m_points;

        private Unit(double points)
        {
            m_points = points;
        }

        /// <summary>The length in points (1/72 inch).</summary>
        public double Points
        {
            get { return m_points; }
        }

        /// <summary>
        /// Parses a number followed by a unit (mm, cm, in or pt), written in the current culture.
        /// </summary>
        public static Unit Parse(string text)
        {
            string value = text.Trim();
            double factor = 1;
            if (value.EndsWith("mm")) factor = 72 / 25.4;
            else if (value.EndsWith("cm")) factor = 72 / 2.54;
            else if (value.EndsWith("in")) factor = 72;
            if (value.EndsWith("mm") || value.EndsWith("cm") || value.EndsWith("in") || value.EndsWith("pt"))
            {
                value = value.Substring(0, value.Length - 2);
            }
            return new Unit(double.Parse(value, NumberStyles.Float, CultureInfo.CurrentCulture) * factor);
        }
    }
}
