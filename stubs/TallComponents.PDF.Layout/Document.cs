// Replacement for the commercial TallComponents PDF Layout library (not available here):
// a small stand-in of our own with only the members FormBuilder calls; PDFsharp does the real work.
using System.Collections.Generic;
using System.IO;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using TallComponents.PDF.Layout.Fonts;
using TallComponents.PDF.Layout.Paragraphs;
using TallComponents.PDF.Layout.Shapes;

namespace TallComponents.PDF.Layout
{
    /// <summary>A PDF document: sections of pages, written out with <see cref="Write"/>.</summary>
    public class Document
    {
        private readonly SectionCollection m_sections = new SectionCollection();

        public SectionCollection Sections { get { return m_sections; } }

        /// <summary>
        /// Writes the document as PDF: each drawing of a section fills one page of the section's size.
        /// </summary>
        public void Write(Stream stream)
        {
            FontResolver.Install();
            using (PdfDocument document = new PdfDocument())
            {
                foreach (Section section in m_sections)
                {
                    foreach (Drawing drawing in section.Paragraphs)
                    {
                        PdfPage page = document.AddPage();
                        page.Width = XUnit.FromPoint(section.PageSize.Width);
                        page.Height = XUnit.FromPoint(section.PageSize.Height);
                        using (XGraphics graphics = XGraphics.FromPdfPage(page))
                        {
                            RenderContext context = new RenderContext();
                            context.Graphics = graphics;
                            context.Document = document;
                            context.Page = page;
                            context.Height = drawing.Height;
                            foreach (Shape shape in drawing.Shapes)
                            {
                                shape.Render(context);
                            }
                        }
                    }
                }
                document.Save(stream, false);
            }
        }
    }

    /// <summary>A run of pages of one size.</summary>
    public class Section
    {
        private PageSize m_pageSize = new PageSize(612, 792);
        private readonly List<Drawing> m_paragraphs = new List<Drawing>();

        public PageSize PageSize
        {
            get { return m_pageSize; }
            set { m_pageSize = value; }
        }

        /// <summary>The drawings of the section, one page each.</summary>
        public List<Drawing> Paragraphs { get { return m_paragraphs; } }
    }

    public class SectionCollection : List<Section>
    {
        /// <summary>Adds a new section at the end and returns it.</summary>
        public new Section Add()
        {
            Section section = new Section();
            base.Add(section);
            return section;
        }
    }

    /// <summary>The size of a page in points.</summary>
    public class PageSize
    {
        private readonly double m_width;
        private readonly double m_height;

        public PageSize(double width, double height)
        {
            m_width = width;
            m_height = height;
        }

        public double Width { get { return m_width; } }

        public double Height { get { return m_height; } }
    }
}
