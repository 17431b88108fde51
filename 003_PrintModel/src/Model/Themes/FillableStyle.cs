/*
 * Describes how a fillable item looks before it is filled in: one of three fonts, a type style,
 * whether colour applies, and a colour. The colour is held in one field and exposed both as a
 * Color, which XML serialization skips, and as Red, Green and Blue bytes, so XML carries it as
 * three channels.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using VeldaTia.Util;


namespace VeldaTia.FormBuilder.Model.Themes {
	/// <summary>
	/// A styling applied to be applied to an item until filled out.
	/// </summary>
	[Serializable]
	public class FillableStyle : ICloneable {
		/// <summary>
		/// Fonts available to fill stuff out.  PDF Forms only offer the three
		/// available.
		/// </summary>
		public enum FieldFont {
			Courier,
			Helvetica,
			Times
		}
		
		private bool m_hasColor = true;
		private Color m_color = Color.Black;
		private FieldFont m_font = FieldFont.Helvetica;
		private FontStyle.TypeStyle m_fontStyle = Themes.FontStyle.TypeStyle.Regular;

		public FillableStyle() {
		}

		public FieldFont Font {
			get { return m_font; }
			set { m_font = value; }
		}

		public FontStyle.TypeStyle FontStyle {
			get { return m_fontStyle; }
			set { m_fontStyle = value; }
		}

		public bool HasColor {
			get { return m_hasColor; }
			set { m_hasColor = value; }
		}

		/// <summary>
		/// Each channel setter rebuilds the colour from the other two stored channels at full
		/// alpha; for example, setting Red to 200 on black gives (255, 200, 0, 0).
		/// </summary>
		public byte Red {
			get { return m_color.R; }
			set {
				m_color = Color.FromArgb(value, m_color.G, m_color.B); 
			}
		}

		public byte Green {
			get { return m_color.G; }
			set {
				m_color = Color.FromArgb(
					m_color.R, value, m_color.B); 
			}
		}

		public byte Blue {
			get { return m_color.B; }
			set {
				m_color = Color.FromArgb(
					m_color.R, m_color.G, value); 
			}
		}

		[XmlIgnore]
		public Color Color {
			// The getter always returns the colour fully opaque, and the setter keeps the stored
			// alpha while taking only the RGB of the given value.
			get { return Color.FromArgb(
					m_color.R, m_color.G, m_color.B);}
			set { 
				m_color = Color.FromArgb(
					m_color.A, value.R, value.G, value.B); 
			}
		}

		public object Clone() {
			return SerializableUtils.Clone(this);
		}

		public override string ToString() {
			return base.ToString() 
				+ "[Color=" + Color + "]";
		}
    }
}
