// Replacement for the commercial TallComponents PDF Layout library (not available here):
// a small stand-in of our own with only the members FormBuilder calls; PDFsharp does the real work.
namespace TallComponents.PDF.Layout.Fonts
{
    /// <summary>
    /// A font: one of the standard PDF fonts or a TrueType font file.
    /// The standard fonts are drawn with the metric-compatible Liberation fonts.
    /// </summary>
    public class Font
    {
        private readonly string m_familyName;
        private readonly bool m_bold;
        private readonly bool m_italic;

        private Font(string familyName, bool bold, bool italic)
        {
            m_familyName = familyName;
            m_bold = bold;
            m_italic = italic;
        }

        /// <summary>The family name handed to the font resolver (a file path for TrueType fonts).</summary>
        internal string FamilyName { get { return m_familyName; } }
        internal bool Bold { get { return m_bold; } }
        internal bool Italic { get { return m_italic; } }

        public static Font Helvetica { get { return new Font(FontResolver.Sans, false, false); } }
        public static Font HelveticaBold { get { return new Font(FontResolver.Sans, true, false); } }
        public static Font HelveticaOblique { get { return new Font(FontResolver.Sans, false, true); } }
        public static Font HelveticaBoldOblique { get { return new Font(FontResolver.Sans, true, true); } }
        public static Font TimesRoman { get { return new Font(FontResolver.Serif, false, false); } }
        public static Font TimesBold { get { return new Font(FontResolver.Serif, true, false); } }
        public static Font TimesItalic { get { return new Font(FontResolver.Serif, false, true); } }
        public static Font TimesBoldItalic { get { return new Font(FontResolver.Serif, true, true); } }
        public static Font Courier { get { return new Font(FontResolver.Mono, false, false); } }
        public static Font CourierBold { get { return new Font(FontResolver.Mono, true, false); } }
        public static Font CourierOblique { get { return new Font(FontResolver.Mono, false, true); } }
        public static Font CourierBoldOblique { get { return new Font(FontResolver.Mono, true, true); } }

        /// <summary>A TrueType font read from the given file.</summary>
        public static Font TrueType(string path)
        {
            return new Font(path, false, false);
        }
    }
}
