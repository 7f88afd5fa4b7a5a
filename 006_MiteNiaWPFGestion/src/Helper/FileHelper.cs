/*
 * Copies picked image files into a fixed image folder under timestamped names, downloads missing
 * upload files from the application context into a local uploads cache, and reads embedded
 * resources or writes streams to disk. All paths come from the shared Constant folder values and
 * are built by string concatenation.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using MiteNia.Common.Util;

namespace MiteNia.WPF.Gestion.Helper
{
    internal static class FileHelper
    {
        #region Methods 

        /// <summary>
        /// Returns null when the source file is missing; otherwise returns only the new file name,
        /// not the full path.
        /// </summary>
        internal static string GenrateId(string name, string type)
        {
            if (!File.Exists(name)) return null;
            // For type "A" and source "x.png" this yields "A_" plus twelve timestamp digits plus
            // ".png". Two calls in the same second with the same type and extension produce the
            // same name, and then File.Copy throws because the target already exists.
            var uploaded = $"{type}_{DateTime.Now.ToString("yyMMddHHmmss")}{Path.GetExtension(name)}";
            if (!Directory.Exists(Constant.Paie_Image_Folder)) Directory.CreateDirectory(Constant.Paie_Image_Folder);
            System.IO.File.Copy(name, Constant.Paie_Image_Folder + uploaded);
            return uploaded;
        }

        /// <summary>
        /// Fetches the file only when no local copy exists. A null result from GetFile leaves
        /// nothing written.
        /// </summary>
        internal static async Task GetUploadsFileIfNotExist(string fileName, string folder)
        {
            var _path = Constant.UploadsFolder + folder + "\\" + fileName;
            if (!File.Exists(_path))
            {
                if (!Directory.Exists(Constant.UploadsFolder + folder)) Directory.CreateDirectory(Constant.UploadsFolder + folder);
                var file = await AppContext.Current.GetFile(fileName, folder);
                if (file != null)
                    Utility.SaveFileStream(_path, new MemoryStream(file.Content));
            }
        }

        internal static Stream GetFileFormRessoureces(string name)
        {
            var assembly = Assembly.GetExecutingAssembly();
            // The resource name must be given relative to the MiteNia.WPF.Gestion prefix. An
            // unknown name returns a null stream.
            return assembly.GetManifestResourceStream($"MiteNia.WPF.Gestion.{name}");
        }

        /// <summary>
        /// FileMode.Create overwrites any existing file. Copying starts at the stream's current
        /// position, and the source stream is not disposed here.
        /// </summary>
        public static void SaveToFile(this Stream stream, string destPath)
        {
            using (FileStream destinationStream =
                new FileStream(destPath, FileMode.Create, FileAccess.Write))
            {
                stream.CopyTo(destinationStream);
            }
        }

        #endregion 
    }
}
