using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;

using PdfDrawing = TallComponents.PDF.Layout.Paragraphs.Drawing;

using VeldaTia.FormBuilder.Model.Themes;
using FontStyle = VeldaTia.FormBuilder.Model.Themes.FontStyle;

using VeldaTia.Collections;

namespace VeldaTia.FormBuilder.Generator
{
	/// <summary>
	/// Draws a paragraph provided as a string argument to the Draw() function with the font and style provided in the constructor. 
	/// </summary>
	public class ParagraphPainter : Painter, IParagraphPainter
	{
		/// <summary>
		/// E.g. a 10 pt superscript is painted at 6 pt.
		/// </summary>
		private const float g_scriptHeight = .6F; // Default height for superscripts and subscripts relative to normal text

		private float m_width;
		private float m_ascent;
		private float m_descent;
		
		private object m_graphics;
		private TextStyle m_textStyle;
		private InlineTextStyles m_inlineStyles;
		
		private AbstractStringPainter m_stringPainter;
		
		private StringFormat m_stringFormat = StringFormat.GenericTypographic;
		/// <summary>
		/// An empty selection (length 0) makes Draw paint every sub-line without highlighting.
		/// </summary>
		private Subsection m_selection = new Subsection();
		private Sections m_sections = new Sections();

		private IList<TextLine> m_lines = new List<TextLine>();
		
		/// <summary>
		/// Only the TextStyle constructors set m_textStyle. GetPainter needs both m_textStyle and
		/// m_inlineStyles; without them every section uses the base string painter.
		/// </summary>
		public ParagraphPainter(object graphics, FontStyle fontStyle, ParagraphStyle paragraphStyle)
		{
			m_graphics = graphics;
			m_stringPainter = (AbstractStringPainter) PainterGenerator.GetStringPainter(graphics, fontStyle, paragraphStyle);
		}
		
		public ParagraphPainter(object graphics, TextStyle textStyle) : this(graphics, textStyle.FontStyle, textStyle.ParagraphStyle)
		{
			m_textStyle = textStyle;
		}

		public ParagraphPainter(object graphics, TextStyle textStyle, InlineTextStyles inlineStyles) : this(graphics, textStyle)
		{
			m_inlineStyles = inlineStyles;
		}
		
		public ParagraphPainter(object graphics, TextStyle textStyle, Sections sections) : this(graphics, textStyle)
		{
			m_sections = sections;
		}

		public ParagraphPainter(object graphics, TextStyle textStyle, InlineTextStyles inlineStyles, Sections sections) : this(graphics, textStyle, inlineStyles)
		{
			m_sections = sections;
		}

		/// <summary>
		/// Measures the text without stretching it to fit the maximum width
		/// </summary>
		/// <param name="text"></param>
		/// <param name="maxWidth"></param>
		/// <returns></returns>
		public SizeF Measure(string text, float maxWidth)
		{
			return Measure(text, maxWidth, false);
		}
		
		/// <summary>
		/// The overloads below all fill in unused out values and end in the full Measure.
		/// </summary>
		public SizeF Measure(string text, float maxWidth, out int chars)
		{
			float lastLineWidth;
			int numLines;
			return Measure(text, maxWidth, false, out chars, out lastLineWidth, out numLines);
		}
		
		public SizeF Measure(string text, float maxWidth, bool stretchToFit)
		{
			float lastLineWidth;
			return Measure(text, maxWidth, stretchToFit, out lastLineWidth);
		}
		
		public SizeF Measure(string text, float maxWidth, bool stretchToFit, out float lastLineWidth)
		{
			int numLines;
			return Measure(text, maxWidth, stretchToFit, out lastLineWidth, out numLines);
		}
		
		public SizeF Measure(string text, float maxWidth, bool stretchToFit, out float lastLineWidth, out int numLines)
		{
			int chars;
			return Measure(text, maxWidth, stretchToFit, out chars, out lastLineWidth, out numLines);
		}

