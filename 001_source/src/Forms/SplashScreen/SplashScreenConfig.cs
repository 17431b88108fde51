/*
 * Defines the XML-serializable settings for a splash screen. SplashScreenConfig is the root
 * "splashscreen" element, and XmlSerializer maps each public property to the tag named in its
 * attribute. XmlFont and XmlColor hold a Font and a Color as plain public fields that
 * XmlSerializer writes, and they rebuild the objects on request. ImageInfo groups an image's name,
 * source, placement and background. The constructor pre-creates the label, progress bar and list
 * members, so a document that omits those elements still yields non-null objects.
 */
using System.Collections;
using System.Drawing;
using System.Xml.Serialization;

namespace VeldaTia.Forms.SplashScreen
{
	[XmlRoot("splashscreen")]
	public class SplashScreenConfig 
	{
		// instance variables		
		private double   m_incrementAmount;
        private double m_decrementAmount;
		private ImageInfo m_imageInfo;
		private int       m_tickInterval;
		private string    m_companyNameRegKey;
		private string    m_appNameRegKey;
        private double m_incrementTimerInterval;
        private IList m_lFractionalTimes;

        private LabelConfig m_statusConfig;
        private LabelConfig m_errorConfig;
        private LabelConfig m_timeRemainingConfig;
        private ProgressBarConfig m_progressConfig;
        
        private IList m_staticLabels;
        private IList m_staticImages;

        /// <summary>
        /// ImageInfo is not created here, so it stays null unless the XML contains an image-info
        /// element or a caller sets it.
        /// </summary>
        public SplashScreenConfig()
        {
            m_lFractionalTimes = new ArrayList();            
            m_progressConfig = new ProgressBarConfig();

            m_statusConfig = new LabelConfig();
            m_errorConfig = new LabelConfig();
            m_timeRemainingConfig = new LabelConfig();

            m_staticLabels = new ArrayList();
            m_staticImages = new ArrayList();
        }

        #region Properties
        /// <summary>
        /// The tag names differ from the property names; for example, CompanyNameRegKey is read
        /// from and written to a company-name element.
        /// </summary>
        [XmlElement("company-name")]
		public string CompanyNameRegKey
		{
			get { return m_companyNameRegKey; }
			set { m_companyNameRegKey = value; }
		}

        [XmlElement("application-name")]
		public string AppNameRegKey
		{
			get { return m_appNameRegKey; }
			set { m_appNameRegKey = value; }
		}

        [XmlElement("tick-interval")]
		public int TickInterval
		{
			get { return m_tickInterval; }
			set { m_tickInterval = value;}
		}

        [XmlElement("image-info")]
		public ImageInfo ImageInfo
		{
			get { return m_imageInfo; }
			set { m_imageInfo = value; }
		}

        /// <summary>
        /// The tags show the direction of each value: DecrementAmount is the fade-out rate and
        /// IncrementAmount is the fade-in rate.
        /// </summary>
        [XmlElement("fade-out-rate")]
		public double DecrementAmount
		{
			get { return m_decrementAmount; }
			set { m_decrementAmount = value; }
		}

        [XmlElement("fade-in-rate")]        
        public double IncrementAmount 
        {
            get { return m_incrementAmount; }
            set { m_incrementAmount = value; }
        }

        [XmlElement("status-label-config")]
        public LabelConfig StatusLabelConfig
        {
            get { return m_statusConfig; }
            set { m_statusConfig = value; }
        }
        
        [XmlElement("error-label-config")]
        public LabelConfig ErrorLabelConfig
        {
            get { return m_errorConfig; }
            set { m_errorConfig = value; }
        }
        
        [XmlElement("time-remaining-label-config")]
        public LabelConfig TimeRemainingLabelConfig
        {
            get { return m_timeRemainingConfig; }
            set { m_timeRemainingConfig = value; }
        }

        [XmlElement("progress-bar-config")]
        public ProgressBarConfig ProgressBarConfig
        {
            get { return m_progressConfig; }
            set { m_progressConfig = value; }
        }

