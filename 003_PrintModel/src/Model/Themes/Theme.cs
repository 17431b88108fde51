/*
 * Holds a named set of styles plus one default style Guid per style type, and can inherit from
 * another theme named by ParentGuid. FindStyle walks this theme and then its ancestors found in a
 * ThemeList; GetStyle uses it for an element's own style and falls back to this theme's default
 * for the element's style type. Flatten builds a standalone theme by cloning, flattening each
 * style, copying in ancestor styles not yet present and clearing ParentGuid. Identity rests on the
 * Guid alone, which Equals and GetHashCode compare and hash while ignoring name and styles.
 */
using System;
using System.Xml.Serialization;
using NLog;
using NLog.Config;
using NLog.Targets;
using VeldaTia.FormBuilder.Model;
using VeldaTia.FormBuilder.Model.Themes;
using VeldaTia.Util;

namespace VeldaTia.FormBuilder.Model.Themes {
    [Serializable()]
    public class Theme : ICloneable {

        #region Constructor

        // Constructors -------------------------------
        public Theme() {
            // A new theme takes its name from the resource string Theme.DefaultName and, from the
            // field initializer, a fresh random Guid.
            Name = FormBuilderModelResources.GetString("Theme.DefaultName");
        }

        #endregion

        #region Object Members

        public override int GetHashCode() {
            return this.Guid.GetHashCode();
        }
        public override bool Equals(object obj) {
            if (obj is Theme) {
                return ((Theme) obj).Guid == Guid;
            }
            return false;
        }

        public Object Clone() {
            return VeldaTia.Util.SerializableUtils.Clone(this);
        }

        public override string ToString() {
            return base.ToString() +
                "[Guid=" + this.Guid +
                "][Name='" + this.Name +
                "'][ParentGuid=" + this.ParentGuid +
                "][Styles=" + this.Styles +
                "][DefaultGeneralStyle=" + this.DefaultGeneralStyle +
                "][DefaultFieldStyle=" + this.DefaultFieldStyle +
                "][DefaultGroupStyle=" + this.DefaultGroupStyle +
                "][DefaultTextStyle=" + this.DefaultTextStyle + "]";
        }

        #endregion

        #region Member Variables

        // Member variables ---------------------------
        private string m_name;
        /// <summary>
        /// Each new instance draws its own Guid, so two separately built themes are never Equal.
        /// </summary>
        private Guid m_guid = System.Guid.NewGuid();
        /// <summary>
        /// Guid.Empty means no parent; Flatten's ancestor walk stops at it.
        /// </summary>
        private Guid m_basedOnGuid;

        private StyleList m_styles = new StyleList();
        /// <summary>
        /// Default style Guids, one per Style.Types value; each stays Guid.Empty until set through
        /// Default, AddDefaultStyle or SetDefaults.
        /// </summary>
        private Guid m_defaultColumnStyle;
        private Guid m_defaultFieldStyle;
        private Guid m_defaultGeneralStyle;
        private Guid m_defaultGroupStyle;
        private Guid m_defaultPictureStyle;
        private Guid m_defaultTableStyle;
        private Guid m_defaultTextStyle;

        // Static members -----------------------------

        private static NLog.Logger g_logger = LogManager.GetLogger(typeof(Theme).FullName);

        #endregion

        #region Properties

        // Properties ---------------------------------
        public string Name {
            get { return m_name; }
            set { m_name = value; }
        }
        public Guid Guid {
            get { return m_guid; }
            set { m_guid = value; }
        }
        public Guid ParentGuid {
            get { return m_basedOnGuid; }
            set { m_basedOnGuid = value; }
        }
        public Guid DefaultColumnStyle {
            get { return m_defaultColumnStyle; }
            set { m_defaultColumnStyle = value; }
        }
        public Guid DefaultFieldStyle {
            get { return m_defaultFieldStyle; }
            set { m_defaultFieldStyle = value; }
        }
        public Guid DefaultGeneralStyle {
            get { return m_defaultGeneralStyle; }
            set { m_defaultGeneralStyle = value; }
        }
        public Guid DefaultGroupStyle {
            get { return m_defaultGroupStyle; }
            set { m_defaultGroupStyle = value; }
        }
        public Guid DefaultPictureStyle {
            get { return m_defaultPictureStyle; }
            set { m_defaultPictureStyle = value; }
        }
        public Guid DefaultTableStyle {
            get { return m_defaultTableStyle; }
            set { m_defaultTableStyle = value; }
        }
        public Guid DefaultTextStyle {
            get { return m_defaultTextStyle; }
            set { m_defaultTextStyle = value; }
        }

