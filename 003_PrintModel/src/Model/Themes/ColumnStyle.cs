using System;

namespace VeldaTia.FormBuilder.Model.Themes {
	/// <summary>
	/// A style applicable to a column
	/// </summary>
	[Serializable]
	public class ColumnStyle : Style {
		/// <summary>
		/// FillStyle and FontStyle live in VeldaTia namespaces, so Style's reflection expands these
		/// into dotted names like "HeadingFillStyle.X". This lets them take part in flattening.
		/// </summary>
		private FillStyle m_headingFill = new FillStyle();
		private FontStyle m_headingText = new FontStyle();

		/// <summary>
		/// The fill style of the column heading.
		/// </summary>
		public FillStyle HeadingFillStyle {
			get { return m_headingFill; }
			set { m_headingFill = value; }
		}

		/// <summary>
		/// The font style of the column heading.
		/// </summary>
		public FontStyle HeadingFontStyle {
			get { return m_headingText; }
			set { m_headingText = value; }
		}

		/// <summary>
		/// A fixed Column value. It picks the "StyleType.Column.Text" resource when a based-on name
		/// is built.
		/// </summary>
		public override Types Type {
			get { return Types.Column; }
		}
	}
}
