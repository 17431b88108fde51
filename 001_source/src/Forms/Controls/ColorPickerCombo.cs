/*
 * Turns a drop-down-list combo box into a color picker. Instead of the native list, a
 * ToolStripDropDown hosting a ColorPickerPanel opens below the control. The combo's owner-drawn
 * area shows either the chosen color or a "none" text. The popup opens from a reflected
 * CBN_DROPDOWN notification in WndProc, or from OnDropDown. It closes when the panel raises
 * SelectionChanged, and at that point the panel's color and has-color state are copied back into
 * this control's fields.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VeldaTia.Forms.Controls
{
	public class ColorPickerCombo : BaseComboBox
	{
		private const int WM_USER = 0x400;
		/// <summary>
		/// Reflected messages arrive with this offset added: 0x400 + 0x1c00 = 0x2000, so a
		/// reflected WM_COMMAND is 0x2111.
		/// </summary>
		private const int WM_REFLECT = WM_USER + 0x1c00; // 0x2000
		private const int WM_COMMAND = 0x111;

		private const int CBN_DROPDOWN   = 7;  // combo list has dropped

		private ToolStripControlHost m_colorPanelHost;
		private ToolStripDropDown m_dropDown;

		private Color m_color = Color.Black;
		private bool m_hasColor = true;

		public ColorPickerCombo()
		{
			DropDownStyle = ComboBoxStyle.DropDownList;
			DrawMode = DrawMode.OwnerDrawFixed;

			
			ColorPickerPanel panel = new ColorPickerPanel();
			m_colorPanelHost = new ToolStripControlHost(panel);			
			m_colorPanelHost.AutoSize = false; // ShowDropDown sizes it: as large as the whole palette
			DropDownWidth = panel.Width;
			DropDownHeight = panel.Height;
			
			m_dropDown = new ToolStripDropDown();
			m_dropDown.Items.Add(m_colorPanelHost);

            // Picking in the panel closes the popup through handleClose.
            ColorPanel.SelectionChanged += new EventHandler(handleClose);

		}

		public ColorPickerPanel ColorPanel
		{
			get { return m_colorPanelHost.Control as ColorPickerPanel; }
		}

		public Color SelectedColor
		{
			get { return m_color;  }
			set
			{
				m_color = value;
                // The value is also pushed to the panel so the popup opens showing the current
                // choice. Invalidate then repaints the combo with the new color.
                ColorPanel.SelectedColor = m_color;
				this.Invalidate();
			}
		}

		public bool HasColor
		{
			get { return m_hasColor; }
			set
			{
				m_hasColor = value;
                ColorPanel.HasColor = m_hasColor;

				this.Invalidate();
			}
		}

		private void handleClose(object sender, EventArgs e)
		{
			m_dropDown.Hide();
			// The panel's state is copied straight into the fields, bypassing the setters, which
			// would otherwise write the same values back to the panel.
			m_hasColor = ColorPanel.HasColor;
			m_color = ColorPanel.SelectedColor;
			Invalidate();
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			base.OnDrawItem(e);

			// With a color, the whole item is filled with it. When the item is selected, two
			// nested highlight rectangles are drawn; subtracting 1 and 3 keeps both lines inside
			// the bounds. Without a color, the "Option.None.Text" resource is drawn on either a
			// highlight or a white background.
			if ( m_hasColor )
			{
				using (SolidBrush brush = new SolidBrush(m_color))
				{
					e.Graphics.FillRectangle(brush, e.Bounds);
				}

				if ( (e.State & DrawItemState.Selected) != 0 )
				{
					e.Graphics.DrawRectangle( SystemPens.Highlight, e.Bounds.X, e.Bounds.Y, e.Bounds.Width-1, e.Bounds.Height-1);
					e.Graphics.DrawRectangle( SystemPens.Highlight, e.Bounds.X+1, e.Bounds.Y+1, e.Bounds.Width-3, e.Bounds.Height-3);
				}
			} else
			{
				if ( (e.State & DrawItemState.Selected) != 0 )
				{
					e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
					e.Graphics.DrawString(ResourceManager.GetString("Option.None.Text"), Font, SystemBrushes.HighlightText, e.Bounds);
				}
				else
				{

					e.Graphics.FillRectangle(Brushes.White, e.Bounds);
					e.Graphics.DrawString(ResourceManager.GetString("Option.None.Text"), Font, Brushes.Black, e.Bounds);
				}
			}
		}


		private void ShowDropDown()
		{
			if ( m_dropDown != null )
			{
				// AutoSize is off on the host, so it is sized here from DropDownWidth and
				// DropDownHeight, which the constructor took from the panel. Showing at (0,
				// Height) places the popup directly below the combo.
				m_colorPanelHost.Width = DropDownWidth;
				m_colorPanelHost.Height = DropDownHeight;
				m_dropDown.Show(this, 0, Height);
				ColorPanel.Focus();
			}
		}

		protected override void OnDropDown(EventArgs e)
		{
			// Mono sends no CBN_DROPDOWN but raises DropDown when the empty combo is clicked
			base.OnDropDown(e);
			ShowDropDown();
		}

		/// <summary>
		/// Returns the upper 16 bits, where WParam carries the notification code. For example,
		/// 0x00070000 gives 7, which is CBN_DROPDOWN.
		/// </summary>
		static int HIWORD(int n)
		{
			return ((n >> 16) & 0xffff);
		} 

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == (WM_REFLECT + WM_COMMAND))
			{
				//get the code of the notification 
				if( HIWORD((int)m.WParam) == CBN_DROPDOWN )
				{
					ShowDropDown();
					// Returning here skips the base handling that would also raise the DropDown
					// event, so ShowDropDown does not run a second time through OnDropDown.
					return;
				}
			}
			base.WndProc(ref m);
		}

		protected override void Dispose(bool disposing)
		{
			// The popup is disposed only on the disposing path; on the finalizer path, managed
			// objects are left alone.
			if ( disposing )
			{
				if ( m_dropDown != null )
				{
					m_dropDown.Dispose();
					m_dropDown = null;
				}
			}

			base.Dispose (disposing);
		}
	}
}
