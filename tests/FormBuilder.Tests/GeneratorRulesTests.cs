/*
 * Exercises the generator's lower-level rules by building model objects directly and checking what
 * comes back. The cases cover inline markup turned into styled ranges and back, relative ordering
 * of elements, word wrapping of measured text, the columns of a group repeated as a table, and
 * vertical splitting of long text and of fillable groups. Each layout case calls EstimateSize
 * first, so that Height is known when a split height is derived from it.
 */
using System;
using System.Collections;
using System.Linq;
using VeldaTia.FormBuilder.Generator;
using VeldaTia.FormBuilder.Model;
using VeldaTia.FormBuilder.Model.Generator;
using VeldaTia.FormBuilder.Model.Themes;
using VeldaTia.Model;
using Xunit;

namespace VeldaTia.FormBuilder.Tests
{
    [Collection(ProgramCollection.NAME)]
    public class GeneratorRulesTests
    {
        [Fact]
        public void SectionsTurnMarkupIntoStyledRangesAndBack()
        {
            Sections sections = new Sections();
            // XmlToText drops the tags and records each tagged span in Items as a range of the
            // plain text: "Sign " is 5 characters, so "here" starts at 5 with length 4, and "Sign
            // here and " is 14, so "date" starts at 14.
            string text = sections.XmlToText("Sign <Bold>here</Bold> and <Italic>date</Italic> it.");

            Assert.Equal("Sign here and date it.", text);
            // The assertions index the ranges by position, so they are sorted by Start first
            // rather than relying on the order of Items.
            Subsection[] items = sections.Items.OrderBy(s => s.Start).ToArray();
            Assert.Equal(2, items.Length);
            Assert.Equal(TextStyle.InlineStyle.Bold, items[0].InlineStyle);
            Assert.Equal("here", text.Substring(items[0].Start, items[0].Length));
            Assert.Equal(TextStyle.InlineStyle.Italic, items[1].InlineStyle);
            Assert.Equal("date", text.Substring(items[1].Start, items[1].Length));
            // Sort runs before TextToXml; the ranges must then rebuild exactly the original markup
            // from the plain text.
            sections.Sort();
            Assert.Equal("Sign <Bold>here</Bold> and <Italic>date</Italic> it.", sections.TextToXml(text));
        }

        /// <summary>
        /// Builds a Text named name whose ordering rules are the given ones, added in the order
        /// passed.
        /// </summary>
        private static Text Item(string name, params OrderingItem[] ordering)
        {
            Text text = new Text(name);
            foreach (OrderingItem item in ordering) text.Ordering.Add(item);
            return text;
        }

        [Fact]
        public void OrdererFollowsFirstBeforeImmediatelyAfterAndLast()
        {
            // b has no rule; d asks to be first, a last, e somewhere before b and c directly after
            // b, which gives the expected "d e b c a".
            Text b = Item("b");
            Text a = Item("a", new OrderingItem(OrderingItem.OrderingMethod.Last));
            Text c = Item("c", new OrderingItem(OrderingItem.OrderingMethod.ImmediatelyAfter, b.ID));
            Text d = Item("d", new OrderingItem(OrderingItem.OrderingMethod.First));
            Text e = Item("e", new OrderingItem(OrderingItem.OrderingMethod.Before, b.ID));
            ElementList items = new ElementList();
            foreach (Text item in new[] { a, b, c, d, e }) items.Add(item);

            RelativelyOrderedItemOrderer.Instance.OrderItems(items);

            Assert.Equal("d e b c a", string.Join(" ", items.Cast<Element>().Select(item => item.Name)));
            // items their ordering does not relate come in their natural order
            Assert.Equal("b", ((Element) RelativelyOrderedItemOrderer.Instance.GetLastItem(new[] { Item("b"), Item("a") })).Name);
            // Here m has no rule, yet the expected "a z m" puts it after the chain of a directly
            // before z, although m was added first.
            Text z = Item("z");
            ElementList chains = new ElementList();
            foreach (Text item in new[] { Item("m"), z, Item("a", new OrderingItem(OrderingItem.OrderingMethod.ImmediatelyBefore, z.ID)) }) chains.Add(item);
            RelativelyOrderedItemOrderer.Instance.OrderItems(chains);
            Assert.Equal("a z m", string.Join(" ", chains.Cast<Element>().Select(item => item.Name)));
        }

