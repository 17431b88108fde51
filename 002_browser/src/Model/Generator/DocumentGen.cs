using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using NLog;
using TallComponents.PDF.Layout;
using TallComponents.PDF.Layout.Paragraphs;
using VeldaTia.FormBuilder.Generator;

namespace VeldaTia.FormBuilder.Model.Generator
{
  /// <summary>
  /// Lays a whole form document out onto pages and prints them.
  /// Every page has the document's paper size and <c>NumColumns</c> columns of
  /// equal width inside the page margins; each column is a <see cref="Page"/>.
  /// The top-level elements fill the columns top to bottom, left to right, page
  /// after page; an element that does not fit the height left is split when it
  /// can be, else moved on to the next column. With <c>PageFlow.Page</c> every
  /// top-level element starts a new page.
  /// </summary>
  public class DocumentGen
  {
    private static Logger g_logger = LogManager.GetLogger(typeof(DocumentGen).FullName);

    private Document m_document;
    private SizeF m_paperSize;
    private RectangleF m_contentArea;
    private int m_numColumns;
    private List<Page> m_columns = new List<Page>();
    private float m_columnUsedHeight;
    private int m_nextPrintPage;

    /// <summary>
    /// Lays the document out. Its theme must be set and refreshed.
    /// </summary>
    public DocumentGen(Document document)
    {
      m_document = document;
      // A NumColumns of zero or less is laid out as one column, which also keeps every division by
      // m_numColumns defined.
      m_numColumns = Math.Max(1, document.NumColumns);
      m_paperSize = new SizeF(UnitUtils.InchToMM(document.PaperWidth), UnitUtils.InchToMM(document.PaperHeight));
      PageMargins margins = document.PageMargins;
      // Margins are taken off the paper size. For example, paper 215.9 mm wide with 1 inch margins
      // on each side leaves 165.1 mm of content width.
      m_contentArea = new RectangleF(UnitUtils.InchToMM(margins.Left), UnitUtils.InchToMM(margins.Top),
        m_paperSize.Width - UnitUtils.InchToMM(margins.Left + margins.Right),
        m_paperSize.Height - UnitUtils.InchToMM(margins.Top + margins.Bottom));
      Layout();
    }

    #region Properties
    public Document Document
    {
      get { return m_document; }
    }

    /// <summary>The size of a page (mm).</summary>
    public SizeF PaperSize
    {
      get { return m_paperSize; }
    }

    /// <summary>The area inside the page margins (mm).</summary>
    public RectangleF ContentArea
    {
      get { return m_contentArea; }
    }

    /// <summary>
    /// This divides exactly because Layout always ends with FillPage, which makes the column count
    /// a multiple of m_numColumns.
    /// </summary>
    public int PageCount
    {
      get { return m_columns.Count / m_numColumns; }
    }

    /// <summary>The columns of one page, left to right.</summary>
    public IList<Page> GetColumns(int pageIndex)
    {
      // pageIndex must be below PageCount, or GetRange throws.
      return m_columns.GetRange(pageIndex * m_numColumns, m_numColumns);
    }
    #endregion

    #region Layout
    private float ColumnWidth
    {
      get { return m_contentArea.Width / m_numColumns; }
    }

    private void Layout()
    {
      Graphics graphics = Painter.MeasureGraphics;
      bool fillable = m_document.Fillable == CheckState.Checked;
      // Elements are ordered before they are placed, because placement follows list order.
      RelativelyOrderedItemOrderer.Instance.OrderItems(m_document.Elements);

      // A column always exists, so AddToColumn has somewhere to add even the first element.
      NewColumn();
      bool first = true;
      foreach (Element element in m_document.Elements)
      {
        if (m_document.PageFlow == PageFlow.Page && !first)
        {
          NewPage();
        }
        first = false;

        ElementGen elementGen = ElementGen.FromElement(element, m_document.Theme, fillable);
        elementGen.DefaultEntryMethod = m_document.EntryMethod;
        // The size must be estimated for the column width before the Height checks below use it.
        elementGen.EstimateSize(graphics, ColumnWidth);

        // Each pass places the element, places its first part and carries the rest on, or moves to
        // a fresh column. The loop ends because an empty column takes even an element that cannot
        // be split.
        while (elementGen != null)
        {
          float room = m_contentArea.Height - m_columnUsedHeight;
          ElementGen part1, part2;
          if (elementGen.Height <= room)
          {
            AddToColumn(elementGen);
            elementGen = null;
          }
          else if (elementGen.SplitToFitVertically(graphics, ColumnWidth, room, out part1, out part2))
          {
            AddToColumn(part1);
            elementGen = part2;
            // part1 used up the room, so the rest starts in a new column.
            NewColumn();
          }
          else if (m_columnUsedHeight == 0)
          {
            // too high for an empty column and cannot be split: it overflows
            AddToColumn(elementGen);
            elementGen = null;
          }
          else
          {
            NewColumn();
          }
        }
      }

      FillPage(); // the last page has all its columns, even when its elements fill fewer
      foreach (Page column in m_columns)
      {
        // Columns are processed only after FillPage, so the empty columns it adds are processed
        // too.
        column.ProcessPage(graphics);
      }
      g_logger.Debug("Laid out {0}: {1} pages", m_document.Name, PageCount);
    }

