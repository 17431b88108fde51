namespace VeldaTia.FormBuilder.Model.Themes
{
	using System;
	
	/// <summary>
	/// <para>
	/// Contains a little bit of info for the GUI about particlar number of
	/// characters in all of the fields on a form. 
	/// </para>
	/// <para>
	/// If no field length is defined for the fields
	/// the GUI will use what ever field length the guid defaults to (which is set to 10 by
	/// default). However, granted that your special about form designing, you may
	/// want to define some strict form field lengths. (Possibly according to form standards).
	/// </para>
	/// <para>
	/// You may define an arbitrary number of field lengths.
	/// For example: if you want 10 and 15 to be the form standards, you would
	/// define those in the guid's form editor. When you bring your guid to the
	/// GUI, you can then choose to apply these constrained field lengths when
	/// adding fields on the form.
	/// </para>
	/// </summary>
	[Serializable()]
	public class FieldLength {

		/// <summary>Sets an empty name</summary>
		public FieldLength() {
		}
		
		/// <summary>Sets the guid only</summary>
		/// <param name="guid">The guid to set field length to</param>
		public FieldLength(string guid) {
			// Only the guid is set here. Name and Examples keep their "" initializers and Length
			// stays 0.
			this.m_guid = guid;
		}
		
		/// <summary>Sets the name and guid</summary>
		/// <param name="name">A name suitable for display</param>
		/// <param name="examples">Examples of what could be entered into the field</param>
		/// <param name="length">The character length of the field</param>
		/// <param name="guid">The guid to set to</param>
		public FieldLength(string name, string examples, int length, string guid) : this(guid) {
			// Chained through this(guid), so the guid is assigned before the remaining fields.
			this.m_name = name;
			this.m_examples = examples;
			this.m_length = length;
		}
		
		/// <summary>Returns the name instead of the object info (useful for display)</summary>
		/// <returns>The name</returns>
		public override string ToString() {
			// Returns Name alone, so a guid-only instance prints as an empty string and two
			// lengths with the same name print identically.
			return m_name;
		}
		
		/// <summary>The name given to the field.</summary>
		public string Name {
			get {
				return this.m_name;
			}
			set {
				this.m_name = value;
			}
		}
		
		/// <summary>An example of what could be entered in the fields (suitable for display).</summary>
		public string Examples {
			get {
				return this.m_examples;
			}
			set {
				this.m_examples = value;
			}
		}
		
		/// <summary>The field length as a number of characters. (Currently arbitrary, but should be near a systems font width.</summary>
		public int Length {
			get {
				return this.m_length;
			}
			set {
				this.m_length = value;
			}
		}
		
		/// <summary>The guid string used to define the field length. String is a 16 characters translated from Form. See Form for more details.</summary>
		public string GUID {
			get {
				return this.m_guid;
			}
			set {
				// Stored as given, with no length or format check made here.
				this.m_guid = value;
			}
		}
		
		/// <summary>
		/// Initializers run before every constructor body, so an instance from the default
		/// constructor has empty strings and 0, not null.
		/// </summary>
		private string m_name = "";
		private string m_examples = "";
		private int m_length = 0;
		private string m_guid = "";
	}
}
