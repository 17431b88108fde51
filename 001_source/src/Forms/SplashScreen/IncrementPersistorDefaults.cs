namespace VeldaTia.Forms.SplashScreen
{
    /// <summary>
    /// Alters aspects of the splash screen fading in and out.
    /// </summary>
    public class IncrementPersistorDefaults 
    {
        /// <summary>
        /// Default Time in seconds between fading itnervals.
        /// </summary>
        public const double IncrementTimerInterval = 0.0015d;
    }
}
