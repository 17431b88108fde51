using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Timer = System.Windows.Forms.Timer;

/**
 * <summary>SplashScreen.  This class supports display
 * of a main form with a splash screen as well as giving the
 * user feedback on how long the main form will appear.</summary>
 */
namespace VeldaTia.Forms.SplashScreen {

   /// <summary>
   /// There is one splash screen per process, held in m_splashScreen. It runs its own message loop
   /// on a background thread, and the static methods are how other threads reach it.
   /// </summary>
   public class SplashScreen : Form {

      static NLog.Logger g_logger = NLog.LogManager.GetLogger(typeof(SplashScreen).ToString());

      /**
       * <summary>Show the splash screen using the default
       * configuration.</summary>
       */
      public static void ShowSplashScreen() {
         ShowSplashScreen(GetDefaultConfigStream());
      }

      /**
       * <summary>Show the splash screen.</summary>
       *
       * @param stream the XmlDocument that specifies the splash screen
       */
      public static void ShowSplashScreen(Stream stream) {
         ShowSplashScreen(stream, IncrementPersistorTypes.RegistryPersistence, null);
      }

      /**
       * <summary>Show the splash screen.</summary>
       *
       * @param stream the XmlDocument that specifies the splash screen
       * @param type the incrementpersistor type
       */
      public static void ShowSplashScreen(Stream stream, IncrementPersistorTypes type) {
         ShowSplashScreen(stream, type, null);
      }

      /**
       * <summary>Show the splash screen.</summary>
       *
       * @param stream the XmlDocument that specifies the splash screen
       * @param type the incrementpersistor type
       * @param resourceManager the resource manager to use for the images
       */
      public static void ShowSplashScreen(Stream stream,
                                          IncrementPersistorTypes type,
                                          ResourceManager resourceManager) {
         // Only the first call creates a screen. Later calls are ignored until CloseForm clears
         // the static reference.
         if (m_splashScreen == null) {
            m_splashScreen = new SplashScreen(stream, type, resourceManager);
            StartThread();
         }
      }

      /**
       * <summary>Show the splash screen.</summary>
       *
       * @param configFile the filename of the configuration for the
       * splash screen
       */
      public static void ShowSplashScreen(string configFile) {
         ShowSplashScreen(configFile, IncrementPersistorTypes.RegistryPersistence, null);
      }

      /**
       * <summary>Show the splash screen.</summary>
       *
       * @param configFile the filename of the configuration for the
       * splash screen
       * @param type the incrementpersistor type
       */
      public static void ShowSplashScreen(string configFile, IncrementPersistorTypes type) {
         ShowSplashScreen(configFile, type, null);
      }

      /**
       * <summary>Show the splash screen.</summary>
       *
       * @param configFile the filename of the configuration for the
       * splash screen
       * @param resourceManager the resource manager to use for the
       * images
       */
      public static void ShowSplashScreen(string configFile,
                                          IncrementPersistorTypes type,
                                          ResourceManager resourceManager) {
         if (m_splashScreen == null) {
            m_splashScreen = new SplashScreen(configFile, type, resourceManager);
            StartThread();
         }
      }

      /**
       * <summary>Show the splash screen.</summary>
       *
       * @param reader the TextReader that contains the XML of the
       * splash screen
       */
      public static void ShowSplashScreen(TextReader reader) {
         ShowSplashScreen(reader, IncrementPersistorTypes.RegistryPersistence, null);
      }

      /**
       * <summary>Show the splash screen.</summary>
       *
       * @param reader the TextReader that contains the XML of the
       * splash screen
       * @param type the incrementpersistor type
       */
      public static void ShowSplashScreen(TextReader reader, IncrementPersistorTypes type) {
         ShowSplashScreen(reader, type, null);
      }

      /**
       * <summary>Show the splash screen.</summary>
       *
       * @param reader the TextReader that contains the XML of the
       * splash screen
       * @param type the incrementpersistor type
       * @param resource the ResourceManager to retrieve images from
       */
      public static void ShowSplashScreen(TextReader reader,
                                          IncrementPersistorTypes type,
                                          ResourceManager resourceManager) {
         if (m_splashScreen == null) {
            m_splashScreen = new SplashScreen(reader, type, resourceManager);
            StartThread();
         }
      }

