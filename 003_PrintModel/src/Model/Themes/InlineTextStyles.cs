/*
 * Resolves, for one text style in a theme, the font each named inline format should use, and
 * caches the results in fields. The constructor runs BuildFontStyle once per name; each build
 * starts from the text style's own font, applies the parent text style's inline style and then the
 * text style's own, and stores the outcome through SetInlineStyle. GetInlineStyle reads the cached
 * fonts back by the same names, so the name strings in the constructor and both switches must stay
 * identical.
 */
using System;

namespace VeldaTia.FormBuilder.Model.Themes {
    public class InlineTextStyles {

        /// <summary>
        /// With a null theme nothing is built and every lookup returns null; otherwise textStyle
        /// must not be null, since each build reads its Guid and FontStyle.
        /// </summary>
        public InlineTextStyles(Theme theme, TextStyle textStyle) {
            if (theme != null) {
                this.BuildFontStyle("Underline", theme, textStyle);
                this.BuildFontStyle("Italic", theme, textStyle);
                this.BuildFontStyle("Script", theme, textStyle);
                this.BuildFontStyle("Strikethrough", theme, textStyle);
                this.BuildFontStyle("Subscript", theme, textStyle);
                this.BuildFontStyle("Superscript", theme, textStyle);
                this.BuildFontStyle("Bold", theme, textStyle);
                this.BuildFontStyle("Typewriter", theme, textStyle);
            }
        }

        /// <summary>
        /// Searches only this theme, because FindStyle gets no theme list, and looks only one level
        /// up the text-style parent chain. The parent's inline style is applied before the style's
        /// own, so where both change a property the own value wins; if neither exists the result is
        /// the text style's plain FontStyle.
        /// </summary>
        private void BuildFontStyle(string name, Theme theme, TextStyle textStyle) {

            InlineTextStyle newFontStyle = new InlineTextStyle(textStyle.Guid, textStyle.FontStyle);

            InlineTextStyle curInlineStyle = theme.FindStyle(textStyle.GetInlineGuid(name), null) as InlineTextStyle;
            Style parentStyle = theme.FindStyle(textStyle.ParentGuid, null);

            // A parent of any other style type, or no parent found, contributes nothing.
            if (parentStyle is TextStyle) {
                InlineTextStyle parentInlineStyle = theme.FindStyle(((TextStyle) parentStyle).GetInlineGuid(name), null) as InlineTextStyle;
                if (parentInlineStyle != null)
                    newFontStyle.SetChangedPropertiesFromStyle(parentInlineStyle);
            }
            if (curInlineStyle != null)
                newFontStyle.SetChangedPropertiesFromStyle(curInlineStyle);

            SetInlineStyle(name, newFontStyle.FontStyle);

        }

        /// <summary>
        /// Names match exactly and case-sensitively; an unknown name, or one whose build never ran,
        /// gives null.
        /// </summary>
        public FontStyle GetInlineStyle(string inlineStyle) {
            switch (inlineStyle) {
                case "Underline":
                    return m_underlineFontStyle;
                case "Italic":
                    return m_italicFontStyle;
                case "Script":
                    return m_scriptFontStyle;
                case "Strikethrough":
                    return m_strikethroughFontStyle;
                case "Subscript":
                    return m_subscriptFontStyle;
                case "Superscript":
                    return m_superscriptFontStyle;
                case "Bold":
                    return m_boldFontStyle;
                case "Typewriter":
                    return m_typewriterFontStyle;
                default:
                    return null;
            }
        }

        /// <summary>
        /// An unrecognised name is ignored without error, leaving every field unchanged.
        /// </summary>
        private void SetInlineStyle(string inlineStyle, FontStyle fontStyle) {
            switch (inlineStyle) {
                case "Underline":
                    m_underlineFontStyle = fontStyle;
                    break;
                case "Italic":
                    m_italicFontStyle = fontStyle;
                    break;
                case "Script":
                    m_scriptFontStyle = fontStyle;
                    break;
                case "Strikethrough":
                    m_strikethroughFontStyle = fontStyle;
                    break;
                case "Subscript":
                    m_subscriptFontStyle = fontStyle;
                    break;
                case "Superscript":
                    m_superscriptFontStyle = fontStyle;
                    break;
                case "Bold":
                    m_boldFontStyle = fontStyle;
                    break;
                case "Typewriter":
                    m_typewriterFontStyle = fontStyle;
                    break;
            }
         }

        #region Member variables

        // Member variables ------------------
        private FontStyle m_underlineFontStyle;
        private FontStyle m_italicFontStyle;
        private FontStyle m_scriptFontStyle;
        private FontStyle m_strikethroughFontStyle;
        private FontStyle m_subscriptFontStyle;
        private FontStyle m_superscriptFontStyle;
        private FontStyle m_boldFontStyle;
        private FontStyle m_typewriterFontStyle;
        #endregion
    }
}
