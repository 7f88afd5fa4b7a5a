/*
 * Exposes the gestion service operations, each of which wraps a call to
 * _miteNiaGestionDalService.Instance in a ServiceMessage envelope. Most operations call
 * Initialize, set IsOperationSuccess before the data call, and convert between service objects and
 * DAO objects through the Assembler extension methods. In those operations an exception is logged
 * under the gestion service project and becomes IsOperationSuccess false with the exception text,
 * so the caller gets a message instead of a fault. Save operations pick create or update from an
 * Id of 0, and GetReference builds document numbers from counters, probing the data layer until it
 * finds an unused number and then saving the advanced counter. The file operations read and write
 * byte content under Constants.UploadsFolder, and IsInUploadsFolder checks that each resolved path
 * stays below that folder.
 */
namespace MiteNia.Gestion.Service
{
    using MiteNia.Common.Communication;
    using MiteNia.Common.Log;
    using MiteNia.Common.Pattern;
    using MiteNia.Gestion.Service.Assembler;
    using MiteNia.Gestion.Service.Data;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.ServiceModel;
    using System.Threading.Tasks;
    using System.Transactions;
    using MiteNia.Common.Util;
    using System;

    using Dal;
    using Dal.Dao;
    using Data.Enum;

    /// <summary>
    ///
    /// This class is used to describe the Gestion Service operations
    ///
    /// </summary>
    public partial class MiteNiaGestionService : Interface.IMiteNiaGestionService
    {
        #region Service operations


