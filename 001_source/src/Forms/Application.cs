/*
 * Defines an abstract base for a Windows Forms application that holds one process-wide instance,
 * works out per-user and all-users settings folders, and reads and writes its configuration and
 * display info as XML. Configuration is built by LoadConfiguration through LoadConfigurationFile,
 * which reads the per-user file, uses CreateDefaultConfig when that file is absent, then overlays
 * values from the common file through CopyFromCommon. The registration dialog reuses
 * LoadCommonConfigurationFile and SaveCommonConfiguration through Instance to store a key for all
 * users. Configuration stays null until LoadConfiguration runs, so CheckSerialNumberAndTrialDays
 * and SaveConfiguration belong after that call.
 */
namespace VeldaTia.Forms {
    #region imports
    using System;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Serialization;
    using VeldaTia.Util;
    using NLog;
    #endregion

    public abstract class Application : BaseAssembly
    {
        /// <summary>
        /// The logger is named after the type's full name, which Type.ToString returns.
        /// </summary>
        static Logger g_logger = LogManager.GetLogger(typeof(Application).ToString());
        /// <summary>
        /// Assigned once through the Instance setter and shared by every caller in the process.
        /// </summary>
        static Application g_application;
        
        /// <summary>
        /// Null until LoadConfiguration assigns it, either from the files or from defaults.
        /// </summary>
        Configuration m_config;
        
        public abstract string ProductKey { get; }

        /// <summary>
        /// Passed to XmlSerializer when reading both configuration files; the result is cast to
        /// Configuration, so this must be Configuration or a type derived from it.
        /// </summary>
        public abstract Type ConfigurationType { get; }

        public abstract string ConfigurationFilePath { get; }
        public abstract string CommonConfigurationFilePath { get; }

        public abstract MainForm MainForm { get; }
        public abstract ApplicationContext ApplicationContext { get; }

        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        protected Application() {
            // These virtual path getters run from the base constructor, so a subclass override
            // executes before the subclass constructor body has set any of its own fields.
            try {
                this.m_settingsPath = Path.Combine(this.UserAppDataPath, "Settings");
                this.m_commonSettingsPath = Path.Combine(this.CommonAppDataPath, "Settings");
            } catch (Exception e) {
                // On failure the two fields keep their relative "Settings" initializers, and the
                // error is only logged.
                g_logger.Error("Error getting settings path: {0}", e);
            }
        }
        #endregion

        public static Application Instance
        {
            get { return Application.g_application; }
            // A second assignment throws even when it passes the same object; assigning null while
            // unset leaves the slot open for a later assignment.
            set {
                if (Application.g_application == null) {
                    Application.g_application = value;
                } else {
                    throw new Exception("Failed to set Application Instance: Application Instance already set");
                }
            }
        }

        protected abstract Configuration CreateDefaultConfig();

        /// <summary>
        /// Field initializers run before the constructor body, so this relative value is what
        /// remains if the constructor cannot build the full path.
        /// </summary>
        private string m_settingsPath = "Settings";   // base path for all settings.  replaced in the constructor.
		public virtual string SettingsPath {
			get { return this.m_settingsPath; }
		}
        
        public virtual Configuration Configuration {
            get { return this.m_config; }
        }

        private string m_commonSettingsPath = "Settings";   // path for settings common to all users.  replaced in the constructor.
		public virtual string CommonSettingsPath {
			get { return this.m_commonSettingsPath; }
		}

        public virtual string HelpNamespace {
            get { return null; }
        }
        

        protected virtual string DisplayInfoPath {
            get { return null; }
        }
        
        protected virtual string DisplayInfoResourceName {
            get { return null; }
        }
        
        private ApplicationDisplayInfo m_displayInfo;
        public virtual ApplicationDisplayInfo DisplayInfo {
            get { return this.m_displayInfo; }
        }
        
        
        /// <summary>
        /// Example: with a product name P this gives the roaming application data folder plus
        /// VeldaTia\P, and SettingsPath appends a Settings folder to that.
        /// </summary>
        public virtual string UserAppDataPath {
			get {
				return Path.Combine(
                    System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
                    this.SpecialFolderSubPath);
			}
		}
        
        public virtual string LocalUserAppDataPath {
			get {
				return Path.Combine(
                    System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData),
                    this.SpecialFolderSubPath);
			}
		}
        
