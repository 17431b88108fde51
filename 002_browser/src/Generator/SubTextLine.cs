/*
 * Holds one laid-out piece of text: its string, bounding area, allowed width, start index and
 * inline style. Every value is fixed at construction except Top, which moves the area vertically
 * without changing its size.
 */
using System.Drawing;
using VeldaTia.FormBuilder.Model.Themes;

namespace VeldaTia.FormBuilder.Generator
{
	public class SubTextLine
	{
		public SubTextLine(string text, RectangleF area, float maxWidth, int startIndex, TextStyle.InlineStyle inlineStyle)
		{
			m_text = text;
			m_area = area;
			m_maxWidth = maxWidth;
			m_startIndex = startIndex;
			m_inlineStyle = inlineStyle;
		}
		public string Text {get {return m_text;}}
		public int StartIndex {get {return m_startIndex;}}
		public RectangleF Area {get {return m_area;}}
		public float Top {get {return m_area.Top;} set {m_area.Y = value;}}
		public float MaxWidth {get {return m_maxWidth;}}
		public TextStyle.InlineStyle InlineStyle {get {return m_inlineStyle;}}

		private string m_text;
		private int m_startIndex;
		private RectangleF m_area;
		private float m_maxWidth;
		private TextStyle.InlineStyle m_inlineStyle;
	}
}
