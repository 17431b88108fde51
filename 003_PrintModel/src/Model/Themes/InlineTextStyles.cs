using System;

namespace VeldaTia.FormBuilder.Model.Themes {
    public class InlineTextStyles {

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

        private void BuildFontStyle(string name, Theme theme, TextStyle textStyle) {

            InlineTextStyle newFontStyle = new InlineTextStyle(textStyle.Guid, textStyle.FontStyle);

            InlineTextStyle curInlineStyle = theme.FindStyle(textStyle.GetInlineGuid(name), null) as InlineTextStyle;
            Style parentStyle = theme.FindStyle(textStyle.ParentGuid, null);

            if (parentStyle is TextStyle) {
                InlineTextStyle parentInlineStyle = theme.FindStyle(((TextStyle) parentStyle).GetInlineGuid(name), null) as InlineTextStyle;
                if (parentInlineStyle != null)
                    newFontStyle.SetChangedPropertiesFromStyle(parentInlineStyle);
            }
            if (curInlineStyle != null)
                newFontStyle.SetChangedPropertiesFromStyle(curInlineStyle);

            SetInlineStyle(name, newFontStyle.FontStyle);

        }

        public FontStyle GetInlineStyle(string inlineStyle) {
            switch (inlineStyle) {
                case "Underline":
                    return m_accentuateFontStyle;
                case "Italic":
                    return m_emphasisFontStyle;
                case "Script":
                    return m_flashyFontStyle;
                case "Strikethrough":
                    return m_forcefulFontStyle;
                case "Subscript":
                    return m_intenseFontStyle;
                case "Superscript":
                    return m_pronouncedFontStyle;
                case "Bold":
                    return m_strongFontStyle;
                case "Typewriter":
                    return m_referenceFontStyle;
                default:
                    return null;
            }
        }

        private void SetInlineStyle(string inlineStyle, FontStyle fontStyle) {
            switch (inlineStyle) {
                case "Underline":
                    m_accentuateFontStyle = fontStyle;
                    break;
                case "Italic":
                    m_emphasisFontStyle = fontStyle;
                    break;
                case "Script":
                    m_flashyFontStyle = fontStyle;
                    break;
                case "Strikethrough":
                    m_forcefulFontStyle = fontStyle;
                    break;
                case "Subscript":
                    m_intenseFontStyle = fontStyle;
                    break;
                case "Superscript":
                    m_pronouncedFontStyle = fontStyle;
                    break;
                case "Bold":
                    m_strongFontStyle = fontStyle;
                    break;
                case "Typewriter":
                    m_referenceFontStyle = fontStyle;
                    break;
            }
         }

        #region Member variables

        // Member variables ------------------
        private FontStyle m_accentuateFontStyle;
        private FontStyle m_emphasisFontStyle;
        private FontStyle m_flashyFontStyle;
        private FontStyle m_forcefulFontStyle;
        private FontStyle m_intenseFontStyle;
        private FontStyle m_pronouncedFontStyle;
        private FontStyle m_strongFontStyle;
        private FontStyle m_referenceFontStyle;
        #endregion
    }
}