        public virtual string CommonAppDataPath {
			get {
				return Path.Combine(
                    System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData),
                    this.SpecialFolderSubPath);
			}
		}
        
        public virtual string SpecialFolderSubPath {
			get { return Path.Combine("VeldaTia", this.SpecialFolderAppName); }
		}
        
        protected virtual string SpecialFolderAppName {
			get { return System.Windows.Forms.Application.ProductName; }
		}
        
        /// <summary>
        /// False whenever LoadDisplayInfo has not run or found nothing, since DisplayInfo is then
        /// null.
        /// </summary>
        public virtual bool HasTips {
            get {
                return this.DisplayInfo != null && this.DisplayInfo.Tips.Count > 0;
            }
        }



        #region load/save xml
        /// <summary>
        /// Returns null for a null or empty path or a missing file; deserialization and IO errors
        /// are not caught and reach the caller.
        /// </summary>
        public static object LoadObjectFromXml(Type objectType, string path)
        {
            object obj = null;

            if (path != null && path != "") {
                if (File.Exists(path))
                {
                    g_logger.Debug("Loading {0}: {1}...", objectType, path);

                    XmlSerializer ser = new XmlSerializer(objectType);
                    using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read)) {
                        obj = ser.Deserialize(fs);
                    }
                }
                else
                {
                    g_logger.Debug("File not found: {0}", path);
                }
            }

            return obj;
        }

        /// <summary>
        /// Does nothing for a null object or a null or empty path; the serializer uses the runtime
        /// type, so fields of a derived class are written too.
        /// </summary>
        public static void SaveObjectToXml(object obj, string path)
        {
            if (path != null && path != "" && obj != null) {
                Type type = obj.GetType();
                if (g_logger.IsDebugEnabled) {
                    g_logger.Debug("Saving {0}: {1}...", type, path);
                }

                // GetDirectoryName yields an empty string for a bare file name, which is why an
                // empty result skips directory creation.
                string dir = Path.GetDirectoryName(path);
                if (dir != null && dir != "" && !Directory.Exists(dir)) {
                    Directory.CreateDirectory(dir);
                }

                // FileMode.Create truncates an existing file, so a failure partway through
                // serialization leaves a partial file behind.
                using( var fs = new FileStream(path, FileMode.Create) ) {
                    StreamWriter sw = new StreamWriter(fs);
                    XmlTextWriter writer = new XmlTextWriter(sw);
                    try {
                        writer.Formatting = System.Xml.Formatting.Indented;

                        XmlSerializer ser = new XmlSerializer(type);
                        ser.Serialize(writer, obj);
                    } finally {
                        // Closing the writer flushes buffered text through the StreamWriter into
                        // the file stream before the using block disposes it.
                        writer.Close();
                    }
                }
            }
        }
        #endregion

        public virtual void LoadDisplayInfo()
        {
            // A file on disk takes priority over the embedded resource; when neither source is
            // configured, m_displayInfo keeps its previous value.
            if (this.DisplayInfoPath != null && this.DisplayInfoPath != "" && File.Exists(this.DisplayInfoPath)) {
                if (g_logger.IsDebugEnabled) {
                    g_logger.Debug("Loading DisplayInfo from file: {0}...", this.DisplayInfoPath);
                }
                
                XmlSerializer serializer = new XmlSerializer(typeof(ApplicationDisplayInfo));
                using( var stream = new FileStream(this.DisplayInfoPath, FileMode.Open, FileAccess.Read) ) {
                    this.m_displayInfo = (ApplicationDisplayInfo)serializer.Deserialize(stream);
                }
                
            } else if (this.ResourceManager != null && this.DisplayInfoResourceName != null && this.DisplayInfoResourceName != "") {
                if (g_logger.IsDebugEnabled) {
                    g_logger.Debug("Loading DisplayInfo from resource: {0}...", this.DisplayInfoResourceName);
                }
                
                string xml = this.ResourceManager.GetString(this.DisplayInfoResourceName);
                if (xml != null) {
                    XmlSerializer serializer = new XmlSerializer(typeof(ApplicationDisplayInfo));
                    using(var reader = new StringReader(xml) ) {
                        this.m_displayInfo = (ApplicationDisplayInfo)serializer.Deserialize(reader);
                    }
                } else {
                    // A missing resource is only logged, and DisplayInfo stays as it was.
                    g_logger.Warn("Resource not found: {0}.", this.DisplayInfoResourceName);
                    
                }
            }
        }

        /// <summary>
        /// Any exception is logged at debug level and turned into null, the same result as a
        /// missing file, so callers must expect null.
        /// </summary>
        public virtual Configuration LoadCommonConfigurationFile()
        {
            Configuration config = null;
            try {
                config = (Configuration)LoadObjectFromXml(this.ConfigurationType, this.CommonConfigurationFilePath);
            } catch (Exception e) {
                g_logger.Debug("Cannot read common config: {0}", e);
            }
            return config;
        }

        public virtual Configuration LoadConfigurationFile()
        {
            // Errors reading the per-user file are not caught here; they propagate to
            // LoadConfiguration.
            Configuration config = (Configuration)LoadObjectFromXml(
                this.ConfigurationType, this.ConfigurationFilePath);
            
            Configuration commonConfig = this.LoadCommonConfigurationFile();
            
            if (config == null) {
                g_logger.Info("Using default configuration");
                config = CreateDefaultConfig();
            }
            
            // Common values are applied to defaults as well, so settings from the common file
            // reach users who have no file of their own.
            if (commonConfig != null) {
                config.CopyFromCommon(commonConfig);
            }
            
            g_logger.Debug("Loaded configuration: {0}", config);

            return config;
        }

        public virtual void LoadConfiguration()
        {
            try {
                this.m_config = LoadConfigurationFile();
            } catch (Exception e) {
                g_logger.Error("Error Loading Configuration: {0}", e);
                
                // Defaults are assigned before rethrowing, so the caller still sees the error, yet
                // Configuration is not left null.
                this.m_config = CreateDefaultConfig();
                throw;
            }
        }

        public virtual void SaveCommonConfiguration(Configuration config)
        {
            // Silently a no-op when config is null or the common path is null or empty, as
            // SaveObjectToXml dictates.
            Application.SaveObjectToXml(config, this.CommonConfigurationFilePath);
        }

        public virtual void SaveConfiguration()
        {
            Application.SaveObjectToXml(this.Configuration, this.ConfigurationFilePath);
        }
		
		protected bool CheckSerialNumberAndTrialDays()
		{
			bool success = true;
			// Requires LoadConfiguration to have run, since it reads Configuration; a key that
			// checks out returns true without showing any UI.
			if ( !SerialNumberUtils.CheckSerialNumber( this.Configuration.RegistrationKey,
				this.ResourceManager.GetString("SerialNumberCheckKey" ) ) )
			{
                using (var registrationDialog = new ProductRegistrationDialog()) {
                    // Otherwise the result is whether the registration dialog closed with OK,
                    // which happens after a valid key is entered or while trial days remain.
                    success = registrationDialog.ShowDialog() == DialogResult.OK;
                }
			}
			return success;
		}
    }
}
