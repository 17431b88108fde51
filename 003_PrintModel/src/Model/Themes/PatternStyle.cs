namespace VeldaTia.FormBuilder.Model.Themes {
	using System;
	using System.Drawing;
	using System.Xml.Serialization;
	using VeldaTia.Util;

	///<summary>
	/// Defines the pattern displayed in a field view. Allows and on and off
	/// fill and fill color.
	///</summary>
	[Serializable()]
	public class PatternStyle : ICloneable {
		
		private bool m_hasFill = false;
		private bool m_hasPattern = false;
		private System.Drawing.Drawing2D.HatchStyle m_pattern = System.Drawing.Drawing2D.HatchStyle.Cross;
		private System.Drawing.Color m_patternColor = System.Drawing.Color.Black;
		/// <summary>
		/// Both colours start opaque, so Transparency reads 0 on a new instance.
		/// </summary>
		private System.Drawing.Color m_fillColor = System.Drawing.Color.White;

		/// <summary>Default constructor.</summary>
		public PatternStyle() {
		}

		/// <summary>Constructor that takes colors to set.</summary>
		public PatternStyle(System.Drawing.Color fillColor, System.Drawing.Color patternColor) {
			// The colours keep whatever alpha they are given. Transparency is later derived from
			// the fill colour's alpha alone.
			this.m_patternColor = patternColor;
			this.m_fillColor = fillColor;
		}

		/// <summary>
		/// True has a fill style.
		/// </summary>
		public bool HasFill {
			get {
				return this.m_hasFill;
			}
			set {
				this.m_hasFill = value;
			}
		}
		
		/// <summary>
		/// True has a pattern style.
		/// </summary>
		public bool HasPattern {
			get {
				return this.m_hasPattern;
			}
			set {
				this.m_hasPattern = value;
			}
		}
		
		/// <summary>
		/// The hatch style to use when filling.
		/// </summary>
		public System.Drawing.Drawing2D.HatchStyle Pattern {
			get {
				return this.m_pattern;
			}
			set {
				this.m_pattern = value;
			}
		}

		/// <summary>The red component of the fill color (0-255)</summary>
		public byte FillRed {
			get {
				return this.m_fillColor.R;
			}
			set {
				// Color is an immutable struct, so each channel setter rebuilds the colour and
				// carries the current alpha over.
				this.m_fillColor = System.Drawing.Color.FromArgb(this.m_fillColor.A, value, this.m_fillColor.G, this.m_fillColor.B);
			}
		}
		
		/// <summary>The green component of the fill color (0-255)</summary>
		public byte FillGreen {
			get {
				return this.m_fillColor.G;
			}
			set {
				this.m_fillColor = System.Drawing.Color.FromArgb(this.m_fillColor.A, this.m_fillColor.R, value, this.m_fillColor.B);
			}
		}
		
		/// <summary>The blue component of the fill color (0-255)</summary>
		public byte FillBlue {
			get {
				return this.m_fillColor.B;
			}
			set {
				this.m_fillColor = System.Drawing.Color.FromArgb(this.m_fillColor.A, this.m_fillColor.R, this.m_fillColor.G, value);
			}
		}
		
		/// <summary>The complete red, green, blue fill color (transparency is ignored).</summary>
		[System.Xml.Serialization.XmlIgnore()]
		public System.Drawing.Color FillColor {
			// This property is excluded from XML, so the colour persists through the byte channel
			// properties and Transparency. The getter always returns an opaque colour, and the
			// setter drops the value's alpha.
			get {
				return System.Drawing.Color.FromArgb(this.m_fillColor.R, this.m_fillColor.G, this.m_fillColor.B);
			}
			set {
				this.m_fillColor = System.Drawing.Color.FromArgb(this.m_fillColor.A, value.R, value.G, value.B);
			}
		}

		/// <summary>The red component of the pattern color (0-255)</summary>
		public byte PatternRed {
			get {
				return this.m_patternColor.R;
			}
			set {
				this.m_patternColor = System.Drawing.Color.FromArgb(this.m_patternColor.A, value, this.m_patternColor.G, this.m_patternColor.B);
			}
		}
		
		/// <summary>The green component of the pattern color (0-255)</summary>
		public byte PatternGreen {
			get {
				return this.m_patternColor.G;
			}
			set {
				this.m_patternColor = System.Drawing.Color.FromArgb(this.m_patternColor.A, this.m_patternColor.R, value, this.m_patternColor.B);
			}
		}
		
		/// <summary>The blue component of the pattern color (0-255)</summary>
		public byte PatternBlue {
			get {
				return this.m_patternColor.B;
			}
			set {
				this.m_patternColor = System.Drawing.Color.FromArgb(this.m_patternColor.A, this.m_patternColor.R, this.m_patternColor.G, value);
			}
		}
		
		/// <summary>The complete red, green, blue pattern color (transparency is ignored).</summary>
		[System.Xml.Serialization.XmlIgnore()]
		public System.Drawing.Color PatternColor {
			get {
				return System.Drawing.Color.FromArgb(this.m_patternColor.R, this.m_patternColor.G, this.m_patternColor.B);
			}
			set {
				this.m_patternColor = System.Drawing.Color.FromArgb(this.m_patternColor.A, value.R, value.G, value.B);
			}
		}

		/// <summary>The percent transparency to use for patterns and pattern colors (0-100)</summary>
		public int Transparency {
			get {
				// This reads the fill alpha only. For example, alpha 128 gives (255 - 128) * 100 /
				// 255 = 49 after integer division.
				return (255 - this.m_fillColor.A) * 100 / 255;
			}
			set {
				// This sets the same alpha on both colours. For example, 50 gives 50 * 255 / 100 =
				// 127, which reads back as 50. Values outside 0 to 100 give an alpha outside 0 to
				// 255, and Color.FromArgb then throws ArgumentException.
				this.m_fillColor = System.Drawing.Color.FromArgb(((100 - value) * 255 / 100), this.m_fillColor.R, this.m_fillColor.G, this.m_fillColor.B);
				this.m_patternColor = System.Drawing.Color.FromArgb(((100 - value) * 255 / 100), this.m_patternColor.R, this.m_patternColor.G, this.m_patternColor.B);
			}
		}
		
		/// <summary>Creates a usable fill brush based on the settings.</summary>
		public System.Drawing.Brush CreateFillBrush() {
			// The pattern colour draws the hatch lines over the fill colour as background, and
			// both carry the shared alpha. A new brush is created on every call, and the caller
			// owns and disposes it.
			if (this.m_hasPattern) {
				return (new System.Drawing.Drawing2D.HatchBrush(this.m_pattern, this.m_patternColor, this.m_fillColor));
			}
			else {
				return (new System.Drawing.SolidBrush(this.m_fillColor));
			}
		}

		/// <summary>Clones this style</summary>
		public Object Clone() {
			return SerializableUtils.Clone(this);
		}
		
		/// <summary>Formats this object as a string.</summary>
		public override string ToString() {
			return base.ToString() + "[HasFill=" + this.HasFill + "][HasPattern=" + this.HasPattern + "][Pattern=" + this.Pattern + "][FillColor=" + this.FillColor + "][PatternColor=" + this.PatternColor + "][Transparency=" + this.Transparency + "]";
		}
	}
}
