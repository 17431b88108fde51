/*
 * Lays out and prints a text element. EstimateSize measures the content with a ParagraphPainter to
 * set the sizes and descent, Process records location, width and stretch mode, and Print draws the
 * background and then the paragraph from that stored state, so Process must run before Print.
 * SplitToFitVertically divides the content at newlines into two new generators, the first sized to
 * fit a given height.
 */
using System;
using System.Collections;
using System.Drawing;

using VeldaTia.FormBuilder.Generator;
using VeldaTia.FormBuilder.Model.Themes;
using PdfDrawing = TallComponents.PDF.Layout.Paragraphs.Drawing;
using VeldaTia.Collections;

namespace VeldaTia.FormBuilder.Model.Generator
{
	/// <summary>
	///  Summary description for TextGen.
	/// </summary>
	public class TextGen : ElementGen
	{
		private float m_descent;
		private Theme m_theme;
		private InlineTextStyles m_inlineTextStyles;

		public TextGen(Text text, Theme theme) : base(text, theme.GetStyle(text), false) 
		{
			m_theme = theme;
			m_inlineTextStyles = new InlineTextStyles(theme, TextStyle);
		}

		/// <summary>
		/// Takes the style directly instead of from a theme, so the inline styles get a null theme
		/// and m_theme stays null.
		/// </summary>
		public TextGen(Text text, TextStyle textStyle) : base(text, textStyle, false) 
		{
			m_inlineTextStyles = new InlineTextStyles(null, TextStyle);
		}
		
		protected TextGen(TextGen textGen, Theme theme) : base(textGen) 
		{
			m_theme = theme;
			m_inlineTextStyles = new InlineTextStyles(theme, TextStyle);
		}

		public Text Text
		{
			get { return (Text) this.Element; }
		}
		
		public TextStyle TextStyle
		{
			get { return (TextStyle) this.ElementStyle; }
		}

		public override void EstimateSize(Graphics graphics, float maxWidth)
		{
			float maxContentWidth = GetMaxContentWidth(maxWidth);
			ParagraphPainter paragraphPainter = new ParagraphPainter(graphics, TextStyle, m_inlineTextStyles);
			// Trailing spaces are measured so that spaces at line ends count toward the width,
			// matching Print, which sets the same flag.
			paragraphPainter.MeasureTrailingSpaces = true;
			SetSizes( paragraphPainter.Measure(Text.Content, maxContentWidth) );
			m_descent = paragraphPainter.Descent;
		}

		public override void Process(Graphics graphics, PointF location, float maxWidth, bool stretchToFit)
		{
			m_location = location;
			m_maxWidth = maxWidth;
			m_stretchToFit = stretchToFit;
			
			// Optimise performance by guessing the width of the background repaint region (for an underlined paragraph, say)
			// without formatting it half a dozen times: we set the width of the background to cover the top line of the region only,
			// so that underlining may be switched on or off in the repaint region (Mantis 201).
			if ( m_stretchToFit )
				m_backgroundSize.Width = m_maxWidth;
		}
		
		/// <summary>
		/// Example: for content "a\nb\nc" where "a\nb" fits but "a\nb\nc" does not, the halves are
		/// "a\nb" and "c"; if even the first line is too tall, the result is false with null
		/// outputs.
		/// </summary>
		public override bool SplitToFitVertically(Graphics graphics, float maxWidth, float maxVerticalHeightMM, out ElementGen elementGen1, out ElementGen elementGen2)
		{
			string content = Text.Content;
			
			IList parts1, parts2;
			
			parts2 = new ArrayList(content.Split('\n'));
			parts1 = new ArrayList();
			
			// Both halves get cloned elements so that setting their Content leaves this
			// generator's Text unchanged.
			TextGen textGen1 = new TextGen(this, m_theme);
			textGen1.CloneElement();
			
			TextGen textGen2 = new TextGen(this, m_theme);
			textGen2.CloneElement();
			
			bool firstLine = true;
			while (firstLine && parts2.Count > 0)
			{
				parts1.Add(parts2[0]);
				
				textGen1.Text.Content = TypedCollection.Join(parts1, "\n");
				textGen1.EstimateSize(graphics, maxWidth);
				
				// The loop stops at the first line that overflows; that line is removed from
				// parts1 and stays at the head of parts2.
				firstLine = textGen1.Size.Height <= maxVerticalHeightMM;
				if (firstLine)
					parts2.RemoveAt(0);
				else
				{
					parts1.RemoveAt(parts1.Count - 1);
					textGen1.Text.Content = TypedCollection.Join(parts1, "\n");
				}
			}
			
			bool isSplit = parts1.Count > 0;
			if (isSplit)
			{
				textGen1.Text.Content = TypedCollection.Join(parts1, "\n");
				textGen2.Text.Content = TypedCollection.Join(parts2, "\n");
				
				// Each half is measured again so its Size matches its final content.
				textGen1.EstimateSize(graphics, maxWidth);
				textGen2.EstimateSize(graphics, maxWidth);
				
				elementGen1 = textGen1;
				elementGen2 = textGen2;
			}
			else
			{
				elementGen1 = null;
				elementGen2 = null;
			}
			
			return isSplit;
		}

		public override void Print(object graphics)
		{
			float maxContentWidth = GetMaxContentWidth(m_maxWidth);
			PointF contentLocation = GetContentLocation(m_location);
			PointF backgroundLocation = GetBackgroundLocation(m_location);
			
			// The background is drawn first so the paragraph text is painted over it.
			IBackPainter backPainter = PainterGenerator.GetBackPainter(graphics, ElementStyle.FillStyle, ElementStyle.BorderStyle); 
			backPainter.Draw(backgroundLocation, m_backgroundSize);
			
			IParagraphPainter paragraphPainter = new ParagraphPainter(graphics, TextStyle, m_inlineTextStyles);
			paragraphPainter.MeasureTrailingSpaces = true;
			paragraphPainter.Draw(Text.Content, contentLocation, maxContentWidth, m_stretchToFit);
		}
		
		/// <summary>
		/// Adds the descent of the last measured line, stored by EstimateSize, to the bottom
		/// margins.
		/// </summary>
		public override float BaselineOffset
		{
			get { return base.BaselineOffset + m_descent; }
		}
	} 
}