      private static void StartThread() {
         // The thread is a background thread so it does not keep the process alive. The STA state
         // must be set before Start for the form to run.
         ms_oThread = new Thread(new ThreadStart(ShowForm));

         ms_oThread.IsBackground = true;
         ms_oThread.TrySetApartmentState(ApartmentState.STA);
         ms_oThread.Start();
      }

      private const string DEFAULT_IMAGE_NAME = "default-splash";
      private const string DEFAULT_XML_FILE_NAME = "SplashScreenConfig.xml";

      private double m_dblCompletionFraction = 0;
      private double m_dblLastCompletionFraction = 0;
      private double m_dblPBIncrementPerTimerInterval = 0;
      private static SplashScreen m_splashScreen = null;
      private SplashScreenConfig m_config = null;
      private IncrementPersistor m_incrementPersistor = null;
      private IContainer m_components = null;
      private Timer m_timer = null;
      private Label m_label = null;
      private Label m_errorLabel = null;
      private Label m_lblTimeRemaining = null;
      private Panel m_pnlStatus = null;
      private Bitmap m_background = null;
      private Point m_backgroundLocation;
      private IList m_staticImages = null;
      private int m_iIndex = 1;
      private int m_iActualTicks = 0;
      private Rectangle m_rProgress;
      private IList m_alActualTimes = new ArrayList();
      private DateTime m_startDate;
      private Form m_mainForm;
      private ResourceManager m_resourceManager = null;
      private bool m_fadeOut = false;
      private bool m_bFirstLaunch = false;
      private bool m_isDateSet = false;
      private bool m_fullyLoaded = false;
      private string m_sStatus = null;
      private string m_error = null;
      private IList m_alPreviousCompletionFraction = null;

      /**
       * <summary>Constructor</summary>
       */
      private SplashScreen(
         string configFile, IncrementPersistorTypes persistenceType, ResourceManager resourceManager) {
         Stream stream;

         if (configFile == null) {
            stream = GetDefaultConfigStream();
         }
         else {
            stream = new FileStream(configFile, FileMode.Open, FileAccess.Read);
         }

         m_resourceManager = resourceManager;
         using (TextReader reader = new StreamReader(stream)) {
            Initialize(reader, persistenceType);
         }
      }

      /**
       * <summary>Constructor</summary>
       *
       * @param configStream the stream to read the configuration
       * from
       */
      private SplashScreen(
         Stream configStream, IncrementPersistorTypes type, ResourceManager resourceManager) {
         m_resourceManager = resourceManager;
         TextReader reader = new StreamReader(configStream);
         Initialize(reader, type);
      }

      /**
       * <summary>Constructor</summary>
       *
       * @param reader the reader to read the configuration from
       */
      private SplashScreen(TextReader reader, IncrementPersistorTypes type, ResourceManager resourceManager) {
         m_resourceManager = resourceManager;
         Initialize(reader, type);
      }

