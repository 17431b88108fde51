/*
 * Holds left, top, right and bottom margin amounts as decimals, all zero by default, with a Clone
 * that goes through SerializableUtils and a ToString listing the four values.
 */
using System;
using VeldaTia.Util;

namespace VeldaTia.FormBuilder.Model.Themes {

	#region ParagraphMargins Class

	[Serializable()]
	public class ParagraphMargins : ICloneable {

		#region Constructor

        public ParagraphMargins() : this(0, 0, 0, 0) { }
        /// <summary>
        /// Arguments come in the order left, top, right, bottom and are stored without any range
        /// check, so top is the second value, not the first.
        /// </summary>
        public ParagraphMargins(decimal left, decimal top, decimal right, decimal bottom) {
			m_left = left;
			m_top = top;
			m_right = right;
			m_bottom = bottom;
		}

		#endregion

		#region Object Members

		public Object Clone() {
            return VeldaTia.Util.SerializableUtils.Clone(this);
		}

		public override string ToString() {
			return base.ToString() +
				"[Left=" + Left +
				"][Top=" + Top +
				"][Right=" + Right +
				"][Bottom=" + Bottom + "]";
		}

		#endregion

		#region Member variables

        private decimal m_left;
        private decimal m_top;
        private decimal m_right;
        private decimal m_bottom;

		#endregion

		#region Properties

        public decimal Left {
			get { return m_left; }
			set { m_left = value; }
		}
        public decimal Top {
			get { return m_top; }
			set { m_top = value; }
		}
        public decimal Right {
			get { return m_right; }
			set { m_right = value; }
		}
        public decimal Bottom {
			get { return m_bottom; }
			set { m_bottom = value; }
		}
		#endregion

	}

	#endregion
}
