namespace VeldaTia.FormBuilder.Model
{
	using System;
	using System.Xml.Serialization;

	/// <summary>
	/// <para>
	/// Contains the implementation for text model object.
	/// </para>
	/// </summary>
	[Serializable()]
	public class Text : Element
	{
		/// <summary>
		/// Starts as an empty string, so ToString and callers see "" rather than null until Content
		/// is set. The setter does accept null.
		/// </summary>
		private string m_text = "";

		/// <summary>
		/// As defined in the base class <see cref="VeldaTia.FormBuilder.Model.Element"/>, 
		/// all elements must implement a default constructor.
		/// </summary>
		public Text()
		{
		}
		
		/// <summary>
		/// As defined in the base class <see cref="VeldaTia.FormBuilder.Model.Element"/>, 
		/// all elements must implement a name constructor that does at least nothing more than 
		/// call its parent.
		/// </summary>
		/// <param name="name">The name string to set.</param>
		public Text(string name) : base(name)
		{
		}
		
		/// <summary>
		/// As defined in the base class <see cref="VeldaTia.FormBuilder.Model.Element"/>, 
		/// all elements must implement a copy constructor that does at least nothing more than 
		/// call its parent with the object.
		/// </summary>
		/// <param name="text">The text model object to copy.</param>
		public Text(Text text) : base(text) {
			// Strings are immutable, so sharing the reference gives the copy independent content.
			this.Content = text.Content;
		}
		
		/// <summary>
		/// The text style type to use (always text style)
		/// </summary>
		public override VeldaTia.FormBuilder.Model.Themes.Style.Types StyleType {
			get {
				// Fixed per class, so every Text element reports the Text style type regardless of
				// its content.
				return VeldaTia.FormBuilder.Model.Themes.Style.Types.Text;
			}
		}

		/// <summary>
		/// The actual text content string. ( Defaults to "" )
		/// </summary>
		public string Content {
			get {
				return this.m_text;
			}
			set {
				this.m_text = value;
			}
		}
		
		/// <summary>
		/// <para>Returns all of the data related to this text element.</para>
		/// 
		/// <para><b>Note:</b> This implementation appends data to the base class implementation.</para>
		/// </summary>
		/// <returns>The serialized string of all class data.</returns>
		public override string ToString() {
			return base.ToString() + "[Context='" + this.Content + "']";
		}
	}
}
