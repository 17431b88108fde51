using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using NLog;

namespace VeldaTia.Forms.Controls
{
	/// <summary>
	/// Represents a Windows button list control for selecting a single item from a list of items.
	/// </summary>
	public class ButtonList : ListBox
	{
	    private static Logger g_logger = LogManager.GetLogger(typeof(ButtonList).FullName);

	    private const int ItemTextMargin = 2;

	    public ButtonList()
		{
			// Owner drawing makes the list call OnDrawItem for every row, and the fixed mode gives
			// every row the same height of 32 pixels.
			DrawMode = DrawMode.OwnerDrawFixed;
			ItemHeight = 32;

			// Change font to bold
			Font = new Font(Font, FontStyle.Bold);
		}

		//--------------------------------------------------------------------

		/// <summary>
		/// Gets or sets the light color of the control.
		/// </summary>
		public Color LightColor
		{
			get {return m_lightColor;}
			set {m_lightColor = value;}
		}

		private Color m_lightColor = Color.White;

		//--------------------------------------------------------------------

		/// <summary>
		/// Gets or sets the normal color of the control.
		/// </summary>
		public Color NormalColor
		{
			get {return m_normalColor;}
			set {m_normalColor = value;}
		}

		private Color m_normalColor = Color.SlateGray;

		//--------------------------------------------------------------------

		/// <summary>
		/// Gets or sets the selected color of the control.
		/// </summary>
		public Color SelectedColor
		{
			get {return m_selectedColor;}
			set {m_selectedColor = value;}
		}

		private Color m_selectedColor = Color.SlateBlue;

		//--------------------------------------------------------------------

		/// <summary>
		/// Gets or sets the hot-track color of the control.
		/// </summary>
		public Color HotTrackColor
		{
			get {return m_hotTrackColor;}
			set {m_hotTrackColor = value;}
		}

		private Color m_hotTrackColor = Color.Blue;

		//--------------------------------------------------------------------

		/// <summary>
		/// Raises the System.Windows.Forms.ListBox.DrawItem event.
		/// </summary>
		/// <param name="e">A System.Windows.Forms.DrawItemEventArgs that contains the
		/// event data.</param>
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();

			// Index is -1 when there is nothing to draw, such as an empty list. The background is
			// painted before this check, so the area is still cleared.
			if (e.Index < 0)
				return;

			DrawItemState state = e.State;

			// The state passed in never reports hover on its own, so the item under the mouse gets
			// HotLight added here. Any repaint of that item keeps its hot-track look.
			if (e.Index == m_lastItemOver)
			{
				state |= DrawItemState.HotLight;
			}

			DrawItemInternal(e.Index, e.Bounds, e.Graphics, e.Font, state, e.ForeColor);

			// The focus rectangle is drawn last so it sits on top of the gradient and the text.
			e.DrawFocusRectangle();
		}

		//--------------------------------------------------------------------

		private int m_lastItemOver = -1;

		//--------------------------------------------------------------------
		// Mouse Hovering Support

		protected override void OnMouseMove( MouseEventArgs e )
		{
			// Determine item hovered over, if any.
			int hoverIndex = -1;
			Rectangle itemRect = Rectangle.Empty;
			// The first item whose rectangle contains the mouse is taken. The loop leaves
			// hoverIndex at -1 when the mouse is below the last item.
			for (int index = 0; index < Items.Count; index++)
			{
				itemRect = GetItemRectangle(index);
				if (itemRect.Contains(e.Location))
				{
					hoverIndex = index;
					break;
				}
			}

			if (hoverIndex >= 0)
			{
				// Mouse is over item.

				// Change mouse cursor to hand.
				Cursor = Cursors.Hand;

				// We don't do anything if we're hovering over the same item.
				if (hoverIndex != m_lastItemOver)
				{
					// We're over a different item...

					DrawItemState state = DrawItemState.HotLight;
					if (hoverIndex == SelectedIndex)
					{
						state |= DrawItemState.Selected;
					}

					// The hovered item is painted at once instead of through Invalidate. The item
					// hovered before is only invalidated, and it repaints later, after
					// m_lastItemOver has moved on, so it loses HotLight.
					using (Graphics g = CreateGraphics())
						DrawItemInternal(hoverIndex, itemRect, g, Font, state, ForeColor);

					// Update the last item over.
					if (m_lastItemOver >= 0)
						Invalidate(GetItemRectangle(m_lastItemOver));
				}
			}
			else
			{
				// Mouse is over the control, but not over any items.

				// Update the last item over.
				if (m_lastItemOver >= 0)
					Invalidate(GetItemRectangle(m_lastItemOver));

				// Update mouse cursor.
				Cursor = Cursors.Arrow;
			}

			// This must stay after the invalidation above, which still needs the old index. The
			// value is -1 whenever no item is under the mouse.
			m_lastItemOver = hoverIndex;

			// Raise the MouseMove event after the items have been drawn.
			base.OnMouseMove( e );
		}

