/*
 * Base for resource definitions. It holds the name, serialized as the XML attribute "name", and
 * the type string, and leaves GetData to subclasses. Its LoadFromFile helper picks a loader from
 * the type table, resolves the file path against a base directory and then loads the file.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;

using NLog;

using VeldaTia.ResXGen;
using VeldaTia.ResXGen.ResourceDefs;
using VeldaTia.ResXGen.Loaders;

namespace VeldaTia.ResXGen.ResourceDefs {
    /// <summary>
    /// Just a helper class.
    /// </summary>
    public abstract class AbstractResourceDef : IResourceDef {
        private static Logger g_logger = LogManager.GetLogger(typeof(AbstractResourceDef).ToString());

        protected AbstractResourceDef() {
        }

        protected AbstractResourceDef(string name, string type) {
            Name = name;
            Type = type;
        }

        //--------------------------------------------------------------------
        // IResourceDef Implementation

        [XmlAttribute("name")]
        public string Name {
            get { return m_name; }
            set { m_name = value; }
        }

        private string m_name;

        //--------------------------------------------------------------------

        public string Type {
            get { return m_type; }
            set { m_type = value; }
        }

        private string m_type;

        //--------------------------------------------------------------------

        public abstract IDictionary GetData(IDictionary resourceLoadersByType, IDictionary resourceHandlersByType, string baseLocation);

        //--------------------------------------------------------------------
        // Helpers

        protected virtual object LoadFromFile(string location, string type, IDictionary resourceLoadersByType, string baseLocation) {
            // A null or empty type defaults to "string". A type with no registered loader gets a
            // new StringResourceLoader and a warning, so an unknown type never stops loading.
            if (type == null || type == "") {
                g_logger.Info("No type for resource definition '{0}'.  Using 'string'.", Name);
                type = "string";
            }

            IResourceLoader resourceLoader = (IResourceLoader) resourceLoadersByType[type];
            if (resourceLoader == null) {
                g_logger.Warn("Resource loader not found for type '{1}' while loading resource definition '{0}'.  Using loader for 'string'.", Name, type);
                resourceLoader = new StringResourceLoader();
            }

            // The location as given is kept for the error message, because location itself may be
            // rewritten below.
            string fullLocation = location;

            if (location == null || location == "") {
                g_logger.Error("No location for resource definition '{0}'.", Name);
                return null;
            }

            // The location is tried first as given, either absolute or relative to the process's
            // current directory, and then joined to baseLocation. For example, "img\a.png" with
            // base "res" becomes "res\img\a.png". Path.Combine returns an absolute location
            // unchanged.
            if (!File.Exists(location)) {
                location = Path.Combine(baseLocation, location);
                if (!File.Exists(location)) {
                    g_logger.Error("File does not exist for resource definition '{0}': {1}", Name, fullLocation);
                    return null;
                }
            }

            if (g_logger.IsDebugEnabled) {
                g_logger.Debug("Loading resource file: {0}...", location);
            }

            return resourceLoader.LoadFromFile(location);
        }

        /// <summary>
        /// Appends the name and type in brackets to the base text, which is the form the debug log
        /// messages print.
        /// </summary>
        public override string ToString() {
            return base.ToString() +
                "[Name='" + Name + "']" +
                "[Type='" + Type + "']";
        }
    }
}