      private void Initialize(TextReader reader, IncrementPersistorTypes type) {
         ShowInTaskbar = false;

         Icon = LoadObjectFromResource("MainIcon") as Icon;

         //Configuration must be loaded first.
         m_config = getConfiguration(reader);
         Image background = GetBackgroundImageNew();

         m_staticImages = new ArrayList();
         foreach (ImageInfo imageInfo in m_config.StaticImages) {
            m_staticImages.Add(CreateNewImage(imageInfo));
         }

         m_incrementPersistor = GetIncrementPersistor(type);

         //This must be done first
         InitializeComponent();

         if (m_config.ImageInfo != null) {
            BackColor = m_config.ImageInfo.Background.ToColor();
         }

         // Pixels painted in the back colour become see-through.
         TransparencyKey = BackColor;


         // The client size comes from FormSize first, then the image Size, then the loaded image's
         // own size.
         if (m_config.ImageInfo != null && m_config.ImageInfo.FormSize != Size.Empty) {
            ClientSize = m_config.ImageInfo.FormSize;
         }
         else if (m_config.ImageInfo != null && m_config.ImageInfo.Size != Size.Empty) {
            ClientSize = m_config.ImageInfo.Size;
         }
         else {
            ClientSize = background.Size;
         }

         Size size;
         if (m_config.ImageInfo != null && m_config.ImageInfo.Size != Size.Empty) {
            size = m_config.ImageInfo.Size;
         }
         else {
            size = new Size(background.Width, background.Height);
         }

         if (m_config.ImageInfo != null) {
            m_backgroundLocation = m_config.ImageInfo.Location;
         }
         // The background is redrawn at the chosen size and the loaded original is released.
         m_background = new Bitmap(background, size);
         background.Dispose();
         Region = GetRegionFromBitmap(m_background);

         // The form starts invisible, and the timer fades it in.
         Opacity = 0;

         m_timer.Interval = m_config.TickInterval;
         m_isDateSet = false;
         m_bFirstLaunch = false;
      }

      private IncrementPersistor GetIncrementPersistor(IncrementPersistorTypes type) {
         IncrementPersistor retval = null;
         switch (type) {
            case IncrementPersistorTypes.RegistryPersistence:
               retval = new RegistryIncrementPersistor(m_config);
               break;

            default:
               retval = new RegistryIncrementPersistor(m_config);
               break;
         }

         return retval;
      }

      private Image GetBackgroundImageNew() {
         return CreateNewImage(m_config.ImageInfo);
      }

      private Image CreateNewImage(ImageInfo imageInfo) {
         Image retval = null;

         if (imageInfo != null && imageInfo.Name != null) {
            // A Source of "RESOURCE", in any case, loads Name from resources. Otherwise Name is
            // used as a file path.
            if (imageInfo.Source != null && imageInfo.Source.ToUpper() == "RESOURCE") {
               object obj = LoadObjectFromResource(imageInfo.Name);

               retval = ConvertToNewImage(obj, imageInfo.Size);
            }
            else {
               retval = new Bitmap(imageInfo.Name);
            }
         }

         // A missing ImageInfo, a missing Name, or an unconvertible resource all end here with an
         // exception.
         if (retval == null) {
            string imageName = "";
            if (imageInfo != null) {
               imageName = imageInfo.Name;
            }

            throw new Exception("Unable to load image <" + imageName + "> for background.");
         }

         return retval;
      }

      private Image ConvertToNewImage(object obj, Size imageSize) {
         Image retval = null;

         if (obj is Image) {
            retval = (Image) obj;

            // When a size is given, the resource is copied at that size and the original is
            // disposed.
            if (!imageSize.IsEmpty) {
               retval = new Bitmap(retval, imageSize);
               ((Image) obj).Dispose();
            }
         }
         else if (obj is Icon) {
            Icon icon = (Icon) obj; // Convert from icon to Image

            // The icon is drawn into a bitmap at the requested size, or at its own size when none
            // is given.
            Bitmap img = imageSize.IsEmpty ? new Bitmap(icon.Size.Width, icon.Size.Height)
                                           : new Bitmap(imageSize.Width, imageSize.Height);

            using (Graphics graph = Graphics.FromImage(img)) {
               using (Icon tempIcon = new Icon(icon, img.Size.Width, img.Size.Height)) {
                  icon.Dispose();
                  graph.DrawIcon(tempIcon, new Rectangle(0, 0, img.Size.Width, img.Size.Height));
               }
            }

            retval = img;
         }
         else {
            // Anything else, null included, yields a blank bitmap of the requested size, or null
            // when no size is given.
            g_logger.Error("Cannot convert image: {0}", obj);
            if (!imageSize.IsEmpty) {
               retval = new Bitmap(imageSize.Width, imageSize.Height);
            }
         }

         return retval;
      }

      private object LoadObjectFromResource(string resourceName) {
         object retval = null;

