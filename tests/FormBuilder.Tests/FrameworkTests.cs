/*
 * Tests assorted supporting pieces of the program. These include building .resx and .resources
 * files from an XML list of resources, typed collections and sets, two Windows Forms controls, the
 * splash screen's configuration file and its progress saved in the registry, CSV output,
 * serial-number checks and trial-day counting. Each test that touches files works in a new temp
 * folder of its own. The registry tests add a new GUID to their product or application name, so
 * values left by earlier runs are never read.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using VeldaTia.Collections;
using VeldaTia.FileFormats;
using VeldaTia.FormBuilder.Model;
using VeldaTia.Forms;
using VeldaTia.Forms.Controls;
using VeldaTia.Forms.SplashScreen;
using VeldaTia.ResXGen;
using VeldaTia.Util;
using Xunit;

namespace VeldaTia.FormBuilder.Tests
{
    [Collection(ProgramCollection.NAME)]
    public class FrameworkTests
    {
        private static string CreateFolder()
        {
            // The "N" format gives 32 hex digits without hyphens, so each call makes a new folder;
            // nothing here deletes it.
            string folder = Path.Combine(Path.GetTempPath(), "formbuilder-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static void SaveImage(string path, int width, Color color)
        {
            // A 16-pixel-high bitmap of one colour; its width is what the resource test reads
            // back.
            using (Bitmap bitmap = new Bitmap(width, 16))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap)) graphics.Clear(color);
                bitmap.Save(path, ImageFormat.Png);
            }
        }

        [Fact]
        public void ResXGeneratorWritesStringsAndImagesThatReadBack()
        {
            string folder = CreateFolder();
            SaveImage(Path.Combine(folder, "logo.png"), 24, Color.Red);
            // Three definitions: a plain string, a complex definition with an unknown type around
            // an image, and a bitmap loaded from logo.png in the same folder.
            File.WriteAllText(Path.Combine(folder, "input.xml"),
                "<ResXGeneratorInput xmlns='http://www.veldatia.com/xmlns/DotNetUtil/1.1/ResXGenerator'><ResourceDefs>" +
                "<SimpleResourceDef name='Greeting'><Value>Hello</Value></SimpleResourceDef>" +
                "<ComplexResourceDef name='Unknown'><Type>NoSuchType</Type><ResourceDefs><SimpleResourceDef><Location>logo.png</Location></SimpleResourceDef></ResourceDefs></ComplexResourceDef>" +
                "<SimpleResourceDef name='Logo'><Type>System.Drawing.Bitmap</Type><Location>logo.png</Location></SimpleResourceDef>" +
                "</ResourceDefs></ResXGeneratorInput>");
            string resx = Path.Combine(folder, "out", "Test.resx");
            string resources = Path.Combine(folder, "out", "Test.resources");

            // Writes both outputs into the "out" subfolder, which the generator must create.
            new ResXGenerator().GenerateResources(Path.Combine(folder, "input.xml"), resx, resources);

            // Both formats are read the same way and must hold the same entries.
            foreach (IResourceReader reader in new IResourceReader[] { new ResXResourceReader(resx), new ResourceReader(resources) })
            {
                Hashtable read = new Hashtable();
                foreach (DictionaryEntry entry in reader) read[entry.Key] = entry.Value;
                // Closes each reader before asserting, so the files are released even though the
                // loop goes on.
                reader.Close();
                Assert.Equal("Hello", read["Greeting"]);
                Assert.Equal(24, ((Bitmap) read["Logo"]).Width);
                // The unknown type is left out of the output rather than stopping the whole
                // generation.
                Assert.False(read.ContainsKey("Unknown"));
            }
        }

        [Fact]
        public void ComplexResourceDefHandsItsImagesToTheImageListHandler()
        {
            // Mono can neither serialize an ImageListStreamer nor read one back into another list:
            // the resource is checked as the handler hands it on
            string folder = CreateFolder();
            SaveImage(Path.Combine(folder, "one.png"), 16, Color.Green);
            SaveImage(Path.Combine(folder, "two.png"), 16, Color.Blue);
            // The image list holds two PNGs given only by location, plus a nested definition of an
            // unknown type.
            ResXGeneratorInput input = new ResXGenerator().LoadResXGeneratorInput(new StringReader(
                "<ResXGeneratorInput xmlns='http://www.veldatia.com/xmlns/DotNetUtil/1.1/ResXGenerator'><ResourceDefs>" +
                "<ComplexResourceDef name='Icons'><Type>System.Windows.Forms.ImageList</Type><DefaultSubType>System.Drawing.Bitmap</DefaultSubType><ResourceDefs>" +
                "<SimpleResourceDef><Location>one.png</Location></SimpleResourceDef><SimpleResourceDef><Location>two.png</Location></SimpleResourceDef>" +
                "<ComplexResourceDef><Type>NoSuchType</Type></ComplexResourceDef>" +
                "</ResourceDefs></ComplexResourceDef></ResourceDefs></ResXGeneratorInput>"));
            // The loader and handler tables are keyed by the type names written in the XML.
            Hashtable loaders = new Hashtable();
            loaders["System.Drawing.Bitmap"] = new VeldaTia.ResXGen.Loaders.BitmapResourceLoader();
            Hashtable handlers = new Hashtable();
            handlers["System.Windows.Forms.ImageList"] = new VeldaTia.ResXGen.Handlers.ImageListResourceHandler();

            // The folder is passed so the Location paths resolve against it.
            IDictionary data = ((IResourceDef) input.ResourceDefs[0]).GetData(loaders, handlers, folder);

            // The handler's result is stored under the definition's name "Icons".
            Assert.IsType<ImageListStreamer>(data["Icons"]);
        }

        [Fact]
        public void SetsKeepNoDuplicates()
        {
            ISet hashSet = new VeldaTia.Collections.HashSet(new[] { "b", "a", "b" });
            ISet sortedSet = new VeldaTia.Collections.SortedSet(new[] { "b", "a", "b" });
            // The duplicate "b" is kept once, and adding an element already present returns false.
            Assert.Equal(2, hashSet.Count);
            Assert.Equal(2, sortedSet.Count);
            Assert.False(hashSet.Add("a"));
            Assert.Equal("a,b", TypedCollection.Join(sortedSet, ","));
            // as text, a set shows its elements
            Assert.Equal("a,b", sortedSet.ToString());
            // A hash set has no fixed order, so its text is sorted before comparing.
            Assert.Equal(new[] { "a", "b" }, hashSet.ToString().Split(',').OrderBy(item => item));
        }

        [Fact]
        public void TypedCollectionsRefuseOtherTypesAndNull()
        {
            IList elements = new ElementList();
            elements.Add(new Text("text"));
            // ElementList takes only Element objects. A wrong type or null throws, and the list
            // keeps only the one text added first.
            Assert.Throws<ArgumentException>(() => elements.Add("not an element"));
            Assert.Throws<ArgumentNullException>(() => elements.Add(null));
            Assert.Throws<ArgumentException>(() => elements[0] = 42);
            Assert.Single(elements);
        }

        /// <summary>
        /// Restricts the dictionary's values to int through ValidValueType.
        /// </summary>
        private class NumberDictionary : TypedDictionary
        {
            protected override Type ValidValueType
            {
                get { return typeof(int); }
            }
        }

        [Fact]
        public void TypedDictionaryIndexerAddsAndReplacesValuesOfItsType()
        {
            IDictionary numbers = new NumberDictionary();
            numbers["one"] = 1;
            // Setting an existing key replaces its value, so "one" ends as 11 and the count stays
            // at 2.
            numbers["one"] = 11;
            numbers["two"] = 2;

            Assert.Equal(11, numbers["one"]);
            Assert.Equal(2, numbers.Count);
            Assert.Throws<ArgumentException>(() => numbers["three"] = "3");
            // A value of the wrong type or null is refused, and the stored 11 is left as it was.
            Assert.Throws<ArgumentNullException>(() => numbers["one"] = null);
            Assert.Equal(11, numbers["one"]);
        }

        [Fact]
        public void ProgressDialogMovesItsBarToTheReportedProgress()
        {
            using (ProgressDialog dialog = new ProgressDialog())
            {
                BackgroundWorker worker = new BackgroundWorker();
                worker.WorkerReportsProgress = true;
                // The dialog is given the worker whose reports should move its bar.
                dialog.BackgroundWorker = worker;

                worker.ReportProgress(40);

                Assert.Equal(ProgressBarStyle.Blocks, dialog.ProgressBar.Style);
                Assert.Equal(40, dialog.ProgressBar.Value);
            }
        }

        [Fact]
        public void ColorPickerComboOpensItsPaletteAndTakesTheColourPicked()
        {
            using (Form form = new Form())
            {
                ColorPickerCombo combo = new ColorPickerCombo();
                form.Controls.Add(combo);
                // Showing the form gives the combo a window.
                form.Show();
                BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
                Size palette = combo.ColorPanel.Size;

                // OnDropDown and OnMouseUp are protected, so they are called through reflection to
                // act like a user opening and clicking.
                typeof(ComboBox).GetMethod("OnDropDown", flags).Invoke(combo, new object[] { EventArgs.Empty });
                Assert.True(combo.ColorPanel.Parent.Visible);
                Assert.Equal(palette, combo.ColorPanel.Size);
                // The drop-down that hosts the palette must be visible and at least as large as
                // the palette, which keeps its own size.
                Assert.True(combo.ColorPanel.Parent.Width >= palette.Width && combo.ColorPanel.Parent.Height >= palette.Height, combo.ColorPanel.Parent.Size.ToString());

                // the first cell of the second row of the palette
                MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, 5, 23, 0);
                typeof(Control).GetMethod("OnMouseUp", flags).Invoke(combo.ColorPanel, new object[] { click });
                // Picking a cell closes the drop-down and sets the combo's colour.
                Assert.False(combo.ColorPanel.Parent.Visible);
                Assert.True(combo.HasColor);
                Assert.Equal(Color.Red.ToArgb(), combo.SelectedColor.ToArgb());

                // a press on the palette released left of it or below it picks nothing
                foreach (Point outside in new[] { new Point(-5, 5), new Point(5, palette.Height + 10) })
                {
                    click = new MouseEventArgs(MouseButtons.Left, 1, outside.X, outside.Y, 0);
                    typeof(Control).GetMethod("OnMouseUp", flags).Invoke(combo.ColorPanel, new object[] { click });
                }
                // The colour picked earlier stays red after these outside clicks.
                Assert.True(combo.ColorPanel.HasColor);
                Assert.Equal(Color.Red.ToArgb(), combo.ColorPanel.SelectedColor.ToArgb());
            }
        }

        [Fact]
        public void SplashScreenReadsItsConfigurationFileAndLetsItGo()
        {
            string path = Path.Combine(CreateFolder(), "splash.xml");
            // Copies the configuration embedded in the splash screen's assembly to a real file.
            using (Stream config = typeof(SplashScreen).Assembly.GetManifestResourceStream("SplashScreenConfig.xml"))
            using (Stream file = File.Create(path))
            {
                config.CopyTo(file);
            }

            // the file is only read: another reader may hold it, and it is closed once read
            using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // The reader held open with FileShare.Read lets this call succeed only if the
                // splash screen opens the file for reading and shares it.
                SplashScreen.ShowSplashScreen(path);
            }
            // Waits for the splash form to become visible before checking the file.
            SplashScreen splash = ProgramFixture.WaitForForm<SplashScreen>(f => f.Visible);
            try
            {
                // Opening with FileShare.None succeeds only once the splash screen no longer holds
                // the file.
                using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
            }
            finally
            {
                // waits until the splash screen has faded out
                SplashScreen.CloseForm();
                // Waits until the splash form has left the open forms, so later tests start
                // without it.
                ProgramFixture.WaitForForm<Form>(f => !System.Windows.Forms.Application.OpenForms.Cast<Form>().Contains(splash));
            }
        }

        [Fact]
        public void SplashScreenWithoutItsImageFailsWithTheLoadError()
        {
            string config;
            using (StreamReader reader = new StreamReader(typeof(SplashScreen).Assembly.GetManifestResourceStream("SplashScreenConfig.xml")))
            {
                // Points the configuration at an image name that does not exist and removes the
                // explicit sizes.
                config = reader.ReadToEnd().Replace("<name>default-splash</name>", "<name>no-such-image</name>")
                    .Replace("<size><Width>400</Width><Height>200</Height></size>", "").Replace("<form-size><Width>400</Width><Height>200</Height></form-size>", "");
            }

            // The load error surfaces as a plain Exception naming the missing image.
            Exception error = Assert.Throws<Exception>(() => SplashScreen.ShowSplashScreen(new StringReader(config)));
            Assert.Contains("no-such-image", error.Message);
            // A failed load leaves no splash screen behind.
            Assert.Null(SplashScreen.TheSplashScreen);
        }

        [Fact]
        public void SplashScreenProgressFractionsReadBackAsSaved()
        {
            SplashScreenConfig config = new SplashScreenConfig();
            config.CompanyNameRegKey = "VeldaTia";
            config.AppNameRegKey = "SplashTest" + Guid.NewGuid().ToString("N");
            RegistryIncrementPersistor persistor = new RegistryIncrementPersistor(config);
            persistor.SetIncrementPerTimerInterval(0.01);
            // Fractions are parts of the total: 100 / 400 = 0.25 and 300 / 400 = 0.75. They are
            // read back from the registry after saving.
            persistor.SetPreviousCompleteFractions(new ArrayList { 100.0, 300.0 }, 400);
            persistor.SaveInformation();

            Assert.Equal(new[] { 0.25, 0.75 }, persistor.LoadPreviousCompleteFractions().Cast<double>());
        }

        [Fact]
        public void CsvValuesAreQuotedWithQuotesDoubled()
        {
            string path = Path.Combine(CreateFolder(), "out.csv");
            StringCollection header = new StringCollection();
            header.AddRange(new[] { "Name", "Comment" });
            StringCollection row = new StringCollection();
            row.AddRange(new[] { "Smith, John", "said \"hi\"" });

            CommaSeparatedValuesFileFormatHelper.CreateFile(path, header, new[] { row });

            // Every value is quoted and inner quotes are doubled, so said "hi" becomes "said
            // ""hi""". The comma in "Smith, John" stays inside its quotes.
            Assert.Equal(new[] { "\"Name\",\"Comment\"", "\"Smith, John\",\"said \"\"hi\"\"\"" }, File.ReadAllLines(path));
            // The extension check ignores case.
            Assert.True(CommaSeparatedValuesFileFormatHelper.IsFileFormat("Data.CSV"));
        }

        [Fact]
        public void SerialNumbersThatTheKeyDoesNotVerifyAreRefused()
        {
            // The key comes from the application's own resources.
            string checkKey = VeldaTia.Forms.Application.Instance.ResourceManager.GetString("SerialNumberCheckKey");
            // two bytes of length, the licence data, then a signature of the key's size
            byte[] serial = new byte[2 + 8 + 256];
            serial[1] = 8;
            // Seed 1 gives the same bytes on every run.
            new Random(1).NextBytes(serial);
            serial[0] = 0;
            // The random fill overwrote the length, so it is set again to the 8 data bytes.
            serial[1] = 8;
            string unsigned = Convert.ToBase64String(serial);

            // Every malformed or unsigned input, and an empty key, yields false rather than an
            // exception.
            Assert.False(SerialNumberUtils.CheckSerialNumber(null, checkKey));
            Assert.False(SerialNumberUtils.CheckSerialNumber("", checkKey));
            Assert.False(SerialNumberUtils.CheckSerialNumber("not base64 at all!", checkKey));
            Assert.False(SerialNumberUtils.CheckSerialNumber(unsigned, checkKey));
            // 266 bytes encode as 89 four-character groups, 356 characters ending in one "=".
            // Swapping the last 8 characters for "AAAAAAA=" keeps the text valid base64 but
            // changes the tail bytes.
            Assert.False(SerialNumberUtils.CheckSerialNumber(unsigned.Substring(0, unsigned.Length - 8) + "AAAAAAA=", checkKey));
            Assert.False(SerialNumberUtils.CheckSerialNumber(unsigned, ""));
        }

        [Fact]
        public void TrialCountsDaysFromTheFirstRunAndNeverBelowZero()
        {
            string product = "FormBuilderTest" + Guid.NewGuid().ToString("N");
            RegistryAccess registry = new RegistryAccess("VeldaTia", product);

            // Both calls give the full 30 days on the day the trial starts.
            Assert.Equal(30, SerialNumberUtils.GetNumDaysLeft(product, 30));
            Assert.Equal(30, SerialNumberUtils.GetNumDaysLeft(product, 30));
            registry.SetStringRegistryValue("TrialStart", DateTime.Today.AddDays(-12).ToString("yyyy-MM-dd"));
            // A start 12 days back leaves 30 − 12 = 18 days.
            Assert.Equal(18, SerialNumberUtils.GetNumDaysLeft(product, 30));
            registry.SetStringRegistryValue("TrialStart", DateTime.Today.AddDays(-45).ToString("yyyy-MM-dd"));
            // A start 45 days back would give −15, which is raised to 0.
            Assert.Equal(0, SerialNumberUtils.GetNumDaysLeft(product, 30));
            registry.SetStringRegistryValue("TrialStart", "tomorrow, honestly");
            // A start date that cannot be parsed counts as no days left.
            Assert.Equal(0, SerialNumberUtils.GetNumDaysLeft(product, 30));
        }
    }
}
