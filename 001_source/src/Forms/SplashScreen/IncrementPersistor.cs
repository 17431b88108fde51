using System.Collections;

namespace VeldaTia.Forms.SplashScreen
{
    public interface IncrementPersistor
    {
        double LoadIncrementPerTimerInterval();
        /// <summary>
        /// This is a non-generic IList, so element types are not checked at compile time.
        /// </summary>
        IList LoadPreviousCompleteFractions();

        void SetIncrementPerTimerInterval(double interval);
        void SetPreviousCompleteFractions(IList actualTimes, double elapsedTime);
        /// <summary>
        /// The bool result is the only success signal this contract offers.
        /// </summary>
        bool SaveInformation();

    }

    /// <summary>Determines the type of InrementPersistor to use.</summary>
    public enum IncrementPersistorTypes : int
    {
        /// <summary>Store information in the registry.</summary>
        RegistryPersistence = 0,
        /// <summary>Store information in an XML file.</summary>  
        XmlFilePersistence = 1
    }
}
