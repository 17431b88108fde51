using System;

namespace VeldaTia.FormBuilder.Model.Themes {
	/// <summary>
	/// A style applicable to a table
	/// </summary>
	[Serializable]
	public class TableStyle : Style {
		/// <summary>
		/// These nested styles expand under reflection into paths like "CellFillStyle.X" and
		/// "CellGridStyle.X". Each leaf is inherited or tracked as changed on its own.
		/// </summary>
		private FillStyle m_cellFill = new FillStyle();
		private LineStyle m_cellGrid = new LineStyle();
		private FontStyle m_cellText = new FontStyle();
		private FillStyle m_columnHeadingFill = new FillStyle();
		private FontStyle m_columnHeadingText = new FontStyle();
		/// <summary>
		/// A Guid, so it counts as a single leaf and is copied whole. It stays Guid.Empty until
		/// assigned.
		/// </summary>
		private Guid m_defaultColumnStyle = Guid.Empty;

		/// <summary>
		/// The fill style for every normal cell in the table.
		/// </summary>
		public FillStyle CellFillStyle {
			get { return m_cellFill; }
			set { m_cellFill = value; }
		}

		/// <summary>
		/// The line style for every line in the table
		/// </summary>
		public LineStyle CellGridStyle {
			get { return m_cellGrid; }
			set { m_cellGrid = value; }
		}

		/// <summary>
		/// The font style for every normal cell in the table.
		/// </summary>
		public FontStyle CellFontStyle {
			get { return m_cellText; }
			set { m_cellText = value; }
		}

		/// <summary>
		/// The fill style for every column heading in the table.
		/// </summary>
		public FillStyle ColumnHeadingFillStyle {
			get { return m_columnHeadingFill; }
			set { m_columnHeadingFill = value; }
		}

		/// <summary>
		/// The font style for every column heading in the table.
		/// </summary>
		public FontStyle ColumnHeadingFontStyle {
			get { return m_columnHeadingText; }
			set { m_columnHeadingText = value; }
		}

		/// <summary>
		/// The default ColumnStyle for each column heading.
		/// </summary>
		public Guid DefaultColumnStyle {
			get { return m_defaultColumnStyle; }
			set { m_defaultColumnStyle = value; }
		}

		/// <summary>
		/// A fixed Table value. It drives the "StyleType.Table.Text" resource used for based-on
		/// names.
		/// </summary>
		public override Types Type {
			get { return Types.Table; }
		}
	}
}
