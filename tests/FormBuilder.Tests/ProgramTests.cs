/*
 * Drives the running program from ProgramFixture end to end. Calls that return at once go through
 * Ui on the UI thread. Calls that open a modal dialog are started with BeginInvoke instead; the
 * test waits for the dialog with WaitForForm, closes it, and only then calls EndInvoke. Tests that
 * need the sample open it themselves through OpenSample.
 */
using System;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using UglyToad.PdfPig;
using UglyToad.PdfPig.AcroForms;
using UglyToad.PdfPig.AcroForms.Fields;
using VeldaTia.Forms;
using VeldaTia.Util;
using Xunit;

namespace VeldaTia.FormBuilder.Tests
{
    [Collection(ProgramCollection.NAME)]
    public class ProgramTests
    {
        /// <summary>
        /// The sample form lies in a data folder beside the test assembly.
        /// </summary>
        private static readonly string SAMPLE = Path.Combine(Path.GetDirectoryName(typeof(ProgramTests).Assembly.Location), "data", "Membership.xml");
        private readonly ProgramFixture m_program;

        public ProgramTests(ProgramFixture program)
        {
            m_program = program;
        }

        private void OpenSample()
        {
            // OpenDocument runs on the UI thread and must report success.
            Assert.True(m_program.Ui(() => m_program.MainForm.OpenDocument(SAMPLE)));
        }

        [Fact]
        public void StartsPastTheTrialToTheMainWindowWithTips()
        {
            // the trial counts from the first start on this machine
            Assert.Matches(@"You have ([1-9]|[12][0-9]|30) days left", m_program.RegistrationText);
            Assert.True(m_program.InvalidKeyRefused);
            Assert.True(m_program.TipsShownAtStartup);
            VeldaTia.Forms.Application application = VeldaTia.Forms.Application.Instance;
            Assert.IsType<FormBuilderApplication>(application);
            Assert.True(application.DisplayInfo.Tips.Count > 1);
            Assert.NotNull(application.DisplayInfo["MainForm"]["MainMenu"].HelpMessage);
            Assert.Same(application.MainForm, m_program.MainForm);

            // help set up again after the display resources change: on a new tool-tip
            ToolTip first = m_program.MainForm.ToolTip;
            // ReinitializeHelp is non-public on BaseForm, so it is called by reflection; it must
            // replace the ToolTip and attach the main menu's help to the new one.
            m_program.Ui(() => typeof(BaseForm).GetMethod("ReinitializeHelp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m_program.MainForm, null));
            Assert.NotSame(first, m_program.MainForm.ToolTip);
            Control mainMenu = m_program.MainForm.Controls.Find("MainMenu", true).Single();
            Assert.NotEmpty(m_program.Ui(() => m_program.MainForm.ToolTip.GetToolTip(mainMenu)));
        }

        [Fact]
        public void OpensTheSampleWithItsThemeAndShowsItsName()
        {
            OpenSample();
            Assert.Equal("Membership Application", m_program.MainForm.Document.Name);
            Assert.StartsWith("Membership Application", m_program.Ui(() => m_program.MainForm.Text));
            Assert.NotNull(m_program.MainForm.Document.Theme.Styles.FindByName("LetterBoxes"));
            // The sample lays out to two pages.
            Assert.Equal(2, m_program.MainForm.DocumentGen.PageCount);
        }

        [Fact]
        public void RefusesAFileThatIsNotAFormDocument()
        {
            string path = Path.Combine(m_program.SettingsHome, "not-a-form.xml");
            File.WriteAllText(path, "<Recipe><Name>Soup</Name></Recipe>");

            // BeginInvoke, not Ui: OpenDocument waits on the error box, which this thread must
            // close before EndInvoke can return false.
            IAsyncResult opening = m_program.MainForm.BeginInvoke((Func<bool>) (() => m_program.MainForm.OpenDocument(path)));
            Form messageBox = ProgramFixture.WaitForForm<Form>(f => f.GetType().Name.Contains("MessageBox") && f.Visible);
            messageBox.Invoke((Action) messageBox.Close);
            Assert.False((bool) m_program.MainForm.EndInvoke(opening));
        }

        [Fact]
        public void PreviewPrintsOneSheetPerPage()
        {
            OpenSample();
            // PreviewPrintController renders into memory instead of a printer; its page count must
            // equal the layout's PageCount.
            int sheets = m_program.Ui(() =>
            {
                using (PrintDocument printDocument = m_program.MainForm.CreatePrintDocument())
                {
                    PreviewPrintController controller = new PreviewPrintController();
                    printDocument.PrintController = controller;
                    printDocument.Print();
                    return controller.GetPreviewPageInfo().Length;
                }
            });
            Assert.Equal(m_program.MainForm.DocumentGen.PageCount, sheets);
        }

        [Fact]
        public void SavesAFillablePdfFormShowingProgress()
        {
            OpenSample();
            string path = Path.Combine(m_program.SettingsHome, "membership.pdf");

            // SaveAsPdf shows a progress dialog; waiting for CanClose waits until the work is
            // done, then the dialog is closed so the call can end.
            IAsyncResult saving = m_program.MainForm.BeginInvoke((Action) (() => m_program.MainForm.SaveAsPdf(path)));
            ProgressDialog progress = ProgramFixture.WaitForForm<ProgressDialog>(f => f.Visible && f.CanClose);
            Assert.Equal("Processing Complete", progress.Text);
            progress.Invoke((Action) progress.Close);
            m_program.MainForm.EndInvoke(saving);

            using (PdfDocument pdf = PdfDocument.Open(path))
            {
                Assert.Equal(2, pdf.NumberOfPages);
                Assert.Contains("Surname", pdf.GetPage(1).GetWords().Select(w => w.Text));
                AcroForm form;
                Assert.True(pdf.TryGetForm(out form));
                // The saved sample has two pages and three check box fields.
                Assert.Equal(3, form.Fields.OfType<AcroCheckboxField>().Count());
            }
        }

        [Fact]
        public void SavesAndReloadsTheConfiguration()
        {
            VeldaTia.Forms.Application application = VeldaTia.Forms.Application.Instance;
            Configuration loaded = m_program.Ui(() =>
            {
                // The window is restored to Normal before its bounds are set; the saved
                // ApplicationBounds must then carry the 700 by 520 size.
                m_program.MainForm.WindowState = FormWindowState.Normal;
                m_program.MainForm.Bounds = new System.Drawing.Rectangle(40, 30, 700, 520);
                application.Configuration.LastTipIndex = 2;
                application.SaveConfiguration();
                return application.LoadConfigurationFile();
            });
            // The configuration file lies under SettingsHome, the folder the fixture set as
            // XDG_CONFIG_HOME.
            Assert.StartsWith(m_program.SettingsHome, application.ConfigurationFilePath);
            Assert.Equal(new System.Drawing.Size(700, 520), loaded.ApplicationBounds.Size);
            Assert.Equal(2, loaded.LastTipIndex);

            // a configuration file that cannot be read fails where it is read
            string saved = File.ReadAllText(application.ConfigurationFilePath);
            // The truncated XML makes LoadConfiguration fail. The error is recorded, the saved
            // text is put back and loaded again before asserting, so the later tests see a
            // readable configuration.
            File.WriteAllText(application.ConfigurationFilePath, "<Configuration");
            Exception error = Record.Exception(() => application.LoadConfiguration());
            File.WriteAllText(application.ConfigurationFilePath, saved);
            application.LoadConfiguration();
            Assert.Contains("LoadObjectFromXml", error.StackTrace);
        }
    }
}
