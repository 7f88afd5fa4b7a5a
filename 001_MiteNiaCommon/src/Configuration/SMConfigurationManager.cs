/*
 * Reads the configuration file: connection string entries by name, and appSettings values with a
 * fallback.
 */
using System.Configuration;

namespace MiteNia.Common.Configuration
{
    public static class SMConfigurationManager
    {
        /// <summary>
        /// A null or empty key returns null without a lookup; an unknown key also gives null.
        /// </summary>
        public static ConnectionStringSettings GetConnectionString(string key)
        {
            if (string.IsNullOrEmpty(key))
                return null;
            else return ConfigurationManager.ConnectionStrings[key];
        }

        /// <summary>
        /// defaultValue is used only when the setting is absent. A present but unparsable value
        /// such as "yes" gives false, because TryParse sets result to false on failure.
        /// </summary>
        public static bool GetAppSettingsToBool(string name, bool defaultValue)
        {
            bool result = defaultValue;
            if (ConfigurationManager.AppSettings[name] != null)
            {
                bool.TryParse(ConfigurationManager.AppSettings[name], out result);
            }
            return result;
        }

        public static string GetAppSettingsToString(string name, string defaultValue)
        {
            string result = defaultValue;
            if (ConfigurationManager.AppSettings[name] != null)
            {
                result = ConfigurationManager.AppSettings[name].ToString();
            }
            return result;
        }
    }
}