		/// <summary>
		/// Measures a string with the current font and string style and optionally returns information about the last line.
		/// </summary>
		/// <param name="text">the text to measure</param>
		/// <param name="maxWidth">the maximum width used to wordwrap</param>
		/// <param name="lastLineWidth">out: the width of the last line</param>
		/// <param name="numLines">out: the number of lines used</param>
		/// <returns>The drawing size of the text</returns>
		public SizeF Measure(string text, float maxWidth, bool stretchToFit, out int chars, out float lastLineWidth, out int numLines)
		{
			// Lines are rebuilt on every call. The first line starts at the First plus Before
			// indentation, with inches converted to mm.
			m_lines.Clear();
			lastLineWidth = 0;
			
			PointF textLineLocation = new PointF(UnitUtils.InchToMM(ParagraphStyle.Indentation.First + ParagraphStyle.Indentation.Before), 0);
			TextLine textLine = new TextLine(textLineLocation, maxWidth, 0);
			m_lines.Add(textLine);
			
			chars = 0;
			
			// Markup is turned into plain text first, because the printable items give offsets
			// into the plain text.
			text = m_sections.XmlToText(text);
			
			TextLine lastTextLine;
			int sectionChars;
			SizeF size = new SizeF();
			string section;
			
			foreach (Subsection sectionItem in m_sections.GetPrintableItems(text.Length))
			{
				section = text.Substring(sectionItem.Start, sectionItem.Length);
				size = MeasureSection(textLine, section, maxWidth, stretchToFit, sectionItem.InlineStyle, out lastTextLine, out sectionChars, out lastLineWidth);
				
				chars += sectionChars;
				// The next section continues on the line where this one ended.
				textLine = lastTextLine;
			}
				
			if (Lines.Count > 0)
				textLine = Lines[Lines.Count - 1];
			
			// Get rid of empty lines at the end (happens if \n appear at the end of the section).
			numLines = Lines.Count;
			// numLines leaves out trailing empty lines, but Lines still holds them.
			while (numLines > 0 && !(Lines[numLines - 1].Length > 0))
				--numLines;
			
			// Ascent and descent come from the last line only.
			m_ascent = textLine.MaxAscent;
			m_descent = textLine.MaxDescent;
			
			return size;
		}
		
		/// <summary>
		/// Text first joins the current line, unless that line ends in "\n". The rest wraps onto
		/// new lines one LineHeight apart. Before/after spacing is added only after a line flagged
		/// IsLast.
		/// </summary>
		private SizeF MeasureSection(TextLine textLine, string text, float maxWidth, bool stretchToFit, TextStyle.InlineStyle inlineStyle, out TextLine lastTextLine, out int chars, out float lastLineWidth)
		{
			AbstractStringPainter stringPainter = GetPainter(inlineStyle);
			float beforeAfterSpacing = UnitUtils.PixelToMM(ParagraphStyle.Spacing.Before + ParagraphStyle.Spacing.After);
		
			PointF location = new PointF(0, textLine.Area.Top);
			SizeF size = new SizeF();
			// Starts as the total indentation and is replaced by the width of the last line
			// measured.
			lastLineWidth = UnitUtils.InchToMM(ParagraphStyle.Indentation.Before + ParagraphStyle.Indentation.First + ParagraphStyle.Indentation.After);

			int paintedChars;
			bool isFirst = true;
			int n = 1;
			
			// This vbCrLf is necessary for sections in which the font height should be less than 1/5th of the font size (see http://msdn2.microsoft.com/en-us/library/system.drawing.font.height.aspx).
			string paintableText = string.Copy(text);
			
			location.X += UnitUtils.InchToMM(ParagraphStyle.Indentation.Before);
			location.Y += UnitUtils.PixelToMM(ParagraphStyle.Spacing.Before);
			
			float textHeight;
			using (Font font = Font)
				textHeight = font.GetHeight(Painter.MeasureGraphics);
			// Vertical alignment inside the line box, e.g. LineHeight 6 mm and text height 5 mm
			// put Middle 0.5 mm and Bottom 1 mm lower.
			if (ParagraphStyle.VerticalAlignment == VerticalAlignment.Middle)
				location.Y += (LineHeight - textHeight) / 2;
			else if (ParagraphStyle.VerticalAlignment == VerticalAlignment.Bottom)
				location.Y += LineHeight - textHeight;
			
			chars = 0;
			if (!textLine.Text.EndsWith("\n"))
			{
				text = textLine.Add(text, isFirst, stringPainter, ParagraphStyle, inlineStyle, out chars);
				++n;
				lastLineWidth = textLine.Area.Width;
			}
			
			// Offset in the whole text where the next line begins.
			int startIndex = textLine.StartIndex + textLine.Length;
			isFirst = textLine.IsLast;

			// Suppose new line
			location.Y += LineHeight + (isFirst ? beforeAfterSpacing : 0);
			
			while ( text.Length > 0 )
			{
				PointF textLineLocation = location;
				// First-line indentation applies only to a line that follows a paragraph end.
				if (isFirst) textLineLocation.X += UnitUtils.InchToMM(ParagraphStyle.Indentation.First);
				
				textLine = new TextLine(textLineLocation, maxWidth, startIndex);
				text = textLine.Add(text, isFirst, stringPainter, ParagraphStyle, inlineStyle, out paintedChars);
				
				chars += paintedChars;

				m_lines.Add(textLine);

				if (isFirst)
				{
					++n;
				}
				
				lastLineWidth = textLine.Area.Width;
				startIndex = textLine.StartIndex + textLine.Length;
				isFirst = textLine.IsLast;
				location.Y += LineHeight + (isFirst ? beforeAfterSpacing : 0);
			}
			
			// Width is the widest of all lines measured so far, not only this section's lines.
			foreach (TextLine line in m_lines)
				size.Width = Math.Max(size.Width, line.Area.Width);

			lastTextLine = textLine;
			size.Height = lastTextLine.Area.Bottom;
			
			// After a trailing newline an empty line is appended at the next position, so
			// following text starts on a fresh line.
			if (m_lines.Count == 0 || m_lines[m_lines.Count - 1].Text.EndsWith("\n"))
			// if ends with '\n'
			{
				// ... start new line
				float indentation = UnitUtils.InchToMM(ParagraphStyle.Indentation.Before + ParagraphStyle.Indentation.First + ParagraphStyle.Indentation.After);
				SizeF lineSize = stringPainter.Measure("", maxWidth - indentation, out paintedChars);
				
				m_lines.Add(new TextLine(new RectangleF(location.X + UnitUtils.InchToMM(ParagraphStyle.Indentation.First), location.Y, lineSize.Width, lineSize.Height), 1, startIndex, true));
			}

			// When the whole text is justified (as in the description for input fields, for example) we need to justify the full length
			// of the paragraph container.
			if ( stretchToFit )
				m_width = maxWidth;
			else
				m_width = size.Width;
			
			return size;
		}
		
