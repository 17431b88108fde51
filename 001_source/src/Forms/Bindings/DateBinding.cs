/*
 * Binds a nullable date value to a DateTimePicker, using the picker's check box to stand for null.
 * A DBNull source value shows the picker unchecked at DefaultValue, and an unchecked picker writes
 * DBNull back to the source.
 */
using System;
using System.Windows.Forms;

namespace VeldaTia.Forms.Bindings
{
	public class DateBinding : Binding
	{
		#region DateBinding(string propertyName, Object dataSource, string dataMember)
		public DateBinding(string propertyName, Object dataSource, string dataMember)
							: base(propertyName, dataSource, dataMember)
		{
		}
		#endregion DateBinding(string propertyName, Object dataSource, string dataMember)

		#region protected override void OnFormat(ConvertEventArgs e)
		protected override void OnFormat(ConvertEventArgs e)
		{
			base.OnFormat (e);
			// Throws InvalidCastException unless bound to a DateTimePicker; it runs after
			// base.OnFormat, so Format handlers may already have changed e.Value.
			DateTimePicker picker = (DateTimePicker)Control;
			if (e.Value == System.DBNull.Value)
			{
				picker.Checked = false;
				e.Value = DefaultValue;
			}
			else
			{
				picker.Checked = true;
			}
		}
		#endregion protected override void OnFormat(ConvertEventArgs e)
		#region protected override void OnParse(ConvertEventArgs e)
		protected override void OnParse(ConvertEventArgs e)
		{
			base.OnParse (e);
			DateTimePicker picker = (DateTimePicker)Control;
			// An unchecked picker still holds some date; it is replaced so the source receives
			// DBNull.
			if (!picker.Checked)
			{
				e.Value = System.DBNull.Value;
			}
		}
		#endregion protected override void OnParse(ConvertEventArgs e)

		#region public DateTime DefaultValue
		public DateTime DefaultValue
		{
			get { return m_defaultValue; }
			set { m_defaultValue = value; }
		}
		/// <summary>
		/// Fixed to the date the binding was created, not re-read each time the value is shown.
		/// </summary>
		private DateTime m_defaultValue = DateTime.Today;
		#endregion public DateTime DefaultValue
	}
}
