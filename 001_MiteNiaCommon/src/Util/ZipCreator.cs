using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace MiteNia.Common.Util
{
    /// <summary>
    /// Builds a zip archive in memory and returns its bytes.
    /// </summary>
    public static class ZipCreator
    {
        /// <summary>
        /// creates zip file from list of byte array with an assigned filename.
        /// </summary>
        /// <param name="byteArrayList"> Dictionary of filename and its byte array.</param>
        public static byte[] Create(Dictionary<string, byte[]> byteArrayList)
        {
            using (var ms = new MemoryStream())
            {
                // leaveOpen is true so the MemoryStream stays usable after the archive is
                // disposed. The archive must be disposed before ToArray, because disposing writes
                // the central directory.
                using (var archive = new ZipArchive(ms, ZipArchiveMode.Create, true))
                {
                    foreach (var kvp in byteArrayList)
                    {
                        // Entries with a null value are skipped without error; a duplicate name
                        // cannot happen, because the keys come from a dictionary.
                        if (kvp.Value == null) continue;

                        // Uses the fastest compression setting, trading a larger archive for
                        // speed.
                        var entry = archive.CreateEntry(kvp.Key, CompressionLevel.Fastest);
                        using (var str = entry.Open())
                        {
                            str.Write(kvp.Value, 0, kvp.Value.Length);
                        }
                    }
                }

                return ms.ToArray();
            }
        }
    }
}
