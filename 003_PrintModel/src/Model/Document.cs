using System;
using System.Xml.Serialization;
using VeldaTia.FormBuilder.Model.Themes;
using VeldaTia.Model;
using VeldaTia.Util;

namespace VeldaTia.FormBuilder.Model {
	/// <summary>
	/// A document including layout information.
	/// </summary>
	[Serializable]
	public class Document : Group {
		/// <summary>
		/// Version is not copied by the copy constructor below and is not set by Init, so it stays
		/// null until assigned or read from XML.
		/// </summary>
		private string m_version;
		private NumPages m_numPages = new NumPages();
		private int m_columns = 1;
		private PageFlow m_flow = PageFlow.Column;
		private decimal m_paperWidth;
		private decimal m_paperHeight;
		private Theme m_theme;
		private PageMargins m_pageMargins = new PageMargins();

		public Document() {
			Init();
		}

		public Document(string name) : base(name) {
			Init();
		}

		/// <summary>
		/// Init is not called here, so every layout value comes from the source. NumberOfPages and
		/// PageMargins are assigned by reference, so both documents share those objects.
		/// </summary>
		public Document(Document document) : base(document) {
			NumberOfPages = document.NumberOfPages;
			PageFlow = document.PageFlow;
			NumColumns = document.NumColumns;
			PaperWidth = document.PaperWidth;
			PaperHeight = document.PaperHeight;
			PageMargins = document.PageMargins;
			Theme = document.Theme;
		}

		public Document(Group group) : base(group) {
			Init();
		}

		/// <summary>
		/// Defaults to US Letter, 8.5 x 11 inches, with one inch on each side, which leaves a 6.5 x
		/// 9 inch content area. A new document is handwritten and fillable, while a plain Group
		/// defers with EntryMethods.Default.
		/// </summary>
		private void Init() {
			PaperWidth = 8.5M;
			PaperHeight = 11M;
			PageMargins = new PageMargins(1M, 1M, 1M, 1M);
            EntryMethod = EntryMethods.Handwritten;
            Fillable = System.Windows.Forms.CheckState.Checked;
		}

		/// <summary>
		/// The configuration document version.  Used for migrating to new versions.
		/// </summary>
		[XmlAttribute("version")]
		public string Version {
			get { return m_version; }
			set { m_version = value; }
		}

		/// <summary>
		/// The constraints on how many pages this document can be.
		/// </summary>
		public NumPages NumberOfPages {
			get { return m_numPages; }
			set { m_numPages = value; }
		}


		/// <summary>
		/// How the elements within a group flow across the page.
		/// </summary>
		public PageFlow PageFlow {
			get { return m_flow; }
			set { m_flow = value; }
		}

		/// <summary>
		/// Write-only. The cast does no range check, so any integer is stored even if it matches no
		/// PageFlow member.
		/// </summary>
		public int IntPageFlow {
			set {m_flow = (PageFlow) value; }
		}

		/// <summary>
		/// The number of columns on each page
		/// </summary>
		public int NumColumns {
			get { return m_columns; }
			set { m_columns = value; }
		}

		/// <summary>
		/// The width of the paper in inches
		/// </summary>
		public decimal PaperWidth {
			get { return m_paperWidth; }
			set { m_paperWidth = value; }
		}

		/// <summary>
		/// The length of the paper in inches
		/// </summary>
		public decimal PaperHeight {
			get { return m_paperHeight; }
			set { m_paperHeight = value; }
		}

		/// <summary>
		/// The safety margins for this document.
		/// </summary>
		public PageMargins PageMargins {
			get { return m_pageMargins; }
			set { m_pageMargins = value; }
		}

		/// <summary>
		/// The current theme this document uses and its since been flattened.
		/// </summary>
		public Theme Theme {
			get { return m_theme; }
			set { m_theme = value; }
		}

		/// <summary>
		/// Update the theme from the master list of themes.  This should
		/// be called after deserializing, or making changes to a theme.
		/// </summary>
		public void RefreshTheme(ThemeList themes) {
			// Switches to the theme already held, which replaces the stored flattened copy with a
			// fresh flattening from the list. Does nothing when no theme is set.
			if (Theme != null) {
				SwitchTheme(Theme, themes);
			}
		}

        /// <summary>
        /// Switch to a new theme from the list of themes from the perspective of this document.
        /// This method will switch to the new theme, then convert the style properties
        /// that are different from the theme into the new theme.
        /// </summary>
        /// <param name="newTheme">The theme to switch to</param>
        /// <param name="themes">The list of themes to possibly switch to</param>
        public void SwitchTheme(Theme newTheme, ThemeList themes) {
            // Flattening happens before the old Theme is replaced, because the lookup below still
            // needs the old Theme.Guid.
            Theme flattenedTheme = newTheme.Flatten(themes);
            if (Theme != null) {
                // Element styles are remapped against the list's copy of the current theme, not
                // the stored flattened one. If that theme is no longer in the list, styles are
                // left untouched but the theme is still replaced.
                Theme currentTheme = themes.Find(Theme.Guid);
                if (currentTheme != null) {
                    SwitchTheme(currentTheme, flattenedTheme);
                }
            }
            Theme = flattenedTheme;
        }

		
		public override string ToString() {
			return base.ToString() + "[NumberOfPages=" 
				+ NumberOfPages + "][PageFlow=" + PageFlow 
				+ "][NumColumns=" + NumColumns + "][PaperWidth=" 
				+ PaperWidth + "][PaperHeight=" + PaperHeight 
				+ "][PageMargins=" + PageMargins + "][Theme=" 
				+ Theme + "]";
		}
    }
}