        /// <summary>
        /// XmlArray wraps the list in a static-labels element, with each item in a
        /// static-label-config element. Giving the type tells XmlSerializer to create a LabelConfig
        /// for each item of this untyped IList.
        /// </summary>
        [XmlArray("static-labels")]
        [XmlArrayItem("static-label-config", typeof(LabelConfig))]
        public IList StaticLabels 
        {
            get { return m_staticLabels; }
            set { m_staticLabels = value; }
        }

        [XmlArray("static-images")]
        [XmlArrayItem("static-image-info", typeof(ImageInfo))]
        public IList StaticImages
        {
            get { return m_staticImages; }
            set { m_staticImages = value; }
        }

        /// <summary>
        /// When the element is absent this stays 0.0. Nothing in this class falls back to a default
        /// interval.
        /// </summary>
        [XmlElement("increment-timer-interval")]
        public double IncrementTimerInterval
        {
            get { return m_incrementTimerInterval; }
            set { m_incrementTimerInterval = value; }
        }

        [XmlArray("fractional-time-list")]
        [XmlArrayItem("fractional-time")]
        public IList FractionalTimes
        {
            get { return m_lFractionalTimes; }
            set { m_lFractionalTimes = value; }
        }
        #endregion
	}

    #region Helper classes
    /// <summary>
    /// A struct that allows a Font to be serialized to/from XML
    /// </summary>
    public struct XmlFont
    {
        /// <summary>
        /// XmlSerializer writes these public fields. Only the family name is kept, so ToFont looks
        /// the family up again by name.
        /// </summary>
        public string FontFamily;
        public GraphicsUnit GraphicsUnit;
        public float Size;
        public FontStyle Style;

        public XmlFont(Font f)
        {
            FontFamily = f.FontFamily.Name;
            GraphicsUnit = f.Unit;
            Size = f.Size;
            Style = f.Style;
        }

        public Font ToFont()
        {
            // Rebuilds the font with the saved size, style and unit. The size is interpreted in
            // that unit.
            return new Font(FontFamily, Size, Style, GraphicsUnit);
        }
    }

    /// <summary>
    /// A struct that allows a Color to be serialized to/from XML
    /// </summary>
    public struct XmlColor
    {
        /// <summary>
        /// Each channel is stored as a byte from 0 to 255.
        /// </summary>
        public byte red;
        public byte green;
        public byte blue;
        public byte alpha;

        public XmlColor(Color c)
        {
            red = c.R;
            green = c.G;
            blue = c.B;
            alpha = c.A;
        }

        /// <summary>
        /// Arguments go in ARGB order; for example, alpha 255, red 255, green 0, blue 0 gives
        /// opaque red. A named color comes back as an unnamed color with the same ARGB values, so
        /// it no longer compares equal to the named one.
        /// </summary>
        public Color ToColor()
        {
            return Color.FromArgb(alpha, red, green, blue);
        }
    }

    /// <summary>
    /// A class that contains information about an image.
    /// </summary>
    public class ImageInfo
    {
        [XmlIgnore]
        public const string RESOURCE_SOURCE = "RESOURCE";

        private string m_name;            // The name of the image.
        private string m_source;          // The source of the image, or "RESOURCE".
        private Size m_size;            // The size that the image will be displayed at.
        private Point m_location;        // The location of the image, relative to the window it will be displayed on.
        private Size m_formSize;         // The size of the form that the image will be displayed on.
        /// <summary>
        /// The background is held as an XmlColor instead of a Color so that it round-trips through
        /// XmlSerializer.
        /// </summary>
        private XmlColor m_background; // The background color of the image.
        
        #region Properties
        [XmlElement("name")]
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        [XmlElement("source")]
        public string Source
        {
            get { return m_source; }
            set { m_source = value; }
        }
        
        /// <summary>
        /// Size and Point have settable public properties, so XmlSerializer writes them as
        /// Width/Height and X/Y child elements.
        /// </summary>
        [XmlElement("size")]
        public Size Size
        {
            get { return m_size; }
            set { m_size = value; }
        }
        
        [XmlElement("location")]
        public Point Location
        {
            get { return m_location; }
            set { m_location = value; }
        }
        
        [XmlElement("form-size")]
        public Size FormSize
        {
            get { return m_formSize; }
            set { m_formSize = value; }
        }

        [XmlElement("background")]
        public XmlColor Background
        {
            get { return m_background; }
            set { m_background = value; }
        }
        #endregion
    }

    #endregion
}
