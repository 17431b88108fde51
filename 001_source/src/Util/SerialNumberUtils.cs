namespace VeldaTia.Util {
    #region imports
    using System;
    using System.Globalization;
    using System.Security.Cryptography;
    using NLog;
    using VeldaTia.Forms.SplashScreen;
    #endregion

    /// <summary>
    /// The licence and trial check of an application.
    /// A serial number is the base64 form of: two bytes (big endian) giving the
    /// length N of the licence data, the N bytes of licence data, then the RSA
    /// (PKCS#1 v1.5, SHA-1) signature of that data. It is accepted only when the
    /// signature verifies with the check key, the vendor's public key in the
    /// RSA XML form (&lt;RSAKeyValue&gt;).
    /// </summary>
    public sealed class SerialNumberUtils {
        static Logger g_logger = LogManager.GetLogger(typeof(SerialNumberUtils).FullName);

        /// <summary>
        /// Registry company name under which trial start dates are kept.
        /// </summary>
        const string REGISTRY_COMPANY = "VeldaTia";

        /// <summary>
        /// Registry value holding the date the product was first seen.
        /// </summary>
        const string TRIAL_START_VALUE = "TrialStart";

        const string DATE_FORMAT = "yyyy-MM-dd";

        private SerialNumberUtils() {
        }

        /// <summary>
        /// Checks a serial number against the check key.
        /// </summary>
        /// <param name="serialNumber">the base64 serial number</param>
        /// <param name="checkKey">the public key, in the RSA XML form</param>
        /// <returns>true when the serial number is signed by the key's owner</returns>
        public static bool CheckSerialNumber(string serialNumber, string checkKey) {
            // Null or blank input is rejected up front rather than left to fail in the base64
            // decode.
            if (serialNumber == null || serialNumber.Trim() == "" || checkKey == null || checkKey.Trim() == "") {
                return false;
            }
            try {
                byte[] serial = Convert.FromBase64String(serialNumber.Trim());
                // A valid serial needs at least the two-byte length prefix plus one data byte.
                if (serial.Length < 3) {
                    return false;
                }
                // The length prefix is big endian. For example, leading bytes 0x01 0x02 give 256 +
                // 2 = 258 data bytes, and everything after them is the signature.
                int dataLength = (serial[0] << 8) | serial[1];
                int signatureLength = serial.Length - 2 - dataLength;
                // Rejects zero-length data, and also a prefix that claims more bytes than remain,
                // which would leave an empty or negative signature.
                if (dataLength <= 0 || signatureLength <= 0) {
                    return false;
                }
                byte[] data = new byte[dataLength];
                byte[] signature = new byte[signatureLength];
                Array.Copy(serial, 2, data, 0, dataLength);
                Array.Copy(serial, 2 + dataLength, signature, 0, signatureLength);

                using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider()) {
                    // The key goes into a temporary container and is not kept in the machine's key
                    // store.
                    rsa.PersistKeyInCsp = false;
                    rsa.FromXmlString(checkKey);
                    return rsa.VerifyData(data, new SHA1CryptoServiceProvider(), signature);
                }
            } catch (Exception e) {
                // Bad base64, bad key XML and crypto errors all count as an invalid serial, and
                // they are logged only at debug level.
                g_logger.Debug("Invalid serial number: {0}", e.Message);
                return false;
            }
        }

        /// <summary>
        /// The days left in the trial of a product, counted from the first time
        /// the product key was seen on this machine.
        /// </summary>
        /// <param name="productKey">the product key</param>
        /// <param name="trialDays">the length of the trial in days</param>
        /// <returns>the days left, never below 0</returns>
        public static int GetNumDaysLeft(string productKey, int trialDays) {
            RegistryAccess registry = new RegistryAccess(REGISTRY_COMPANY, productKey);
            // A fixed format with the invariant culture makes the stored date read back the same
            // under any culture.
            string today = DateTime.Today.ToString(DATE_FORMAT, CultureInfo.InvariantCulture);
            string started = registry.GetStringRegistryValue(TRIAL_START_VALUE, null);
            // The first call for a product key records today as the start, which begins the trial.
            if (started == null) {
                registry.SetStringRegistryValue(TRIAL_START_VALUE, today);
                started = today;
            }

            DateTime startDate;
            if (!DateTime.TryParseExact(started, DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out startDate)) {
                g_logger.Warn("Unreadable trial start date for {0}: {1}", productKey, started);
                // An unreadable stored date ends the trial rather than restarting it.
                return 0;
            }
            int daysUsed = (DateTime.Today - startDate).Days;
            // The result is clamped to 0..trialDays. For a 30-day trial started 12 days ago the
            // result is 18. A start date 5 days in the future gives 35, which is capped at 30.
            return Math.Max(0, Math.Min(trialDays, trialDays - daysUsed));
        }
    }
}
