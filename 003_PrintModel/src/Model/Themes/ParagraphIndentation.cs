/*
 * Holds three decimal indentation amounts for a paragraph, before, after and first, all zero by
 * default; the class only stores them, copies itself through SerializableUtils.Clone and lists
 * them in ToString.
 */
using System;
using VeldaTia.Util;

namespace VeldaTia.FormBuilder.Model.Themes {

	#region ParagraphIndentation Class

    [Serializable()]
    public class ParagraphIndentation : ICloneable {

        #region Constructor

        public ParagraphIndentation() : this(0, 0, 0) {}

        /// <summary>
        /// Values are stored as given with no range check, so negative or large amounts are kept
        /// unchanged.
        /// </summary>
        public ParagraphIndentation(decimal before, decimal after, decimal first)
        {
            m_before = before;
            m_after = after;
            m_first = first;
        }
        #endregion

        #region Object Members

        public Object Clone() {
            return VeldaTia.Util.SerializableUtils.Clone(this);
        }
        public override string ToString() {
            return base.ToString() +
                "[Before=" + Before +
                "][After=" + After +
                "][First=" + First + "]";
        }

        #endregion

        #region Member variables

        private decimal m_before;
        private decimal m_after;
        private decimal m_first;

        #endregion

        #region Properties

        public decimal Before {
            get { return m_before; }
            set { m_before = value; }
        }
        public decimal After {
            get { return m_after; }
            set { m_after = value; }
        }
        public decimal First {
            get { return m_first; }
            set { m_first = value; }
        }
        #endregion

    }

	#endregion

}
