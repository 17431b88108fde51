/*
 * Reads and writes string values under HKEY_CURRENT_USER\Software, in a company subkey and then an
 * application subkey whose names are passed to the constructor. A read returns the caller's
 * default when a key or value is absent, and a write creates any missing subkeys.
 */
using Microsoft.Win32;

namespace VeldaTia.Forms.SplashScreen
{
	/// <summary>
	/// This class is used to encapsulate all SetValue and GetValue calls
	/// </summary>
	public class RegistryAccess
	{
		private const string SOFTWARE_KEY = "Software";
		private const string COMPANY_NAME = "Veldatia";
		private const string APPLICATION_NAME = "BPMTool";

		private string m_companyName;
		private string m_appName;

		public RegistryAccess(string company, string app)
		{
			m_companyName = company;
			m_appName = app;
		}

        public string GetStringRegistryValue(string key, string defaultValue)
        {
            RegistryKey keySoftware = Registry.CurrentUser.OpenSubKey(SOFTWARE_KEY,false);

            RegistryKey keyRoot = keySoftware.OpenSubKey(m_companyName, false);
            if (keyRoot != null)
            {
                RegistryKey keyAppName = keyRoot.OpenSubKey(m_appName, true);
                if (keyAppName != null)
                {
                    // Each value name is compared to key with exact, case-sensitive string
                    // equality, and the first match is cast to string and returned.
                    string[] names = keyAppName.GetValueNames();
                    foreach (string name in names)
                    {
                        if (name == key)
                        {
                            return (string)keyAppName.GetValue(name);
                        }
                    }
                }
            }
            return defaultValue;
        }

        public void SetStringRegistryValue(string key, string stringValue)
        {
            RegistryKey keySoftware = Registry.CurrentUser.OpenSubKey(SOFTWARE_KEY,true);

            // CreateSubKey opens the subkey or creates it when it is absent, so the first write
            // builds the whole company and application path.
            RegistryKey keyRoot = keySoftware.CreateSubKey(m_companyName);
            if (keyRoot != null)
            {
                RegistryKey keyAppName = keyRoot.CreateSubKey(m_appName);
                if (keyAppName != null)
                {
                    keyAppName.SetValue(key, stringValue);
                }
            }
        }
    }
}