        /// <summary>
        /// Every read builds a new theme with a new Guid, so nothing is cached and two reads are
        /// not Equal. It holds a base Style plus field, group and text styles built from it, each
        /// registered as the default of its type; the column, picture and table defaults stay
        /// empty.
        /// </summary>
        public static Theme BaseTheme {
            get {
                Theme theme = new Theme();
                Style baseStyle = new Style();

                theme.AddDefaultStyle(baseStyle);
                theme.AddDefaultStyle(new FieldStyle(baseStyle, true));
                theme.AddDefaultStyle(new GroupStyle(baseStyle, true));
                theme.AddDefaultStyle(new TextStyle(baseStyle, true));

                return theme;
            }
        }

        /// <summary>
        /// Copies only the seven Guids, not the styles they name; GetDefaultStyle searches this
        /// theme's own list, so those styles must also be present here to be returned.
        /// </summary>
        public void SetDefaults(Theme theme) {
            DefaultColumnStyle = theme.DefaultColumnStyle;
            DefaultFieldStyle = theme.DefaultFieldStyle;
            DefaultGeneralStyle = theme.DefaultGeneralStyle;
            DefaultGroupStyle = theme.DefaultGroupStyle;
            DefaultPictureStyle = theme.DefaultPictureStyle;
            DefaultTableStyle = theme.DefaultTableStyle;
            DefaultTextStyle = theme.DefaultTextStyle;
        }

        /// <summary>
        /// A null style is never a default; otherwise a match with any of the seven default slots
        /// counts.
        /// </summary>
        public bool IsDefault(Style style) {
            return style != null &&
                (DefaultColumnStyle == style.Guid ||
                 DefaultFieldStyle  == style.Guid ||
                 DefaultGeneralStyle == style.Guid ||
                 DefaultGroupStyle == style.Guid ||
                 DefaultPictureStyle == style.Guid ||
                 DefaultTableStyle == style.Guid ||
                 DefaultTextStyle == style.Guid);
        }

        /// <summary>
        /// Each attribute maps a Style subclass to an element name so XmlSerializer can write and
        /// read the mixed list with its real types; a new subclass stored here needs its own entry.
        /// </summary>
        [XmlArrayItem(ElementName = "TableStyle", IsNullable = true, Type = typeof(TableStyle))]
        [XmlArrayItem(ElementName = "FieldStyle", IsNullable = true, Type = typeof(FieldStyle))]
        [XmlArrayItem(ElementName = "GroupStyle", IsNullable = true, Type = typeof(GroupStyle))]
        [XmlArrayItem(ElementName = "PictureStyle", IsNullable = true, Type = typeof(PictureStyle))]
        [XmlArrayItem(ElementName = "Style", IsNullable = true, Type = typeof(Style))]
        [XmlArrayItem(ElementName = "TextStyle", IsNullable = true, Type = typeof(TextStyle))]
        [XmlArrayItem(ElementName = "InlineTextStyle", IsNullable = true, Type = typeof(InlineTextStyle))]
        [XmlArrayItem(ElementName = "ColumnStyle", IsNullable = true, Type = typeof(ColumnStyle))]
        public StyleList Styles {
            get { return m_styles; }
            set { m_styles = value; }
        }

        public Style GetStyle(Element element) {
            return GetStyle(element, null);
        }
        /// <summary>
        /// The element's own style is searched through the parent chain, but the fallback default
        /// comes from this theme only, never from an ancestor. With themes null only this theme is
        /// searched, and element must not be null.
        /// </summary>
        public Style GetStyle(Element element, ThemeList themes) {
            Style style = FindStyle(element.Style, themes);
            if (style == null) {
                style = GetDefaultStyle(element.StyleType);
            }
            return style;
        }
        /// <summary>
        /// Searches this theme first, then each ancestor reached by ParentGuid in themes, stopping
        /// at the first match or when the next parent is not in the list; null themes limits the
        /// search to this theme.
        /// </summary>
        public Style FindStyle(Guid styleGuid, ThemeList themes) {
            Theme theme = this;
            Style style = null;
            while (style == null && theme != null) {
                style = theme.Styles.Find(styleGuid);
                // find parent in the list of themes
                theme = themes == null ? null : themes.Find(theme.ParentGuid);
            }
            return style;
        }

