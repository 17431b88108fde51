namespace VeldaTia.FormBuilder.Model.Themes
{
	using System;
	using NLog;
	using VeldaTia.Util;

	
	/// <summary>
	/// Contains paragraph information for laying out paragraphs.
	/// </summary>
	[Serializable()]
	public class ParagraphStyle : ICloneable {

		private static Logger g_logger = LogManager.GetLogger(typeof(ParagraphStyle).FullName);
		
		/// <summary>
		/// New paragraphs default to justified text aligned to the top.
		/// </summary>
		private HorizontalAlignment m_horizontalAlignment = HorizontalAlignment.Justified;
		private VerticalAlignment m_verticalAlignment = VerticalAlignment.Top;
		/// <summary>
		/// Inside and outside margins are two separate ParagraphMargins objects, so changing one
		/// never changes the other.
		/// </summary>
		private ParagraphIndentation m_indentation = new ParagraphIndentation();
		private ParagraphSpacing m_spacing = new ParagraphSpacing();
		private ParagraphMargins m_outsideMargins = new ParagraphMargins();
		private ParagraphMargins m_insideMargins = new ParagraphMargins();

		/// <summary>
		/// Constructs a paragraph object with a line spacing of 1.
		/// </summary>
		public ParagraphStyle() {
			// ParagraphSpacing's own default already sets Line to 1. This assignment keeps single
			// spacing for every new ParagraphStyle regardless of that default.
			this.m_spacing.Line = 1;
		}

		/// <summary>Horizontal alignment specification.</summary>
		public HorizontalAlignment HorizontalAlignment {
			get {
				return this.m_horizontalAlignment;
			}
			set {
				this.m_horizontalAlignment = value;
			}
		}
		
		/// <summary>Vertical alignment specification.</summary>
		public VerticalAlignment VerticalAlignment {
			get {
				return this.m_verticalAlignment;
			}
			set {
				this.m_verticalAlignment = value;
			}
		}
		
		/// <summary>Paragraph indentation object</summary>
		public ParagraphIndentation Indentation {
			get {
				return this.m_indentation;
			}
			set {
				this.m_indentation = value;
			}
		}
		
		/// <summary>Paragraph spacing object</summary>
		public ParagraphSpacing Spacing {
			get {
				return this.m_spacing;
			}
			set {
				// Setters store the given object without copying, so an assigned Spacing,
				// Indentation or margins object stays shared with the caller. Null is also
				// accepted.
				this.m_spacing = value;
			}
		}
		
		/// <summary>Paragraph outside margin object</summary>
		public ParagraphMargins OutsideMargins {
			get {
				return this.m_outsideMargins;
			}
			set {
				this.m_outsideMargins = value;
			}
		}
		
		/// <summary>Paragraph inside margin object</summary>
		public ParagraphMargins InsideMargins {
			get {
				return this.m_insideMargins;
			}
			set {
				this.m_insideMargins = value;
			}
		}

		/// <summary>Clones this style</summary>
		public Object Clone() {
			return SerializableUtils.Clone(this);
		}
		
		/// <summary>Writes this style as a formatted string.</summary>
		public override string ToString() {
			return base.ToString() + "[HorizontalAlignment=" + this.HorizontalAlignment + "][VerticalAlignment=" + this.VerticalAlignment + "][Indentation=" + this.Indentation + "][Spacing=" + this.Spacing + "][OutsideMargins=" + this.OutsideMargins + "][InsideMargins=" + this.InsideMargins + "]";
		}
	}
}
