/*
 * Checks how DocumentGen lays out a document. Test documents of numbered paragraphs or sample
 * groups are split into pages and columns, and the tests compare each laid-out element's page,
 * position and height with the content area and paper size. Two tests also write the PDF to memory
 * and read it back with PdfPig to find the words and form fields on each page. Membership in the
 * named collection keeps xUnit from running these tests alongside the other classes in that
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using UglyToad.PdfPig;
using UglyToad.PdfPig.AcroForms;
using VeldaTia.FormBuilder.Model;
using VeldaTia.FormBuilder.Model.Generator;
using VeldaTia.FormBuilder.Model.Themes;
using Xunit;

namespace VeldaTia.FormBuilder.Tests
{
    [Collection(ProgramCollection.NAME)]
    public class DocumentGenTests
    {
        /// <summary>A document of short texts, each with its own word "TextNN".</summary>
        private static Document CreateTextDocument(int count)
        {
            Document document = new Document("Texts");
            document.Theme = SampleForms.CreateTheme();
            for (int i = 0; i < count; i++)
            {
                Text text = new Text("Text" + i);
                // The two-digit number gives each paragraph a distinct first word: i = 7 gives
                // "Text07 is a short paragraph.", while the element's name stays "Text7".
                text.Content = "Text" + i.ToString("00") + " is a short paragraph.";
                document.Elements.Add(text);
            }
            // Runs after all elements are added. The PDF test below expects Text00 on the first
            // page and Text69 on the second, so the layout keeps the order in which elements were
            // added.
            SampleForms.KeepOrder(document);
            return document;
        }

        private static Document CreateFormDocument(int groups)
        {
            Document document = new Document("Form");
            document.Theme = SampleForms.CreateTheme();
            for (int i = 0; i < groups; i++)
            {
                // The PDF test finds the word "Surname" and form fields in the output, and these
                // come from these groups, not from the paragraphs.
                document.Elements.Add(SampleForms.CreateGroup(document.Theme, "Group" + i));
            }
            SampleForms.KeepOrder(document);
            return document;
        }

        private static IEnumerable<ElementGen> ElementsOnPage(DocumentGen gen, int page)
        {
            // Flattens every column of one page into one sequence. The cast is needed because a
            // column's Elements are untyped; each item is an ElementGen carrying its Element,
            // Location and Height.
            return gen.GetColumns(page).SelectMany(column => column.Elements.Cast<ElementGen>());
        }

        [Fact]
        public void LongDocumentFlowsOntoSeveralPagesWithEachElementOnOne()
        {
            Document document = CreateTextDocument(80);
            DocumentGen gen = new DocumentGen(document);

            Assert.True(gen.PageCount >= 2, "pages: " + gen.PageCount);
            foreach (Element element in document.Elements)
            {
                // For each element, counts the pages holding an ElementGen with its name. Exactly
                // 1 means no element is dropped or placed twice.
                Assert.Equal(1, Enumerable.Range(0, gen.PageCount).Count(page => ElementsOnPage(gen, page).Any(e => e.Element.Name == element.Name)));
            }
            // the elements stay inside the content area
            foreach (ElementGen elementGen in Enumerable.Range(0, gen.PageCount).SelectMany(page => ElementsOnPage(gen, page)))
            {
                // The 0.01 allows for float rounding when an element ends right at the bottom of
                // the content area.
                Assert.True(elementGen.Location.Y + elementGen.Height <= gen.ContentArea.Bottom + 0.01);
            }
        }

        [Fact]
        public void PageFlowPageStartsEachTopLevelElementOnANewPage()
        {
            Document document = CreateFormDocument(3);
            document.PageFlow = PageFlow.Page;
            DocumentGen gen = new DocumentGen(document);

            // One group per page gives exactly three pages. Single fails if a page holds anything
            // besides its own group.
            Assert.Equal(3, gen.PageCount);
            for (int page = 0; page < 3; page++)
            {
                Assert.Equal("Group" + page, ElementsOnPage(gen, page).Single().Element.Name);
            }
        }

        [Fact]
        public void TwoColumnsPutElementsSideBySide()
        {
            Document document = CreateTextDocument(80);
            document.NumColumns = 2;
            DocumentGen gen = new DocumentGen(document);

            IList<Page> columns = gen.GetColumns(0);
            Assert.Equal(2, columns.Count);
            ElementGen first = (ElementGen) columns[0].Elements[0];
            ElementGen second = (ElementGen) columns[1].Elements[0];
            float columnWidth = gen.ContentArea.Width / 2;
            // The second column starts at least one column width to the right. For example, a
            // 180-wide content area puts it 90 or more past the first. Both columns begin at the
            // same height.
            Assert.True(second.Location.X >= first.Location.X + columnWidth - 0.01, second.Location.X + " vs " + first.Location.X);
            Assert.Equal(first.Location.Y, second.Location.Y);
        }

        [Fact]
        public void ALastPageWithFewerFilledColumnsIsStillAPage()
        {
            Document oneColumn = CreateTextDocument(3);
            oneColumn.NumColumns = 2;
            DocumentGen oneColumnGen = new DocumentGen(oneColumn);
            Assert.Equal(1, oneColumnGen.PageCount);
            Assert.Equal(3, ElementsOnPage(oneColumnGen, 0).Count());

            Document full = CreateTextDocument(80);
            full.NumColumns = 2;
            // Measures how many paragraphs fill the first column of a full page. With 30 per
            // column, 61 paragraphs fill both columns of page one and put one paragraph on page
            // two, whose second column stays empty.
            int perColumn = new DocumentGen(full).GetColumns(0)[0].Elements.Count;
            Document threeColumns = CreateTextDocument(2 * perColumn + 1);
            threeColumns.NumColumns = 2;
            DocumentGen gen = new DocumentGen(threeColumns);
            Assert.Equal(2, gen.PageCount);

            MemoryStream stream = new MemoryStream();
            gen.WritePdf(stream);
            using (PdfDocument pdf = PdfDocument.Open(stream.ToArray()))
            {
                Assert.Equal(2, pdf.NumberOfPages);
                string[] words = pdf.GetPages().SelectMany(page => page.GetWords()).Select(w => w.Text).ToArray();
                foreach (Element element in threeColumns.Elements)
                {
                    // Split(' ')[0] takes the "TextNN" word, so every paragraph, including the
                    // lone one on page two, must appear in the PDF.
                    Assert.Contains(((Text) element).Content.Split(' ')[0], words);
                }
            }
        }

        [Fact]
        public void PaperSizeAndMarginsPlaceTheContent()
        {
            Document narrow = CreateTextDocument(1);
            Document wide = CreateTextDocument(1);
            wide.PageMargins = new PageMargins(2M, 1M, 1M, 1M);
            wide.PaperWidth = 11M;

            DocumentGen narrowGen = new DocumentGen(narrow);
            DocumentGen wideGen = new DocumentGen(wide);

            // Eleven inches give 11 × 25.4 = 279.4, so the paper size is in millimetres.
            Assert.Equal(279.4F, wideGen.PaperSize.Width, 1);
            float shift = ElementsOnPage(wideGen, 0).First().Location.X - ElementsOnPage(narrowGen, 0).First().Location.X;
            // Both documents hold one paragraph, so the change in left position is the left-margin
            // change: 25.4 mm, one inch.
            Assert.Equal(25.4F, shift, 1);
        }

        [Fact]
        public void WritesPdfWithAPageOfThePapersSizePerPage()
        {
            Document document = CreateFormDocument(1);
            foreach (Element element in CreateTextDocument(70).Elements)
            {
                document.Elements.Add(element);
            }
            SampleForms.KeepOrder(document);
            DocumentGen gen = new DocumentGen(document);
            Assert.Equal(2, gen.PageCount);

            MemoryStream stream = new MemoryStream();
            gen.WritePdf(stream);
            // Keeps a copy in the temp folder for viewing by hand; each run overwrites it.
            File.WriteAllBytes(Path.Combine(Path.GetTempPath(), "formbuilder-document.pdf"), stream.ToArray());

            using (PdfDocument pdf = PdfDocument.Open(stream.ToArray()))
            {
                Assert.Equal(2, pdf.NumberOfPages);
                // PdfPig numbers pages from 1 and measures in points, so 612 by 792 points is 8.5
                // by 11 inches.
                Assert.Equal(612, pdf.GetPage(2).Width, 0);
                Assert.Equal(792, pdf.GetPage(2).Height, 0);
                string[] words1 = pdf.GetPage(1).GetWords().Select(w => w.Text).ToArray();
                string[] words2 = pdf.GetPage(2).GetWords().Select(w => w.Text).ToArray();
                Assert.Contains("Surname", words1);
                Assert.Contains("Text00", words1);
                Assert.Contains("Text69", words2);
                AcroForm form;
                Assert.True(pdf.TryGetForm(out form));
                Assert.NotEmpty(form.Fields);
            }
        }
    }
}
