using System;
using System.Drawing;
using System.Windows.Forms;
using VeldaTia.FormBuilder.Model;
using VeldaTia.FormBuilder.Model.Themes;
using VeldaTia.Model;

namespace VeldaTia.FormBuilder.Tests
{
    /// <summary>Builds the form elements and themes the tests print.</summary>
    internal static class SampleForms
    {
        /// <summary>
        /// Each entry style gets its own border colour, so its lines can be told apart in printed
        /// output.
        /// </summary>
        internal static readonly Color LineColor = Color.FromArgb(200, 0, 0);
        internal static readonly Color BoxColor = Color.FromArgb(0, 0, 200);
        internal static readonly Color LetterColor = Color.FromArgb(0, 150, 0);

        /// <summary>
        /// The base theme with a field style per entry style (line, boxed, letter boxes),
        /// each with its own border colour, and a bold inline style for the text style.
        /// </summary>
        internal static Theme CreateTheme(out FieldStyle line, out FieldStyle boxed, out FieldStyle letters)
        {
            Theme theme = Theme.BaseTheme;
            line = AddFieldStyle(theme, FieldStyle.EntryStyleTypes.Line, LineColor);
            boxed = AddFieldStyle(theme, FieldStyle.EntryStyleTypes.Boxed, BoxColor);
            letters = AddFieldStyle(theme, FieldStyle.EntryStyleTypes.LetterBoxes, LetterColor);

            TextStyle textStyle = (TextStyle) theme.GetDefaultStyle(Style.Types.Text);
            // The bold style is built from the text style's Guid and font, and only its font style
            // is marked as changed.
            InlineTextStyle bold = new InlineTextStyle(textStyle.Guid, textStyle.FontStyle);
            bold.FontStyle.Style = VeldaTia.FormBuilder.Model.Themes.FontStyle.TypeStyle.Bold;
            bold.ChangedPropertyNames.Add("FontStyle.Style");
            theme.Styles.Add(bold);
            // The name "Bold" matches the <Bold> tag used in the text content of CreateGroup.
            textStyle.InlineStyleGuids = new TextStyle.InlineStyleGuid[] { new TextStyle.InlineStyleGuid("Bold", bold.Guid) };

            // mark what differs from the parent styles, so that flattening the theme keeps it
            ThemeList themes = new ThemeList();
            themes.Add(theme);
            foreach (Style style in new Style[] { line, boxed, letters })
            {
                // Each field style is compared with what it inherits, using a list holding just
                // this theme.
                style.UpdateChangedProperties(theme, themes);
            }
            return theme;
        }

        internal static Theme CreateTheme()
        {
            FieldStyle line, boxed, letters;
            return CreateTheme(out line, out boxed, out letters);
        }

        private static FieldStyle AddFieldStyle(Theme theme, FieldStyle.EntryStyleTypes entryStyle, Color color)
        {
            FieldStyle style = new FieldStyle(theme.GetDefaultStyle(Style.Types.Field), true);
            // The name equals the entry style's name, which is how CreateGroup finds "Line",
            // "Boxed" and "LetterBoxes".
            style.Name = entryStyle.ToString();
            style.EntryStyle = entryStyle;
            style.FieldLineStyle.Color = color;
            style.FieldLineStyle.Width = 2;
            style.FontStyle.Family = "Liberation Sans";
            style.FontStyle.Size = 10;
            theme.Styles.Add(style);
            return style;
        }

        internal static Field CreateField(string name, FieldStyle style, int length, params string[] values)
        {
            Field field = new Field(name);
            field.Style = style.Guid;
            // Each field gets its own Guid string, so no two fields share a length entry.
            field.FieldLength = new FieldLength(name, "", length, Guid.NewGuid().ToString());
            foreach (string value in values) field.Values.Add(value);
            return field;
        }

        /// <summary>
        /// A fillable group with a field of each entry style, a check box and a text
        /// of several lines with a bold word.
        /// </summary>
        internal static Group CreateGroup(Theme theme, string name)
        {
            FieldStyle line = (FieldStyle) theme.Styles.FindByName("Line");
            FieldStyle boxed = (FieldStyle) theme.Styles.FindByName("Boxed");
            FieldStyle letters = (FieldStyle) theme.Styles.FindByName("LetterBoxes");
            Group group = new Group(name);
            group.Fillable = CheckState.Checked;
            group.EntryMethod = Element.EntryMethods.Handwritten;
            group.Elements.Add(CreateField("Surname", line, 12, "Miller"));
            group.Elements.Add(CreateField("Street", boxed, 10));
            group.Elements.Add(CreateField("Postcode", letters, 5));
            // A check box needs a length of only one.
            Field agree = CreateField("Agreed", line, 1);
            agree.Type = Field.FieldTypes.CheckBox;
            group.Elements.Add(agree);
            Text text = new Text(name + " notes");
            // The "\n" gives a text of two lines, and the bold word exercises the inline style.
            text.Content = "Please write <Bold>clearly</Bold> in the boxes.\nSign below.";
            group.Elements.Add(text);
            // This runs after all elements are added, since each ordering names the ID of the
            // element before it.
            KeepOrder(group);
            return group;
        }

        /// <summary>Orders each element of the group immediately after the one before it.</summary>
        internal static void KeepOrder(Group group)
        {
            // Starting at 1 leaves the first element without an ordering entry; every later
            // element follows its predecessor.
            for (int i = 1; i < group.Elements.Count; i++)
            {
                group.Elements[i].Ordering.Add(new OrderingItem(OrderingItem.OrderingMethod.ImmediatelyAfter, group.Elements[i - 1].ID));
            }
        }
    }
}
