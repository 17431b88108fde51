using System;

namespace VeldaTia.FormBuilder.Model.Themes {
    public class InlineTextStyles {

        public InlineTextStyles(Theme theme, TextStyle textStyle) {
            if (theme != null) {
                this.BuildFontStyle("Accentuate", theme, textStyle);
                this.BuildFontStyle("Emphasis", theme, textStyle);
                this.BuildFontStyle("Flashy", theme, textStyle);
                this.BuildFontStyle("Forceful", theme, textStyle);
                this.BuildFontStyle("Intense", theme, textStyle);
                this.BuildFontStyle("Pronounced", theme, textStyle);
                this.BuildFontStyle("Strong", theme, textStyle);
                this.BuildFontStyle("Reference", theme, textStyle);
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
                case "Accentuate":
                    return m_accentuateFontStyle;
                case "Emphasis":
                    return m_emphasisFontStyle;
                case "Flashy":
                    return m_flashyFontStyle;
                case "Forceful":
                    return m_forcefulFontStyle;
                case "Intense":
                    return m_intenseFontStyle;
                case "Pronounced":
                    return m_pronouncedFontStyle;
                case "Strong":
                    return m_strongFontStyle;
                case "Reference":
                    return m_referenceFontStyle;
                default:
                    return null;
            }
        }

        private void SetInlineStyle(string inlineStyle, FontStyle fontStyle) {
            switch (inlineStyle) {
                case "Accentuate":
                    m_accentuateFontStyle = fontStyle;
                    break;
                case "Emphasis":
                    m_emphasisFontStyle = fontStyle;
                    break;
                case "Flashy":
                    m_flashyFontStyle = fontStyle;
                    break;
                case "Forceful":
                    m_forcefulFontStyle = fontStyle;
                    break;
                case "Intense":
                    m_intenseFontStyle = fontStyle;
                    break;
                case "Pronounced":
                    m_pronouncedFontStyle = fontStyle;
                    break;
                case "Strong":
                    m_strongFontStyle = fontStyle;
                    break;
                case "Reference":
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
