namespace VeldaTia.FormBuilder.Model.Themes
{
	using System;
	using System.Drawing;
	using System.Xml.Serialization;
	
	/// <summary>
	/// <para>
	/// Defines a set of attributes that is applied to <see cref="VeldaTia.FormBuilder.Model.Field"/>s. 
	/// Recall that a <see cref="VeldaTia.FormBuilder.Model.Field"/> is the actual place to enter information 
	/// on a form. Fields are composed of a label and a value region.
	/// </para>
	/// <para>
	/// This style inherits all attributes defined in the base class <see cref="VeldaTia.FormBuilder.Model.Themes.Style"/>.
	/// Recall that the style class provides support for defining text, paragraph, fill, and border
	/// styles for the label part of a field. In addition to that, this class contains nested styles
	/// that define both fill and line styles for the value part of a field. 
	/// </para>
	/// <para>
	/// Lastly, this style contains attributes that allow you to define the overall style of the
	/// entry region of a field, as well as the sries of letter boxes if that style is chosen.
	/// </para>
	/// </summary>
	[Serializable()]
	public class FieldStyle : Style
	{
		/// <summary>
		/// Field initializers run before the base constructor, so these three objects already exist
		/// when base(style, basedOn) runs. The constructor may replace them with clones.
		/// </summary>
		private FillStyle m_fieldFill = new FillStyle();
		private LineStyle m_fieldLine = new LineStyle();
		private FillableStyle m_fieldFillable = new FillableStyle();
		
		///<summary>
		/// Defines various types of entry boxes for fields. 
		///</summary>
		public enum EntryStyleTypes {
			/// <summary>A field is presented on only one line.</summary>
			Line = 0,
			/// <summary>Field text is wrapped as needed for presentation in the view window.</summary>
			Boxed,
			/// <summary>(Not Implemented. Defined for future use.)</summary>
			LetterBoxes
		}
		
		/// <summary>
		/// Line is the default entry style, and the constructor overwrites it only when copying
		/// from another FieldStyle.
		/// </summary>
		private FieldStyle.EntryStyleTypes m_entryStyle = FieldStyle.EntryStyleTypes.Line;
		private FontStyle m_fieldValueFontStyle = new FontStyle();

		/// <summary>
		/// Creates a field style that is not based on another style.
		/// </summary>
		public FieldStyle(): this((Style) null, false) {
		}
		
		/// <summary>
		/// As all other derived style classes, the FieldStyle must implement a constructor that takes an Style base class. 
		/// </summary>
		/// <remarks>
		/// This constructor serves two separate purposes that are very handy during runtime. In both cases,
		/// the parameter "style" is provided with the <c>style.Guid</c> as the child's <c>Style.ParentGuid</c>
		/// parameter. <br/><br/>
		/// 
		/// When the basedOn parameter is true this constructor makes a copy of all style attributes and changes
		/// the guid to defien a new style used by the child class. This is useful in situations where you
		/// want to start off with a default style and tweak the values slightly to create a new style. <br/>
		/// 
		/// When the basedOn parameter is false this constructor creates empty instances of all defined style classes. 
		/// </remarks>
		/// <param name="style">
		/// A working instance of the base type
		/// </param>
		/// <param name="basedOn">
		/// When true, this instance is set with the fields of the base. When false,
		/// this instance references the base and contains empty fields in the style classes.
		/// </param>
		public FieldStyle(Style style, bool basedOn) : base(style, basedOn) {
			// The is test is false for null, so the default constructor and a parent that is not a
			// FieldStyle both take the else branch. This branch runs whatever basedOn is.
			if (style is FieldStyle) {
				// Nested styles are cloned so later edits to this style's fill, line, fillable or
				// value font never reach the source style. EntryStyle is an enum and copies by
				// value.
				this.FieldFillStyle = (FillStyle) ((FieldStyle)style).FieldFillStyle.Clone();
				this.FieldLineStyle = (LineStyle) ((FieldStyle)style).FieldLineStyle.Clone();
				this.FieldFillableStyle = (FillableStyle) ((FieldStyle)style).FieldFillableStyle.Clone();
				this.EntryStyle = ((FieldStyle)style).EntryStyle;
				this.FieldValueFontStyle = (FontStyle) ((FieldStyle)style).FieldValueFontStyle.Clone();
			} else {
				// Set has border to true on default
				this.FieldLineStyle.HasColor = true;
				System.Collections.Specialized.StringCollection changedProperties = new System.Collections.Specialized.StringCollection();
				changedProperties.Add("FieldLineStyle.HasColor");
				this.SetChangedPropertyNames(changedProperties);
			}
		}
		
