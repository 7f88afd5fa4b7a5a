namespace MiteNia.Common
{
    /// <summary>
    /// Shared keys, messages and settings. VM_ServiceClientKey is the dictionary key that
    /// SViewModelBase reads its service client from.
    /// </summary>
    public static class Constant
    {
        /// <summary>
        /// ViewModel ServiceClient clé 
        /// </summary>
        public const string VM_ServiceClientKey = "VM_ServiceClientKey";

        /// <summary>
        /// ViewModel ActionCommand
        /// </summary>
        public const string ActionCommandKey = "ActionCommandKey";

        #region Message
        /// <summary>
        /// Message d'enregistrement des modifications
        /// </summary>
        public const string SaveInfosMessage = "Voulez-vous enregister les modifications ?";
        #endregion

        /// <summary>
        /// version du logiciel
        /// </summary>
        public const string PaieVersion = "1.3.0.1";


        /// <summary>
        /// Path of dbscripts
        /// </summary>
        public const string DbScriptPath = "{0}\\DbScript\\{1}";


        /// <summary>
        /// New line
        /// </summary>
        public const string NewLine = "\n";


        /// <summary>
        /// A static field rather than a const, so callers can change it at run time.
        /// </summary>
        public static int NbrMinuteExpirationCache = 60;

    }
}
