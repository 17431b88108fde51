/*
 * Renders laid-out generator output and inspects the result, either on bitmaps by counting pixels
 * near the sample theme's colours, or in a PDF read back with PdfPig for words, fonts and form
 * fields. Layout prepares every element the same way: handwritten entry, EstimateSize at 150 mm,
 * then Process at 10 mm from the corner, so sizes are known before placing.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using TallComponents.PDF.Layout;
using TallComponents.PDF.Layout.Paragraphs;
using UglyToad.PdfPig;
using UglyToad.PdfPig.AcroForms;
using UglyToad.PdfPig.AcroForms.Fields;
using VeldaTia.FormBuilder.Generator;
using VeldaTia.FormBuilder.Model;
using VeldaTia.FormBuilder.Model.Generator;
using VeldaTia.FormBuilder.Model.Themes;
using Xunit;

namespace VeldaTia.FormBuilder.Tests
{
    [Collection(ProgramCollection.NAME)]
    public class GeneratorTests
    {
        /// <summary>
        /// The layout width, in millimetres, for every element in these tests.
        /// </summary>
        private const float WIDTH_MM = 150;

        private static ElementGen Layout(Element element, Theme theme)
        {
            ElementGen gen = ElementGen.FromElement(element, theme, true);
            gen.DefaultEntryMethod = Element.EntryMethods.Handwritten;
            gen.EstimateSize(Painter.MeasureGraphics, WIDTH_MM);
            // The origin (10, 10) is in millimetres; at 96 dpi that is about 38 pixels, which the
            // group-name check below relies on.
            gen.Process(Painter.MeasureGraphics, new PointF(10, 10), WIDTH_MM, false);
            return gen;
        }

        private static int CountPixels(Bitmap bitmap, Color color)
        {
            return CountPixels(bitmap, color, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
        }

        /// <summary>
        /// A pixel counts when each of its red, green and blue values is within 39 of the target,
        /// so antialiased edges still count: (200, 20, 20) matches (230, 0, 0).
        /// </summary>
        private static int CountPixels(Bitmap bitmap, Color color, Rectangle area)
        {
            int count = 0;
            // Bottom and Right are exclusive, so an area of width 1 reads exactly one column.
            for (int y = area.Top; y < area.Bottom; y++)
                for (int x = area.Left; x < area.Right; x++)
                {
                    Color c = bitmap.GetPixel(x, y);
                    if (Math.Abs(c.R - color.R) < 40 && Math.Abs(c.G - color.G) < 40 && Math.Abs(c.B - color.B) < 40) count++;
                }
            return count;
        }

        [Fact]
        public void PrintsGroupOntoBitmapInTheStylesColours()
        {
            Theme theme = SampleForms.CreateTheme();
            ElementGen gen = Layout(SampleForms.CreateGroup(theme, "Applicant"), theme);
            // Height is in millimetres; the bounds only check that the group lays out to a
            // plausible size.
            Assert.True(gen.Height > 20 && gen.Height < 120, "height " + gen.Height);

            using (Bitmap bitmap = new Bitmap(700, 600))
            {
                // At 96 dpi a millimetre is about 3.78 pixels, so 10 mm plus 150 mm wide, about
                // 605 pixels, fits in 700.
                bitmap.SetResolution(96, 96);
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.White);
                    gen.Print(graphics);
                }
                // The image is written to the temp folder; nothing here reads it back.
                bitmap.Save(Path.Combine(Path.GetTempPath(), "formbuilder-group.png"));
                Assert.True(CountPixels(bitmap, SampleForms.LineColor) > 50, "underline");
                Assert.True(CountPixels(bitmap, SampleForms.BoxColor) > 100, "box");
                Assert.True(CountPixels(bitmap, SampleForms.LetterColor) > 100, "letter boxes");
                // the group's name is printed at the group's place, 10 mm (38 pixels) from the corner
                Assert.True(CountPixels(bitmap, Color.Black, new Rectangle(34, 34, 100, 24)) > 40, "group name");
                // Above and left of 30 pixels, about 7.9 mm, nothing may be black, since printing
                // starts at 10 mm.
                Assert.Equal(0, CountPixels(bitmap, Color.Black, new Rectangle(0, 0, 30, 30)));
            }
        }

        [Fact]
        public void InlineStyledWordKeepsTheSpaceBeforeIt()
        {
            Theme theme = SampleForms.CreateTheme();
            Text text = new Text("Note");
            text.Content = "Complete every section in <Bold>dark ink</Bold> and hand it to the office.";
            ElementGen gen = Layout(text, theme);
            TextStyle style = (TextStyle) theme.GetStyle(text);
            AbstractStringPainter painter = (AbstractStringPainter) PainterGenerator.GetStringPainter(Painter.MeasureGraphics, style.FontStyle, style.ParagraphStyle);
            // A space's width is the difference between "a a" and "aa" in millimetres, turned into
            // 300 dpi pixels: 1 mm gives about 11.8 pixels.
            float spacePixels = (painter.Measure("a a", 100).Width - painter.Measure("aa", 100).Width) * 300 / 25.4F;

            using (Bitmap bitmap = new Bitmap(2000, 400))
            {
                bitmap.SetResolution(300, 300);
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.White);
                    gen.Print(graphics);
                }
                // the blank gaps between the inked columns: one between each two words
                bool[] inked = Enumerable.Range(0, bitmap.Width).Select(x => CountPixels(bitmap, Color.Black, new Rectangle(x, 0, 1, bitmap.Height)) > 0).ToArray();
                // The scan runs only from the first to the last inked column.
                int first = Array.IndexOf(inked, true), last = Array.LastIndexOf(inked, true);
                var gaps = new System.Collections.Generic.List<int>();
                // run counts blank columns in a row; a gap is recorded at its last blank column if
                // it is at least half a space wide, which skips the narrower blanks between
                // letters.
                for (int x = first, run = 0; x <= last; x++)
                {
                    run = inked[x] ? 0 : run + 1;
                    // At x == last the column is inked, so the condition stops before reading
                    // inked[x + 1] past the end.
                    if (!inked[x] && inked[x + 1] && run >= spacePixels / 2) gaps.Add(run);
                }
                // The note has twelve words, so eleven gaps; gaps[3] is the one between "in" and
                // the bold "dark".
                Assert.Equal(11, gaps.Count);
                Assert.True(gaps[3] >= spacePixels * 0.9, "gap before the styled word: " + gaps[3] + " px, a space is " + spacePixels);
            }
        }

        [Fact]
        public void PrintsGroupIntoPdfWithWordsAndFillableFields()
        {
            Theme theme = SampleForms.CreateTheme();
            ElementGen gen = Layout(SampleForms.CreateGroup(theme, "Applicant"), theme);

            // 595 by 842 points is an A4 page.
            Drawing drawing = new Drawing(595, 842);
            gen.Print(drawing);
            TallComponents.PDF.Layout.Document document = new TallComponents.PDF.Layout.Document();
            Section section = document.Sections.Add();
            section.PageSize = new PageSize(595, 842);
            section.Paragraphs.Add(drawing);
            MemoryStream stream = new MemoryStream();
            // The PDF is written to memory and read back with PdfPig.
            document.Write(stream);

            using (PdfDocument pdf = PdfDocument.Open(stream.ToArray()))
            {
                UglyToad.PdfPig.Content.Word[] pageWords = pdf.GetPage(1).GetWords().ToArray();
                string[] words = pageWords.Select(w => w.Text).ToArray();
                // the word marked <Bold> prints in the theme's bold inline style
                Assert.Contains("Bold", pageWords.First(w => w.Text == "clearly").Letters[0].FontName);
                // An unmarked word must print in a font whose name has no "Bold".
                Assert.DoesNotContain("Bold", pageWords.First(w => w.Text == "Please").Letters[0].FontName);
                foreach (string word in new[] { "Surname", "Street", "Postcode", "Agreed", "Please", "clearly", "Sign" })
                    Assert.Contains(word, words);
                AcroForm form;
                Assert.True(pdf.TryGetForm(out form));
                // The sample group yields exactly one check box field.
                Assert.Single(form.Fields.OfType<AcroCheckboxField>());
                // line and boxed fields: one text field each; letter boxes: one per box (at least
                // the field's length: the group widens its fields to fill the line), of one character
                AcroTextField[] textFields = form.Fields.OfType<AcroTextField>().ToArray();
                Assert.True(textFields.Count(f => f.MaxLength == 1) >= 5);
                Assert.Equal(2, textFields.Count(f => f.MaxLength == null));
            }
        }
    }
}
