/*
 * Builds a ResourceManager for the runtime subclass's assembly on first use. The resource base
 * name comes from ResourceManagerName, which subclasses override.
 */
using System.Resources;

namespace VeldaTia {

    public abstract class BaseAssembly  {
        private static NLog.Logger g_logger = NLog.LogManager.GetLogger(typeof(BaseAssembly).ToString());

        private ResourceManager m_resourceManager;

        /// <summary>
        /// Returns null here, so the ResourceManager property stays null unless a subclass supplies
        /// a base name.
        /// </summary>
        protected virtual string ResourceManagerName {
            get {
                return null;
            }
        }

        /// <summary>
        /// Centralized resource manager for the application.
        /// </summary>
        public virtual ResourceManager ResourceManager {
            get {
                // The manager is created once and then cached. GetType() gives the runtime
                // subclass, so resources are looked up in the assembly that declares the derived
                // class, not this one.
                if (m_resourceManager == null && ResourceManagerName != null) {
                    m_resourceManager = new ResourceManager(ResourceManagerName, GetType().Assembly);
                }

                return m_resourceManager;
            }
        }
    }
}
