using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Xml.Schema;
using System.Xml.Serialization;
using NLog;

namespace VeldaTia.FileFormats
{
    #region CommaSeparatedValuesFileFormatHelper Class
    /// <summary>
    /// Utilities for CommaSeparatedValues file format.
    /// </summary>
    public class CommaSeparatedValuesFileFormatHelper
    {
        private static Logger g_logger = LogManager.GetLogger(typeof(CommaSeparatedValuesFileFormatHelper).FullName);

        /// <summary>
        /// The file extension used by CSV file format.
        /// </summary>
        public static string FileExtension
        {
            get
            {
                return "csv";
            }
        }

        /// <summary>
        /// Return true if a file is filed by CSV file format.
        /// </summary>
        /// <param name="filePath">File Path</param>
        /// <returns>True if filePath is a CSV file.</returns>
        public static bool IsFileFormat(string filePath)
        {
            // Case-insensitive extension match, so "DATA.CSV" returns true. A null filePath
            // throws.
            return filePath.ToLower().EndsWith("." + FileExtension.ToLower());
        }

        /// <summary>
        /// Create a CSV file from collections.
        /// </summary>
        /// <param name="filename">Absolute path to the csv to create</param>
        /// <param name="headerValues">Header fields or null if no header is needed. Mandatory if data is null.</param>
        /// <param name="data">Data rows or null. Mandatory if headerValues is null</param>
        public static void CreateFile(String filename, StringCollection headerValues, IList<StringCollection> data)
        {
            // FileMode.Create overwrites an existing file. The finally block closes the writer
            // even when a write throws, so the handle is released, though a partly written file
            // can remain.
            StreamWriter writer = new StreamWriter(new FileStream(filename, FileMode.Create));
            try
            {
                // A CSV file structure is:
                // name1,name2,name3
                // field1,field2,field3
                // field1,field2,field3
                // field1,field2,field3

                // Write header
                if (headerValues != null)
                {
                    WriteValuesLine(writer, headerValues);
                }

                // Write Lines
                if (data != null)
                {
                    foreach (StringCollection line in data)
                    {
                        WriteValuesLine(writer, line);
                    }
                }
            }
            finally
            {
                // Close the stream.
                writer.Close();
            }
        }

        /// <summary>
        /// Given a StreamWriter, write a CSV line (adding a new line to the writer).
        /// </summary>
        /// <param name="writer">StreamWriter where to write the line.</param>
        /// <param name="values">List of values in the row</param>
        public static void WriteValuesLine(StreamWriter writer, StringCollection values)
        {
            // The comma goes before every value except the first, so lines have no trailing
            // separator. An empty collection writes just a line break.
            bool notFirst = false;
            foreach (string item in values)
            {
                if (notFirst)
                {
                    writer.Write(",");
                }
                else
                {
                    notFirst = true;
                }

                writer.Write(ConvertValue(item));
            }
            writer.WriteLine();
        }

        /// <summary>
        /// Convert a value for CSV File Format
        /// </summary>
        /// <param name="value">Value to convert</param>
        /// <returns>Converted value</returns>
        public static string ConvertValue(string value)
        {
            // Every value is quoted and inner quotes are doubled: a"b becomes "a""b". Commas and
            // line breaks therefore stay inside one field. A null value throws.
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }


    }
    #endregion
}