		//--------------------------------------------------------------------

		protected override void OnMouseLeave(EventArgs e)
		{
			// Redraw last item over.
			if (m_lastItemOver >= 0)
			{
				Invalidate(GetItemRectangle(m_lastItemOver));
			}

			// Resetting to -1 ensures that no item is drawn with HotLight after the mouse has
			// left.
			m_lastItemOver = -1;
			Cursor = Cursors.Arrow;

			base.OnMouseLeave(e);
		}

		//--------------------------------------------------------------------

		/// <summary>
		/// Draws a graphical representation of a specific item in the list.
		/// </summary>
		/// <param name="itemIndex">The index of the item in the collection.</param>
		/// <param name="itemBounds">A <see cref="Rectangle"/> that represents the
		/// bounds of the item to be drawn.</param>
		/// <param name="graphics">The <see cref="Graphics"/> used to draw the item.</param>
		/// <param name="font">The <see cref="Font"/> used to draw this items text.</param>
		/// <param name="state">One of the System.Windows.Forms.DrawItemState values that
		/// represents the state of the item to be drawn.</param>
		/// <param name="foreColor">The foreground color of the item to be drawn.</param>
		private void DrawItemInternal(int itemIndex, Rectangle itemBounds, Graphics graphics,
			Font font, DrawItemState state, Color foreColor)
		{
			// Determine background colors.
			Color lightColor = LightColor;
			Color normalColor = NormalColor;

			// Check for hot-track.
			if (( state & DrawItemState.HotLight ) != 0)
			{
				// Check for selection.
				if (( state & DrawItemState.Selected ) != 0)
				{
					// Use selected item colors.
					lightColor = SelectedColor;
					// When an item is both hot and selected, the gradient runs from SelectedColor
					// at the top to LightColor at the bottom. This is the reverse of the plain
					// selected look.
					normalColor = LightColor;
				}
				else
				{
					normalColor = HotTrackColor;
				}
			}
			// Check for selection.
			else if (( state & DrawItemState.Selected ) != 0)
			{
				normalColor = SelectedColor;
			}

			// Draw item background.
			using (Brush brush = new LinearGradientBrush(
					new Point( 0, 0 ),
					new Point( 0, itemBounds.Height ),
					lightColor,
					normalColor ))
			{
				graphics.FillRectangle( brush, new Rectangle( itemBounds.Left, itemBounds.Top,
					itemBounds.Width, itemBounds.Height ) );
			}

			// Draw item text.
			using (StringFormat format = new StringFormat())
			{
				// Only vertical centring is set, so the text stays left-aligned.
				format.LineAlignment = StringAlignment.Center;

				using (Brush brush = new SolidBrush( foreColor ))
				{
					String text = GetItemText(Items[itemIndex]);

					// Inflating by -2 removes 2 pixels on every side. For example, a 200x32 item
					// gives a 196x28 text box at offset (2, 2).
					graphics.DrawString(
						text,
						font,
						brush,
						Rectangle.Inflate(itemBounds, -ItemTextMargin, -ItemTextMargin),
						format );
				}
			}
		}
	}
}
