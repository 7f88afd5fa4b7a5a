namespace MiteNia.Gestion.Service
{
    public static class Constants
    {
        /// <summary>
        /// Recomputed on every access; the user profile path gets a trailing backslash.
        /// </summary>
        private static string _basePath => System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile) + @"\Mitenia\";

        public static string UploadsFolder => _basePath + @"Uploads\Gestion\";

    }
}