        [Fact]
        public void TextWrapsAtWordsWithinTheMaximumWidth()
        {
            // Uses the base theme's default text style; fullWidth is the sentence's width on one
            // line, given 1000 units of room.
            TextStyle style = (TextStyle) Theme.BaseTheme.GetDefaultStyle(Style.Types.Text);
            AbstractStringPainter painter = (AbstractStringPainter) PainterGenerator.GetStringPainter(Painter.MeasureGraphics, style.FontStyle, style.ParagraphStyle);
            string text = "The quick brown fox jumps over the lazy dog";
            float fullWidth = painter.Measure(text, 1000).Width;
            int chars;

            // With half the width and the fourth argument false, the break falls between words:
            // chars counts what fits, including the space after the last word that fits, so
            // text[chars - 1] is a space.
            System.Drawing.SizeF size = painter.Measure(text, fullWidth / 2, false, out chars);
            Assert.True(size.Width <= fullWidth / 2);
            Assert.True(chars > 0 && chars < text.Length);
            Assert.Equal(' ', text[chars - 1]);
            // A word wider than the room, with false, fits not at all: zero width and zero
            // characters.
            Assert.Equal(0, painter.Measure("Unbreakable", 1, false, out chars).Width, 3);
            Assert.Equal(0, chars);
            // With true, at least one character is taken even when it does not fit.
            painter.Measure("Unbreakable", 1, true, out chars);
            Assert.Equal(1, chars);
            // A newline ends the measured run: "Two\n" is 4 characters, the newline included.
            painter.Measure("Two\nlines", 1000, true, out chars);
            Assert.Equal(4, chars);

            // ParagraphPainter breaks the text into Lines; each must keep within the width, and
            // joined together they must give back the whole text, so no character is lost or added
            // at a break.
            ParagraphPainter paragraph = new ParagraphPainter(Painter.MeasureGraphics, style.FontStyle, style.ParagraphStyle);
            paragraph.Measure(text, fullWidth / 2);
            Assert.True(paragraph.Lines.Count >= 2);
            Assert.All(paragraph.Lines, line => Assert.True(line.Area.Width <= fullWidth / 2));
            Assert.Equal(text, string.Concat(paragraph.Lines.Select(line => line.Text)));
            // a painter of a text style without inline styles measures in the text style
            Assert.Equal(paragraph.Measure(text, fullWidth / 2).Height, new ParagraphPainter(Painter.MeasureGraphics, style).Measure(text, fullWidth / 2).Height, 3);
        }

        [Fact]
        public void GroupRepeatedAsTableHasAHeaderColumnForEachColumnOfItsRows()
        {
            Theme theme = SampleForms.CreateTheme();
            FieldStyle line = (FieldStyle) theme.Styles.FindByName("Line");
            // The rows hold the Name field, the Contact group and the Address group's Street
            // field, so three columns.
            Group contact = new Group("Contact");
            contact.Elements.Add(SampleForms.CreateField("Telephone", line, 12));
            Group members = new Group("Members");
            members.RepeatAsTable = true;
            members.RepeatCount = 2;
            members.Elements.Add(SampleForms.CreateField("Name", line, 20));
            members.Elements.Add(contact);
            // a group with no visual style of its own gives its elements to the table
            Group address = new Group("Address");
            address.HasVisualStyle = false;
            address.Elements.Add(SampleForms.CreateField("Street", line, 20));
            members.Elements.Add(address);
            SampleForms.KeepOrder(members);

            GroupGen gen = new GroupGen(members, theme, false);
            // EstimateSize at 150 wide is what fills HeaderElements and ElementGenLists, which are
            // read afterwards.
            gen.EstimateSize(Painter.MeasureGraphics, 150);

            Assert.Equal(3, gen.HeaderElements.Count);
            Assert.All(gen.ElementGenLists.Cast<ElementGenList>(), row => Assert.Equal(3, row.Count));
            // The third header is the Street field itself, not the Address group around it.
            Assert.Equal("Street", gen.HeaderElements[2].Element.Name);
        }

        [Fact]
        public void LongTextSplitsToFitTheHeightLeft()
        {
            Theme theme = Theme.BaseTheme;
            Text text = new Text("Rules");
            // Thirty lines joined by newlines, e.g. "Rule 1 of the club.\nRule 2 of the club.",
            // long enough to need a split.
            text.Content = string.Join("\n", Enumerable.Range(1, 30).Select(i => "Rule " + i + " of the club."));
            ElementGen gen = ElementGen.FromElement(text, theme, false);
            gen.EstimateSize(Painter.MeasureGraphics, 150);

            ElementGen first, rest;
            // Asks for a third of the full height; the first part must fit in it and the rest
            // holds the larger remainder.
            Assert.True(gen.SplitToFitVertically(Painter.MeasureGraphics, 150, gen.Height / 3, out first, out rest));

            Assert.True(first.Height <= gen.Height / 3);
            Assert.True(rest.Height > first.Height);
            // The two contents joined by one newline give the original, so the split falls at a
            // line break and only that newline is dropped.
            Assert.Equal(text.Content, ((Text) first.Element).Content + "\n" + ((Text) rest.Element).Content);
        }

        [Fact]
        public void FillableGroupSplitToFitTheHeightLeftKeepsBothPartsFillable()
        {
            Theme theme = SampleForms.CreateTheme();
            FieldStyle line = (FieldStyle) theme.Styles.FindByName("Line");
            Group group = new Group("Answers");
            // The group is marked fillable, and Typed entry is set before EstimateSize; both must
            // survive in each part after the split.
            group.Fillable = System.Windows.Forms.CheckState.Checked;
            for (int i = 0; i < 20; i++) group.Elements.Add(SampleForms.CreateField("Answer" + i, line, 40));
            SampleForms.KeepOrder(group);
            ElementGen gen = ElementGen.FromElement(group, theme, false);
            gen.DefaultEntryMethod = Element.EntryMethods.Typed;
            gen.EstimateSize(Painter.MeasureGraphics, 150);

            ElementGen first, rest;
            Assert.True(gen.SplitToFitVertically(Painter.MeasureGraphics, 150, gen.Height / 2, out first, out rest));

            Assert.True(first.Fillable);
            Assert.True(rest.Fillable);
            Assert.Equal(Element.EntryMethods.Typed, rest.DefaultEntryMethod);
        }
    }
}