         ResourceManager resourceManager = m_resourceManager;
         if (resourceManager == null) {
            // Without a supplied manager, the resource name doubles as the base name in the entry
            // assembly. Only a missing manifest falls back to this assembly, and a second failure
            // is logged and returns null.
            resourceManager = new ResourceManager(resourceName, Assembly.GetEntryAssembly());
         }
         try {
            retval = resourceManager.GetObject(resourceName);
         }
         catch (MissingManifestResourceException) {
            if (retval == null) {
               resourceManager = new ResourceManager(
                  resourceName, Assembly.GetExecutingAssembly());
               try {
                  retval = resourceManager.GetObject(resourceName);
               }
               catch (Exception ex2) {
                  g_logger.Error("Error getting the object: {0}", ex2);
               }
            }
         }

         return retval;
      }

      /**
       * <summary>Set the status for the splash screen.</summary>
       */
      public static void SetStatus(string status) {
         SetStatus(status, true);
      }

      /**
       * <summary>Set the status for the splash screen.</summary>
       */
      public static void SetStatus(string status, bool setReference) {
         if (g_logger.IsDebugEnabled) {
            g_logger.Debug("Setting status ({1}): '{0}'", status, setReference);
         }
         if (m_splashScreen == null) {
            g_logger.Debug("No screen.");
         }
         else {
            // Setting Status also clears Error. The labels pick both up on the next timer tick.
            // The title is updated on the form's thread through BeginInvoke when called from
            // elsewhere.
            m_splashScreen.Status = status;
            if (m_splashScreen.InvokeRequired) {
               m_splashScreen.BeginInvoke(new MethodInvoker(m_splashScreen.ResetText));
            }
            else {
               m_splashScreen.ResetText();
            }
            if (setReference) {
               m_splashScreen.SetReferenceInternal();
            }
         }
      }

      /**
       * <summary>Set the error message for the splash screen.</summary>
       */
      public static void SetError(string error) {
         if (g_logger.IsDebugEnabled) {
            g_logger.Debug("Setting error: '{0}'", error);
         }
         if (m_splashScreen == null) {
            g_logger.Debug("No screen.");
         }
         else
            m_splashScreen.Error = error;
      }

      /**
       * <summary>Thread function for SplashScreenForm to run in.</summary>
       */
      private static void ShowForm() {
         // Starting the timer on this thread ties its ticks to the message loop that
         // Application.Run starts here.
         m_splashScreen.TheTimer.Start();

         System.Windows.Forms.Application.Run(m_splashScreen);
      }

      /**
       * <summary>Clean up any resources being used.</summary>
       */
      protected override void Dispose(bool disposing) {
         if (disposing) {
            if (m_components != null) {
               m_components.Dispose();
            }
         }
         base.Dispose(disposing);
      }

      /**
       * <summary>Close and clean-up the SplashScreenForm with fade
       * out.</summary>
       */
      public static void CloseForm() {
         CloseForm(null, false);
      }

      /**
       * <summary>Close and clean-up the SplashScreenForm with fade
       * out.</summary>
       *
       * @param mainForm the main form for the application to display
       * after close
       */
      public static void CloseForm(Form mainForm) {
         CloseForm(mainForm, false);
      }

      /**
       * <summary>Close and clean-up the SplashScreenForm with fade
       * out or immediately.</summary>
       *
       * @param immediately whether to close immediately or fade
       * out
       */
      public static void CloseForm(bool immediately) {
         CloseForm(null, immediately);
      }

      /**
       * <summary>Close and clean-up the SplashScreenForm with fade
       * out or immediately.</summary>
       *
       * @param mainForm the main form for the application to display
       * after close
       * @param immediately whether to close immediately or fade
       * out
       */
      public static void CloseForm(Form mainForm, bool immediately) {
         // Either way the static references are cleared, so a new screen can be shown. A fading
         // instance keeps running on its own thread until its timer closes it.
         if (m_splashScreen != null) {
            // Close it directly if it is set to close immediately
            // else then set the main form so it is brought forward
            // and set the flag for the fading out.
            if (immediately) {
               m_splashScreen.Close();

               if (mainForm != null && !mainForm.IsDisposed) {
                  mainForm.BringToFront();
               }
            }
            else {
               m_splashScreen.MainForm = mainForm;
               m_splashScreen.FadeOut = true;
            }
         }

         ms_oThread = null;
         m_splashScreen = null;
      }

