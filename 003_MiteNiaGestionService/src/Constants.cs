namespace MiteNia.Gestion.Service
{
    public static class Constants
    {
        /// <summary>
        /// Recomputed on every access; the user profile path gets a trailing separator.
        /// </summary>
        private static string _basePath => System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), "Mitenia") + System.IO.Path.DirectorySeparatorChar;

        public static string UploadsFolder => System.IO.Path.Combine(_basePath, "Uploads", "Gestion") + System.IO.Path.DirectorySeparatorChar;

    }
}
