/*
 * Holds the character formatting of a theme's text as plain fields: family name, a weight and
 * slant choice, size, colour and a set of independent effect flags. Every field is a value type or
 * a string, so the memberwise copy made by Clone can be changed without touching the original. The
 * colour keeps an alpha channel internally, but the public accessors read and write only RGB, and
 * Color is excluded from XML, so the Red, Green and Blue properties carry the colour when
 * serialized.
 */
using System;
using Microsoft.Win32;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using VeldaTia.Util;

namespace VeldaTia.FormBuilder.Model.Themes {
    [Serializable()]
    public class FontStyle : ICloneable {

        #region Enums

        /// <summary>
        /// Weight and slant combined in one value; the members are consecutive rather than flags,
        /// so bold and italic together must be chosen as BoldItalic.
        /// </summary>
        public enum TypeStyle {
            Regular,
            Bold,
            Italic,
            BoldItalic
        }

        #endregion

        #region Constructors

        // Constructors -------------------------
        public FontStyle() {
            //nothing to do
        }

        #endregion

        #region Object Members

        public object Clone() {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Appends every property as a [Name=value] pair after the type name, in the same order as
        /// the fields.
        /// </summary>
        public override string ToString() {
            return base.ToString() +
                "[Family=" + Family +
                "][Style=" + Style +
                "][Size=" + Size +
                "][Color=" + Color +
                "][Strikethrough=" + Strikethrough +
                "][DoubleStrikethrough=" + DoubleStrikethrough +
                "][Superscript=" + Superscript +
                "][Subscript=" + Subscript +
                "][Shadow=" + Shadow +
                "][Outline=" + Outline +
                "][Emboss=" + Emboss +
                "][Engrave=" + Engrave +
                "][SmallCaps=" + SmallCaps +
                "][AllCaps=" + AllCaps +
                "][Underline=" + Underline + "]";
        }

        #endregion

        #region Member Variables

        // Member variables -------------------
        private string m_familyName = FontFamily.GenericSerif.Name;
        /// <summary>
        /// With the serif family default above, a new style is regular, size 12 and black, and
        /// every effect flag below starts false.
        /// </summary>
        private TypeStyle m_style = TypeStyle.Regular;
        private float m_size = 12;
        private Color m_color = Color.Black;
        private bool m_strikethrough;
        private bool m_doubleStrikethrough;
        private bool m_superscript;
        private bool m_subscript;
        private bool m_shadow;
        private bool m_outline;
        private bool m_emboss;
        private bool m_engrave;
        private bool m_smallCaps;
        private bool m_allCaps;
        private bool m_underline;

        #endregion

        #region Properties

        public string Family {
            get { return m_familyName; }
            set { m_familyName = value; }
        }
        public TypeStyle Style {
            get { return m_style; }
            set { m_style = value; }
        }
        public float Size {
            get { return m_size; }
            set { m_size = value; }
        }
        /// <summary>
        /// Each channel setter rebuilds the colour from three components through Color.FromArgb(r,
        /// g, b), which sets alpha to 255, so any alpha kept by the Color setter does not survive a
        /// channel change.
        /// </summary>
        public byte Red {
            get { return m_color.R; }
            set { m_color = Color.FromArgb(value, m_color.G, m_color.B); }
        }
        public byte Green {
            get { return m_color.G; }
            set { m_color = Color.FromArgb(m_color.R, value, m_color.B); }
        }
        public byte Blue {
            get { return m_color.B; }
            set { m_color = Color.FromArgb(m_color.R, m_color.G, value); }
        }
        /// <summary>
        /// Reading gives an opaque colour built from the stored RGB values, dropping alpha; setting
        /// keeps the current alpha and takes only the red, green and blue of the given colour.
        /// XmlSerializer skips it, so the colour round-trips through Red, Green and Blue.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Color Color {
            get { return Color.FromArgb(m_color.R, m_color.G, m_color.B); }
            set { m_color = Color.FromArgb(m_color.A, value.R, value.G, value.B); }
        }
        public bool Strikethrough {
            get { return m_strikethrough; }
            set { m_strikethrough = value; }
        }
        public bool DoubleStrikethrough {
            get { return m_doubleStrikethrough; }
            set { m_doubleStrikethrough = value; }
        }
        public bool Superscript {
            get { return m_superscript; }
            set { m_superscript = value; }
        }
        public bool Subscript {
            get { return m_subscript; }
            set { m_subscript = value; }
        }
        public bool Shadow {
            get { return m_shadow; }
            set { m_shadow = value; }
        }
        public bool Outline {
            get { return m_outline; }
            set { m_outline = value; }
        }
        public bool Emboss {
            get { return m_emboss; }
            set { m_emboss = value; }
        }
        public bool Engrave {
            get { return m_engrave; }
            set { m_engrave = value; }
        }
        public bool SmallCaps {
            get { return m_smallCaps; }
            set { m_smallCaps = value; }
        }
        public bool AllCaps {
            get { return m_allCaps; }
            set { m_allCaps = value; }
        }
        public bool Underline {
            get { return m_underline; }
            set { m_underline = value; }
        }

        #endregion

    }
}
