/*
 * Builds the Paie uploads folder path beneath the current user's profile directory.
 */
namespace MiteNia.Paie.Service
{
    internal static class Constants
    {
        /// <summary>
        /// Recomputed on every read; the trailing backslash lets subfolder names be appended
        /// directly.
        /// </summary>
        static string _basePath { get { return System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile) + @"\Mitenia\"; } }
        public static string UploadsFolder { get { return _basePath + @"Uploads\Paie\"; } }
    }
}