        /// <summary>
        /// Write-only: stores the style's Guid in the slot matching its Type, replacing any earlier
        /// default of that type. A type outside the seven cases is ignored, and a null value throws
        /// when Type is read.
        /// </summary>
        public Style Default {
            set {
                switch (value.Type) {
                    case Style.Types.Column:
                        m_defaultColumnStyle = value.Guid;
                        break;
                    case Style.Types.Field:
                        m_defaultFieldStyle = value.Guid;
                        break;
                    case Style.Types.General:
                        m_defaultGeneralStyle = value.Guid;
                        break;
                    case Style.Types.Group:
                        m_defaultGroupStyle = value.Guid;
                        break;
                    case Style.Types.Picture:
                        m_defaultPictureStyle = value.Guid;
                        break;
                    case Style.Types.Table:
                        m_defaultTableStyle = value.Guid;
                        break;
                    case Style.Types.Text:
                        m_defaultTextStyle = value.Guid;
                        break;
                }
            }
        }

        /// <summary>
        /// Throws ArgumentException for a type with no slot, whereas the Default setter silently
        /// ignores such a type.
        /// </summary>
        public Style GetDefaultStyle(Style.Types styleType) {
            Guid styleGuid;

            switch (styleType) {
                case Style.Types.Column:
                    styleGuid = this.DefaultColumnStyle;
                    break;
                case Style.Types.Field:
                    styleGuid = this.DefaultFieldStyle;
                    break;
                case Style.Types.General:
                    styleGuid = this.DefaultGeneralStyle;
                    break;
                case Style.Types.Group:
                    styleGuid = this.DefaultGroupStyle;
                    break;
                case Style.Types.Picture:
                    styleGuid = this.DefaultPictureStyle;
                    break;
                case Style.Types.Table:
                    styleGuid = this.DefaultTableStyle;
                    break;
                case Style.Types.Text:
                    styleGuid = this.DefaultTextStyle;
                    break;
                default:
                    throw new ArgumentException( string.Format("Invalid Style Type: {0}", styleType), "styleType");
            }

            return Styles.Find(styleGuid);
        }

        /// <summary>
        /// Adding a second style of the same type moves the default to it but leaves the first one
        /// in Styles.
        /// </summary>
        public void AddDefaultStyle(Style style) {
            Styles.Add(style);
            Default = style;
        }

        public Theme Flatten(ThemeList themes) {
            return Flatten(this, themes);
        }

        /// <summary>
        /// Create a new theme that combines all the styles from the theme and its parent themes
        /// </summary>
        /// <returns>The combined theme</returns>
        public static Theme Flatten(Theme theme, ThemeList themes) {

            g_logger.Debug("Flattening theme: {0}", theme.Name);

            // Find the theme
            Theme curTheme = themes.Find(theme.Guid);
            // themes must not be null, since it is searched directly; the copy held there, matched
            // by Guid, is preferred, and the passed instance is used only when the list has none.
            if (curTheme == null) {
                curTheme = theme;
            }

            // All work happens on a clone, and each of its styles is replaced by that style's
            // Flatten result against the clone.
            Theme flatTheme = (Theme) curTheme.Clone();

            // flatten all styles
            for (int i = 0; i < flatTheme.Styles.Count; i++) {
                flatTheme.Styles[i] = flatTheme.Styles[i].Flatten(flatTheme, themes);
            }
            // Copy the styles of the parent themes
            Theme thm = flatTheme;
            // Walks ancestors nearest first and adds only styles whose Guid is not yet present, so
            // a nearer theme wins. A theme with A, a parent with A and B, and a grandparent with B
            // and C yields A from the theme, B from the parent and C from the grandparent. The
            // walk ends at an empty ParentGuid or a parent missing from themes, and ancestor
            // default Guids are not copied.
            while (thm != null && thm.ParentGuid != Guid.Empty) {
                // find parent in the list of themes
                thm = themes.Find(thm.ParentGuid);

                if (thm != null) {                      
                    foreach (Style style in thm.Styles) {
                        if (flatTheme.Styles.Find(style.Guid) == null) {
                            flatTheme.Styles.Add(style.Flatten(flatTheme, themes));
                        }
                    }
                }
            }

            // Clearing the parent makes the result self-contained, so FindStyle on it never
            // searches past it.
            flatTheme.ParentGuid = Guid.Empty;

            g_logger.Debug("Flattened theme: {0}", flatTheme);

            return flatTheme;
        }
        #endregion
    }
}
