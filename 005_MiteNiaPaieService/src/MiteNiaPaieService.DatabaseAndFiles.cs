/*
 * Database maintenance, a reachability probe, and file upload and download for the pay service.
 * Bing and the database methods first call Initialize, then reach the data layer through
 * _miteNiaPaieDalService.Instance; the database methods return its result unchanged, while Bing
 * logs errors and reports them in a ServiceMessage. SendFile validates with
 * CheckFileTransferRequest, and both file methods resolve locations through GetUploadFilePath,
 * which refuses any path outside Constants.UploadsFolder.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Common.Pattern;
using MiteNia.Common.Util;
using MiteNia.Paie.Dal;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Interface;
using System;
using System.IO;
using MiteNia.Common.Communication;
using MiteNia.Common.Log;

namespace MiteNia.Paie.Service
{
    public partial class MiteNiaPaieService : IMiteNiaPaieService
    {
        private SMServiceInstanceManager<MiteNiaPaieDalService> _miteNiaPaieDalService;

        /// <summary>
        /// Runs on the thread pool and makes no data-layer call, so it succeeds whenever Initialize
        /// does and returns the host's machine name as the only list entry.
        /// </summary>
        public Task<ServiceMessage<string>> Bing()
        {
            return Task.Run(() =>
            {
                var message = new ServiceMessage<string>();
                try
                {
                    Initialize();
                    message.IsOperationSuccess = true;
                    message.List = new List<string> {Environment.MachineName};
                }
                catch (Exception ex)
                {
                    Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex, null);
                    message.IsOperationSuccess = false;
                    message.ErrorMessage = ex.Message;
                }

                return message;
            });
        }

        /// <summary>
        /// These database methods have no try/catch: an exception from Initialize reaches the
        /// caller directly, and the data layer's bool or task is returned as is.
        /// </summary>
        public bool CreateDatabaseIfNotExiste()
        {
            Initialize();
            return _miteNiaPaieDalService.Instance.CreateDatabaseIfNotExiste();
        }

        public Task<bool> BackupDatabase(string filename)
        {
            Initialize();
            return _miteNiaPaieDalService.Instance.BackupDatabase(filename);
        }

        public Task<bool> RestoreDatabase(string filename)
        {
            Initialize();
            return _miteNiaPaieDalService.Instance.RestoreDatabase(filename);
        }

        public Task<bool> UpdateDatabaseSchema()
        {
            Initialize();
            return _miteNiaPaieDalService.Instance.UpdateDatabaseSchema();
        }

        public Task<ServiceMessage<string>> SendFile(FileTransferRequest fileToPush)
        {
            try
            {
                var validationResult = CheckFileTransferRequest(fileToPush);
                // The status must equal FileIsValid exactly; a failure from any of the three
                // checks falls through to the generic Not exists reply, and the validator's
                // Message is not passed on.
                if (validationResult.ResponseStatus == "FileIsValid")
                {
                    if (!Directory.Exists(Constants.UploadsFolder))
                        Directory.CreateDirectory(Constants.UploadsFolder);
                    // Throws UnauthorizedAccessException when Folder or FileName resolve outside
                    // the uploads root; the catch below turns that into a failed message with
                    // ErrorMessage Invalid file path.
                    var fileInformationPath = GetUploadFilePath(fileToPush.Folder, fileToPush.FileName);
                    var fileDirectory = Path.GetDirectoryName(fileInformationPath);
                    if (!Directory.Exists(fileDirectory))
                        Directory.CreateDirectory(fileDirectory);

                    Utility.SaveFileStream(fileInformationPath, new MemoryStream(fileToPush.Content));
                    return Task.FromResult(new ServiceMessage<string>
                    {
                        IsOperationSuccess = true
                    });
                }

                return Task.FromResult(new ServiceMessage<string>
                {
                    ErrorMessage = "Not exists",
                    IsOperationSuccess = false
                });
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex, null);

                return Task.FromResult(new ServiceMessage<string>
                {
                    ErrorMessage = ex.Message,
                    IsOperationSuccess = false
                });
            }
        }

        public Task<FileTransferRequest> GetFile(string fileName, string folder)
        {
            try
            {
                var fileInformationPath = GetUploadFilePath(folder, fileName);
                return Task.FromResult(new FileTransferRequest
                {
                    FileName = fileName,
                    Folder = folder,
                    Content = File.ReadAllBytes(fileInformationPath)
                });
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex, null);
                // Any failure, a missing file or a refused path alike, yields a null result rather
                // than a faulted task, so callers must check for null.
                return Task.FromResult<FileTransferRequest>(null);
            }
        }

        /// <summary>
        /// Builds the target by plain concatenation, UploadsFolder + folder + \ + fileName,
        /// normalizes it with Path.GetFullPath and accepts it only if it starts with the root,
        /// compared case-insensitively. Example: with UploadsFolder C:\Up\, folder Docs and file
        /// a.pdf the result is C:\Up\Docs\a.pdf; folder ..\Other resolves to C:\Other\a.pdf and
        /// throws.
        /// </summary>
        private static string GetUploadFilePath(string folder, string fileName)
        {
            var baseFolder = string.IsNullOrEmpty(Constants.UploadsFolder) ? "." : Constants.UploadsFolder;
            // Trimming and then appending one separator means C:\Up accepts C:\Up\x but not a
            // sibling such as C:\Upload\x.
            var root = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                       + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(Constants.UploadsFolder + folder + "\\" + fileName);
            if (!fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException("Invalid file path");
            return fullPath;
        }

        /// <summary>
        /// Checks run in order (request present, FileName non-empty, Content non-null), and the
        /// first failure wins. A zero-length Content array passes. CreateAt is local time.
        /// </summary>
        private FileTransferResponse CheckFileTransferRequest(FileTransferRequest fileToPush)
        {
            if (fileToPush != null)
            {
                if (!string.IsNullOrEmpty(fileToPush.FileName))
                {
                    if (fileToPush.Content != null)
                    {
                        return new FileTransferResponse
                        {
                            CreateAt = DateTime.Now,
                            FileName = fileToPush.FileName,
                            Message = string.Empty,
                            ResponseStatus = "FileIsValid"
                        };
                    }
                    return new FileTransferResponse
                    {
                        CreateAt = DateTime.Now,
                        FileName = "No Name",
                        Message = " File Content is null",
                        ResponseStatus = "Error"
                    };
                }

                return new FileTransferResponse
                {
                    CreateAt = DateTime.Now,
                    FileName = "No Name",
                    Message = " File Name Can't be Null",
                    ResponseStatus = "Error"
                };
            }

            return new FileTransferResponse
            {
                CreateAt = DateTime.Now,
                FileName = "No Name",
                Message = " File Can't be Null",
                ResponseStatus = "Error"
            };
        }

        /// <summary>
        /// Creates a new manager on every call and discards the previous one, so nothing carries
        /// over between calls; it must run before Instance is read.
        /// </summary>
        private void Initialize()
        {
            _miteNiaPaieDalService = new SMServiceInstanceManager<MiteNiaPaieDalService>();
        }

        /// <summary>
        /// Equal values pass, including two nulls; any difference, such as null against a Guid,
        /// throws OperationCanceledException with message Invalid_Etag_Value.
        /// </summary>
        protected void CheckEtag(Guid? oldValue, Guid? newValue)
        {
            if (oldValue != newValue)
                throw new OperationCanceledException("Invalid_Etag_Value");
        }

    }
}
