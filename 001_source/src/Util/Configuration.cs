/*
 * Holds application settings: registration details, recent files, placement of the main, child and
 * print preview windows, tip display state and custom colours. Most window values and the colours
 * get their starting values from protected virtual Default properties read once in the
 * constructor, so a subclass changes defaults by overriding them. After that, the stored fields
 * change only through the public setters. The tip values start from field initializers instead.
 * CopyFromCommon merges selected fields from a second configuration.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Xml.Serialization;
using VeldaTia.Collections;

namespace VeldaTia.Util
{
    #region Configuration class
    /// <summary>
    /// Marked Serializable, so all its fields, private ones included, take part in runtime
    /// serialization.
    /// </summary>
    [Serializable]
    public class Configuration
    {
        #region public Configuration()
        /// <summary>
        /// The Default properties are virtual and called from here, so overrides run before any
        /// derived constructor body and must not depend on fields it sets; derived field
        /// initializers have already run.
        /// </summary>
        public Configuration()
        {
            // The defaults are read only here: changing what a Default property returns does not
            // alter an instance that already exists.
            m_appMaximized = DefaultMaximized;
            // Rectangle and Size are structs, so each field gets its own copy of the default.
            m_appBounds = DefaultBounds;
            m_hideWhenMinimized = DefaultHideWhenMinimized;
            m_showInNotificationArea = DefaultShowInNotificationArea;
            m_childMaximized = DefaultChildMaximized;
            m_childSize = DefaultChildSize;
            m_printPreviewMaximized = DefaultPrintPreviewMaximized;
            m_printPreviewBounds = DefaultPrintPreviewBounds;
            m_customColors = DefaultCustomColors;
        }
        #endregion public Configuration()

        #region User registration values
        #region public string RegisteredUserFullName
        /// <summary>
        /// Registration fields have no defaults and stay null until set or copied in.
        /// </summary>
        public string RegisteredUserFullName
        {
            get { return m_registeredUserFullName; }
            set { m_registeredUserFullName = value; }
        }
        private string m_registeredUserFullName;
        #endregion public string RegisteredUserFullName
        #region public string RegisteredUserInitials
        public string RegisteredUserInitials
        {
            get { return m_registeredUserInitials; }
            set { m_registeredUserInitials = value; }
        }
        private string m_registeredUserInitials;
        #endregion public string RegisteredUserInitials
        #region public string RegisteredUserCompany
        public string RegisteredUserCompany
        {
            get { return m_registeredUserCompany; }
            set { m_registeredUserCompany = value; }
        }
        private string m_registeredUserCompany;
        #endregion public string RegisteredUserCompany
        #endregion User registration values

        #region public string RegistrationKey
        public string RegistrationKey
        {
            get { return m_registrationKey; }
            set { m_registrationKey = value; }
        }
        private string m_registrationKey;
        #endregion public string RegistrationKey

        #region public IList RecentFiles
        /// <summary>
        /// Each XML array element is named File and typed string, and IsNullable lets null entries
        /// be written as elements marked nil.
        /// </summary>
        [XmlArrayItem(ElementName = "File", IsNullable = true, Type = typeof (string))]
        public IList RecentFiles
        {
            // No setter: the list is created with the object, so callers edit its entries in place
            // rather than replace it.
            get { return m_recentFiles; }
        }

        private IList m_recentFiles = new ArrayList();
        #endregion public IList RecentFiles

        #region public bool ApplicationMaximized
        public bool ApplicationMaximized
        {
            get { return m_appMaximized; }
            set { m_appMaximized = value; }
        }

        /// <summary>
        /// Protected, so XML serialization skips it; it only seeds the field in the constructor, as
        /// every Default property below does.
        /// </summary>
        protected virtual bool DefaultMaximized
        {
            get { return false; }
        }

        private bool m_appMaximized;
        #endregion public bool ApplicationMaximized

        #region public Rectangle ApplicationBounds
        public Rectangle ApplicationBounds
        {
            get { return m_appBounds; }
            set { m_appBounds = value; }
        }

        protected virtual Rectangle DefaultBounds
        {
            // X 100, Y 100, width 600, height 500, so the window's bottom-right corner starts at
            // (700, 600).
            get { return new Rectangle(100, 100, 600, 500); }
        }

        private Rectangle m_appBounds;
        #endregion public Rectangle ApplicationBounds

        #region public bool HideWhenMinimized
        public bool HideWhenMinimized
        {
            get { return m_hideWhenMinimized; }
            set { m_hideWhenMinimized = value; }
        }

        protected virtual bool DefaultHideWhenMinimized
        {
            get { return false; }
        }

        private bool m_hideWhenMinimized;
        #endregion public bool HideWhenMinimized

        #region public bool ShowInNotificationArea
        public bool ShowInNotificationArea
        {
            get { return m_showInNotificationArea; }
            set { m_showInNotificationArea = value; }
        }

        protected virtual bool DefaultShowInNotificationArea
        {
            get { return false; }
        }

        private bool m_showInNotificationArea;
        #endregion public bool ShowInNotificationArea

        #region public bool ShowTipsAtStartup
        public bool ShowTipsAtStartup
        {
            get { return m_showTipsAtStartup; }
            set { m_showTipsAtStartup = value; }
        }

        /// <summary>
        /// Tip settings start from field initializers, not Default properties, so there is nothing
        /// to override for them; LastTipIndex starts at -1.
        /// </summary>
        private bool m_showTipsAtStartup = true;
        #endregion public bool ShowTipsAtStartup

        #region public int LastTipIndex
        public int LastTipIndex
        {
            get { return m_lastTipIndex; }
            set { m_lastTipIndex = value; }
        }

        private int m_lastTipIndex = -1;
        #endregion public int LastTipIndex

        #region Child window and print preview settings
        #region public bool ChildMaximized
        public bool ChildMaximized
        {
            get { return m_childMaximized; }
            set { m_childMaximized = value; }
        }

        protected virtual bool DefaultChildMaximized
        {
            get { return false; }
        }

        private bool m_childMaximized;
        #endregion public bool ChildMaximized
        #region public Size ChildSize
        public Size ChildSize
        {
            get { return m_childSize; }
            set { m_childSize = value; }
        }

        /// <summary>
        /// Width 400, height 300; child windows keep only a size, no stored position.
        /// </summary>
        protected virtual Size DefaultChildSize
        {
            get { return new Size(400, 300); }
        }

        private Size m_childSize;
        #endregion public Size ChildSize
        #region public bool PrintPreviewMaximized
        public bool PrintPreviewMaximized
        {
            get { return m_printPreviewMaximized; }
            set { m_printPreviewMaximized = value; }
        }

        protected virtual bool DefaultPrintPreviewMaximized
        {
            // The only Default flag here that returns true, so print preview starts maximized
            // while the main and child windows do not.
            get { return true; }
        }

        private bool m_printPreviewMaximized;
        #endregion public bool PrintPreviewMaximized
        #region public Rectangle PrintPreviewBounds
        public Rectangle PrintPreviewBounds
        {
            get { return m_printPreviewBounds; }
            set { m_printPreviewBounds = value; }
        }

        protected virtual Rectangle DefaultPrintPreviewBounds
        {
            // Same rectangle as DefaultBounds, but a separate property, so each can be overridden
            // alone.
            get { return new Rectangle(100, 100, 600, 500); }
        }

        private Rectangle m_printPreviewBounds;
        #endregion public Rectangle PrintPreviewBounds
        #endregion Child window and print preview settings

        #region public int[] CustomColors
        /// <summary>
        /// Each array element is written as a ColorValue element.
        /// </summary>
        [XmlArrayItem(ElementName = "ColorValue")]
        public int[] CustomColors
        {
            // Returns the stored array itself, so changing an element changes this configuration.
            get { return m_customColors; }
            set { m_customColors = value; }
        }

        /// <summary>
        /// Override to supply other starting values; whatever array it returns is stored as is.
        /// </summary>
        protected virtual int[] DefaultCustomColors
        {
            get
            {
                // Sixteen entries, each 255*65536 + 255*256 + 255 = 16711680 + 65280 + 255 =
                // 16777215 (0xFFFFFF), with all three low bytes at 255. A new array is built on
                // every call, so edits made through CustomColors never reach the default.
                return new int[]
                           {
                               255*65536 + 255*256 + 255,
                               255*65536 + 255*256 + 255,
                               255*65536 + 255*256 + 255,
                               255*65536 + 255*256 + 255,
                               255*65536 + 255*256 + 255,
                               255*65536 + 255*256 + 255,
                               255*65536 + 255*256 + 255,
                               255*65536 + 255*256 + 255,
                               255*65536 + 255*256 + 255,
                               255*65536 + 255*256 + 255,
                               255*65536 + 255*256 + 255,
                               255*65536 + 255*256 + 255,
                               255*65536 + 255*256 + 255,
                               255*65536 + 255*256 + 255,
                               255*65536 + 255*256 + 255,
                               255*65536 + 255*256 + 255
                           };
            }
        }

        private int[] m_customColors;
        #endregion public int[] CustomColors

        #region public virtual void CopyFromCommon(Configuration commonConfig)
        public virtual void CopyFromCommon(Configuration commonConfig)
        {
            // Only the company and the registration key are copied, and only when non-null and
            // non-empty, so a blank common value never clears a local one; full name and initials
            // stay as they are. A null commonConfig throws NullReferenceException.
            if (commonConfig.RegisteredUserCompany != null && commonConfig.RegisteredUserCompany != "")
            {
                RegisteredUserCompany = commonConfig.RegisteredUserCompany;
            }
            if (commonConfig.RegistrationKey != null && commonConfig.RegistrationKey != "")
            {
                RegistrationKey = commonConfig.RegistrationKey;
            }
        }
        #endregion public virtual void CopyFromCommon(Configuration commonConfig)

        #region public override string ToString()
        public override string ToString()
        {
            // Each stored value is followed by its Default counterpart where one exists, so
            // overrides can be compared with the values in effect.
            return base.ToString() +
                   "[RegisteredUserFullName='" + RegisteredUserFullName + "']" +
                   "[RegisteredUserInitials='" + RegisteredUserInitials + "']" +
                   "[RegisteredUserCompany='" + RegisteredUserCompany + "']" +
                   "[RegistrationKey='" + RegistrationKey + "']" +
                   "[RecentFiles=" + TypedCollection.Join(RecentFiles, ",") + "]" +
                   "[ApplicationMaximized=" + ApplicationMaximized + "]" +
                   "[DefaultMaximized=" + DefaultMaximized + "]" +
                   "[ApplicationBounds=" + ApplicationBounds + "]" +
                   "[DefaultBounds=" + DefaultBounds + "]" +
                   "[HideWhenMinimized=" + HideWhenMinimized + "]" +
                   "[DefaultHideWhenMinimized=" + DefaultHideWhenMinimized + "]" +
                   "[ShowInNotificationArea=" + ShowInNotificationArea + "]" +
                   "[DefaultShowInNotificationArea=" + DefaultShowInNotificationArea + "]" +
                   "[ShowTipsAtStartup=" + ShowTipsAtStartup + "]" +
                   "[LastTipIndex=" + LastTipIndex + "]" +
                   "[ChildMaximized=" + ChildMaximized + "]" +
                   "[DefaultChildMaximized=" + DefaultChildMaximized + "]" +
                   "[ChildSize=" + ChildSize + "]" +
                   "[DefaultChildSize=" + DefaultChildSize + "]" +
                   "[PrintPreviewMaximized=" + PrintPreviewMaximized + "]" +
                   "[DefaultPrintPreviewMaximized=" + DefaultPrintPreviewMaximized + "]" +
                   "[PrintPreviewBounds=" + PrintPreviewBounds + "]" +
                   "[DefaultPrintPreviewBounds=" + DefaultPrintPreviewBounds + "]" +
                   "[CustomColors=" + CustomColors + "]" +
                   "[DefaultCustomColors=" + DefaultCustomColors + "]";
        }
        #endregion public override string ToString()
    }
    #endregion Configuration class
}
