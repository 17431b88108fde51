using System;
using System.Drawing;
using System.Windows.Forms;

namespace VeldaTia.Forms.Controls
{
	/// <summary>
	/// The drop-down of a <see cref="ColorPickerCombo"/>: a palette of colours
	/// and a "none" choice.
	/// </summary>
	public class ColorPickerPanel : BaseUserControl
	{
		private static NLog.Logger g_logger = NLog.LogManager.GetLogger(typeof (ColorPickerPanel).FullName);

		private const int COLUMNS = 8;
		private const int CELL_SIZE = 18;

		/// <summary>
		/// These 32 colours fill 4 rows of 8 columns.
		/// </summary>
		private static readonly Color[] g_palette = new Color[] {
			Color.Black, Color.DimGray, Color.Gray, Color.Silver, Color.LightGray, Color.WhiteSmoke, Color.White, Color.Maroon,
			Color.Red, Color.OrangeRed, Color.Orange, Color.Gold, Color.Yellow, Color.YellowGreen, Color.Green, Color.DarkGreen,
			Color.Teal, Color.Cyan, Color.LightBlue, Color.SkyBlue, Color.Blue, Color.Navy, Color.Indigo, Color.Purple,
			Color.Magenta, Color.Pink, Color.Brown, Color.Tan, Color.Beige, Color.Khaki, Color.Olive, Color.LightGreen
		};

		private Color m_selectedColor = Color.Black;
		private bool m_hasColor = true;

		public event EventHandler SelectionChanged;

		protected override void InitializeControls()
		{
			base.InitializeControls();
			// The panel is 8 * 18 = 144 pixels wide, and 72 + 18 = 90 pixels tall, which includes
			// the "none" row.
			Size = new Size(COLUMNS * CELL_SIZE, NoneTop + CELL_SIZE);
			BackColor = SystemColors.Window;
		}

		public Color SelectedColor
		{
			get { return m_selectedColor; }
			set { m_selectedColor = value; Invalidate(); }
		}

		public bool HasColor
		{
			get { return m_hasColor; }
			set { m_hasColor = value; Invalidate(); }
		}

		private int NoneTop
		{
			// This is ceiling division, so a partial last row still counts. For example, (32 + 7)
			// / 8 = 4 rows, and 4 * 18 = 72.
			get { return ((g_palette.Length + COLUMNS - 1) / COLUMNS) * CELL_SIZE; }
		}

		private Rectangle CellBounds(int index)
		{
			// For example, index 9 is in column 1, row 1, so its cell is at (18, 18).
			return new Rectangle((index % COLUMNS) * CELL_SIZE, (index / COLUMNS) * CELL_SIZE, CELL_SIZE, CELL_SIZE);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			for (int i = 0; i < g_palette.Length; i++)
			{
				Rectangle cell = CellBounds(i);
				// Shrinking leaves a 2-pixel gap, so each 18x18 cell is drawn at 14x14.
				cell.Inflate(-2, -2);
				using (Brush brush = new SolidBrush(g_palette[i]))
				{
					e.Graphics.FillRectangle(brush, cell);
				}
				// Colours are compared by ARGB value because Color equality also compares names. A
				// colour built from ARGB values would otherwise never match a named palette entry.
				e.Graphics.DrawRectangle(m_hasColor && g_palette[i].ToArgb() == m_selectedColor.ToArgb() ? SystemPens.Highlight : Pens.Gray, cell);
			}
			// The -1 keeps the right and bottom edges of the outline inside the panel.
			Rectangle none = new Rectangle(0, NoneTop, COLUMNS * CELL_SIZE - 1, CELL_SIZE - 1);
			e.Graphics.DrawRectangle(m_hasColor ? Pens.Gray : SystemPens.Highlight, none);
			e.Graphics.DrawString(ResourceManager.GetString("Option.None.Text"), Font, Brushes.Black, none);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// A mouse-up can arrive outside the panel when the button was pressed inside and then
			// dragged out. Such a release changes nothing.
			if (!ClientRectangle.Contains(e.Location))
			{
				return;
			}
			if (e.Y >= NoneTop)
			{
				m_hasColor = false;
			}
			else
			{
				// For example, a release at (40, 20) falls in row 1 and column 2, which is index
				// 10.
				int index = (e.Y / CELL_SIZE) * COLUMNS + e.X / CELL_SIZE;
				// These checks reject releases to the right of the grid and in empty cells of a
				// partial last row.
				if (e.X >= COLUMNS * CELL_SIZE || index >= g_palette.Length)
				{
					return;
				}
				m_hasColor = true;
				m_selectedColor = g_palette[index];
			}
			g_logger.Debug("Selected color {0} (has color: {1})", m_selectedColor, m_hasColor);
			Invalidate();
			if (SelectionChanged != null)
			{
				SelectionChanged(this, EventArgs.Empty);
			}
		}
	}
}
