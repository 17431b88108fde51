/*
 * Describes one resource that is either an inline string or a path under a base location, and
 * GetData turns it into a dictionary from resource names to loaded objects. A path naming a
 * directory is walked recursively, each file read by the loader registered for Type; any other
 * path is loaded as a single file. Value wins over Location whenever it is non-null.
 */
using System;
using System.Collections;
using System.IO;

namespace VeldaTia.ResXGen.ResourceDefs
{
    public class SimpleResourceDef : AbstractResourceDef
    {
        #region public SimpleResourceDef()
        public SimpleResourceDef()
        {
        }
        #endregion public SimpleResourceDef()
        #region public SimpleResourceDef(string name, string value)
        /// <summary>
        /// Inline string resource: its type is fixed to "string" and no file is read.
        /// </summary>
        public SimpleResourceDef(string name, string value)
            : base(name, "string")
        {
            Value = value;
        }
        #endregion public SimpleResourceDef(string name, string value)
        #region public SimpleResourceDef(string name, string type, string location)
        /// <summary>
        /// File or directory resource, with Location taken relative to the baseLocation later given
        /// to GetData.
        /// </summary>
        public SimpleResourceDef(string name, string type, string location)
            : base(name, type)
        {
            Location = location;
        }
        #endregion public SimpleResourceDef(string name, string type, string location)

        #region public string Value
        public string Value
        {
            get { return m_value; }
            set { m_value = value; }
        }
        private string m_value;
        #endregion public string Value
        #region public string Location
        public string Location
        {
            get { return m_location; }
            set { m_location = value; }
        }
        private string m_location;
        #endregion public string Location
        #region public string FileFilter
        /// <summary>
        /// Search pattern for Directory.GetFiles, applied in every walked directory; null or empty
        /// loads all files. It has no effect on single-file resources.
        /// </summary>
        public string FileFilter
        {
            get { return m_fileFilter; }
            set { m_fileFilter = value; }
        }
        private string m_fileFilter;
        #endregion public string FileFilter
        #region public bool HasValue
        public bool HasValue
        {
            // An empty string still counts as a value.
            get { return m_value != null; }
        }
        #endregion public bool HasValue

        #region public override IDictionary GetData(IDictionary resourceLoadersByType,IDictionary resourceHandlersByType,string baseLocation)
        public override IDictionary GetData(IDictionary resourceLoadersByType,
                                            IDictionary resourceHandlersByType, string baseLocation)
        {
            IDictionary data = new Hashtable();
            if (HasValue)
            {
                data[Name] = Value;
            }
            else if (Directory.Exists(Path.Combine(baseLocation, Location)))
            {
                LoadResources(data, Path.Combine(baseLocation, Location), Name, resourceLoadersByType,
                              resourceHandlersByType);
            }
            else
            {
                data[Name] = LoadFromFile(Location, Type, resourceLoadersByType, baseLocation);
            }
            return data;
        }
        #endregion public override IDictionary GetData(IDictionary resourceLoadersByType,IDictionary resourceHandlersByType,string baseLocation)

        #region private void LoadResources(IDictionary data, string baseDir, string baseName)
        private void LoadResources(IDictionary data, string baseDir, string baseName,
                                   IDictionary resourceLoadersByType, IDictionary resourceHandlersByType)
        {
            string[] dirs = Directory.GetDirectories(baseDir);
            foreach (string dir in dirs)
            {
                // Names gain one dotted segment per level: with Name "Images" and Location
                // "icons", the file icons/tool/open.ico gets the key "Images.tool.open".
                LoadResources(data, dir, baseName + "." + new DirectoryInfo(dir).Name, resourceLoadersByType,
                              resourceHandlersByType);
            }
            string[] files = (FileFilter != null && FileFilter != "")
                                 ? Directory.GetFiles(baseDir, FileFilter)
                                 : Directory.GetFiles(baseDir);
            foreach (string file in files)
            {
                // Extensions are dropped, so open.ico and open.png in one directory share a key
                // and the later assignment replaces the earlier one.
                string name = baseName + "." + Path.GetFileNameWithoutExtension(file);
                object obj = LoadFromFile(Path.GetFileName(file), Type, resourceLoadersByType, baseDir);
                data[name] = obj;
            }
        }
        #endregion private void LoadResources(IDictionary data, string baseDir, string baseName)

        #region public override string ToString()
        public override string ToString()
        {
            // Shows Value when set, else Location, mirroring the first test in GetData.
            return base.ToString() + (HasValue ? "[Value='" + Value + "']" : "[Location='" + Location + "']");
        }
        #endregion public override string ToString()
    }
}
