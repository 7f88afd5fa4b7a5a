/*
 * Small file utilities for the payroll client: a random name that keeps an existing file's
 * extension, a local cache of server uploads under Constant.UploadsFolder, and reading resources
 * embedded in this assembly.
 */
using MiteNia.Common.Util;
using MiteNia.Paie.Service.Data;
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;

namespace MiteNia.WPF.Paie.Helper
{
    static class FileHelper
    {
        /// <summary>
        /// Returns null when the path does not exist; otherwise a new GUID plus the original
        /// extension, so report.pdf becomes a GUID followed by .pdf.
        /// </summary>
        internal static string GenrateId(string name)
        {
            if (!File.Exists(name))
                return null;

            return String.Format("{0}{1}", Guid.NewGuid(), Path.GetExtension(name));
        }


        /// <summary>
        /// Returns true when the file is already cached or was downloaded and saved, and false when
        /// the server returned nothing; the target folder is created before the download.
        /// </summary>
        static internal async Task<bool> GetUploadsFileIfNotExist(string fileName, string folder)
        {
            string _path = Constant.UploadsFolder + folder + "\\" + fileName;

            if (!File.Exists(_path))
            {
                if (!Directory.Exists(Constant.UploadsFolder + folder))
                    Directory.CreateDirectory(Constant.UploadsFolder + folder);

                FileTransferRequest file = await AppContext.Current.GetFile(fileName, folder);

                if (file != null)
                {
                    Utility.SaveFileStream(_path, new MemoryStream(file.Content));
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The name is prefixed with the assembly's root namespace; an unknown resource makes
        /// GetManifestResourceStream return null.
        /// </summary>
        static internal Stream GetFileFormRessoureces(string name)
        {
            Assembly _assembly = Assembly.GetExecutingAssembly();
            return _assembly.GetManifestResourceStream("MiteNia.WPF.Paie." + name);
        }
    }
}
