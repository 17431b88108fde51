namespace VeldaTia.FormBuilder.Model {
	using System.Resources;

	/// <summary>
	/// Contains Source and Print Model Resource Manager and convenient functions
	/// to access resource strings.
	/// </summary>
	public class FormBuilderModelResources {
		
		/// <summary>
		/// Instance creates this on first access, and it is then kept for the life of the process.
		/// </summary>
		private static FormBuilderModelResources g_instance = null;
		private ResourceManager m_resourceManager;

		/// <summary>
		/// Class may only be constructed by itself.
		/// </summary>
		private FormBuilderModelResources() {
			// Looks up the resource base name "VLArtistModel" in the assembly that defines this
			// class. GetString returns null for a key that is not present.
			this.m_resourceManager = new ResourceManager("VLArtistModel", this.GetType().Assembly);
		}

		/// <summary>The resource manager for this assembly (same as ResourceManager)</summary>
		/// <returns>The resource manager for this assembly (same as ResourceManager</returns>
		public static FormBuilderModelResources Instance {
			get {
				if (g_instance == null) {
					g_instance = new FormBuilderModelResources();
				}
				return g_instance;
			}
		}
		
		/// <summary>The resource manager for this assembly (same as Instance)</summary>
		public static ResourceManager ResourceManager {
			get {
				return Instance.m_resourceManager;
			}
		}

		/// <summary>Get a string from the Form Designer assembly resource manager given
		/// a resource key string.</summary>
		/// <param name='name'>Resource key string</param>
		public static string GetString(string name) {
			return ResourceManager.GetString(name);
		}
	}
}
