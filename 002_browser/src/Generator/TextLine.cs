/*
 * Holds one laid-out line of rich text as a list of SubTextLine runs, each with its own text,
 * area, absolute start index and inline style. Add measures a string against the width left on the
 * line, appends the part that fits as a new run and returns the remainder for the next line. When
 * a taller run arrives, earlier runs shift down so all runs share a baseline. GetIndex maps an x
 * coordinate to a character index, and GetCursorLocation maps an index back to a caret rectangle.
 * Both locate the covering run first.
 */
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
        /// <summary>
        /// Absolute index, within the whole text, of the line's first character; each run's start
        /// index is derived from it.
        /// </summary>
        private int m_startIndex;
        /// <summary>
        /// Set by Add when the fitted piece contains a newline or consumes all remaining text.
        /// </summary>
        private bool m_isLast;
        private float m_maxWidth;
        /// <summary>
        /// Largest ascent of the text measured so far; used to align the tops of runs to a common
        /// baseline.
        /// </summary>
        private float m_maxAscent;
        private float m_maxDescent;
        /// <summary>
        /// The text lines in the line.
        /// </summary>
        private List<SubTextLine> m_subLines = new List<SubTextLine>();
        /// <summary>
        /// The point location on the document.
        /// </summary>
        private PointF m_location = new PointF();

        /// <summary>
        /// Creates a new instance of TextLine
        /// </summary>
        public TextLine(PointF location, float maxWidth, int startIndex)
        {
            // This constructor starts with no runs, so Area is only the location with zero size
            // until Add appends text.
            m_startIndex = startIndex;
            m_location = location;
            m_maxWidth = maxWidth;
        }

        /// <summary>
        /// Creates a new instance of TextLine
        /// </summary>
        public TextLine(RectangleF area, float maxWidth, int startIndex, bool isLast)
        {
            m_location.X = area.X;
            m_location.Y = area.Y;
            m_startIndex = startIndex;
            m_isLast = isLast;
            m_maxWidth = maxWidth;
            // Seeds the line with an empty plain run covering area. Area therefore starts with
            // that width, and Add measures only the width that remains.
            m_subLines.Add(new SubTextLine("", area, maxWidth, startIndex, TextStyle.InlineStyle.Plain));
        }

        private void AddSubText(string text, RectangleF area, float maxWidth,
                int startIndex, TextStyle.InlineStyle inlineStyle)
        {
            m_subLines.Add(new SubTextLine(text, area, maxWidth, startIndex, inlineStyle));
        }

        /// <summary>
        /// Returns the full text in the line.
        /// </summary>
        public string Text
        {
            get
            {
                // Rebuilt by concatenation on every call; Length and Add read it repeatedly.
                string result = "";
                foreach (SubTextLine subLine in m_subLines)
                {
                    result += subLine.Text;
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
            get { return m_subLines; }
        }

        /// <summary>
        /// Trims a string text and adds it to the line
        /// </summary>
        public string Add(string text, bool isFirst, AbstractStringPainter stringPainter, ParagraphStyle paragraphStyle, TextStyle.InlineStyle inlineStyle, out int chars)
        {
            // Tells Measure whether the line has no text yet.
            bool isEmpty = Text.Length == 0;
            // Indentation values are in inches, converted to millimetres. The first-line indent
            // counts only when isFirst is true. Example: before 0.5, first 0.25, after 0 gives
            // 0.75in = 19.05mm.
            float paragraphIndentation =
                UnitUtils.InchToMM(paragraphStyle.Indentation.Before + (isFirst ? paragraphStyle.Indentation.First : 0) + paragraphStyle.Indentation.After);

            // Measures against the available width, which is MaxWidth minus the width of existing
            // runs minus the indentation. chars receives how many characters fit.
            SizeF size = stringPainter.Measure(text, MaxWidth - Area.Width - paragraphIndentation, isEmpty, out chars);
            float ascent = stringPainter.Ascent;

            // A taller ascent moves every existing run's Top down by the difference. Example: max
            // ascent 8 and new ascent 10 give each earlier run Top + 2.
            if (ascent > m_maxAscent)
            {
                foreach (SubTextLine subLine in m_subLines)
                {
                    subLine.Top = subLine.Top + (ascent - m_maxAscent);
                }
                m_maxAscent = ascent;
            }

            // The descent is updated even when no characters fit.
            m_maxDescent = Math.Max(m_maxDescent, stringPainter.Descent);
            if (chars == 0)
            {
                // Nothing fits, so no run is added and the caller gets the text back unchanged.
                // Ascent and descent may still have grown.
                return text;
            }
            else
            {
                RectangleF area = Area;
                // The new run starts at the right edge of the current runs. It is offset down by
                // m_maxAscent - ascent so a shorter run shares the baseline. Example: max 10,
                // ascent 7 gives an offset of 3.
                RectangleF rectangle = new RectangleF(area.Right,
                    area.Top + m_maxAscent - ascent, size.Width, size.Height);

                string subText = text.Substring(0, chars);
                m_isLast = subText.IndexOf('\n') != -1 || text.Length == chars;
                // Text.Length is read before the run is added, so the start index equals the line
                // start plus the text already on the line.
                AddSubText(subText, rectangle, MaxWidth - Area.Width - paragraphIndentation, m_startIndex + Text.Length, inlineStyle);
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
                return m_startIndex;
            }
            set
            {
                m_startIndex = value;
            }
        }

        public int GetIndex(float x, ParagraphPainter paragraphPainter)
        {
            // Character trimming makes Measure count individual characters that fit in x. The
            // setting is put back to Word before returning.
            paragraphPainter.Trimming = StringTrimming.Character;

            SubTextLine result = GetSubTextLine(x);
            int index = 0;
            if (result != null)
            {
                // Makes x relative to the run's left edge; if x lies outside every run, the last
                // run is used.
                x -= result.Area.X;
                float start = 0;

                if (x > 0)
                {
                    start = paragraphPainter.GetPainter(result.InlineStyle).Measure(result.Text, x, out index).Width;
                }
                // If even the first character overshoots x, snap to the run's start.
                if (x < start && index == 1)
                {
                    index = 0;
                    start = 0;
                }

                // Moves to the nearer character edge. Example: start 20, end 28, x 25 gives 3 < 5,
                // so the index advances.
                if (index != result.Text.Length)
                {
                    //move to the nearest edge of the character
                    float end = paragraphPainter.GetPainter(result.InlineStyle).Measure(result.Text.Substring(0, index + 1), result.MaxWidth).Width;
                    if (end - x < x - start)
                        index++;
                }
                else if (result.Text.EndsWith("\n")) //no sense in moving beyond a newline.
                {
                    index--;
                }

                // Converts the run-relative index to an absolute one. A line without runs returns
                // 0.
                index = index + result.StartIndex;
            }

            paragraphPainter.Trimming = StringTrimming.Word;
            return index;
        }

        /// <summary>
        /// Returns the run whose horizontal span holds x. Otherwise it returns the last run,
        /// including when x is left of every run, and null when there are no runs.
        /// </summary>
        private SubTextLine GetSubTextLine(float x)
        {
            SubTextLine result = null;
            foreach (SubTextLine subLine in m_subLines)
            {
                if (subLine.Area.Left <= x && x < subLine.Area.Right)
                {
                    return subLine;
                }
                result = subLine;
            }
            return result;
        }

        /// <summary>
        /// Inclusive at both ends, so the position just after the last character counts. A boundary
        /// index can match two adjacent lines.
        /// </summary>
        public bool Contains(int position)
        {
            return this.StartIndex <= position && position <= StartIndex + Length;
        }

        public RectangleF GetCursorLocation(int position, ParagraphPainter paragraphPainter)
        {
            int i;
            RectangleF result = new RectangleF();
            // Calls the int overload, which finds the run by character position, not by x.
            SubTextLine subLine = GetSubTextLine(position);

            if (subLine != null)
            {
                SizeF size = paragraphPainter.GetPainter(subLine.InlineStyle).Measure(subLine.Text.Substring(0, position - subLine.StartIndex), subLine.MaxWidth, out i);
                // The caret is zero-width, at the run's X plus the width of the prefix before
                // position, and as tall as that measured prefix.
                result = new RectangleF(size.Width + subLine.Area.X, subLine.Area.Y, 0, size.Height);
            }
            return result;
        }

        /// <summary>
        /// Half-open match on each run's range. A position past every run, such as the line's end,
        /// falls back to the last run.
        /// </summary>
        private SubTextLine GetSubTextLine(int position)
        {
            SubTextLine result = null;
            foreach (SubTextLine subLine in m_subLines)
            {
                if (subLine.StartIndex <= position && position < subLine.StartIndex + subLine.Text.Length)
                {
                    return subLine;
                }
                result = subLine;
            }
            return result;
        }

        /// <summary>
        /// The union of the runs: widths are summed, height is the tallest run, and X and Y are the
        /// minimum of the location and every run.
        /// </summary>
        public RectangleF Area
        {
            get
            {
                RectangleF result = new RectangleF();
                result.X = m_location.X;
                result.Y = m_location.Y;
                foreach (SubTextLine subLine in m_subLines)
                {
                    result.Width += subLine.Area.Width;
                    result.Height = Math.Max(result.Height, subLine.Area.Height);
                    result.X = Math.Min(result.X, subLine.Area.X);
                    result.Y = Math.Min(result.Y, subLine.Area.Y);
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
                return m_maxWidth;
            }
        }

        /// <summary>
        /// Returns the maximum ascent on the line
        /// </summary>
        public float MaxAscent
        {
            get
            {
                return m_maxAscent;
            }
        }

        /// <summary>
        /// Returns the maximum descent on the line
        /// </summary>
        public float MaxDescent
        {
            get
            {
                return m_maxDescent;
            }
        }

        public bool IsLast
        {
            get
            {
                return m_isLast;
            }
        }
        #endregion
    }
}
