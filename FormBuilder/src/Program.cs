/*
 * Starts the application by first registering it as the shared instance. A splash screen then
 * reports each step while the configuration and display info load. A failed registration check
 * returns at once, without opening the main window or saving the configuration. Otherwise the
 * message loop runs until the main window closes, and the configuration is saved afterwards.
 */
using System;
using NLog;
using VeldaTia.Forms.SplashScreen;

namespace VeldaTia.FormBuilder {
    /// <summary>
    /// Starts FormBuilder: splash screen, configuration, display info, the
    /// registration check, then the main window; saves the configuration on exit.
    /// </summary>
    public static class Program {
        private static Logger g_logger = LogManager.GetLogger(typeof(Program).FullName);

        /// <summary>
        /// Windows Forms needs a single-threaded apartment for its dialogs and the clipboard.
        /// </summary>
        [STAThread]
        public static void Main() {
            System.Windows.Forms.Application.EnableVisualStyles();

            FormBuilderApplication application = new FormBuilderApplication();
            VeldaTia.Forms.Application.Instance = application;

            SplashScreen.ShowSplashScreen();
            SplashScreen.SetStatus(application.ResourceManager.GetString("Splash.LoadingConfiguration"));
            application.LoadConfiguration();
            SplashScreen.SetStatus(application.ResourceManager.GetString("Splash.LoadingDisplayInfo"));
            application.LoadDisplayInfo();

            SplashScreen.SetStatus(application.ResourceManager.GetString("Splash.CheckingRegistration"));
            if (!application.CheckRegistration()) {
                g_logger.Info("Not registered: exiting");
                return;
            }

            SplashScreen.SetStatus(application.ResourceManager.GetString("Splash.Starting"));
            System.Windows.Forms.Application.Run(application.ApplicationContext);
            application.SaveConfiguration();
        }
    }
}