		/// <summary>
		/// Draws a paragraph with the graphics context set in the constructor in the location and with 
		/// the font and display specifications also set in the constructor
		/// </summary>
		/// <param name="text">the paragraph to draw</param>
		/// <param name="location">the top left corner where to draw</param>
		public void Draw(string text, PointF location, float maxWidth, bool stretchToFit)
		{
			// This will not measure the text if it has been already measured or drawn. In this case, however, it is important to pay
			// attention when the container stops stretching to fit the maximum horizontal space available or when a new maxWidth is 
			// set, in this painter, to be different from the actual width of its container.
			if (m_lines.Count == 0)
				Measure(text, maxWidth, stretchToFit);
			
			foreach (TextLine textLine in Lines)
			{
				foreach (SubTextLine textSubLine in textLine.SubLines) 
				{
					AbstractStringPainter stringPainter = GetPainter(textSubLine.InlineStyle);
					
					string line = textSubLine.Text;
					PointF linePoint = new PointF(location.X + textSubLine.Area.X, location.Y + textSubLine.Area.Y);
					float lineMaxWidth = textSubLine.MaxWidth;
					SizeF lineSize;
					
					// Offsets are in whole-text characters. E.g. selection 5 with length 3 covers
					// 5..7, so a sub-line starting at 8 is drawn unhighlighted.
					if (Selection.Length == 0 || textSubLine.StartIndex + line.Length <= Selection.Start || textSubLine.StartIndex >= Selection.Start + Selection.Length)
					{
						stringPainter.DrawLine(line.Trim('\n'), linePoint, lineMaxWidth, textLine.IsLast || textSubLine != textLine.SubLines[textLine.SubLines.Count - 1]);
					}
					else
					{
						stringPainter.DrawLine(line.Trim('\n'), linePoint, lineMaxWidth, textLine.IsLast || textSubLine != textLine.SubLines[textLine.SubLines.Count - 1]);

						// Splits the sub-line into pre, selected and post parts. E.g. a sub-line
						// at 10 of length 10 with selection 12 and length 5 gives 2, 5 and 3
						// characters.
						int linePostSelectionLength = Math.Max(0, textSubLine.StartIndex + line.Length - (Selection.Length + Selection.Start));
						int lineSelectionStart = Math.Max(0, Selection.Start - textSubLine.StartIndex);

						string linePreSelection = line.Substring(0, lineSelectionStart);
						string linePostSelection = line.Substring(line.Length - linePostSelectionLength, linePostSelectionLength);
						string lineSelection = line.Substring(lineSelectionStart, line.Length - lineSelectionStart - linePostSelectionLength);

						lineSize = stringPainter.Measure(linePreSelection.Trim('\n'), lineMaxWidth);
						linePoint.X += lineSize.Width;
						lineMaxWidth -= lineSize.Width;
						
						// Highlight is on only for the selected run, so later lines draw normally.
						stringPainter.IsHighlight = true;
						lineSize = stringPainter.Measure(lineSelection.Trim('\n'), lineMaxWidth);
						stringPainter.DrawLine(lineSelection.Trim('\n'), linePoint, lineSize.Width, textLine.IsLast);
						stringPainter.IsHighlight = false;
						
						linePoint.X += lineSize.Width;
						lineMaxWidth -= lineSize.Width;
					}
				}
			}
			// Clearing the lines makes the next Draw measure again.
			m_lines.Clear();
		}
		
