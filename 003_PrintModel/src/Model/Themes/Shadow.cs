using System;

namespace VeldaTia.FormBuilder.Model.Themes
{
	///<summary>
	/// Defines the shadow in object like fields and blocks. Allows and on and off
	/// shadow and relative offset.
	///</summary>
	///<remarks>
	/// Defines a value that stands in for both the offset and the direction.
	/// You can use the either the offsets or the style values to calculate stuff.
	/// Styles are used to allow form designers to choose from a palette of wires offset amounts.
	///</remarks>
	[Serializable()]
	public class Shadow : ICloneable {
		
		///<summary>
		/// Defines the possible set of styles that can be used for the various lines.
		///</summary>
		public enum Styles {
			/// <summary>No shadow</summary>
			None = 0,
			/// <summary>Lower right shadow. Horizontal offset = 10 plus units and vertical offset = 10 plus units.</summary>
			LowerRight = 1,
			/// <summary>Lower left shadow. Horizontal offset = 10 negative units and vertical offset = 10 plus units.</summary> 
			LowerLeft = 2,
			/// <summary>Upper right shadow. Horizontal offset = 10 plus units and vertical offset = 10 negative units.</summary>
			UpperRight = 3,
			/// <summary>Upper left shadow. Horizontal offset = 10 negative units and vertical offset = 10 negative units.</summary>
			UpperLeft = 4,
			/// <summary>A custom style has values stored in the <see cref="VeldaTia.FormBuilder.Model.Themes.Shadow.HorizontalOffset"/> and the <see cref="VeldaTia.FormBuilder.Model.Themes.Shadow.VerticalOffset"/> attributes.</summary>
			Custom
		}
		
		private bool m_hasShadow = false;
		private bool m_hasCustomSize = false;
		private Styles m_shadowStyle = Styles.None;
		/// <summary>
		/// A new Shadow has style None yet offsets of 10 and 10. Assigning None through ShadowStyle
		/// later sets them to 0.
		/// </summary>
		private int m_horizontalOffset = 10;
		private int m_verticalOffset = 10;

		/// <summary>Default constructor.</summary>
		public Shadow() {
		}
		
		/// <summary>True if the object has a shadow.</summary>
		public bool HasShadow {
			// HasShadow and HasCustomSize have no setters, so they change only when ShadowStyle is
			// assigned.
			get {
				return this.m_hasShadow;
			}
		}
		
		/// <summary>True if the object has custom offsets.</summary>
		public bool HasCustomSize {
			get {
				return this.m_hasCustomSize;
			}
		}

		/// <summary>
		/// The shadow style to use. Uses <see cref="VeldaTia.FormBuilder.Model.Themes.Shadow.Styles"/>.
		/// </summary>
		public Shadow.Styles ShadowStyle {
			get {
				return this.m_shadowStyle;
			}
			set {
				this.m_shadowStyle = value;
				// Every style except None counts as having a shadow, including Custom.
				if (this.m_shadowStyle == Styles.None) {
					this.m_hasShadow = false;
				}
				else {
					this.m_hasShadow = true;
				}

				if (this.m_shadowStyle == Styles.Custom) {
					this.m_hasCustomSize = true;
				}
				else {
					this.m_hasCustomSize = false;
				}

				// Custom has no case, so it keeps the current offsets; switching from LowerLeft to
				// Custom starts at -10 and 10. An integer cast outside the enum likewise leaves
				// the offsets alone, while HasShadow becomes true.
				switch (this.m_shadowStyle) {
					case Styles.None:
						this.m_horizontalOffset = 0;
						this.m_verticalOffset = 0;
						break;
					case Styles.LowerRight:
						this.m_horizontalOffset = 10;
						this.m_verticalOffset = 10;
						break;
					case Styles.LowerLeft:
						this.m_horizontalOffset = -10;
						this.m_verticalOffset = 10;
						break;
					case Styles.UpperRight:
						this.m_horizontalOffset = 10;
						this.m_verticalOffset = -10;
						break;
					case Styles.UpperLeft:
						this.m_horizontalOffset = -10;
						this.m_verticalOffset = -10;
						break;
				}
			}
		}
		
		/// <summary>When custom, <see cref="VeldaTia.FormBuilder.Model.Themes.Shadow.ShadowStyle"/> is <c>Styles.Custom</c></summary>
		public int HorizontalOffset {
			get {
				return this.m_horizontalOffset;
			}
			// Setting an offset does not change ShadowStyle. If a preset style is assigned after
			// the offsets are set, the preset values overwrite them, so assign the style first.
			set {
				this.m_horizontalOffset = value;
			}
		}
		
		///<summary> When custom, <see cref="VeldaTia.FormBuilder.Model.Themes.Shadow.ShadowStyle"/> is <c>Styles.Custom</c></summary>
		public int VerticalOffset {
			get {
				return this.m_verticalOffset;
			}
			set {
				this.m_verticalOffset = value;
			}
		}

		/// <summary>Clones this style</summary>
		public object Clone() {
			return VeldaTia.Util.SerializableUtils.Clone(this);
		}
		
		/// <summary>Write this object as a string.</summary>
		public override string ToString() {
			return base.ToString() + "[HasShadow=" + this.HasShadow + "][HasCustomSize=" + this.HasCustomSize + "][ShadowStyle=" + this.ShadowStyle + "][HorizontalOffset=" + this.HorizontalOffset + "][VerticalOffset=" + this.VerticalOffset + "]";
		}	
	}
}
