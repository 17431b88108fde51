// Replacement for the commercial TallComponents PDF Layout library (not available here):
// a small stand-in of our own with only the members FormBuilder calls; PDFsharp does the real work.
using System.Drawing;
using PdfSharp.Drawing;
using Font = TallComponents.PDF.Layout.Fonts.Font;

namespace TallComponents.PDF.Layout.Shapes
{
    /// <summary>A line of text, placed by the left end of its baseline.</summary>
    public class TextShape : Shape
    {
        private readonly double m_x, m_y;
        private readonly string m_text;
        private readonly Font m_font;
        private readonly double m_fontSize;
        private Color m_textColor = Color.Black;
        private bool m_underline;
        private bool m_strikeout;

        /// <param name="x">left end of the baseline</param>
        /// <param name="y">baseline</param>
        /// <param name="fontSize">size in points</param>
        public TextShape(double x, double y, string text, Font font, double fontSize)
        {
            m_x = x;
            m_y = y;
            m_text = text;
            m_font = font;
            m_fontSize = fontSize;
        }

        public Color TextColor
        {
            get { return m_textColor; }
            set { m_textColor = value; }
        }

        public bool Underline
        {
            get { return m_underline; }
            set { m_underline = value; }
        }

        public bool Strikeout
        {
            get { return m_strikeout; }
            set { m_strikeout = value; }
        }

        internal override void Render(RenderContext context)
        {
            XFontStyleEx style = (m_font.Bold ? XFontStyleEx.Bold : XFontStyleEx.Regular) | (m_font.Italic ? XFontStyleEx.Italic : XFontStyleEx.Regular);
            if (m_underline) style |= XFontStyleEx.Underline;
            if (m_strikeout) style |= XFontStyleEx.Strikeout;
            XFont font = new XFont(m_font.FamilyName, m_fontSize, style);
            XBrush brush = new XSolidBrush(ToXColor(m_textColor, OpacityFraction));
            context.Graphics.DrawString(m_text, font, brush, m_x, context.Top(m_y), XStringFormats.BaseLineLeft);
        }
    }
}
