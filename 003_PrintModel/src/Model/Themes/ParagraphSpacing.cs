namespace VeldaTia.FormBuilder.Model.Themes
{
	using System;
	using VeldaTia.Util;

	
	/// <summary>
	/// Defines spacing information for paragraphs.
	/// </summary>
	[Serializable()]
	public class ParagraphSpacing : ICloneable {

		/// <summary>
		/// The parameterless constructor sets 0 before, 0 after and a line factor of 1. No
		/// constructor or setter validates the values, so negatives are kept as given.
		/// </summary>
		private decimal m_before;
		private decimal m_after;
		private decimal m_line;

		/// <summary>
		/// Creates a spacing object and initializes it to (0, 0, 1).
		/// </summary>
		public ParagraphSpacing() : this(0,0,1) {
		}
		
		/// <summary>
		/// Creates a spacing object and initializes it with values.
		/// </summary>
		/// <param name="before">Before paragraph</param>
		/// <param name="after">After paragraph</param>
		/// <param name="line">Distance between lines</param>
		public ParagraphSpacing(decimal before, decimal after, decimal line) {
			this.m_before = before;
			this.m_after = after;
			this.m_line = line;
		}

		/// <summary>Spacing before the paragraph in points</summary>
		public decimal Before {
			get {
				return this.m_before;
			}
			set {
				this.m_before = value;
			}
		}
		
		/// <summary>Spacing after the paragraph in points</summary>
		public decimal After {
			get {
				return this.m_after;
			}
			set {
				this.m_after = value;
			}
		}
		
		/// <summary>Spacing between the lines in multiples of 6 lpi</summary>
		public decimal Line {
			get {
				return this.m_line;
			}
			set {
				this.m_line = value;
			}
		}

		/// <summary>Clones this style</summary>
		public Object Clone() {
			// Clone is delegated to SerializableUtils rather than MemberwiseClone.
			return SerializableUtils.Clone(this);
		}
		
		/// <summary>Writes this style as a formatted string.</summary>
		public override string ToString() {
			return base.ToString() + "[Before=" + this.Before + "][After=" + this.After + "][Line=" + this.Line + "]";
		}
	}
}
