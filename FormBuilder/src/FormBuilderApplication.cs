using System;
using System.IO;
using System.Windows.Forms;
using NLog;
using VeldaTia.Forms;
using VeldaTia.FormBuilder.Model.Themes;
using VeldaTia.Util;

namespace VeldaTia.FormBuilder {
    /// <summary>
    /// The FormBuilder application: its product key, configuration files,
    /// resources, main window and master list of themes.
    /// </summary>
    public class FormBuilderApplication : VeldaTia.Forms.Application {
        private static Logger g_logger = LogManager.GetLogger(typeof(FormBuilderApplication).FullName);

        private const string CONFIGURATION_FILE_NAME = "Configuration.xml";
        private const string THEMES_FILE_NAME = "Themes.xml";

        private FormBuilderMainForm m_mainForm;
        private ApplicationContext m_applicationContext;
        private ThemeList m_themes;

        public override string ProductKey {
            get { return "FormBuilder"; }
        }

        public override Type ConfigurationType {
            get { return typeof(Configuration); }
        }

        public override string ConfigurationFilePath {
            get { return Path.Combine(SettingsPath, CONFIGURATION_FILE_NAME); }
        }

        public override string CommonConfigurationFilePath {
            get { return Path.Combine(CommonSettingsPath, CONFIGURATION_FILE_NAME); }
        }

        public override MainForm MainForm {
            get {
                if (m_mainForm == null) {
                    m_mainForm = new FormBuilderMainForm();
                }
                return m_mainForm;
            }
        }

        public override ApplicationContext ApplicationContext {
            get {
                if (m_applicationContext == null) {
                    m_applicationContext = new ApplicationContext(MainForm);
                }
                return m_applicationContext;
            }
        }

        protected override string ResourceManagerName {
            get { return "VeldaTia.FormBuilder.FormBuilderResources"; }
        }

        protected override string DisplayInfoResourceName {
            get { return "DisplayInfo"; }
        }

        protected override Configuration CreateDefaultConfig() {
            return new Configuration();
        }

        /// <summary>
        /// The master list of themes: <c>Themes.xml</c> in the settings folder
        /// when there is one, else the base theme alone.
        /// </summary>
        public ThemeList Themes {
            get {
                if (m_themes == null) {
                    m_themes = (ThemeList) LoadObjectFromXml(typeof(ThemeList), Path.Combine(SettingsPath, THEMES_FILE_NAME));
                    if (m_themes == null || m_themes.Count == 0) {
                        g_logger.Info("Using the base theme");
                        m_themes = new ThemeList();
                        m_themes.Add(Theme.BaseTheme);
                    }
                }
                return m_themes;
            }
        }

        /// <summary>
        /// Checks the registration, offering the trial or a product key when
        /// the product is not registered.
        /// </summary>
        /// <returns>whether the program may go on</returns>
        public bool CheckRegistration() {
            return CheckSerialNumberAndTrialDays();
        }
    }
}
