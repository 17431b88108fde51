using System;

namespace VeldaTia.FormBuilder.Model.Themes
{
	/// <summary>
	/// <para>
	/// Defines a set of attributes that is applied to entire <see cref="VeldaTia.FormBuilder.Model.Group"/>s.
	/// Recall that a group applies to a set a continuous fields or 
	/// text elements that probably need to be treated in the same way.
	/// </para>
	/// <para>
	/// This style inherits all attributes defined in the base class <see cref="VeldaTia.FormBuilder.Model.Themes.Style"/>.
	/// Recall that the style class provides support for defining text, paragraph, fill, and border
	/// styles for all of the elements in a group. 
	/// </para>
	/// </summary>
	[Serializable()]
	public class GroupStyle : Style
	{
		/// <summary>
		/// This stays Guid.Empty until a value is assigned, and nothing in this class checks that a
		/// guid refers to an existing style. The style-copying constructor adds no copying of its
		/// own for this field.
		/// </summary>
		private Guid m_defaultFieldStyle = Guid.Empty;

		/// <summary>
		/// As all other derived style classes, the GroupStyle must implement a default constructor.
		/// </summary>
		public GroupStyle() {
		}
	
		/// <summary>
		/// As all other derived style classes, the GroupStyle must implement a constructor that takes an Style base class. 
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
		public GroupStyle(Style style, bool basedOn) : base(style, basedOn) {
		}

		/// <summary>
		/// The guid to use as a default Fiels style. (defaults to <c>Guid.Empty</c>)
		/// </summary>
		public Guid DefaultFieldStyle {
			get {
				return this.m_defaultFieldStyle;
			}
			// Guid is a value type, so the stored guid cannot later change through the caller's
			// variable.
			set {
				this.m_defaultFieldStyle = value;
			}
		}
		
		/// <summary>
		/// This method simply returns what derived class we are.
		/// </summary>
		public override Style.Types Type {
			// Fixed per class, so a GroupStyle reports Group even when built from a style of
			// another type.
			get {
				return Style.Types.Group;
			}
		}
		
		/// <summary>
		/// Writes all of the info in this object as a string describing the style.
		/// 
		/// Note, this implementation appends style class info to the string containing "this".
		/// </summary>
		/// <returns>A string containing the style information</returns>
		public override string ToString() {
			// The guid is appended in its standard hyphenated text form after the base style text.
			return base.ToString() + "[DefaultFieldStyle=" + this.DefaultFieldStyle + "]";
		}

	}
}
