/*
 * Wraps a model element and its theme style for layout and printing, and holds the geometry its
 * subclasses share: a content size, a background size that adds the inside margins, and an overall
 * size that also adds the outside margins. A subclass measures its content and passes the result
 * to SetSizes, then uses the location helpers and GetMaxContentWidth to place content inside both
 * margin layers. FromElement picks the subclass from the element's runtime type.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

using VeldaTia.FormBuilder.Generator;
using VeldaTia.FormBuilder.Model.Themes;
using PdfDrawing = TallComponents.PDF.Layout.Paragraphs.Drawing;

namespace VeldaTia.FormBuilder.Model.Generator
{
	/// <summary>
	///  Summary description for ElementGen.
	/// </summary>
	public abstract class ElementGen
	{
		/// <summary>
		/// Print takes an object rather than a Graphics so a subclass can hand it to
		/// PainterGenerator, which accepts either a GDI Graphics or a PDF drawing.
		/// </summary>
		public abstract void EstimateSize(Graphics graphics, float maxWidth);
		public abstract void Process(Graphics graphics, PointF location, float maxWidth, bool stretchToFit);
		public abstract void Print(object graphics);

		private Element m_element;
		private Style m_elementStyle;
		/// <summary>
		/// Resolved once in the constructor from the element's three-state Fillable: Checked gives
		/// true, Unchecked false, and Indeterminate inherits parentFillable.
		/// </summary>
		private bool m_fillable = false;
		private Element.EntryMethods m_defaultEntryMethod;
		
		protected PointF m_location = new PointF(0,0);
		protected float m_maxWidth = 0;
		protected bool m_stretchToFit;
		
		/// <summary>
		/// m_size includes both margin layers, m_backgroundSize only the inside margins, and
		/// m_contentSize neither; all stay zero until SetSizes runs.
		/// </summary>
		protected SizeF m_size = new SizeF(0,0);
		protected SizeF m_backgroundSize = new SizeF(0,0);
		protected SizeF m_contentSize = new SizeF(0, 0);

		protected ElementGen(Element element, Style elementStyle, bool parentFillable)
		{
			m_element = element;
			m_elementStyle = elementStyle;
			switch (m_element.Fillable)
			{
				case CheckState.Checked:
					m_fillable = true;
					break;
				case CheckState.Indeterminate:
					m_fillable = parentFillable;
					break;
				case CheckState.Unchecked:
					m_fillable = false;
					break;
			}
		}
		
		/// <summary>
		/// Copies the element reference, style, fillable flag and default entry method, but not
		/// location or sizes, which start at zero; the copy refers to the same Element until
		/// CloneElement is called.
		/// </summary>
		protected ElementGen(ElementGen elementGen)
		{
			m_element = elementGen.m_element;
			m_elementStyle = elementGen.m_elementStyle;
			m_fillable = elementGen.m_fillable;
			m_defaultEntryMethod = elementGen.m_defaultEntryMethod;
		}

		public Element.EntryMethods DefaultEntryMethod
		{
			get { return m_defaultEntryMethod; } 
			set { m_defaultEntryMethod = value; }
		}

		/// <summary>
		/// Returns null when the element is none of Group, Field or Text, so callers must check the
		/// result.
		/// </summary>
		public static ElementGen FromElement(Element element, Theme theme, bool parentFillable)
		{
			ElementGen elementGen = null;
			
			if (element is Group)
				elementGen = new GroupGen((Group) element, theme, parentFillable);
			else if (element is Field)
				elementGen = new FieldGen((Field) element, theme, parentFillable, FieldPainterIncludes.All, 0, 1);
			else if (element is Text)
				elementGen = new TextGen((Text) element, theme);
				
			return elementGen;
		}
		
		/// <summary>
		/// Example: content 50 mm wide with inside Left+Right of 10 px and outside Left+Right of 4
		/// px gives a background width of 50 + PixelToMM(10) and an overall width of that plus
		/// PixelToMM(4); heights add Top and Bottom the same way.
		/// </summary>
		protected void SetSizes(SizeF contentSize)
		{
			ParagraphMargins outsideMargins = m_elementStyle.ParagraphStyle.OutsideMargins;
			ParagraphMargins insideMargins = m_elementStyle.ParagraphStyle.InsideMargins;
			
			m_contentSize = contentSize;
			
			m_backgroundSize.Width = m_contentSize.Width + UnitUtils.PixelToMM(insideMargins.Left + insideMargins.Right);
			m_backgroundSize.Height = m_contentSize.Height + UnitUtils.PixelToMM(insideMargins.Top + insideMargins.Bottom);
			
			m_size.Width = m_backgroundSize.Width + UnitUtils.PixelToMM(outsideMargins.Left + outsideMargins.Right);
			m_size.Height = m_backgroundSize.Height + UnitUtils.PixelToMM(outsideMargins.Top + outsideMargins.Bottom);
		}
		
		public virtual bool SplitToFitVertically(Graphics graphics, float maxWidth, float maxVerticalHeightMM, out ElementGen elementGen1, out ElementGen elementGen2)
		{
			elementGen1 = null;
			elementGen2 = null;
			return false;
		}

		public Element Element
		{
			get { return m_element; }
		}
		
		public Style ElementStyle
		{
			get { return m_elementStyle; }
			protected set { m_elementStyle = value; }
		}

		public bool Fillable
		{
			get { return m_fillable; }
		}
		
		public float Width
		{
			get { return m_size.Width; }
			set { m_size.Width = value; }
		}

		public float Height
		{
			get { return m_size.Height; }
			set { m_size.Height = value; }
		}
		
		/// <summary>
		/// Replaces the Element reference with the result of its Clone, so later content changes go
		/// to that object instead of the element shared with the source generator.
		/// </summary>
		protected void CloneElement()
		{
			m_element = (Element) m_element.Clone();
		}
		
		protected PointF GetBackgroundLocation(PointF location)
		{
			ParagraphMargins outsideMargins = m_elementStyle.ParagraphStyle.OutsideMargins;
			ParagraphMargins insideMargins = m_elementStyle.ParagraphStyle.InsideMargins;
			
			return new PointF(location.X + UnitUtils.PixelToMM(outsideMargins.Left), location.Y + UnitUtils.PixelToMM(outsideMargins.Top));
		}

		protected PointF GetContentLocation(PointF location)
		{
			ParagraphMargins outsideMargins = m_elementStyle.ParagraphStyle.OutsideMargins;
			ParagraphMargins insideMargins = m_elementStyle.ParagraphStyle.InsideMargins;
			PointF backgroundLocation = GetBackgroundLocation(location);
			
			return new PointF(backgroundLocation.X + UnitUtils.PixelToMM(insideMargins.Left), backgroundLocation.Y + UnitUtils.PixelToMM(insideMargins.Top));
		}
		
		/// <summary>
		/// Subtracts all four horizontal margins, outside and inside on both sides, leaving the
		/// width available to content; the result goes negative if the margins exceed maxWidth.
		/// </summary>
		public float GetMaxContentWidth(float maxWidth)
		{
			return maxWidth - UnitUtils.PixelToMM(m_elementStyle.ParagraphStyle.OutsideMargins.Right + m_elementStyle.ParagraphStyle.InsideMargins.Right + m_elementStyle.ParagraphStyle.OutsideMargins.Left + m_elementStyle.ParagraphStyle.InsideMargins.Left);
		}

		/// <summary>
		/// Distance from the bottom edge to the content box, made of both bottom margins; TextGen
		/// adds the measured text descent.
		/// </summary>
		public virtual float BaselineOffset
		{
			get { return UnitUtils.PixelToMM(m_elementStyle.ParagraphStyle.OutsideMargins.Bottom + m_elementStyle.ParagraphStyle.InsideMargins.Bottom); }
		}
		
		public PointF Location
		{
			get { return m_location; }
		}
		
		public SizeF Size
		{
			get { return m_size; }
			set { m_size = value; } 
		}
		
		public override string ToString()
		{
			return base.ToString() + "[Element=" + Element + "][ElementStyle=" + ElementStyle + "][Size=" + m_size + "]";
		}
	}
}
