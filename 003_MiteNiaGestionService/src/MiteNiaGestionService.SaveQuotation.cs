/*
 * Saves a quotation and its items through the data-access service. A record with Id 0 is created
 * and any other record is updated, and each change writes an audit entry. SaveQuotationAsync runs
 * the header save and every item save inside one ambient transaction that follows the awaits. A
 * failed item is turned into an exception, so the scope is left without Complete. Quotation
 * updates compare Etags before writing, and each quotation save issues a new Etag. Both methods
 * report errors in the returned message instead of throwing them.
 */
namespace MiteNia.Gestion.Service
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using System.Transactions;
    using System.Xml.Serialization;
    using Dal.Dao;
    using Common.Communication;
    using Common.Log;
    using System.Threading.Tasks;


    public partial class MiteNiaGestionService : Interface.IMiteNiaGestionService
    {
        /// <summary>
        /// SaveQuotation
        /// </summary>
        /// <param name="quotation">Data:Quotation</param>
        /// <returns>ServiceMessage:Quotation</returns>
        public async Task<ServiceMessage<Data.Quotation>> SaveQuotationAsync(Data.Quotation quotation)
        {
            ServiceMessage<Data.Quotation> srvMsg = new ServiceMessage<Data.Quotation>();

            try
            {
                this.Initialize();

                srvMsg.IsOperationSuccess = true;

                // The Enabled flow option lets the ambient transaction follow the awaited
                // data-access and audit calls, which a TransactionScope does not do by default.
                using (TransactionScope transaction = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    // An Id of 0 marks a quotation that has not been stored yet.
                    if (quotation.Id == default(int))
                    {
                        // A number is generated only when the caller left it empty, from the
                        // quotation item kind and the quotation's ExerciceId. A number the caller
                        // supplied is kept as is.
                        if (String.IsNullOrEmpty(quotation.Number))
                        {
                            Data.Quotation quotationTempo = quotation;
                            quotationTempo.Number = await GetReference(Data.Enum.ItemsEnum.Quotation, quotation.ExerciceId);

                            quotationTempo = null;
                        }

                        // The new Etag is set on the caller's object before mapping, so both the
                        // stored record and the returned quotation carry it.
                        quotation.Etag = Guid.NewGuid();

                        QuotationDao quotationDao = Assembler.Assembler.ToQuotationDao(quotation);
                        
                        quotationDao = await this._miteNiaGestionDalService.Instance.CreateQuotationAsync(quotationDao);
                        
                        // The generated Id is copied back so that the items saved below can be
                        // linked to this quotation.
                        quotation.Id = quotationDao.Id;

                        quotationDao = null;
                        
                        await this.AddAudit("Add", null, quotation);
                    }
                    else
                    {
                        // The stored quotation is reloaded by Id. It supplies the Etag to compare
                        // and serves as the before-image for the audit entry.
                        ServiceMessage<Data.Quotation> quotationSrvMessage = await GetQuotationsAsync(quotation.Id, null, null, null, null, null, null, null);

                        Data.Quotation quotationTempo = quotationSrvMessage?.List?.FirstOrDefault();

                        quotationSrvMessage = null;

                        // This check must run before the next line, because that line overwrites
                        // the Etag the caller sent.
                        this.CheckEtag(quotationTempo.Etag, quotation.Etag);

                        quotation.Etag = Guid.NewGuid();

                        QuotationDao quotationDao = Assembler.Assembler.ToQuotationDao(quotation);

                        await this._miteNiaGestionDalService.Instance.UpdateQuotationAsync(quotationDao);

                        string action = "Update";

                        // Example: if the stored IsValidated is false and the incoming one is
                        // true, the action is "Validate". If the two values are equal, it stays
                        // "Update".
                        if (quotationTempo.IsValidated != quotation.IsValidated)
                        {
                            action = quotation.IsValidated ? "Validate" : "Devalidate";
                        }

                        await this.AddAudit(action, quotationTempo, quotation);

                        quotationTempo = null;
                        action = null;
                    }

                    // Items are saved after the header so that each one receives the quotation's
                    // Id and UserId, including a freshly created Id.
                    if (quotation.Items != null && quotation.Items.Any())
                    {
                        foreach (Data.QuotationItem quotationItem in quotation.Items)
                        {
                            quotationItem.QuotationId = quotation.Id;
                            quotationItem.UserId = quotation.UserId;

                            ServiceMessage<Data.QuotationItem> quotationItemSrvMessage;

                            quotationItemSrvMessage = await this.SaveQuotationItemAsync(quotationItem);

                            // SaveQuotationItemAsync catches its own exceptions, so a failure is
                            // rethrown here. The scope is then disposed without Complete.
                            if (!quotationItemSrvMessage.IsOperationSuccess)
                            {
                                throw new OperationCanceledException(quotationItemSrvMessage.ErrorMessage);
                            }

                            quotationItemSrvMessage = null;
                        }
                    }

                    // This line is reached only when the header and every item have saved.
                    // Disposing the scope before this point does not commit.
                    transaction.Complete();
                }

                // The response returns the same instance, now filled with its Id, Number, Etag and
                // item Ids.
                srvMsg.List = new List<Data.Quotation>
                    {
                        quotation
                    };
            }
            catch (Exception exc)
            {
                Exception exception = exc;
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exception);
                srvMsg.IsOperationSuccess = false;
                // An error text containing "unique", in any case, is reported as a duplicate
                // quotation number in French. Any other error text is passed through unchanged.
                srvMsg.ErrorMessage = exception.Message.ToLower().Contains("unique") ? "Ce numéro '" + quotation.Number + "' est déjà utilisé, veuillez choisir un autre" : exception.Message;
            }

            return srvMsg;
        }

        /// <summary>
        /// SaveQuotationItem
        /// </summary>
        /// <param name="quotationItem">Data:QuotationItem</param>
        /// <returns>ServiceMessage:QuotationItem</returns>
        public async Task<ServiceMessage<Data.QuotationItem>> SaveQuotationItemAsync(Data.QuotationItem quotationItem)
        {
            // This method opens no transaction of its own. When SaveQuotationAsync calls it, it
            // runs inside that caller's scope.
            ServiceMessage<Data.QuotationItem> srvMsg = new ServiceMessage<Data.QuotationItem>();

            try
            {
                this.Initialize();

                srvMsg.IsOperationSuccess = true;

                // An Id of 0 creates the item, and the Id generated by the store is written back
                // onto it.
                if (quotationItem.Id == default(int))
                {
                    QuotationItemDao quotationItemDao = Assembler.Assembler.ToQuotationItemDao(quotationItem);
                    
                    quotationItemDao = await this._miteNiaGestionDalService.Instance.CreateQuotationItemAsync(quotationItemDao);
                    
                    quotationItem.Id = quotationItemDao.Id;

                    quotationItemDao = null;
                    
                    await this.AddAudit("ItemAdd", null, quotationItem);
                }
                else
                {
                    // The stored item is loaded only for the audit before-image. Unlike
                    // quotations, items get no Etag check and no new Etag.
                    ServiceMessage<Data.QuotationItem> quotationItemSrvMessage = await GetQuotationItemsAsync(quotationItem.Id, null);

                    Data.QuotationItem quotationItemTempo = quotationItemSrvMessage?.List?.FirstOrDefault();

                    quotationItemSrvMessage = null;

                    QuotationItemDao quotationItemDao = Assembler.Assembler.ToQuotationItemDao(quotationItem);

                    await this._miteNiaGestionDalService.Instance.UpdateQuotationItemAsync(quotationItemDao);

                    await this.AddAudit("ItemUpdate", quotationItemTempo, quotationItem);

                    quotationItemTempo = null;
                }

                srvMsg.List = new List<Data.QuotationItem>
                    {
                        quotationItem
                    };
            }
            catch (Exception exc)
            {
                Exception exception = exc;
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exception);
                srvMsg.IsOperationSuccess = false;
                // The error is returned rather than thrown. SaveQuotationAsync relies on this flag
                // to abort the whole quotation save.
                srvMsg.ErrorMessage = exception.Message;
            }

            return srvMsg;
        }
    }
}
