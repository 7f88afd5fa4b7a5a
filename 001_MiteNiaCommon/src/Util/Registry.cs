using Microsoft.Win32;

namespace MiteNia.Common.Util
{
    /// <summary>
    /// management des registry
    /// </summary>
    public static class Registry
    {

        /// <summary>
        /// Subkey under the current user's hive that every method uses. It must be set before any
        /// call.
        /// </summary>
        public static string RegistryGlobalPath { get; set; }


        public static RegistryKey UserRegkey
        {
            get { return Microsoft.Win32.Registry.CurrentUser; }
        }

        public static void SetValue(string key, object value)
        {
            RegistryKey registry = UserRegkey.CreateSubKey(RegistryGlobalPath);
            registry.SetValue(key, value);
        }

        public static void DeleteValue(string key)
        {
            RegistryKey registry = UserRegkey.CreateSubKey(RegistryGlobalPath);
            registry.DeleteValue(key,false);
        }


        public static TModel GetValue<TModel>(string key)
        {

            // CreateSubKey opens the key or creates it if absent, so a missing key never makes the
            // read fail; where there is no registry (not Windows) the hive is null and so is the read.
            RegistryKey registry = UserRegkey?.CreateSubKey(RegistryGlobalPath);
            object obj = registry?.GetValue(key);

            // A missing value gives default(TModel). A stored value of another type makes the cast
            // throw.
            if (obj == null)
                return default(TModel);

            return (TModel)obj;

        }
        /// <summary>
        /// check first date of this pc
        /// </summary>
        /// <returns></returns>
        public static bool CheckfirstDate()
        {
            // True when the Install value is missing or empty.
            return string.IsNullOrEmpty(GetValue<string>("Install"));

        }


    }
}
