/*
 * A Windows Forms binding that replaces a database null with a configurable boolean when
 * formatting a value for display. The fallback is false unless DefaultValue is set.
 */
using System;
using System.Windows.Forms;

namespace VeldaTia.Forms.Bindings
{
    public class BoolBinding : Binding
    {
        public BoolBinding(string propertyName, object dataSource, string dataMember) :
            base(propertyName, dataSource, dataMember)
        {
        }

        #region Properties

        public bool DefaultValue
        {
            get { return m_defaultValue; }
            set { m_defaultValue = value; }
        }

        #endregion Properties

        #region Override methods

        protected override void OnFormat(ConvertEventArgs e)
        {
            // The base call raises the Format event first, so the DBNull check sees the value
            // after any attached handlers have run.
            base.OnFormat(e);
            if (e.Value is System.DBNull)
            {
                e.Value = this.DefaultValue;
            }
        }
        #endregion Override methods

        #region Data
        bool m_defaultValue = false;
        #endregion Data
    }
}
