using System;
using System.ComponentModel;
using System.Windows.Forms;
using VeldaTia.FormBuilder.Model.Themes;
using VeldaTia.Model;
using VeldaTia.Util;

namespace VeldaTia.FormBuilder.Model {
	/// <summary>
	/// An element is an abstract base class for any item that represents part
	/// of the form.  Possible sub-elements are a text, field, and group.
	/// </summary>
	[Serializable]
	public abstract class Element : AbstractRelativelyOrderedNamedItem, ICloneable {
		/// <summary>
		/// An enumeration of the different methods of allowing a user to enter 
		/// info in this element.  A default value indicates the parent object 
		/// should be looked at.  Handwritten indicates the user must write stuff 
		/// out.  Typed indicates the user must type stuff in.  handwritten or 
		/// typed indicates the user has a choice.
		/// </summary>
		public enum EntryMethods {
			/// <summary>
			/// Default is value 0, so it is also the zero value of the enum. The Int* setters cast
			/// raw integers, so reordering members changes what stored numbers mean.
			/// </summary>
			Default,
			Handwritten,
			Typed,
			HandwrittenOrTyped
		}

		private string m_description = "";
		private bool m_show = true;
		private CheckState m_fillable = CheckState.Indeterminate;
		/// <summary>
		/// Guid.Empty means no style. SwitchTheme falls back to it when no match is found.
		/// </summary>
		private Guid m_style = Guid.Empty;

		/// <summary>
		/// Create element for the purpose of XML serialization.  Do not use
		/// this for programmitic creation of elements.
		/// </summary>
		protected Element() {
		}

        public Element(string name)
            : base(name) {
		}

        /// <summary>
        /// Only the name and the members below are copied. Style copies the Guid, so the copy
        /// points at the same theme style.
        /// </summary>
        public Element(Element element)
            : base(element.Name) {
			NameShown = element.NameShown;
			Fillable = element.Fillable;
			Description = element.Description;
			Style = element.Style;
		}

		/// <summary>
		/// The type of style that applies to this element.
		/// </summary>
		public abstract Themes.Style.Types StyleType {
			get;
		}

		/// <summary>
		/// Whether the name of the element should be displayed when printed
		/// out.
		/// </summary>
		public bool NameShown {
			get { return m_show; }
			set { m_show = value; }
		}

		/// <summary>
		/// Whether the user should be able to fill out this element.
		/// </summary>
		public CheckState Fillable {
			get { return m_fillable; }
			set { m_fillable = value; }
		}

		/// <summary>
		/// A description to tell the user what to do
		/// </summary>
		public string Description {
			get { return m_description; }
			set { m_description = value; }
		}

		/// <summary>
		/// The GUID of the style used to render this element
		/// </summary>
		public Guid Style {
			get { return m_style; }
			set { m_style = value; }
		}

        /// <summary>
        /// Switch elements that had styles not in the given theme with
        /// their equivalents to that theme.
        /// </summary>
        /// <param name="currentTheme">theme currently loaded by the document</param>
        /// <param name="newTheme">Theme to potentially switch styles to</param>
		public virtual void SwitchTheme(Theme currentTheme, Theme newTheme) {
			// Matching order: first by Guid in the new theme, then by the name the current theme
			// gives that Guid. For example, a style named "Heading" with a Guid unknown to the new
			// theme maps to the new theme's "Heading". Otherwise Style becomes Guid.Empty.
			Themes.Style newStyle = newTheme.Styles.Find(Style);
			if(newStyle == null) {
				Themes.Style oldStyle = currentTheme.Styles.Find(Style);
				if(oldStyle != null) {
					newStyle = newTheme.Styles.FindByName(oldStyle.Name);
				}
			}
			if(newStyle != null) {
				Style = newStyle.Guid;
			} else {
				Style = Guid.Empty;
			}
		}

        public object Clone() {
			return SerializableUtils.Clone(this);
		}

		public override string ToString() {
			return base.ToString() + "[NameShown=" + NameShown
				+ "][Fillable=" + Fillable + "][Description='" + Description
				+ "'][Style=" + Style + "]";
		}
	}
}
