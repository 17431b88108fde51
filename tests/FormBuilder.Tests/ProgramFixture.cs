using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using VeldaTia.Forms;

namespace VeldaTia.FormBuilder.Tests
{
    /// <summary>
    /// Starts FormBuilder through Program.Main on its own UI thread, as a user would:
    /// past the registration dialog (an invalid key first, then the trial) to the main
    /// window. Settings go to a folder of the test's own.
    /// </summary>
    public class ProgramFixture : IDisposable
    {
        private static readonly TimeSpan TIMEOUT = TimeSpan.FromSeconds(60);
        private readonly Thread m_uiThread;
        private static Exception g_failure;

        public string SettingsHome { get; private set; }
        public string RegistrationText { get; private set; }
        public bool InvalidKeyRefused { get; private set; }
        public bool TipsShownAtStartup { get; private set; }
        public FormBuilderMainForm MainForm { get; private set; }

        public ProgramFixture()
        {
            SettingsHome = Path.Combine(Path.GetTempPath(), "formbuilder-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(SettingsHome);
            // This is set before Program.Main runs, so the program's settings go to this folder;
            // the configuration test checks the path.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", SettingsHome);

            m_uiThread = new Thread(() =>
            {
                try
                {
                    Program.Main();
                }
                catch (Exception e)
                {
                    // The failure is kept so that WaitForForm rethrows it at once instead of
                    // waiting out the timeout.
                    g_failure = e;
                }
            });
            // Windows Forms needs a single-threaded apartment on its UI thread.
            m_uiThread.SetApartmentState(ApartmentState.STA);
            // As a background thread it cannot keep the test process alive if the program hangs.
            m_uiThread.IsBackground = true;
            m_uiThread.Start();

            ProductRegistrationDialog registration = WaitForForm<ProductRegistrationDialog>(f => f.Visible);
            registration.Invoke((Action) delegate {
                RegistrationText = registration.Controls.OfType<LinkLabel>().Single().Text;
                registration.Controls.OfType<TextBox>().Single().Text = "AAAAinvalidKey==";
            });
            // Continue with an invalid key: refused with a message box
            registration.BeginInvoke((Action) delegate { Button(registration, "Continue").PerformClick(); });
            Form messageBox = WaitForForm<Form>(f => f.GetType().Name.Contains("MessageBox") && f.Visible);
            InvalidKeyRefused = true;
            messageBox.Invoke((Action) messageBox.Close);
            // Continue in the trial
            registration.Invoke((Action) delegate {
                // An empty key continues in the trial.
                registration.Controls.OfType<TextBox>().Single().Text = "";
                Button(registration, "Continue").PerformClick();
            });

            MainForm = WaitForForm<FormBuilderMainForm>(f => f.Visible);
            // The tips are expected to open after the main window.
            ApplicationTipsForm tips = WaitForForm<ApplicationTipsForm>(f => f.Visible);
            TipsShownAtStartup = true;
            tips.Invoke((Action) tips.Close);
        }

        public static Button Button(Control parent, string text)
        {
            return parent.Controls.OfType<Button>().Single(b => b.Text == text);
        }

        /// <summary>Waits until a form of the program matching the condition is open.</summary>
        public static T WaitForForm<T>(Func<T, bool> condition) where T : Form
        {
            DateTime end = DateTime.Now + TIMEOUT;
            while (DateTime.Now < end)
            {
                if (g_failure != null) throw new InvalidOperationException("FormBuilder failed", g_failure);
                try
                {
                    T form = System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault(condition);
                    // A form without a handle cannot yet take Invoke or BeginInvoke calls.
                    if (form != null && form.IsHandleCreated) return form;
                }
                catch (InvalidOperationException)
                {
                    // the UI thread changed the open forms meanwhile
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("No " + typeof(T).Name + " was shown");
        }

        /// <summary>Runs a call on the program's UI thread.</summary>
        public T Ui<T>(Func<T> call)
        {
            // A bounded wait makes a blocked UI thread fail the test with a timeout instead of
            // hanging it.
            IAsyncResult result = MainForm.BeginInvoke(call);
            if (!result.AsyncWaitHandle.WaitOne(TIMEOUT))
            {
                throw new TimeoutException("The program did not answer");
            }
            return (T) MainForm.EndInvoke(result);
        }

        public void Dispose()
        {
            if (MainForm != null)
            {
                // The close is queued on the UI thread, and the join waits at most TIMEOUT.
                MainForm.BeginInvoke((Action) MainForm.Close);
                m_uiThread.Join(TIMEOUT);
            }
        }
    }
}

namespace VeldaTia.FormBuilder.Tests
{
    /// <summary>
    /// Every test runs in this collection, behind the program's start (and its
    /// registration check): the program's UI thread is then the first to create
    /// Windows Forms controls, as when FormBuilder runs on its own.
    /// </summary>
    [Xunit.CollectionDefinition(NAME)]
    public class ProgramCollection : Xunit.ICollectionFixture<ProgramFixture>
    {
        /// <summary>
        /// This is the name the [Collection] attributes of the test classes refer to.
        /// </summary>
        public const string NAME = "FormBuilder";
    }
}
