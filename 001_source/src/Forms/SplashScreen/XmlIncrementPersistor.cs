using System.IO;
using System.Collections;
using System.Xml.Serialization;


namespace VeldaTia.Forms.SplashScreen
{
	/// <summary>
	/// Uses the XML in a file to persist the increment persistence data
	/// </summary>
	public class XmlIncrementPersistor : IncrementPersistor	
	{
		private Stream     m_configFileStream = null;
		private SplashScreenConfig m_config = null;

		/// <summary>
		/// Construct the XmlIncrementPersistor with a stream to the XML config file and a config 
		/// object to be modified
		/// </summary>
		/// <param name="configFileStream">A stream to an XML config file</param>
		/// <param name="config">A config object to hold the increment information</param>
		public XmlIncrementPersistor(Stream configFileStream,SplashScreenConfig config) 
		{
			m_configFileStream = configFileStream;
			m_config = config;
		}

		#region IncrementPersistor Members

		/// <summary>
		/// Load the increment per timer interval attribute from the XML in the config
		/// </summary>
		/// <returns>the increment amount per timer interval </returns>
		public double LoadIncrementPerTimerInterval()
		{
			return m_config.IncrementTimerInterval;
		}

		/// <summary>
		/// Loads the previous history in the form of percentage of complete Collection of double per module from the XML config
		/// </summary>
		/// <returns>A collection of doubles representing the times for each module</returns>
		public System.Collections.IList LoadPreviousCompleteFractions()
		{
			return m_config.FractionalTimes;
		}

		/// <summary>
		/// Save the increment per timer interval attribute in the XML config
		/// </summary>
		/// <param name="interval">the increment amount per timer interval</param>
		public void SetIncrementPerTimerInterval(double interval)
		{
			m_config.IncrementTimerInterval = interval;
		}

		/// <summary>
		/// Stores the history in the form of percentage of complete per module in the XML config
		/// </summary>
		/// <param name="actualTimes">the times for each module</param>
		/// <param name="elapsedTime">the total time for the all modules</param>
		public void SetPreviousCompleteFractions(System.Collections.IList actualTimes,double elapsedTime)
		{
			// Each module time becomes its share of the total. For example, times 2 and 6 with
			// elapsedTime 8 give 0.25 and 0.75.
			IList fractionalTimes = new ArrayList();
			// Elements are unboxed as double, so an element of any other type throws
			// InvalidCastException.
			foreach(double time in actualTimes)
			{
				// Double division never throws. An elapsedTime of zero yields Infinity, or NaN for
				// a zero time, and that value is stored.
				fractionalTimes.Add(time/elapsedTime);
			}
			m_config.FractionalTimes = fractionalTimes;
		}

		/// <summary>
		/// Saves the information in the XML Config
		/// </summary>
		public bool SaveInformation()
		{
			// When the stream cannot be written, nothing is serialized and false is returned.
			// Otherwise the XML is written at the stream's current position.
			bool canWrite = true;

			// Now save the data off to the config file stream
			if(m_configFileStream.CanWrite)
			{
				XmlSerializer xs = new XmlSerializer(typeof(SplashScreenConfig));
				StreamWriter writer = new StreamWriter(m_configFileStream);
				xs.Serialize(writer,m_config);
			}
			else
			{
				canWrite = false;
			}
			return canWrite;
		}
		#endregion
	}
}