      /**
       * <summary>If a timestamp is needed for calculating progress,
       * use this function to set the timestamp to 'now'.  This is
       * useful if you want a timed progress bar for loading part
       * of the application.  Calling this routine will allow you
       * to have the progress bar time at the time it is called
       * rather than the beginning of the program start up.</summary>
       */
      public static void SetReferencePoint() {
         // Unlike SetStatus, this does not check for a missing screen.
         m_splashScreen.SetReferenceInternal();
      }

      /**
       * <summary>Read and store the last run increments from
       * registry.</summary>
       */
      private void ReadIncrements() {
         m_dblPBIncrementPerTimerInterval = m_incrementPersistor.LoadIncrementPerTimerInterval();
         m_alPreviousCompletionFraction = m_incrementPersistor.LoadPreviousCompleteFractions();
         // A null history marks a first launch. The bar stays empty while this run's timings are
         // recorded.
         if (m_alPreviousCompletionFraction == null) {
            m_bFirstLaunch = true;
         }
      }

      /**
       * <summary>Write out the increments to the backing store.</summary>
       */
      private void StoreIncrements() {
         // The stored increment is one bar's worth spread over this run's counted ticks. For
         // example, 200 ticks store 0.005, so next run the bar reaches 1 after about 200 ticks.
         m_incrementPersistor.SetIncrementPerTimerInterval(1 / (double) m_iActualTicks);
         m_incrementPersistor.SetPreviousCompleteFractions(m_alActualTimes, ElapsedMilliSeconds());
         m_incrementPersistor.SaveInformation();
      }

      /**
       * <summary>The number of milliseconds elapsed since the
       * reference time was set.</summary>
       */
      private double ElapsedMilliSeconds() {
         return (DateTime.Now - m_startDate).TotalMilliseconds;
      }

      /**
       * <summary>Internal routine to set reference time for the
       * current screen call.</summary>
       */
      private void SetReferenceInternal() {
         // The first call fixes the start time and loads the history. Every call then records a
         // checkpoint time.
         if (!m_isDateSet) {
            m_isDateSet = true;
            m_startDate = DateTime.Now;
            ReadIncrements();
         }

         double elapsedMilliSeconds = ElapsedMilliSeconds();

         m_alActualTimes.Add(elapsedMilliSeconds);

         m_dblLastCompletionFraction = m_dblCompletionFraction;
         // m_iIndex starts at 1, so each checkpoint aims at the fraction recorded at the next
         // checkpoint on the previous run. Entry 0 is the near-zero first checkpoint. Once the
         // history runs out, the target becomes 1.
         if (m_alPreviousCompletionFraction != null && m_iIndex < m_alPreviousCompletionFraction.Count) {
            m_dblCompletionFraction = (double) m_alPreviousCompletionFraction[m_iIndex];
            m_iIndex++;
         }
         else {
            m_dblCompletionFraction = (m_iIndex > 0) ? 1 : 0;
         }
      }

