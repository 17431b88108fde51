/*
 * Maps form-builder font choices to PDF layout fonts, and keeps one shared millimetre-based
 * Graphics for measuring text. A theme font and style pick one of the built-in Courier, Helvetica
 * or Times faces. A System.Drawing font is turned into a TrueType file path through the Windows
 * font registry key. That lookup steps from bold-italic to bold to regular, then to a prefix
 * search over registered TrueType names, and finally to times.ttf. Relative registry paths are
 * resolved against the Fonts folder beside the system directory.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VeldaTia.FormBuilder.Model;
using TallComponents.PDF.Layout.Fonts;
using Microsoft.Win32;
using System.IO;

namespace VeldaTia.FormBuilder.Generator
{
    public abstract class Painter
    {
        /// <summary>
        /// Builds a Graphics on the desktop handle (IntPtr.Zero) with anti-aliased text and
        /// millimetre page units, so sizes measured through it come back in millimetres.
        /// </summary>
        public static Graphics CreateMeasureGraphics()
        {
            Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            graphics.PageUnit = GraphicsUnit.Millimeter;
            return graphics;
        }

        protected TallComponents.PDF.Layout.Fonts.Font GetFont(VeldaTia.FormBuilder.Model.Themes.FillableStyle.FieldFont font, VeldaTia.FormBuilder.Model.Themes.FontStyle.TypeStyle style)
        {
            // A family with no matching style ends in a break, and an unlisted family skips every
            // case; both fall through to the Helvetica default below.
            switch (font)
            {
                case VeldaTia.FormBuilder.Model.Themes.FillableStyle.FieldFont.Courier:
                    if(style == VeldaTia.FormBuilder.Model.Themes.FontStyle.TypeStyle.Regular)
                        return TallComponents.PDF.Layout.Fonts.Font.Courier;
                    else if (style == VeldaTia.FormBuilder.Model.Themes.FontStyle.TypeStyle.Bold)
                        return TallComponents.PDF.Layout.Fonts.Font.CourierBold;
                    else if (style == VeldaTia.FormBuilder.Model.Themes.FontStyle.TypeStyle.Italic)
                        return TallComponents.PDF.Layout.Fonts.Font.CourierOblique;
                    else if (style == VeldaTia.FormBuilder.Model.Themes.FontStyle.TypeStyle.BoldItalic)
                        return TallComponents.PDF.Layout.Fonts.Font.CourierBoldOblique;
                    break;
                case VeldaTia.FormBuilder.Model.Themes.FillableStyle.FieldFont.Helvetica:
                    if (style == VeldaTia.FormBuilder.Model.Themes.FontStyle.TypeStyle.Regular)
                        return TallComponents.PDF.Layout.Fonts.Font.Helvetica;
                    else if (style == VeldaTia.FormBuilder.Model.Themes.FontStyle.TypeStyle.Bold)
                        return TallComponents.PDF.Layout.Fonts.Font.HelveticaBold;
                    else if (style == VeldaTia.FormBuilder.Model.Themes.FontStyle.TypeStyle.Italic)
                        return TallComponents.PDF.Layout.Fonts.Font.HelveticaOblique;
                    else if (style == VeldaTia.FormBuilder.Model.Themes.FontStyle.TypeStyle.BoldItalic)
                        return TallComponents.PDF.Layout.Fonts.Font.HelveticaBoldOblique;
                    break;
                case VeldaTia.FormBuilder.Model.Themes.FillableStyle.FieldFont.Times:
                    if (style == VeldaTia.FormBuilder.Model.Themes.FontStyle.TypeStyle.Regular)
                        return TallComponents.PDF.Layout.Fonts.Font.TimesRoman;
                    else if (style == VeldaTia.FormBuilder.Model.Themes.FontStyle.TypeStyle.Bold)
                        return TallComponents.PDF.Layout.Fonts.Font.TimesBold;
                    else if (style == VeldaTia.FormBuilder.Model.Themes.FontStyle.TypeStyle.Italic)
                        return TallComponents.PDF.Layout.Fonts.Font.TimesItalic;
                    else if (style == VeldaTia.FormBuilder.Model.Themes.FontStyle.TypeStyle.BoldItalic)
                        return TallComponents.PDF.Layout.Fonts.Font.TimesBoldItalic;
                    break;
            }
            return TallComponents.PDF.Layout.Fonts.Font.Helvetica;
        }

        protected TallComponents.PDF.Layout.Fonts.Font GetFont(System.Drawing.Font font)
        {
            // Value names under this key look like "Name Bold (TrueType)", and each value holds a
            // font file name or a full path.
            RegistryKey fontKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\Fonts");

            string path = null;
            // Bold and italic together are tested first, so a bold-italic font does not stop at
            // the bold-only branch.
            if (font.Bold && font.Italic)
            {
                path = GetBoldItalic(fontKey, font.Name);
            }
            else if (font.Bold)
            {
                path = GetBold(fontKey, font.Name);
            }
            else if (font.Italic)
            {
                path = GetItalic(fontKey, font.Name);
            }
            else
            {
                path = GetRegular(fontKey, font.Name);
            }
            // The key is closed only after the chosen Get method has read the path it needs.
            fontKey.Close();
            if (!Path.IsPathRooted(path))
            {
                // With a system directory such as C:\Windows\System32, this yields
                // C:\Windows\System32\..\Fonts, which is the Windows Fonts folder.
                string root = Path.Combine(Environment.SystemDirectory, @"..\Fonts");
                path = Path.Combine(root, path);
            }
            
            return TallComponents.PDF.Layout.Fonts.Font.TrueType(path);
        }

        private string GetBoldItalic(RegistryKey fontKey, string fontName)
        {
            // When no bold-italic entry exists, the bold face is used and italic is dropped; a
            // font with neither bold-italic nor bold ends at regular.
            string path = (string)fontKey.GetValue(fontName + " Bold Italic (TrueType)");
            if (path == null) path = GetBold(fontKey, fontName);
            return path;
        }
        private string GetBold(RegistryKey fontKey, string fontName)
        {
            string path = (string)fontKey.GetValue(fontName + " Bold (TrueType)");
            if (path == null) path = GetRegular(fontKey, fontName);
            return path;
        }
        private string GetItalic(RegistryKey fontKey, string fontName)
        {
            string path = (string)fontKey.GetValue(fontName + " Italic (TrueType)");
            if (path == null) path = GetRegular(fontKey, fontName);
            return path;
        }
        private string GetRegular(RegistryKey fontKey, string fontName)
        {
            string path = (string)fontKey.GetValue(fontName + " (TrueType)");
            // If neither the exact name nor the prefix search finds anything, the relative
            // times.ttf is used, and the caller joins it to the Fonts folder.
            if (path == null) path = GetFontDesperate(fontKey, fontName, " (TrueType)");
            if (path == null) path = "times.ttf";
            return path;
        }
        private string GetFontDesperate(RegistryKey fontKey, string fontName, string typeString)
        {
            // Copies every value name, then keeps only names ending with the type suffix,
            // advancing i only when nothing was removed at that index.
            System.Collections.ArrayList range = new System.Collections.ArrayList(fontKey.GetValueNames());
            for (int i = 0; i < range.Count; )
            {
                if (range[i].ToString().EndsWith(typeString) == false)
                {
                    range.RemoveAt(i);
                }
                else
                {
                    ++i;
                }
            }
            //Search forward
            for (int i = 1; i <= fontName.Length; ++i)
            {
                // Stops as soon as one candidate is left; an empty list also stops here, and the
                // check below returns null.
                if (range.Count <= 1) break;
                System.Collections.ArrayList previous = new System.Collections.ArrayList(range);
                for (int j = 0; j < range.Count; )
                {
                    if (range[j].ToString().StartsWith(fontName.Substring(0, i)) == false)
                    {
                        range.RemoveAt(j);
                    }
                    else
                    {
                        ++j;
                    }
                }
                // A prefix that rules out every candidate restores the list saved at the start of
                // this step, so the last non-empty set wins.
                if (range.Count == 0)
                {
                    range = previous;
                    break;
                }
            }

            if (range.Count < 1) return null;

            // The first remaining name in the registry's value order decides the file.
            return (string)fontKey.GetValue(range[0].ToString());
        }




        private static NLog.Logger g_logger = NLog.LogManager.GetLogger(typeof(Painter).FullName);
        /// <summary>
        /// Created once, when the class is first initialized, and handed to every caller of
        /// MeasureGraphics.
        /// </summary>
        private static Graphics g_measureGraphics = Painter.CreateMeasureGraphics();
        public static Graphics MeasureGraphics { get { return g_measureGraphics; } }
    }

}
