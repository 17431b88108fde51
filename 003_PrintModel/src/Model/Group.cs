using System;
using System.Collections;
using System.Xml.Serialization;
using VeldaTia.FormBuilder.Model.Themes;
using VeldaTia.Model;

namespace VeldaTia.FormBuilder.Model {
	/// <summary>
	/// A group of elements
	/// </summary>
	[Serializable]
	public class Group : Element {
		private ElementList m_elementsList = new ElementList();
		private EntryMethods m_entryMethod = EntryMethods.Default;
		private bool m_hasVisualStyle = true;
		/// <summary>
		/// Kept at 1 or more by the setter. 1 means the group appears once.
		/// </summary>
		private int m_repeatCount = 1;
		private bool m_repeatAsTable = false;

		public Group() {
		}

		public Group(string name) : base(name) {
		}

		/// <summary>
		/// Children are added with AddRange, not cloned, so both groups hold the same element
		/// instances.
		/// </summary>
		public Group(Group group) : base(group) {
			EntryMethod = group.EntryMethod;
			HasVisualStyle = group.HasVisualStyle;
			RepeatCount = group.RepeatCount;
			RepeatAsTable = group.RepeatAsTable;
			Elements.AddRange(group.Elements);
		}

		public override Themes.Style.Types StyleType {
			get { return Themes.Style.Types.Group; }
		}

		/// <summary>
		/// The default mechanism for entering data in this group.
		/// </summary>
		public EntryMethods EntryMethod {
			get { return m_entryMethod; }
			set { m_entryMethod = value; }
		}

		/// <summary>
		/// Write-only and unchecked, like Document.IntPageFlow.
		/// </summary>
		public int IntEntryMethod {
			set { m_entryMethod = (EntryMethods) value; }
		}

		/// <summary>
		/// Whether or not the group has a visual style when printed out.
		/// </summary>
		public bool HasVisualStyle {
			get { return m_hasVisualStyle; }
			set { m_hasVisualStyle = value; }
		}

		/// <summary>
		/// The number of times this group should be repeated.
		/// </summary>
		public int RepeatCount {
			get { return m_repeatCount; }
			set { 
				// Zero and negative counts throw, so the field never drops below 1.
				if(value < 1) {
					throw new ArgumentException(
						"Repeat Count must be more than 0: " + value);
				}
				m_repeatCount = value; 
			}
		}

		/// <summary>
		/// Whether to show the group as a table instead of subgroups.
		/// </summary>
		public bool RepeatAsTable {
			get { return m_repeatAsTable; }
			set { m_repeatAsTable = value; }
		}

		/// <summary>
		/// All the elements within this group.
		/// </summary>
		[XmlArrayItem(ElementName = "Group", IsNullable = true, 
			Type = typeof(Group))]
		[XmlArrayItem(ElementName = "Field", IsNullable = true, 
			Type = typeof(Field))]
		[XmlArrayItem(ElementName = "Text", IsNullable = true,
			Type = typeof(Text))]
		public ElementList Elements {
			get { return m_elementsList; }
		}

		/// <summary>
		/// Two passes are needed because an ordering item may refer to a sibling that comes later
		/// in the list. Every new ID must exist before any reference is rewritten.
		/// </summary>
		public override void RegenerateIDs() {
			base.RegenerateIDs();
			Hashtable idLookup = new Hashtable();
			foreach(object item in Elements) {
				Element element = (Element) item;
				string oldId = element.ID;
				element.RegenerateIDs();
				// Maps each child's old ID to its new one, for example "a" to "x".
				idLookup[oldId] = element.ID;
			}
			foreach(object item in Elements) {
				Element element = (Element) item;
				foreach(OrderingItem orderItem in element.Ordering) {
					// Empty or null references are left as they are. An ID that is not a sibling's
					// old ID becomes null, because a Hashtable indexer returns null for missing
					// keys.
					if(orderItem.ElementID != null && orderItem.ElementID != "") {
						orderItem.ElementID = (string)
							idLookup[orderItem.ElementID];
					}
				}
			}
		}
		
		/// <summary>
		/// The group's own style is remapped first, then each child recursively, all against the
		/// same pair of themes.
		/// </summary>
		public override void SwitchTheme(Theme currentTheme, Theme newTheme) {
			base.SwitchTheme(currentTheme, newTheme);
			foreach(Element element in Elements) {
				element.SwitchTheme(currentTheme, newTheme);
			}
		}
		
		public override string ToString() {
			return base.ToString() 
				+ "[HasVisualStyle=" + HasVisualStyle + "][RepeatCount=" 
				+ RepeatCount + "][RepeatAsTable=" + RepeatAsTable 
				+ "][EntryMethod=" + EntryMethod + "][Elements=" + Elements 
				+ "]";
		}
    }
}
