/*
 * Saves a good receipt and its items inside one ambient transaction. It assigns a reference number
 * and a fresh Etag, audits the change, and moves stock when the validation state changes. Each
 * item goes through SaveGoodReceiptItemAsync, and a failed item is turned into an exception so the
 * whole transaction rolls back. Errors are caught and returned in the ServiceMessage, and
 * unique-constraint failures are mapped to a French message about a duplicate number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        #region " Good receipt  "

        public async System.Threading.Tasks.Task<ServiceMessage<Data.GoodReceipt>> SaveGoodReceiptAsync(Data.GoodReceipt goodReceipt)
        {
            var serviceMessageGoodReceipt = new ServiceMessage<GoodReceipt>();
            try
            {
                Initialize();
                serviceMessageGoodReceipt.IsOperationSuccess = true;
                // This is a tri-state stock flag: null means no stock movement, true applies the
                // receipt to stock and false reverses it.
                bool? InOutStock = null;
                // TransactionScopeAsyncFlowOption.Enabled lets the ambient transaction flow across
                // the awaits below, so item saves and stock updates join it.
                using (var transaction = new TransactionScope(TransactionScopeOption.Required, TransactionScopeAsyncFlowOption.Enabled))
                {
                    if (goodReceipt.Id == 0)
                    {
                        if (string.IsNullOrWhiteSpace(goodReceipt.Number))
                        {
                            // A reference is generated only when the caller supplied no number,
                            // keyed by ItemsEnum.GoodReceipt and the receipt's ExerciceId.
                            goodReceipt.Number = await GetReference(ItemsEnum.GoodReceipt, goodReceipt.ExerciceId);
                        }
                        goodReceipt.Etag = Guid.NewGuid();
                        var grDao = await _miteNiaGestionDalService.Instance.CreateGoodReceiptAsync(Assembler.Assembler.ToGoodReceiptDao(goodReceipt));
                        goodReceipt.Id = grDao.Id;
                        await AddAudit("Add", null, goodReceipt);
                        // A receipt that is created already validated goes straight into stock.
                        if (goodReceipt.IsValidated) InOutStock = true;
                    }
                    else
                    {
                        var oldgoodReceipt = (await GetGoodReceiptsAsync(goodReceipt.Id))?.List?.FirstOrDefault();
                        // The stored Etag is passed to CheckEtag before the incoming one is
                        // overwritten, so the check sees the value the caller sent.
                        CheckEtag(oldgoodReceipt.Etag, goodReceipt.Etag);
                        goodReceipt.Etag = Guid.NewGuid();
                        await _miteNiaGestionDalService.Instance.UpdateGoodReceiptAsync(Assembler.Assembler.ToGoodReceiptDao(goodReceipt));

                        var action = "Update";
                        // For example, a stored IsValidated of false and an incoming true gives
                        // action "Validate" and InOutStock true. An unchanged flag keeps "Update"
                        // with no stock movement.
                        if (oldgoodReceipt.IsValidated != goodReceipt.IsValidated)
                        {
                            InOutStock = goodReceipt.IsValidated;
                            action = goodReceipt.IsValidated ? "Validate" : "Devalidate";
                        }
                        await AddAudit(action, oldgoodReceipt, goodReceipt);
                    }
                    if ((goodReceipt.Items != null) && goodReceipt.Items.Any())
                    {
                        foreach (var item in goodReceipt.Items)
                        {
                            item.ReceiptId = goodReceipt.Id;
                            item.UserId = goodReceipt.UserId;
                            var responseItem = await SaveGoodReceiptItemAsync(item);
                            if (!responseItem.IsOperationSuccess)
                            {
                                // SaveGoodReceiptItemAsync reports errors instead of throwing, so
                                // this throw is what keeps Complete from being reached and lets
                                // the scope roll back.
                                throw new OperationCanceledException(responseItem.ErrorMessage);
                            }
                        }
                    }
                    if (InOutStock != null)
                    {
                        if (InOutStock.Value) { await Update_stock(goodReceipt); } else { await Rollback_Stock(goodReceipt); }
                    }
                    // Disposing the scope commits only after Complete; any exception before this
                    // point undoes every write above.
                    transaction.Complete();
                }
                serviceMessageGoodReceipt.List = new List<Data.GoodReceipt>() { goodReceipt };

            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exception, null);
                serviceMessageGoodReceipt.IsOperationSuccess = false;
                if (exception.Message.ToLower().Contains("unique")) serviceMessageGoodReceipt.ErrorMessage = "Ce numéro '" + goodReceipt.Number + "' est déjà utilisé, veuillez choisir un autre."; else
                    serviceMessageGoodReceipt.ErrorMessage = exception.Message;
            }
            return serviceMessageGoodReceipt;
        }

        #endregion
    }
}
