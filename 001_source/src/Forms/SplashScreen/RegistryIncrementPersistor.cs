using System;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace VeldaTia.Forms.SplashScreen
{
	/// <summary>
	/// Uses the registry to persist the increment persistence data
	/// </summary>
	public class RegistryIncrementPersistor : IncrementPersistor	
	{
		private RegistryAccess m_registryAccess;

		private const string REGVALUE_MILISECOND_INCREMENT = "Increment";
		private const string REGVALUE_PERCENTS             = "Percents";

		/// <summary>
		/// Construct a registry increment persitor
		/// The data associated with the specific "config" is used to setup the registry access
		/// </summary>
		/// <param name="config"></param>
		public RegistryIncrementPersistor(SplashScreenConfig config)
		{
			m_registryAccess = new RegistryAccess(config.CompanyNameRegKey,config.AppNameRegKey);
		}

		private string m_sInterval;
		private string m_sPercent;

		#region IncrementPersistor Members

		/// <summary>
		/// Load the increment per timer interval attribute from the registry
		/// </summary>
		/// <returns>the increment amount per timer interval </returns>
		public double LoadIncrementPerTimerInterval() 
		{
			double value;
			string sValue = m_registryAccess.GetStringRegistryValue(REGVALUE_MILISECOND_INCREMENT,"");
			// The value is parsed with the invariant culture. A missing or unparseable value falls
			// back to the default.
			if(!double.TryParse(sValue,NumberStyles.Float,NumberFormatInfo.InvariantInfo,out value))
			{
				value = IncrementPersistorDefaults.IncrementTimerInterval;
			}
			return value;
		}

		/// <summary>
		/// Loads the previous history in the form of percentage of complete Collection of double per module from the registry
		/// </summary>
		/// <returns>A collection of doubles representing the times for each module</returns>
		public System.Collections.IList LoadPreviousCompleteFractions()
		{
			System.Collections.IList returnValue = null;
			string sValue = m_registryAccess.GetStringRegistryValue(REGVALUE_PERCENTS,"");
			// A missing or empty value returns null, which the caller treats as a first launch.
			if(sValue != "")
			{
				// Split(null) splits on whitespace. Trim drops the trailing space the writer
				// leaves. Tokens that do not parse count as 1.0.
				string[] items = sValue.Trim().Split(null);
				returnValue = new System.Collections.ArrayList();
				for(int i=0;i<items.Length;i++)
				{
					double itemValue;
					if(double.TryParse(items[i] ,NumberStyles.Float, NumberFormatInfo.InvariantInfo, out itemValue))
					{
						returnValue.Add(itemValue);
					}
					else
					{
						returnValue.Add(1.0);
					}
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Set the increment per timer interval attribute to be saved in the registry
		/// </summary>
		/// <param name="interval">the increment amount per timer interval</param>
		public void SetIncrementPerTimerInterval(double interval) 
		{
			// The format keeps six decimals and no leading zero: 0.05 becomes ".050000". The Float
			// style parse in the loader accepts this.
			m_sInterval = interval.ToString("#.000000",NumberFormatInfo.InvariantInfo);
		}

		/// <summary>
		/// Sets the history in the form of percentage of complete per module to be saved in the registry.
		/// </summary>
		/// <param name="actualTimes">the times for each module</param>
		/// <param name="dblElapsedMS">the total time for the all modules</param>
		public void SetPreviousCompleteFractions(System.Collections.IList actualTimes,double dblElapsedMS)
		{
			m_sPercent="";

			for(int i=0;i<actualTimes.Count;i++)
			{
				// Each entry is that checkpoint's elapsed time divided by the total, with up to
				// four decimals, followed by a space. For example, 500 ms of 2000 ms gives "0.25
				// ". The items must be boxed doubles, or the cast throws.
				m_sPercent += ((double)actualTimes[i]/dblElapsedMS).ToString("0.####",NumberFormatInfo.InvariantInfo) + " ";
			}
		}

		/// <summary>
		/// Saves the information in the registry
		/// </summary>
		public bool SaveInformation() 
		{
			// Nothing reaches the registry until this call. It writes whatever the Set methods
			// last staged, and it always reports true.
			m_registryAccess.SetStringRegistryValue(REGVALUE_MILISECOND_INCREMENT,m_sInterval);
			m_registryAccess.SetStringRegistryValue(REGVALUE_PERCENTS,m_sPercent);
			return true;
		}
		#endregion
	}
}