      /**
       * <summary>Required method for Designer support (do not
       * modify the contents of this method with the
       * coe editor).</summary>
       */
      private void InitializeComponent() {
         ResourceManager resources = new ResourceManager(typeof(SplashScreen));
         m_components = new Container();
         m_timer = new Timer(m_components);
         m_label = new Label();
         m_errorLabel = new Label();
         m_pnlStatus = new Panel();
         m_lblTimeRemaining = new Label();
         SuspendLayout();

         // 
         // timer1
         //
         m_timer.Tick += new EventHandler(TimerTickEvent);

         // 
         // label1
         // 
         m_label.BackColor = m_config.StatusLabelConfig.background.ToColor();
         m_label.ForeColor = m_config.StatusLabelConfig.foreground.ToColor();
         m_label.Font = m_config.StatusLabelConfig.font.ToFont();
         m_label.Location = m_config.StatusLabelConfig.location;
         m_label.Size = m_config.StatusLabelConfig.size;
         m_label.Name = "label1";
         m_label.TabIndex = 0;

         // 
         // errorLabel
         // 
         m_errorLabel.BackColor = m_config.ErrorLabelConfig.background.ToColor();
         m_errorLabel.ForeColor = m_config.ErrorLabelConfig.foreground.ToColor();
         m_errorLabel.Font = m_config.ErrorLabelConfig.font.ToFont();
         m_errorLabel.Location = m_config.ErrorLabelConfig.location;
         m_errorLabel.Size = m_config.ErrorLabelConfig.size;
         m_errorLabel.Name = "errorLabel";
         m_errorLabel.TabIndex = 0;

         // 
         // m_pnlStatus
         // 
         m_pnlStatus.BackColor = m_config.ProgressBarConfig.background.ToColor();
         m_pnlStatus.Location = m_config.ProgressBarConfig.location;
         m_pnlStatus.Name = m_config.ProgressBarConfig.name;
         m_pnlStatus.Size = m_config.ProgressBarConfig.size;
         m_pnlStatus.TabIndex = 1;
         m_pnlStatus.Paint += new PaintEventHandler(StatusPanelPaintEvent);

         // 
         // m_lblTimeRemaining
         // 
         m_lblTimeRemaining.BackColor = m_config.TimeRemainingLabelConfig.background.ToColor();
         m_lblTimeRemaining.ForeColor = m_config.TimeRemainingLabelConfig.foreground.ToColor();
         m_lblTimeRemaining.Font = m_config.TimeRemainingLabelConfig.font.ToFont();
         m_lblTimeRemaining.Location = m_config.TimeRemainingLabelConfig.location;
         m_lblTimeRemaining.Size = m_config.TimeRemainingLabelConfig.size;
         m_lblTimeRemaining.Name = "m_lblTimeRemaining";
         m_lblTimeRemaining.TabIndex = 2;

         if (m_config.StaticLabels != null) {
            foreach (LabelConfig labelConfig in m_config.StaticLabels) {
               Label label = new Label();
               label.Text = labelConfig.text;
               label.BackColor = labelConfig.background.ToColor();
               label.ForeColor = labelConfig.foreground.ToColor();
               label.Font = labelConfig.font.ToFont();
               label.Location = labelConfig.location;
               label.Size = labelConfig.size;
               Controls.Add(label);
            }
         }

         // 
         // SplashScreenForm
         //
         AutoScaleBaseSize = new Size(5, 13);
         Controls.Add(m_lblTimeRemaining);
         Controls.Add(m_pnlStatus);
         Controls.Add(m_label);
         Controls.Add(m_errorLabel);
         FormBorderStyle = FormBorderStyle.None;
         Name = "SplashScreen";
         StartPosition = FormStartPosition.CenterScreen;
         // 
         // SplashScreenDoubleClickEvent
         // 
         DoubleClick += new EventHandler(SplashScreenDoubleClickEvent);

         ResumeLayout(false);
      }

      public override void ResetText() {
         // The title reads "product version: status".
         Text = string.Format("{0} {1}: {2}",
            System.Windows.Forms.Application.ProductName, System.Windows.Forms.Application.ProductVersion, Status);
      }

      /**
       * <summary>Paint the background.</summary>
       */
      protected override void OnPaint(PaintEventArgs e) {
         PaintImage(e);

         PaintStaticImages(e);
      }

      private void PaintImage(PaintEventArgs e) {
         if (m_background != null) {
            Graphics g = e.Graphics;
            GraphicsState gs = g.Save();
            g.DrawImage(m_background, m_backgroundLocation);
            g.Restore(gs);
         }
      }

      private void PaintStaticImages(PaintEventArgs e) {
         Graphics g = e.Graphics;
         for (int i = 0; i < m_config.StaticImages.Count; i++) {
            if (i < m_staticImages.Count) {
               Image image = (Image) m_staticImages[i];
               ImageInfo imageInfo = (ImageInfo) m_config.StaticImages[i];
               if (image != null && imageInfo != null) {
                  g.DrawImage(image, imageInfo.Location);
               }
            }
         }
      }

