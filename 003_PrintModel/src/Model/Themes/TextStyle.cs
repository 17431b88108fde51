using System;
using System.Xml.Serialization;

namespace VeldaTia.FormBuilder.Model.Themes
{
	/// <summary>
	/// <para>
	/// Defines the attributes applied to <see cref="VeldaTia.FormBuilder.Model.Text"/> elements.
	/// </para>
	/// <para>
	/// Besides the attributes of the base class <see cref="VeldaTia.FormBuilder.Model.Themes.Style"/>,
	/// a text style names, per inline style, the <see cref="InlineTextStyle"/> of the theme
	/// that marked-up parts of the text are printed in.
	/// </para>
	/// </summary>
	[Serializable()]
	public class TextStyle : Style
	{
		/// <summary>
		/// The inline styles that parts of a text can be marked with.
		/// </summary>
		public enum InlineStyle {
			Plain,
			Bold,
			Italic,
			Script,
			Strikethrough,
			Subscript,
			Superscript,
			Typewriter,
			Underline
		}

		/// <summary>
		/// The GUID of the theme's inline text style used for one inline style.
		/// </summary>
		[Serializable()]
		public class InlineStyleGuid {
			private string m_name;
			private Guid m_guid;

			/// <summary>
			/// XmlSerializer needs this parameterless constructor to rebuild entries when a style
			/// is read back.
			/// </summary>
			public InlineStyleGuid() {
			}

			public InlineStyleGuid(string name, Guid guid) {
				m_name = name;
				m_guid = guid;
			}

			[XmlAttribute("name")]
			public string Name {
				get { return m_name; }
				set { m_name = value; }
			}

			[XmlAttribute("guid")]
			public Guid Guid {
				get { return m_guid; }
				set { m_guid = value; }
			}
		}

		/// <summary>
		/// Starts as an empty array, not null, so GetInlineGuid can loop without a null check.
		/// </summary>
		private InlineStyleGuid[] m_inlineStyleGuids = new InlineStyleGuid[0];

		/// <summary>
		/// As all other derived style classes, the TextStyle must implement a default constructor.
		/// </summary>
		public TextStyle() {
		}

		/// <summary>
		/// Copy a style, possibly making the copy based on it.
		/// </summary>
		/// <param name="style">A working instance of the base type</param>
		/// <param name="basedOn">Whether the copy is based on the given style</param>
		public TextStyle(Style style, bool basedOn) : base(style, basedOn) {
		}

		/// <summary>
		/// The GUIDs of the theme's inline text styles, one per inline style name.
		/// </summary>
		[XmlArrayItem(ElementName = "InlineStyleGuid", Type = typeof(InlineStyleGuid))]
		public InlineStyleGuid[] InlineStyleGuids {
			get { return m_inlineStyleGuids; }
			// A null value is stored as an empty array, so the getter never returns null.
			set { m_inlineStyleGuids = value != null ? value : new InlineStyleGuid[0]; }
		}

		/// <summary>
		/// The GUID of the theme's inline text style for the named inline style,
		/// or <c>Guid.Empty</c> when there is none.
		/// </summary>
		public Guid GetInlineGuid(string name) {
			foreach (InlineStyleGuid inlineStyleGuid in m_inlineStyleGuids) {
				// Matching is ordinal and case-sensitive, unlike StringToInlineStyle, which
				// ignores case. With duplicate names the first entry wins.
				if (inlineStyleGuid.Name == name) {
					return inlineStyleGuid.Guid;
				}
			}
			// Guid.Empty also means "none", so an entry whose GUID is Guid.Empty reads the same as
			// a missing entry.
			return Guid.Empty;
		}

		/// <summary>
		/// The inline style with the given name (case is ignored).
		/// </summary>
		public static InlineStyle StringToInlineStyle(string inlineStyle) {
			// Throws on null, on an empty string or on an unknown name. Enum.Parse also accepts
			// numbers and comma lists, so "3" gives Script and "Bold, Italic" gives 1|2, which is
			// also Script.
			return (InlineStyle) Enum.Parse(typeof(InlineStyle), inlineStyle, true);
		}

		/// <summary>
		/// This method simply returns what derived class we are.
		/// </summary>
		public override Style.Types Type {
			get {
				return Style.Types.Text;
			}
		}
	}
}