		/// <summary>
		/// Creates a new painter on every call for a styled inline run. Trimming and format flags
		/// are copied so settings made on this painter also apply to inline runs.
		/// </summary>
		public AbstractStringPainter GetPainter(TextStyle.InlineStyle inlineStyle)
		{
			if (m_textStyle == null || m_inlineStyles == null)
				return m_stringPainter;
			FontStyle fontStyle = m_inlineStyles.GetInlineStyle(inlineStyle.ToString());
			if (fontStyle == null)
				return m_stringPainter;
			AbstractStringPainter stringPainter = (AbstractStringPainter) PainterGenerator.GetStringPainter(m_graphics, fontStyle, ParagraphStyle);
			stringPainter.StringFormat.Trimming = m_stringPainter.StringFormat.Trimming;
			stringPainter.StringFormat.FormatFlags = m_stringPainter.StringFormat.FormatFlags;
			return stringPainter;
		}

		private Font Font
		{
			// A new font on every access; callers dispose it.
			get { return new Font(FontStyle.Family, FontStyle.Size, DrawingFontStyle); }
		}
		
		private FontStyle FontStyle
		{
			get { return m_stringPainter.FontStyle; }
		}

		private ParagraphStyle ParagraphStyle
		{
			get { return m_stringPainter.ParagraphStyle; }
		}

		public float Ascent
		{
			get { return m_ascent; }
		}
		
		public float Descent
		{
			get { return m_descent; }
		}
		
		public IList<TextLine> Lines
		{
			get { return m_lines; }
		}
		
		public float LineHeight
		{
			get
			{
				// E.g. a font height of 5 mm with line spacing 1 gives 6 mm, and spacing 2 gives
				// 12 mm.
				using (Font font = Font)
					return font.GetHeight(Painter.MeasureGraphics) * 1.2F * (float)ParagraphStyle.Spacing.Line;
			}
		}
		
		/// <summary>
		/// Gets the font used for painting this string. Each time this is accessed, a new font object will be created and should be disposed when not needed.
		/// </summary>
		protected Font PaintFont
		{
			get
			{
				// WORKAROUND: The .NET2 scaling of Superscript/subscript fonts is too small so we do it ourselves, still
				// not sure if it looks right, but at least it keeps text from overlapping previous lines, etc. quite bad really.
				float heightRatio = 1.0F;
				if (FontStyle.Superscript || FontStyle.Subscript) heightRatio *= g_scriptHeight;
				return new Font(FontStyle.Family, heightRatio * FontStyle.Size, DrawingFontStyle);
			}
		}
		
		private Subsection Selection
		{
			get { return m_selection; }
		}

		public int SelectionStart
		{
			get { return m_selection.Start; } 
			set { m_selection.Start = value; }
		}
		
		public int SelectionLength
		{
			get { return m_selection.Length; } 
			set { m_selection.Length = value; }
		}
		
		public bool MeasureTrailingSpaces
		{
			get { return (m_stringPainter.StringFormat.FormatFlags & StringFormatFlags.MeasureTrailingSpaces) == StringFormatFlags.MeasureTrailingSpaces; }
			set 
			{ 
				if (value)
					m_stringPainter.StringFormat.FormatFlags = m_stringPainter.StringFormat.FormatFlags | StringFormatFlags.MeasureTrailingSpaces;
				else
					m_stringPainter.StringFormat.FormatFlags = m_stringPainter.StringFormat.FormatFlags & ~StringFormatFlags.MeasureTrailingSpaces;
			}
		}
		
		public StringTrimming Trimming
		{
			get { return m_stringPainter.StringFormat.Trimming; } 
			set { m_stringPainter.StringFormat.Trimming = value; }
		}
		
		protected System.Drawing.FontStyle DrawingFontStyle
		{
			// The model style value is used directly as System.Drawing.FontStyle flags.
			get { return (System.Drawing.FontStyle) FontStyle.Style; }
		}
	}
}
