namespace VeldaTia.FormBuilder.Model {
	using System;
	using System.Collections.Specialized;
	using System.Xml.Serialization;

	/// <summary>
	/// <para>
	/// Represents a filed object that ties the view, its label, its type, and
	/// associated style to a single serializable object.
	/// </para>
	/// <para>
	/// This class inherits from the base element type and represents an informational
	/// object for the printer.
	/// </para>
	/// </summary>
	[Serializable()]
	public class Field : Element {
		
		/// <summary>Defines the allowable field types.</summary>
		public enum FieldTypes {
			/// <summary>Normal field type (everything but check boxes)</summary>
			Normal = 0,
			/// <summary>Check box field type.</summary>
			CheckBox
		}

		/// <summary>
		/// Normal is the zero value, so setting IntType to 0 also yields it.
		/// </summary>
		private FieldTypes m_fieldType = FieldTypes.Normal;

		/// <summary>
		/// Defines all of the allowable entry methods. Entry methods describe
		/// the type of information to be entered by the user. For example, free
		/// text or singleselection. Uses values from <see cref="VeldaTia.FormBuilder.Model.Element"/>
		/// </summary>
		private EntryMethods m_entryMethod = EntryMethods.Default;
		/// <summary>
		/// The single string goes to FieldLength's guid-only constructor, so this default has an
		/// empty Name and Examples and a Length of 0.
		/// </summary>
		private VeldaTia.FormBuilder.Model.Themes.FieldLength m_fieldLength = new VeldaTia.FormBuilder.Model.Themes.FieldLength("4");
		/// <summary>
		/// This collection is created once and never replaced. Values has no setter, so callers and
		/// the XML serializer fill this same instance through the getter.
		/// </summary>
		private StringCollection m_values = new StringCollection();

		/// <summary>
		/// As defined in the base class <see cref="VeldaTia.FormBuilder.Model.Element"/>, 
		/// all elements must implement a default constructor.
		/// </summary>
		public Field() {
		}
		
		/// <summary>
		/// As defined in the base class <see cref="VeldaTia.FormBuilder.Model.Element"/>, 
		/// all elements must implement a name constructor that does at least nothing more than 
		/// call its parent.
		/// </summary>
		/// <param name="name">The name string to set.</param>
		public Field(string name) : base(name) {
		}
		
		/// <summary>
		/// As defined in the base class <see cref="VeldaTia.FormBuilder.Model.Element"/>, 
		/// all elements must implement a copy constructor that does at least nothing more than 
		/// call its parent with the object.
		/// </summary>
		/// <param name="field">The field model object to copy.</param>
		public Field(Field field) : base(field) {
			// FieldLength is assigned by reference, so the copy and the source share one
			// FieldLength object, and edits to its Name or Length show in both.
			this.Type = field.Type;
			this.EntryMethod = field.EntryMethod;
			this.FieldLength = field.FieldLength;
			// Values are re-added one by one so the copy owns a separate collection, and adding to
			// one field's list leaves the other unchanged.
			foreach (string value in field.Values) {
				this.m_values.Add(value);
			}
		}
		
		/// <summary>
		/// The field style type to use (always field style).
		/// </summary>
		public override VeldaTia.FormBuilder.Model.Themes.Style.Types StyleType {
			get {
				return VeldaTia.FormBuilder.Model.Themes.Style.Types.Field;
			}
		}

		/// <summary>
		/// The fieldType to use for this field <see cref="Field.FieldTypes"/>. (Defaults to Normal)
		/// </summary>
		public FieldTypes Type {
			get {
				return this.m_fieldType;
			}
			set {
				this.m_fieldType = value;
			}
		}
		
		/// <summary>
		/// The fieldType specified as an integer.
		/// </summary>
		public int IntType {
			// This setter is write-only and has no check. The cast stores any int, so a value such
			// as 5 becomes an undefined FieldTypes member rather than an error.
			set {
				this.m_fieldType = (FieldTypes) value;
			}
		}
		
		/// <summary>
		/// The entry method to use for this field <see cref="VeldaTia.FormBuilder.Model.Element"/> EntryMethods>. (Defaults to Default)
		/// </summary>
		public EntryMethods EntryMethod {
			get {
				return this.m_entryMethod;
			}
			set {
				this.m_entryMethod = value;
			}
		}
		
		/// <summary>
		/// The entryMethod specified as an integer.
		/// </summary>
		public int IntEntryMethod {
			// This is the same unchecked cast as IntType, so out-of-range integers are stored
			// without complaint.
			set {
				this.m_entryMethod = (EntryMethods) value;
			}
		}
		
		/// <summary>
		/// <para>
		/// The length of the field in a known unit defined later. For example, "8" (some assumed unit)
		/// </para>
		/// </summary>
		public VeldaTia.FormBuilder.Model.Themes.FieldLength FieldLength {
			get {
				return this.m_fieldLength;
			}
			set {
				this.m_fieldLength = value;
			}
		}
		
		/// <summary>
		/// The collection of preselected entries to use for the field. (Always empty string for free text fields).
		/// </summary>
		[XmlArrayItem(ElementName="Value", IsNullable=true, Type=typeof(System.String))]
		public StringCollection Values {
			get {
				return this.m_values;
			}
		}
		
		/// <summary>
		/// <para>Returns all of the data related to this field element.</para>
		/// 
		/// <para><b>Note:</b> This implementation appends data to the base class implementation.</para>
		/// </summary>
		/// <returns>The formatted string of all class data.</returns>
		public override string ToString() {
			return base.ToString() + "[Type=" + this.Type + "][EntryMethod=" + this.EntryMethod + "][FieldLength=" + this.FieldLength + "][Values=" + this.Values + "]";
		}
	}
}
