// Replacement for the commercial TallComponents PDF Layout library (not available here):
// a small stand-in of our own with only the members FormBuilder calls; PDFsharp does the real work.
using System;
using System.IO;
using PdfSharp.Fonts;

namespace TallComponents.PDF.Layout.Fonts
{
    /// <summary>
    /// Resolves the standard fonts onto Debian's Liberation fonts and TrueType fonts onto their files.
    /// </summary>
    internal class FontResolver : IFontResolver
    {
        internal const string Sans = "LiberationSans";
        internal const string Serif = "LiberationSerif";
        internal const string Mono = "LiberationMono";

        /// <summary>Where the Liberation fonts are (package fonts-liberation2).</summary>
        internal static string FontDirectory = "/usr/share/fonts/truetype/liberation2";

        private static readonly object g_lock = new object();
        private static bool g_installed;

        internal static void Install()
        {
            lock (g_lock)
            {
                if (!g_installed)
                {
                    GlobalFontSettings.FontResolver = new FontResolver();
                    g_installed = true;
                }
            }
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            if (familyName == Sans || familyName == Serif || familyName == Mono)
            {
                string face = familyName + "-" + (bold ? (italic ? "BoldItalic" : "Bold") : (italic ? "Italic" : "Regular"));
                return new FontResolverInfo(face);
            }
            return File.Exists(familyName) ? new FontResolverInfo(familyName) : null;
        }

        public byte[] GetFont(string faceName)
        {
            string path = File.Exists(faceName) ? faceName : Path.Combine(FontDirectory, faceName + ".ttf");
            return File.ReadAllBytes(path);
        }
    }
}