      /// <summary>
      /// This builds the window shape from runs of fully opaque pixels (alpha 255), one pixel high
      /// per row. Partly transparent pixels are left out. For example, opaque pixels x=2..5 on row
      /// 3 add Rectangle(2, 3, 4, 1).
      /// </summary>
      private Region GetRegionFromBitmap(Bitmap image) {
         Region region = new Region();
         region.MakeEmpty();

         /// begin with no opaque pixels
         Rectangle rectOpaque = new Rectangle(0, 0, 0, 0);
         bool recording = false;

         for (int y = 0; y < image.Height; ++y) {
            for (int x = 0; x < image.Width; ++x) {

               // if no recording opaque portion
               if (!recording) {
                  /// if current pixel is opaque
                  if (image.GetPixel(x, y).A == 255) {
                     recording = true;
                     rectOpaque.X = x;
                     rectOpaque.Y = y;
                     rectOpaque.Height = 1;
                  }
               }
               else {
                  /// is the current pixel transparent ?
                  if (image.GetPixel(x, y).A < 255) {
                     recording = false;
                     /// then union the found part into the region
                     rectOpaque.Width = x - rectOpaque.X;
                     region.Union(rectOpaque);
                  }
               }
            }

            // if anything is still recorded at the end of the row
            // union it into region
            if (recording) {
               recording = false;
               // This closes a run that reaches the right edge of the row.
               rectOpaque.Width = image.Width - rectOpaque.X;
               region.Union(rectOpaque);
            }
         }

         return region;
      }

      /** 
		 * <summary>Read the splash screen configuration.</summary>
		 *
		 * @return the splash screen configuration
		 */
      protected SplashScreenConfig getConfiguration(TextReader reader) {
         SplashScreenConfig retval;

         XmlSerializer serializer = new XmlSerializer(typeof(SplashScreenConfig));
         if (reader != null) {
            // DTDs are prohibited and no resolver is set, so the configuration cannot pull in
            // external entities or files.
            retval = (SplashScreenConfig) serializer.Deserialize(CreateSafeReader(reader));
         }
         else {
            retval = GetDefaultConfig(serializer);
         }
         return retval;
      }

      private SplashScreenConfig GetDefaultConfig(XmlSerializer serializer) {
         TextReader reader = new StreamReader(GetDefaultConfigStream());
         return (SplashScreenConfig) serializer.Deserialize(CreateSafeReader(reader));
      }

      private static XmlReader CreateSafeReader(TextReader reader) {
         XmlReaderSettings settings = new XmlReaderSettings();
         settings.DtdProcessing = DtdProcessing.Prohibit;
         settings.XmlResolver = null;
         return XmlReader.Create(reader, settings);
      }

      private static Stream GetDefaultConfigStream() {
         Assembly assembly = Assembly.GetExecutingAssembly();
         // The lookup needs the exact manifest resource name and yields null when it is absent.
         return assembly.GetManifestResourceStream(DEFAULT_XML_FILE_NAME);
      }

      /**
       * <summary>Update the progress bar.</summary>
		 */
      private void UpdateProgressBar() {
         // Each tick moves the bar one stored increment toward the current target. The bar then
         // waits once it reaches or passes the target until the next checkpoint raises it. On a
         // first launch it never moves.
         if (!m_bFirstLaunch && (m_dblLastCompletionFraction < m_dblCompletionFraction)) {
            m_dblLastCompletionFraction += m_dblPBIncrementPerTimerInterval;
            int wide = (int) Math.Floor(m_pnlStatus.ClientRectangle.Width * m_dblLastCompletionFraction);
            int high = m_pnlStatus.ClientRectangle.Height;
            int x = m_pnlStatus.ClientRectangle.X;
            int y = m_pnlStatus.ClientRectangle.Y;

            if (wide > 0 && high > 0) {
               m_rProgress = new Rectangle(x, y, wide, high);
               m_pnlStatus.Invalidate(m_rProgress);

               // Ticks left are (1 - fraction) / increment, times the tick interval in ms,
               // integer-divided by 1000, plus 1 so the label never reads 0. For example, 50 ms,
               // fraction 0.5 and increment 0.005 give 100 ticks, 5000 ms, so 6 seconds.
               int secondsRemaining = 1 + (int) (m_config.TickInterval * ((1 - m_dblLastCompletionFraction) / m_dblPBIncrementPerTimerInterval)) / 1000;
               if (secondsRemaining == 1) {
                  m_lblTimeRemaining.Text = "1 second remaining";
               }
               else {
                  m_lblTimeRemaining.Text = string.Format("{0} seconds remaining", secondsRemaining);
               }
            }
         }
      }

