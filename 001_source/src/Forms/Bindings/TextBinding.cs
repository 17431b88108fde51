using System;
using System.Windows.Forms;

namespace VeldaTia.Forms.Bindings
{
    public class TextBinding : System.Windows.Forms.Binding
    {
        private string m_defaultValue = "";
        private bool m_allowNull = true;

        public TextBinding(string propertyName, object dataSource, string dataMember) : base(propertyName, dataSource, dataMember)
        {
        }

        /// <summary>
        /// This is used to convert DBNull types to something else.
        /// </summary>
        public string DefaultValue
        {
            get { return m_defaultValue; }
            set { m_defaultValue = value; }
        }

        /// <summary>
        /// This will replace the a null value put into the data sources
        /// with DBNull to allow nulls in the database.  With this set to false 
        /// it will show blank fields as an empty string ("").
        /// </summary>
        public bool AllowNull
        {
            get { return m_allowNull; }
            set { m_allowNull = value; }
        }

        /// <summary>
        /// Runs after base formatting, so a DBNull from the data source is shown as DefaultValue,
        /// which is "" unless set.
        /// </summary>
        protected override void OnFormat(System.Windows.Forms.ConvertEventArgs e)
        {
            base.OnFormat(e);

            if ((e.Value is System.DBNull))
            {
                e.Value = DefaultValue;
            }

        }

        /// <summary>
        /// Anything that is not a non-empty string after base parsing becomes DBNull, or "" when
        /// AllowNull is false. This includes a non-string value set by a Parse handler.
        /// </summary>
        protected override void OnParse(System.Windows.Forms.ConvertEventArgs e)
        {
            base.OnParse(e);

            string strValue = e.Value as string;

            if ((strValue == null || strValue.Length == 0))
            {
                if (AllowNull)
                {
                    e.Value = System.DBNull.Value;
                }
                else
                {
                    e.Value = "";
                }
            }
        }
    }
}