		/// <summary>
		/// <para>Contains the fill attributes of the view portion of a field, for example,
		/// a fill color can be specified, or a pattern.</para>
		/// 
		/// <para>Note: the fill of the label portion of a field can be specified with the style
		/// attribute of the base class <see cref="VeldaTia.FormBuilder.Model.Themes.Style.FillStyle"/>.</para>
		/// </summary>
		public FillStyle FieldFillStyle {
			get {
				return this.m_fieldFill;
			}
			set {
				// Setters keep the reference they are given without cloning, so an assigned style
				// object stays shared with the caller.
				this.m_fieldFill = value;
			}
		}
		
		/// <summary>
		/// <para>Contains the line style of the view portion of a field, for example,
		/// the line width of line color.</para>
		/// 
		/// <para>Note: the border of the label portion of a field can be specified with the style
		/// attribute of the base class <see cref="VeldaTia.FormBuilder.Model.Themes.Style.LineStyle"/>.</para>
		/// </summary>
		public LineStyle FieldLineStyle {
			get {
				return this.m_fieldLine;
			}
			set {
				this.m_fieldLine = value;
			}
		}
		
		/// <summary>
		/// <para>Contains the fillable attributes for this field. The fillable style attributes
		/// is used to control what type of form user can override fill and border properties
		/// for a particular field.</para>
		/// </summary>
		public FillableStyle FieldFillableStyle {
			get {
				return this.m_fieldFillable;
			}
			set {
				this.m_fieldFillable = value;
			}
		}
		
		/// <summary>
		/// Defines how the view box appears during editing (only supports line type
		/// at this time). Defaults to <c>EntryStyles.Line</c>
		/// </summary>
		public FieldStyle.EntryStyleTypes EntryStyle {
			get {
				return this.m_entryStyle;
			}
			set {
				this.m_entryStyle = value;
			}
		}
		
		/// <summary>
		/// Controls the view box font style attributes. This controls the font
		/// attributes of the text entered inside the view box.
		/// </summary>
		public FontStyle FieldValueFontStyle {
			get {
				return this.m_fieldValueFontStyle;
			}
			set {
				this.m_fieldValueFontStyle = value;
			}
		}
		
		/// <summary>
		/// This method simply returns what derived class we are.
		/// </summary>
		public override Style.Types Type {
			get {
				// Fixed per class, so a FieldStyle always reports Field whatever its parent style
				// was.
				return Style.Types.Field;
			}
		}

		/// <summary>
		/// Writes all of the info in this object as a string describing the style.
		/// 
		/// Note, this implementation appends style class info to the string containing "this".
		/// </summary>
		/// <returns>A string containing the style information</returns>
		public override string ToString() {
			// The nested styles are appended after the base style text in the order line, fill,
			// fillable, entry style, value font.
			return base.ToString() + "[FieldLineStyle=" + this.FieldLineStyle + "]" + "[FieldFillStyle=" + this.FieldFillStyle + "]" + "[FieldFillableStyle=" + this.FieldFillableStyle + "]" + "[EntryStyle=" + this.EntryStyle + "]" + "[FieldValueFontStyle=" + this.FieldValueFontStyle + "]";
		}
	}
}
