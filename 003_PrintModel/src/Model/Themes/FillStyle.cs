namespace VeldaTia.FormBuilder.Model.Themes {
	using System;
	using VeldaTia.Util;
	
	/// <summary>
	/// The fill style contains fill information for an object. Fill information
	/// is generally a pattern and/or a shadow. 
	/// </summary>
	[Serializable()]
	public class FillStyle : ICloneable {
		
		/// <summary>
		/// PatternStyle takes the fill colour first. The fill pattern is white under black pattern
		/// lines, and the shadow pattern reverses this to black under white.
		/// </summary>
		private PatternStyle m_fillPattern = new PatternStyle(System.Drawing.Color.White, System.Drawing.Color.Black);
		private PatternStyle m_shadowPattern = new PatternStyle(System.Drawing.Color.Black, System.Drawing.Color.White);
		private Shadow m_shadow = new Shadow();
		
		/// <summary>Pattern fill style.</summary>
		public PatternStyle FillPattern {
			get {
				return this.m_fillPattern;
			}
			set {
				this.m_fillPattern = value;
			}
		}
		
		/// <summary>Shadow fill style.</summary>
		public PatternStyle ShadowPattern {
			get {
				return this.m_shadowPattern;
			}
			set {
				this.m_shadowPattern = value;
			}
		}
		
		/// <summary>Shadow object.</summary>
		public Shadow Shadow {
			get {
				return this.m_shadow;
			}
			set {
				this.m_shadow = value;
			}
		}

		/// <summary>Clone this object.</summary>
		public Object Clone() {
			// Clone is delegated to SerializableUtils, and the nested PatternStyle and Shadow
			// types are both marked [Serializable].
			return SerializableUtils.Clone(this);
		}
		
		/// <summary>Write this object.</summary>
		public override string ToString() {
			return base.ToString() + "[FillPattern=" + this.FillPattern + "][ShadowPattern=" + this.ShadowPattern + "][Shadow=" + this.Shadow + "]";
		}
	}
}
