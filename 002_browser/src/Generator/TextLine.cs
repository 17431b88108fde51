using System;
using System.Drawing;
using System.Collections.Generic;
using VeldaTia.FormBuilder.Model.Themes;

namespace VeldaTia.FormBuilder.Generator
{
    /// <summary>
    /// Defines a line of rich text
    /// </summary>
    public class TextLine
    {
        private int m_StartIndex;
        private bool m_IsLast;
        private float m_MaxWidth;
        private float m_MaxAscent;
        private float m_MaxDescent;
        /// <summary>
        /// The text lines in the line.
        /// </summary>
        private List<SubTextLine> m_SubLines = new List<SubTextLine>();
        /// <summary>
        /// The point location on the document.
        /// </summary>
        private PointF m_Location = new PointF();

        /// <summary>
        /// Creates a new instance of TextLine
        /// </summary>
        public TextLine(PointF location, float maxWidth, int startIndex)
        {
            m_StartIndex = startIndex;
            m_Location = location;
            m_MaxWidth = maxWidth;
        }

        /// <summary>
        /// Creates a new instance of TextLine
        /// </summary>
        public TextLine(RectangleF area, float maxWidth, int startIndex, bool isLast)
        {
            m_Location.X = area.X;
            m_Location.Y = area.Y;
            m_StartIndex = startIndex;
            m_IsLast = isLast;
            m_MaxWidth = maxWidth;
            m_SubLines.Add(new SubTextLine("", area, maxWidth, startIndex, TextStyle.InlineStyle.Plain));
        }

        private void AddSubText(string text, RectangleF area, float maxWidth,
                int startIndex, TextStyle.InlineStyle inlineStyle)
        {
            m_SubLines.Add(new SubTextLine(text, area, maxWidth, startIndex, inlineStyle));
        }

        /// <summary>
        /// Returns the full text in the line.
        /// </summary>
        public string Text
        {
            get
            {
                string result = "";
                foreach (SubTextLine tl in m_SubLines)
                {
                    result += tl.Text;
                }
                return result;
            }
        }

        /// <summary>
        /// Returns the length of the text in the line
        /// </summary>
        public int Length
        {
            get { return this.Text.Length; }
        }

        /// <summary>
        /// Returns the text lines of the line
        /// </summary>
        public List<SubTextLine> SubLines
        {
            get { return m_SubLines; }
        }

        /// <summary>
        /// Trims a string text and adds it to the line
        /// </summary>
        public string Add(string text, bool isFirst, AbstractStringPainter sp, ParagraphStyle paragraphStyle, TextStyle.InlineStyle inlineStyle, out int chars)
        {
            bool isEmpty = Text.Length == 0;
            float paragraphIndentation =
                (float)UnitUtils.InchToMM(paragraphStyle.Indentation.Before + (isFirst ? paragraphStyle.Indentation.First : 0) + paragraphStyle.Indentation.After);

            SizeF size = sp.Measure(text, MaxWidth - Area.Width - paragraphIndentation, isEmpty, out chars);
            float ascent = sp.Ascent;

            if (ascent > m_MaxAscent)
            {
                foreach (SubTextLine stl in m_SubLines)
                {
                    stl.Top = stl.Top + (ascent - m_MaxAscent);
                }
                m_MaxAscent = ascent;
            }

            m_MaxDescent = Math.Max(m_MaxDescent, sp.Descent);
            if (chars == 0)
            {
                return text;
            }
            else
            {
                RectangleF area = Area;
                RectangleF rectangle = new RectangleF(area.Right,
                    area.Top + m_MaxAscent - ascent, size.Width, size.Height);

                string subText = text.Substring(0, chars);
                m_IsLast = subText.IndexOf('\n') != -1 || text.Length == chars;
                AddSubText(subText, rectangle, MaxWidth - Area.Width - paragraphIndentation, m_StartIndex + Text.Length, inlineStyle);
                text = text.Remove(0, chars);

                return text;
            }
        }

        /// <summary>
        /// Returns the index at which the line starts
        /// </summary>
        public int StartIndex
        {
            get
            {
                return m_StartIndex;
            }
            set
            {
                m_StartIndex = value;
            }
        }

        public int GetIndex(float x, ParagraphPainter pp)
        {
            pp.Trimming = StringTrimming.Character;

            SubTextLine result = GetSubTextLine(x);
            int index = 0;
            if (result != null)
            {
                x -= result.Area.X;
                float start = 0;

                if (x > 0)
                {
                    start = pp.GetPainter(result.InlineStyle).Measure(result.Text, x, out index).Width;
                }
                if (x < start && index == 1)
                {
                    index = 0;
                    start = 0;
                }

                if (index != result.Text.Length)
                {
                    //move to the nearest edge of the character
                    float end = pp.GetPainter(result.InlineStyle).Measure(result.Text.Substring(0, index + 1), result.MaxWidth).Width;
                    if (end - x < x - start)
                        index++;
                }
                else if (result.Text.EndsWith("\n")) //no sense in moving beyond a newline.
                {
                    index--;
                }

                index = index + result.StartIndex;
            }

            pp.Trimming = StringTrimming.Word;
            return index;
        }

        private SubTextLine GetSubTextLine(float x)
        {
            SubTextLine result = null;
            foreach (SubTextLine tl in m_SubLines)
            {
                if (tl.Area.Left <= x && x < tl.Area.Right)
                {
                    return tl;
                }
                result = tl;
            }
            return result;
        }

        public bool Contains(int position)
        {
            return this.StartIndex <= position && position <= StartIndex + Length;
        }

        public RectangleF GetCursorLocation(int position, ParagraphPainter pp)
        {
            int i;
            RectangleF result = new RectangleF();
            SubTextLine stl = GetSubTextLine(position);

            if (stl != null)
            {
                SizeF size = pp.GetPainter(stl.InlineStyle).Measure(stl.Text.Substring(0, position - stl.StartIndex), stl.MaxWidth, out i);
                result = new RectangleF(size.Width + stl.Area.X, stl.Area.Y, 0, size.Height);
            }
            return result;
        }

        private SubTextLine GetSubTextLine(int position)
        {
            SubTextLine result = null;
            foreach (SubTextLine tl in m_SubLines)
            {
                if (tl.StartIndex <= position && position < tl.StartIndex + tl.Text.Length)
                {
                    return tl;
                }
                result = tl;
            }
            return result;
        }

        public RectangleF Area
        {
            get
            {
                RectangleF result = new RectangleF();
                result.X = m_Location.X;
                result.Y = m_Location.Y;
                foreach (SubTextLine tl in m_SubLines)
                {
                    result.Width += tl.Area.Width;
                    result.Height = Math.Max(result.Height, tl.Area.Height);
                    result.X = Math.Min(result.X, tl.Area.X);
                    result.Y = Math.Min(result.Y, tl.Area.Y);
                }
                return result;
            }
        }


        #region Properties
        /// <summary>
        /// Returns the maximum width available for the line
        /// </summary>
        public float MaxWidth
        {
            get
            {
                return m_MaxWidth;
            }
        }

        /// <summary>
        /// Returns the maximum ascent on the line
        /// </summary>
        public float MaxAscent
        {
            get
            {
                return m_MaxAscent;
            }
        }

        /// <summary>
        /// Returns the maximum descent on the line
        /// </summary>
        public float MaxDescent
        {
            get
            {
                return m_MaxDescent;
            }
        }

        public bool IsLast
        {
            get
            {
                return m_IsLast;
            }
        }
        #endregion
    }
}