      /**
       * <summary>Paint the status bar.</summary>
       *
       * @param sender the source calling this function
       * @param e the paint event arguments
       */
      private void StatusPanelPaintEvent(object sender, PaintEventArgs e) {
         // Nothing is painted until the timer has ticked twice and a non-empty progress rectangle
         // exists.
         if (e.ClipRectangle.Width > 0 && m_iActualTicks > 1 && m_rProgress.Width > 0) {
            using (LinearGradientBrush brush =
               new LinearGradientBrush(m_rProgress, m_config.ProgressBarConfig.leftGradient.ToColor(),
                  m_config.ProgressBarConfig.rightGradient.ToColor(), LinearGradientMode.Horizontal)) {

               e.Graphics.FillRectangle(brush, m_rProgress);
            }
         }
      }

      /**
       * <summary>Fade in the form as needed.</summary>
       *
       * @param sender
       * @param e
       */
      private void TimerTickEvent(object sender, EventArgs e) {
         m_label.Text = Status;
         m_errorLabel.Text = Error;

         // Ticks are counted only while fading in or before the fade-out starts, and that count
         // feeds the stored increment. A fade-out requested mid fade-in waits until the form is
         // fully opaque.
         if (!FadeOut || !m_fullyLoaded) {
            m_iActualTicks++;
            if (Opacity < 1) {
               // Form clamps Opacity to the 0..1 range, so the fade ends even when the amounts do
               // not divide 1 evenly.
               Opacity += m_config.IncrementAmount;
            }
            else {
               m_fullyLoaded = true;
            }
         }
         else {
            if (Opacity > 0) {
               Opacity -= m_config.DecrementAmount;
            }
            else {
               // History is saved only at the end of a fade-out. An immediate close stores
               // nothing.
               StoreIncrements();

               if (MainForm != null && !MainForm.IsDisposed) {
                  MainForm.BringToFront();
               }
               Enabled = true; // a modal dialog on another thread disables this form, and Mono does not close a disabled form
               Close();
            }
         }

         // The bar keeps advancing during the fade-out as well.
         UpdateProgressBar();
      }

      private void SplashScreenDoubleClickEvent(object sender, EventArgs e) {
         // A double-click starts the normal fade-out.
         CloseForm();
      }

      /**
       * <summary>Access the splash screen.</summary>
       */
      public static SplashScreen TheSplashScreen {
         get { return m_splashScreen; }
      }

      /**
       * <summary>Get the status.</summary>
       *
       * @return the status
       */
      public string Status {
         get { return m_sStatus; }
         set {
            m_sStatus = value;
            Error = ""; // clear the error as we can only show one of them
         }
      }

      /**
       * <summary>Get the error status.</summary>
       *
       * @return the error status
       */
      public string Error {
         get { return m_error; }
         set { m_error = value; }
      }

      /**
       * <summary>Get the main form.</summary>
       *
       * @return the main form
       */
      public Form MainForm {
         get { return m_mainForm; }
         set { m_mainForm = value; }
      }

      /**
       * <summary>Fade out the splashscreen.</summary>
       *
       * @return whether to fade out the form
       */
      public bool FadeOut {
         get { return m_fadeOut; }
         set { m_fadeOut = value; }
      }

      /**
       * <summary>The timer used for the splash screen to action ticks.</summary>
       *
       * @return the timer
       */
      public Timer TheTimer {
         get { return m_timer; }
      }

      private static Thread ms_oThread = null;
   }
}