    private void AddToColumn(ElementGen elementGen)
    {
      m_columns[m_columns.Count - 1].Elements.Add(elementGen);
      m_columnUsedHeight += elementGen.Height;
    }

    /// <summary>Starts the next column, on the next page after the last column.</summary>
    private void NewColumn()
    {
      // The x position repeats every m_numColumns columns. With 3 columns 60 mm wide, the fourth
      // column (index 3) starts again at the left margin of the next page.
      float x = m_contentArea.X + (m_columns.Count % m_numColumns) * ColumnWidth;
      m_columns.Add(new Page(new RectangleF(x, m_contentArea.Y, ColumnWidth, m_contentArea.Height)));
      m_columnUsedHeight = 0;
    }

    /// <summary>Adds empty columns until this page has all its columns.</summary>
    private void FillPage()
    {
      while (m_columns.Count % m_numColumns != 0)
      {
        NewColumn();
      }
    }

    /// <summary>Starts the first column of a new page, leaving the rest of this page empty.</summary>
    private void NewPage()
    {
      FillPage();
      NewColumn();
    }
    #endregion

    #region Printing
    /// <summary>
    /// Prints one page onto a graphics whose origin is the page's top left corner.
    /// </summary>
    public void PrintPage(int pageIndex, Graphics graphics)
    {
      foreach (Page column in GetColumns(pageIndex))
      {
        column.Print(graphics);
      }
    }

    /// <summary>
    /// A print document of the document's paper size that prints its pages.
    /// </summary>
    public PrintDocument CreatePrintDocument()
    {
      PrintDocument printDocument = new PrintDocument();
      printDocument.DocumentName = m_document.Name;
      // PaperSize takes hundredths of an inch, so 8.5 inches becomes 850.
      printDocument.DefaultPageSettings.PaperSize = new PaperSize(m_document.Name,
        (int)Math.Round(m_document.PaperWidth * 100), (int)Math.Round(m_document.PaperHeight * 100));
      // The document's margins are already part of the column rectangles, so the print margins are
      // zero.
      printDocument.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);
      printDocument.BeginPrint += HandleBeginPrint;
      printDocument.PrintPage += HandlePrintPage;
      return printDocument;
    }

    private void HandleBeginPrint(object sender, PrintEventArgs e)
    {
      // Starting again from zero lets the same print document be printed more than once.
      m_nextPrintPage = 0;
    }

    /// <summary>
    /// Prints the next page, one sheet a page, until the last.
    /// </summary>
    private void HandlePrintPage(object sender, PrintPageEventArgs e)
    {
      if (m_nextPrintPage < PageCount)
      {
        PrintPage(m_nextPrintPage, e.Graphics);
      }
      m_nextPrintPage++;
      // HasMorePages stays true until the last page has been printed.
      e.HasMorePages = m_nextPrintPage < PageCount;
    }

    /// <summary>
    /// Draws all pages as a PDF form, one page each of the paper's size.
    /// </summary>
    public TallComponents.PDF.Layout.Document CreatePdf()
    {
      TallComponents.PDF.Layout.Document pdf = new TallComponents.PDF.Layout.Document();
      Section section = pdf.Sections.Add();
      double width = Unit.Parse(m_paperSize.Width + "mm").Points;
      double height = Unit.Parse(m_paperSize.Height + "mm").Points;
      section.PageSize = new PageSize(width, height);
      for (int i = 0; i < PageCount; i++)
      {
        // Each page gets one drawing the size of the whole page, so the column rectangles keep
        // their offsets from the page corner.
        Drawing drawing = new Drawing(width, height);
        foreach (Page column in GetColumns(i))
        {
          column.Print(drawing);
        }
        section.Paragraphs.Add(drawing);
      }
      return pdf;
    }

    /// <summary>
    /// Writes all pages as a PDF form.
    /// </summary>
    public void WritePdf(Stream stream)
    {
      CreatePdf().Write(stream);
    }
    #endregion
  }
}
