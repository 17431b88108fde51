using System;
using VeldaTia.Util;

namespace VeldaTia.FormBuilder.Model {
	/// <summary>
	/// Margins from the edge of the paper that content is generally put.
	/// </summary>
	[Serializable]
	public class PageMargins : ICloneable {
		/// <summary>
		/// All values are in inches. Nothing checks them against the paper size. For example, 1 + 1
		/// on 8.5 inch paper leaves 6.5 inches of width.
		/// </summary>
		private decimal m_left;
		private decimal m_top;
		private decimal m_right;
		private decimal m_bottom;

		/// <summary>
		/// One inch on every side, the same as Document.Init passes explicitly.
		/// </summary>
		public PageMargins() : this(1M, 1M, 1M, 1M) {
		}

		/// <summary>
		/// Create page margins
		/// </summary>
		/// <param name="left">Margin from the left in inches</param>
		/// <param name="top">Margin from the top in inches</param>
		/// <param name="right">Margin from the right in inches</param>
		/// <param name="bottom">Margin from the bottom in inches</param>
		public PageMargins(decimal left, decimal top, decimal right, 
				decimal bottom) {
			m_left = left;
			m_top = top;
			m_right = right;
			m_bottom = bottom;
		}

		/// <summary>
		/// Margin from the left in inches
		/// </summary>
		public decimal Left {
			get { return m_left; }
			set { m_left = value; }
		}

		/// <summary>
		/// Margin from the top in inches
		/// </summary>
		public decimal Top {
			get { return m_top; }
			set { m_top = value; }
		}

		/// <summary>
		/// Margin from the right in inches
		/// </summary>
		public decimal Right {
			get { return m_right; }
			set { m_right = value; }
		}

		/// <summary>
		/// Margin from the bottom in inches
		/// </summary>
		public decimal Bottom {
			get { return m_bottom; }
			set { m_bottom = value; }
		}

        public object Clone() {
			return SerializableUtils.Clone(this);
		}

		public override string ToString() {
			return base.ToString() + "[Left=" + Left + "][Top=" + Top 
				+ "][Right=" + Right + "][Bottom=" + Bottom + "]";
		}
    }
}