        /// <summary>
        /// Ping Service
        /// </summary>
        /// <returns>Service Message</returns>
        public Task<ServiceMessage<string>> Bing()
        {
            // The ping returns the host's machine name in the list, so a caller behind several
            // servers can tell which one answered.
            var message = new ServiceMessage<string>(); 
            try
            {
                  // Initialize runs inside the try, so a failure while setting up the service is
                  // reported as a failed message rather than thrown to the caller.
                  this.Initialize();
                  message.IsOperationSuccess = true;
                  message.List = new List<string> { System.Environment.MachineName};
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            // Nothing here is awaited, so the finished message is wrapped with Task.FromResult to
            // fit the asynchronous contract.
            return Task.FromResult(message);
        }

        /// <summary>
        /// Reads the numbering counters of a document type, for an exercice and/or a company.
        /// </summary>
        public async Task<ServiceMessage<Counter>> GetCountersAsync(ItemsEnum typeId, int? exerciceId = null, int? companyId = null)
        {
            var message = new ServiceMessage<Counter>();
            try
            {
                Initialize();
                // Success is set before the data call; the catch block resets it to false, so a
                // thrown call never leaves a message that reads as successful.
                message.IsOperationSuccess = true;
                // The service-side ItemsEnum is mapped onto the DAO enum by EnumToEnum, and the
                // optional exercice and company ids are passed on unchanged as filters.
                var list = await _miteNiaGestionDalService.Instance.GetCountersAsync(typeId.EnumToEnum<ItemsEnum, Dal.Dao.Enum.ItemsEnumDao>(), exerciceId, companyId);
                message.List = Assembler.Assembler.ToCountersList(list);
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;
        }

        /// <summary>
        /// Creates the counter when its Id is 0, otherwise updates it.
        /// </summary>
        public async Task<ServiceMessage<Counter>> SaveCounterAsync(Counter counter)
        {
            var message = new ServiceMessage<Counter>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // An Id of 0 marks a new counter: the create call returns the stored DAO, and its
                // generated Id is copied back onto the caller's object so the returned message
                // carries it.
                if (counter.Id == 0)
                    counter.Id = (await _miteNiaGestionDalService.Instance.CreateCounterAsync(Assembler.Assembler.ToCounterDao(counter))).Id;
                else
                    await _miteNiaGestionDalService.Instance.UpdateCounterAsync(Assembler.Assembler.ToCounterDao(counter));
                // The message returns the same instance that was passed in, now holding the
                // generated Id when it was created.
                message.List = new List<Counter> { counter };
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;
        }

        /// <summary>
        ///
        /// This function is used to get a reference for an item
        /// </summary>
        /// <param name="typeId">Item Type</param>
        /// <param name="exerciceId">Exercice</param>
        /// <param name="companyId">Comapany</param>
        /// <returns>reference number</returns>
        public async Task<string> GetReference(ItemsEnum typeId, int? exerciceId = null, int? companyId = null)
        {
            try
            {
                // Only the first counter returned for this type, exercice and company is used; any
                // further matches are ignored.
                var msg = await this.GetCountersAsync(typeId, exerciceId, companyId);
                var counter = msg.List.FirstOrDefault();
                // When the type has no entry in prefixs, TryGetValue leaves prefix null, and the
                // += below then yields just "YYMM-" because string concatenation treats null as
                // empty.
                prefixs.TryGetValue(typeId, out string prefix);
                // The types in this list are master data and keep a prefix with no date part;
                // every other type gets the "YYMM-" placeholder appended.
                var toIgnore = new List<ItemsEnum>() { ItemsEnum.Customer, ItemsEnum.Commercial, ItemsEnum.Supplier, ItemsEnum.Product, ItemsEnum.Project };
                if (!toIgnore.Contains(typeId)){
                     prefix += "YYMM-";
                }
                // A prefix stored on an existing counter takes precedence over the default built
                // above.
                var refrence = counter?.Prefix ?? prefix;

                // "YYYY" must be replaced before "YY"; in the other order a four-letter year would
                // become two copies of the two-digit year.
                refrence = refrence.Replace("YYYY", DateTime.Today.ToString("yyyy"));
                refrence = refrence.Replace("YY", DateTime.Today.ToString("yy"));
                // After the three replacements a template such as "XYYMM-" becomes "X", the
                // two-digit year, the two-digit month and a hyphen, all taken from today's date.
                refrence = refrence.Replace("MM", DateTime.Today.ToString("MM"));
                // A missing counter is created in memory with Current 0 and the unexpanded
                // template as its prefix, so the stored counter keeps the placeholders and is
                // expanded again on each call; SaveCounterAsync takes its create path when the Id
                // is 0.
                if (counter==null)counter = new Counter { ExerciceId = exerciceId, CompanyId = companyId, TypeId = typeId, Prefix = prefix, Current = 0 };
                var exists = true;
                var number = string.Empty;
                while (exists)
                {
                    // Current is incremented before it is formatted, then padded to four digits:
                    // with reference "ABC-" and Current 7 the candidate is "ABC-0008". Values
                    // above 9999 print all their digits.
                    number=refrence + (++counter.Current).ToString("0000");
                   // The loop continues while the data layer reports the candidate as already used
                   // in this exercice and company, so Current ends on the number actually handed
                   // out.
                   exists= await this._miteNiaGestionDalService.Instance.CheckNumberAsync(exerciceId,companyId,number) ;

                }
               
                refrence = number;
                // Saving the advanced counter lets the next call start after the number just
                // returned.
                await this.SaveCounterAsync(counter);
                return refrence;
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exception);
                // Unlike the message-based operations, this method rethrows, so callers such as
                // SaveCustomerAdvanceAsync handle the failure in their own catch block.
                throw;
            }
        }

        /// <summary>
        ///
        /// This function is used to check the file before save it
        /// </summary>
        /// <param name="fileToPush">File to send</param> 
        /// <returns>FileTransferResponse</returns>
        private FileTransferResponse CheckFileTransferRequest(FileTransferRequest fileToPush)
        {
            // The checks run in the order request, name, content, and the first one that fails
            // decides the response; an empty byte array passes because content is only tested for
            // null.
            if (fileToPush != null)
            {
                if (!string.IsNullOrEmpty(fileToPush.FileName))
                {
                    if (fileToPush.Content != null)
                    {
                        // SendFile compares ResponseStatus against this exact literal, so the two
                        // strings must stay identical.
                        return new FileTransferResponse
                        {
                            CreateAt = DateTime.Now,
                            FileName = fileToPush.FileName,
                            Message = string.Empty,
                            ResponseStatus = "FileIsValed"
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
        ///
        /// This function is used to send a file
        /// </summary>
        /// <param name="fileToPush">File to send</param> 
        /// <returns>Service Message</returns>
        public async Task<ServiceMessage<string>> SendFile(FileTransferRequest fileToPush)
        {
            try
            {
                var fileTransferResponse = this.CheckFileTransferRequest(fileToPush);
                // Any other status, whichever check failed, is reported below as "Not exists", and
                // the specific validation message is dropped.
                if (fileTransferResponse.ResponseStatus == "FileIsValed")
                {
                    // Folder and file name come from the caller and are joined with a separator,
                    // so Folder is expected to carry no trailing separator. A null Folder turns
                    // into an empty string, which places the file directly in the uploads root.
                    var filePath = Path.Combine(Constants.UploadsFolder + fileToPush.Folder, fileToPush.FileName);
                    // The path is validated before any directory is created, so a rejected request
                    // leaves nothing on disk.
                    if (!IsInUploadsFolder(filePath))
                    {
                        return new ServiceMessage<string>
                        {
                            ErrorMessage = "Invalid file path",
                            IsOperationSuccess = false
                        };
                    }

                    // The uploads root is created first, then the caller's subfolder, built by the
                    // same concatenation that was used for filePath.
                    if (!Directory.Exists(Constants.UploadsFolder))
                    {
                        Directory.CreateDirectory(Constants.UploadsFolder);
                    }

                    if (!Directory.Exists(Constants.UploadsFolder + fileToPush.Folder))
                    {
                        Directory.CreateDirectory(Constants.UploadsFolder + fileToPush.Folder);
                    }

                    // The request's byte array is wrapped in a memory stream and written to the
                    // validated path by Utility.SaveFileStream.
                    var fileStream = new MemoryStream(fileToPush.Content);
                    Utility.SaveFileStream(filePath, fileStream);
                    return new ServiceMessage<string> { IsOperationSuccess = true };
                }

                return new ServiceMessage<string>
                {
                    ErrorMessage = "Not exists",
                    IsOperationSuccess = false
                };
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exception);
                // Exceptions from directory creation or writing are logged and returned as a
                // failed message carrying the exception text.
                return new ServiceMessage<string>
                {
                    ErrorMessage = exception.Message,
                    IsOperationSuccess = false
                };
            }
        }

        /// <summary>
        ///
        /// This function is used to get a file
        /// </summary>
        /// <param name="fileName">File name</param> 
        /// <returns>FileTransferRequest</returns>
        public async Task<FileTransferRequest> GetFile(string fileName,string folder)
        {
            try
            {
                // The path is built exactly as in SendFile, so a file stored with a given folder
                // and name is found again with the same pair.
                var filePath = Path.Combine(Constants.UploadsFolder + folder, fileName);
                if (!IsInUploadsFolder(filePath))
                {
                    // A path outside the uploads root returns null, the same result as a read
                    // failure, so callers cannot tell the two cases apart.
                    return null;
                }
                return new FileTransferRequest
                {
                    FileName = fileName,Folder=folder,
                    Content = System.IO.File.ReadAllBytes(filePath)
                };
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exception);
                return null;
            }
        }

        private static bool IsInUploadsFolder(string path)
        {
            // An empty UploadsFolder falls back to the current directory. Trimming and then adding
            // exactly one separator keeps a sibling folder such as "uploads2" from matching a root
            // named "uploads".
            var baseFolder = Path.GetFullPath(string.IsNullOrEmpty(Constants.UploadsFolder) ? "." : Constants.UploadsFolder)
                                 .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // GetFullPath resolves ".." segments, so a folder or name that climbs out of the root
            // produces a full path that fails the prefix test.
            var fullPath = Path.GetFullPath(path);
            // The comparison ignores case, and a path equal to the root itself fails because it
            // lacks the trailing separator.
            return fullPath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase);
        }

          protected async Task<int> GetCompanyId(int exerciceId)
        {
            // An exercice id that the data layer does not find yields company id 0 instead of an
            // exception.
            var exerice = await this._miteNiaGestionDalService.Instance.GetCompanyExerciceById(exerciceId);
            return exerice?.CompanyId ?? 0;

        }

        public WarehouseDao GetDefaultWarehouse(CompanyDao company)
        {

            // The warehouse is only built in memory, not stored; the two address lines are joined
            // with a space, so an empty second line leaves a trailing space.
            return new WarehouseDao
            {
                IsDefault = true,
                Name = "Magasin Principal",
                AddressLine1 = company.AdresseLine1 + " " + company.AdresseLine2,
                City = company.City,
                Email = company.Email,
                Mobile = company.Mobile,
                Zip = company.Zip,
                CompanyId = company.Id

            };


        }

        private async Task AddAudit<T>(string action, string type, int typeId,int authorId, T oldValue, T newValue) where T : class
        {
             // Differences in the UserId property are removed, so a change that touches only the
             // user writes no audit entry.
             var exProps = new List<string>() { nameof(AuditDao.UserId) };
             var items = Utility.Compare(oldValue, newValue);
             items = items.Where(a => !exProps.Contains(a.Name)).ToList();
            // When the old and new values do not differ in any remaining property, the method
            // returns without writing anything.
            if (items == null || !items.Any())
            { return; }
            // The remaining differences are serialized and stored as the audit Content, stamped
            // with the current local time and the author's id.
            var xml = Utility.Serialize(items);
            var audit = new AuditDao
            {
                Type = type,
                TypeId = typeId,
                Action = action,
                Date = DateTime.Now,
                Content = xml,
                UserId = authorId
            };
            await this._miteNiaGestionDalService.Instance.CreateAuditAsync(audit);
        }

        protected void CheckEtag(Guid? oldValue, Guid? newValue)
        {

            // A mismatch cancels the operation with a message key rather than plain text; two null
            // values count as equal, while null against a value counts as a mismatch.
            if (oldValue != newValue)
            {
                throw new OperationCanceledException("Invalid_Etag_Value");
            }

        }

        #endregion

        public async Task<ServiceMessage<Currency>> GetCurrencysAsync(int? id = null)
        {

            var message = new ServiceMessage<Currency>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // The optional id is passed to the data layer unchanged, and the DAOs are
                // converted with the ToCurrencysList extension.
                message.List = (await this._miteNiaGestionDalService.Instance.GetCurrencysAsync(id))
                                                                        .ToCurrencysList();
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;
        }

        public async Task<ServiceMessage<Currency>> SaveCurrencyAsync(Currency  currency)
        {
            var message = new ServiceMessage<Currency>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // This uses the same create-or-update rule as the counters: the generated Id is
                // written back onto the caller's currency before it is returned.
                if (currency.Id == 0)
                {
                    currency.Id = (await this._miteNiaGestionDalService.Instance.CreateCurrencyAsync(currency.ToCurrencyDao())).Id;

                }
                else
                {
                    await this._miteNiaGestionDalService.Instance.UpdateCurrencyAsync(currency.ToCurrencyDao());
                }
                message.List = new List<Currency> { currency };
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;
        }

        public async Task<ServiceMessage<Currency>> DeleteCurrencyAsync(int id)
        {
            var message = new ServiceMessage<Currency>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // A successful delete returns a message with success set and no list.
                await this._miteNiaGestionDalService.Instance.DeleteCurrencyAsync(id);
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;
        }

           #region CustomerAdvanceMethodes

        /// <summary>
        ///
        /// This function is used to get a list of customer advance
        /// </summary>
        /// <param name="id">CustomerAdvance id</param>
        /// <param name="keyword">keyword</param>
        /// <param name="startDate">startDate</param>
        /// <param name="endDate">endDate</param>
        /// <param name="exerciceId">exercice id</param> 
        /// <param name="orderId">orderId</param> 
        /// <param name="deliveryId">deliveryId</param> 
        /// <param name="invoiceId">invoiceId</param> 
        /// <param name="paymentId">paymentId</param> 
        /// <param name="customerId">customerId</param> 
        /// <param name="page">page number</param>
        /// <param name="size">page size</param>
        /// <returns>Service Message</returns>
        public async Task<ServiceMessage<CustomerAdvance>> GetCustomerAdvancesAsync(int? id = null, string keyword = null, DateTime? startDate = null,
                                                                            DateTime? endDate = null, int? exerciceId = null, int? orderId = null,
                                                                            int? deliveryId = null, int? invoiceId = null, int? paymentId = null, int? customerId = null, int page = 1, int size = 200)
        {
            var message = new ServiceMessage<CustomerAdvance>();
            try
            {
                this.Initialize();
                message.IsOperationSuccess = true;
                // Every filter, along with the page (default 1) and size (default 200), is passed
                // straight to the data layer, which returns both the rows and the pagination data.
                var result = await this._miteNiaGestionDalService.Instance.GetCustomerAdvancesAsync(id, keyword, startDate, endDate, exerciceId, orderId, deliveryId, invoiceId, paymentId, customerId, page, size);
                // The null-conditional leaves the list null when the data layer returns no list,
                // while pagination is always converted.
                message.List = result.List?.ToCustomerAdvancesList();
                message.Pagination = result.Pagination.ToPagination();
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;
        }

        /// <summary>
        ///
        /// This function is used to save a customer advance 
        /// </summary>
        /// <param name="customerAdvance">customerAdvance</param>
        /// <returns>Service Message</returns>
        public async Task<ServiceMessage<CustomerAdvance>> SaveCustomerAdvanceAsync(CustomerAdvance customerAdvance)
        {
            var message = new ServiceMessage<CustomerAdvance>();
            try
            {
                this.Initialize();
                message.IsOperationSuccess = true;

                // A number is generated only for new advances, and only from the first linked
                // document, checked in the order invoice, order, delivery; that document's
                // exercice selects the counter.
                if (customerAdvance.Id == 0)
                {
                    if (customerAdvance.InvoiceId != null)
                    {
                        var invoice = (await this.GetCustomerInvoicesAsync(id: customerAdvance.InvoiceId)).List.FirstOrDefault();
                        // When the linked document is not found, or no document is linked, Number
                        // keeps whatever value the caller sent.
                        if (invoice != null) { customerAdvance.Number = await this.GetReference(ItemsEnum.CustomerDeposite, exerciceId: invoice.ExerciceId); }
                    }
                    else if (customerAdvance.OrderId != null)
                    {
                        var order = (await this.GetCustomerOrdersAsync(id: customerAdvance.OrderId)).List.FirstOrDefault();
                        if (order != null) { customerAdvance.Number = await this.GetReference(ItemsEnum.CustomerDeposite, exerciceId: order.ExerciceId); }
                    }
                    else if (customerAdvance.DeliveryId != null)
                    {
                        var delivery = (await this.GetGoodDeliverysAsync(id: customerAdvance.DeliveryId)).List.FirstOrDefault();
                        if (delivery != null) { customerAdvance.Number = await this.GetReference(ItemsEnum.CustomerDeposite, exerciceId: delivery.ExerciceId); }
                    }

                    // Any exception rethrown by GetReference ends up in the catch below, so the
                    // advance is not created and the message reports failure.
                    customerAdvance.Id = (await this._miteNiaGestionDalService.Instance.CreateCustomerAdvanceAsync(customerAdvance.ToCustomerAdvanceDao())).Id;
                }
                else
                {
                    await this._miteNiaGestionDalService.Instance.UpdateCustomerAdvanceAsync(customerAdvance.ToCustomerAdvanceDao());
                }
                message.List = new List<CustomerAdvance> { customerAdvance };
            }
            catch (Exception exception)
            {
                // The advance itself is passed to the logger along with the exception.
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exception, customerAdvance);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;
        }

        /// <summary>
        ///
        /// This function is used to delete a customer advance
        /// </summary>
        /// <param name="Id">CustomerAdvance Id</param>
        /// <returns>Service Message</returns>
        public async Task<ServiceMessage<CustomerAdvance>> DeleteCustomerAdvanceAsync(int Id)
        {
            var message = new ServiceMessage<CustomerAdvance>();
            try
            {
                this.Initialize();
                message.IsOperationSuccess = true;
                // As with currencies, a successful delete returns only the success flag.
                await this._miteNiaGestionDalService.Instance.DeleteCustomerAdvanceAsync(Id);
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;
        }

        #endregion

        #region CustomerHaveMethodes

        /// <summary>
        ///
        /// This function is used to get a list of customer have
        /// </summary>
        /// <param name="id">CustomerHave Id</param>
        /// <param name="keyword">keyword</param>
        /// <param name="startDate">startDate</param>
        /// <param name="endDate">endDate</param>
        /// <param name="customerId">customer Id</param>
        /// <param name="statusId">status Id</param>
        /// <param name="exerciceId">exercice id</param>
        /// <param name="invoiceId">invoiceId id</param>
        /// <param name="companyId">company id</param>
        /// <param name="page">page number</param>
        /// <param name="size">page size</param>
        /// <returns>Service Message</returns>
        public async Task<ServiceMessage<CustomerHave>> GetCustomerHavesAsync(int? id = null, string keyword = null, DateTime? startDate = null,
                                                                            DateTime? endDate = null, int? customerId = null, int? statusId = null, int? exerciceId = null, int? invoiceId = null, int? companyId = null, int page = 1, int size = 200)
        {
            var message = new ServiceMessage<CustomerHave>();
            try
            {
                this.Initialize();
                message.IsOperationSuccess = true;
                // All filters, plus the page and size, go to the data layer unchanged, and the
                // rows and pagination come back converted.
                var result = await this._miteNiaGestionDalService.Instance.GetCustomerHavesAsync(id, keyword, startDate, endDate, customerId, statusId, exerciceId, invoiceId, companyId, page, size);
                message.List = result.List.ToCustomerHavesList();
                message.Pagination = result.Pagination.ToPagination();
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;
        }

        #endregion
    }
}
