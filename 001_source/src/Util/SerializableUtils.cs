using System;
using System.IO;
using NLog;
using System.Runtime.Serialization.Formatters.Binary;

namespace VeldaTia.Util
{
    /// <summary>
    /// Utilities for serializable objects.
    /// </summary>
    public class SerializableUtils
    {
        private static Logger g_logger = LogManager.GetLogger(typeof(SerializableUtils).FullName);

        private SerializableUtils()
        {
        }

        /// <summary>
        /// Clone an object using the binary formatter.
        /// </summary>
        /// <param name="original">The object to make a copy of.</param>
        /// <returns>The copied object.</returns>
        public static Object Clone(Object original)
        {
            MemoryStream memStream = new MemoryStream();
            BinaryFormatter binaryFormatter = new BinaryFormatter();

            binaryFormatter.Serialize(memStream, original);
            memStream.Position = 0;
            object clonedObject = binaryFormatter.Deserialize(memStream);

            memStream.Close();
            return clonedObject;
        }

    }
}
