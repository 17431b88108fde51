/*
 * Holds per-form display settings read by XmlSerializer: the form's name attribute, a help keyword
 * and navigator, and one ControlDisplayInfo entry per control. The entries live in a single
 * Hashtable keyed by control name. ControlDisplayInfo exposes that table as an IList through a
 * facade whose GetKey returns each entry's Name, so items added during deserialization become
 * reachable through the string indexer.
 */
namespace VeldaTia.Util {
	#region imports
	using System;
	using System.Collections;
	using System.Windows.Forms;
	using System.Xml.Serialization;
	#endregion
	
	public class FormDisplayInfo {
        private class ControlDisplayInfoList : VeldaTia.Collections.DictionaryListFacadeBase {
            public ControlDisplayInfoList(IDictionary dictionary) : base(dictionary) {}
            /// <summary>
            /// The cast means any value that is not a ControlDisplayInfo throws
            /// InvalidCastException when added.
            /// </summary>
            protected override object GetKey(object value) {
                ControlDisplayInfo info = (ControlDisplayInfo)value;
                return info.Name;
            }
                    
        }
        
		private IList m_controlDisplayInfoList;
		private IDictionary m_controlDisplayInfo = new Hashtable();
		private string m_name;
		private string m_helpKeyword;
		/// <summary>
		/// Topic is kept when the XML does not set a navigator.
		/// </summary>
		private HelpNavigator m_helpNavigator = HelpNavigator.Topic;

		public FormDisplayInfo() {
			// Built over the same Hashtable, so list additions and indexer lookups share one
			// store.
			this.m_controlDisplayInfoList = new ControlDisplayInfoList( this.m_controlDisplayInfo );
		}
		
	
		/// <summary>
		/// The name of the form the display properties in this collection should be applied to.
		/// </summary>
		[XmlAttribute("name")]
		public string Name {
			get { return this.m_name; }
			set { this.m_name = value; }	
		}
		
		
		public string HelpKeyword {
			get { return this.m_helpKeyword; }
			set { this.m_helpKeyword = value; }				
		}
		
		public HelpNavigator HelpNavigator {
			get { return this.m_helpNavigator; }
			set { this.m_helpNavigator = value; }							
		}
		
		/// <summary>
		/// Gets a <see cref="ControlDisplayInfo"/> object for a control 
		/// with name <c>controlName</c>
		/// </summary>
		public ControlDisplayInfo this[ string controlName ] { 
			get { 
                // A null or empty name returns null without a lookup, and an unknown name also
                // returns null because Hashtable yields null for missing keys.
                return ( controlName != null && controlName != "" ) ?
                    (ControlDisplayInfo)this.m_controlDisplayInfo[ controlName ]
                    : null; 
            }
		}
	
		/// <summary>
		/// The properties contained in this collection.
		/// </summary>
		[ XmlArrayItem( ElementName = "Control", IsNullable = true, Type = typeof( ControlDisplayInfo ) ) ]
		[ XmlArray( ElementName = "Controls", IsNullable = true ) ]
		public IList ControlDisplayInfo {
			// The property has no setter; XmlSerializer fills a get-only collection by adding
			// items to the existing list.
			get { return this.m_controlDisplayInfoList; }
		}
		public override string ToString() {
			return "FormDisplayInfo[Name='" + this.Name + "']"
				+ "[ControlDisplayInfo=" + this.ControlDisplayInfo	+ "]";
		}
	}
}
