/*
 * Tests the form model without the generator: saving and loading a document with its theme as XML,
 * flattening a child theme over its parent, switching a document to another theme by style name,
 * regenerating element IDs and comparing elements. Sample groups and themes come from SampleForms.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using VeldaTia.FormBuilder.Model;
using VeldaTia.FormBuilder.Model.Themes;
using VeldaTia.Model;
using Xunit;

namespace VeldaTia.FormBuilder.Tests
{
    [Collection(ProgramCollection.NAME)]
    public class ModelTests
    {
        [Fact]
        public void DocumentSurvivesSavingAndLoading()
        {
            Document document = new Document("Order form");
            document.Theme = SampleForms.CreateTheme();
            document.NumColumns = 2;
            document.Elements.Add(SampleForms.CreateGroup(document.Theme, "Customer"));
            // A Guid in the name keeps each run's file separate.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");

            VeldaTia.Forms.Application.SaveObjectToXml(document, path);
            Document loaded;
            // loading only reads the file: another reader may hold it
            using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                loaded = (Document) VeldaTia.Forms.Application.LoadObjectFromXml(typeof(Document), path);
            }
            // The file is deleted before the assertions, so it is gone even if one of them fails.
            File.Delete(path);

            Assert.Equal("Order form", loaded.Name);
            Assert.Equal(2, loaded.NumColumns);
            Group group = (Group) loaded.Elements[0];
            Field surname = (Field) group.Elements[0];
            Assert.Equal("Surname", surname.Name);
            Assert.Equal("Miller", surname.Values[0]);
            // The loaded field keeps the same style Guid as the one saved.
            Assert.Equal(((Field) ((Group) document.Elements[0]).Elements[0]).Style, surname.Style);
            Assert.Equal(Field.FieldTypes.CheckBox, ((Field) group.Elements[3]).Type);
            Assert.Contains("<Bold>clearly</Bold>", ((Text) group.Elements[4]).Content);
            // The second element's first ordering rule still points at the first element's ID, so
            // IDs and ordering survive the round trip.
            Assert.Equal(group.Elements[0].ID, group.Elements[1].Ordering[0].ElementID);
            Assert.Equal(document.Theme.Styles.Count, loaded.Theme.Styles.Count);
            TextStyle textStyle = (TextStyle) loaded.Theme.GetDefaultStyle(Style.Types.Text);
            // The text style's bold inline style, found by its Guid, must load as an
            // InlineTextStyle.
            Assert.IsType<InlineTextStyle>(loaded.Theme.Styles.Find(textStyle.GetInlineGuid("Bold")));
        }

        [Fact]
        public void FlattenTakesTheParentThemesStylesAndUnchangedProperties()
        {
            Theme parent = Theme.BaseTheme;
            Style parentFieldStyle = parent.GetDefaultStyle(Style.Types.Field);
            parentFieldStyle.FontStyle.Family = "Liberation Mono";
            // The parent's family change is listed in ChangedPropertyNames.
            parentFieldStyle.ChangedPropertyNames.Add("FontStyle.Family");

            Theme child = new Theme();
            child.ParentGuid = parent.Guid;
            FieldStyle childStyle = new FieldStyle(parentFieldStyle, true);
            childStyle.FontStyle.Size = 20;
            childStyle.FontStyle.Family = "Liberation Serif";
            // The child sets both size and family, but lists only the size as changed.
            childStyle.ChangedPropertyNames.Add("FontStyle.Size");
            child.Styles.Add(childStyle);
            ThemeList themes = new ThemeList();
            themes.Add(parent);
            themes.Add(child);

            // Flattening must keep the child's listed size, 20, but take the family from the
            // parent, "Liberation Mono", since the child's family was not listed.
            Theme flat = child.Flatten(themes);

            Assert.Equal(Guid.Empty, flat.ParentGuid);
            Assert.NotNull(flat.Styles.Find(parent.DefaultTextStyle));
            Style flatStyle = flat.Styles.Find(childStyle.Guid);
            Assert.Equal(20, flatStyle.FontStyle.Size);
            Assert.Equal("Liberation Mono", flatStyle.FontStyle.Family);
        }

        [Fact]
        public void SwitchThemeMovesElementsToTheStylesOfTheSameName()
        {
            Theme oldTheme = SampleForms.CreateTheme();
            Theme newTheme = SampleForms.CreateTheme();
            ((IList) newTheme.Styles).Remove(newTheme.Styles.FindByName("Boxed"));
            ThemeList themes = new ThemeList();
            themes.Add(oldTheme);
            themes.Add(newTheme);
            Document document = new Document("Form");
            document.Theme = oldTheme;
            Group group = SampleForms.CreateGroup(oldTheme, "Group");
            document.Elements.Add(group);

            document.SwitchTheme(newTheme, themes);

            Assert.Equal(newTheme.Guid, document.Theme.Guid);
            Assert.Equal(newTheme.Styles.FindByName("Line").Guid, group.Elements[0].Style);
            // The second element ends with Guid.Empty as its style.
            Assert.Equal(Guid.Empty, group.Elements[1].Style);

            Document themeless = new Document("New");
            // A document with no theme keeps none after RefreshTheme.
            themeless.RefreshTheme(themes);
            Assert.Null(themeless.Theme);
        }

        [Fact]
        public void RegenerateIDsRepointsTheOrdering()
        {
            Group group = SampleForms.CreateGroup(SampleForms.CreateTheme(), "Group");
            string oldFirstId = group.Elements[0].ID;

            group.RegenerateIDs();

            Assert.NotEqual(oldFirstId, group.Elements[0].ID);
            for (int i = 1; i < group.Elements.Count; i++)
            {
                // Each element's first ordering rule must point at the regenerated ID of the
                // element before it.
                Assert.Equal(group.Elements[i - 1].ID, group.Elements[i].Ordering[0].ElementID);
            }
        }

        [Fact]
        public void ElementsCompareEqualOnlyToThemselves()
        {
            // Two texts of the same name still compare unequal; their order must be consistent
            // both ways, and different names compare A before B.
            Text first = new Text("Same");
            Text second = new Text("Same");
            Assert.Equal(0, first.CompareTo(first));
            Assert.NotEqual(0, first.CompareTo(second));
            Assert.Equal(-Math.Sign(first.CompareTo(second)), Math.Sign(second.CompareTo(first)));
            Assert.True(new Text("A").CompareTo(new Text("B")) < 0);
        }
    }
}
