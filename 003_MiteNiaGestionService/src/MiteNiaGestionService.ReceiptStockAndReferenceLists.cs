/*
 * Covers the stock and audit side of good receipts, the deletion of receipt lines, item
 * attachments, and the reference lists (legal statuses, other expenses, other taxes, packagings,
 * payment conditions). Every public method builds a ServiceMessage, calls Initialize, sets
 * IsOperationSuccess to true and reaches the data layer through
 * _miteNiaGestionDalService.Instance, using Assembler to convert between service objects and DAO
 * objects. Any exception is logged and turned into a failed message with the exception text
 * instead of being rethrown, so callers must check IsOperationSuccess. Save methods treat a zero
 * id, or Guid.Empty for attachments, as a new record to create and any other id as an update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Dal.Dao.Enum;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {

        #region GoodReceipt
        #region StockMovement
        /// <summary>
        /// Records an inbound stock movement for every line of the receipt. The company's
        /// warehouses and company record are loaded once, before the loop, and reused for each
        /// line. No exception is caught here, so a failure reaches the caller.
        /// </summary>
        protected async Task Update_stock(GoodReceipt receipt)
        {
            // The receipt only carries its exercice id, so the owning company is resolved from it
            // before the company-scoped lookups below can run.
            int companyId = await GetCompanyId(receipt.ExerciceId);
            List<WarehouseDao> warehouseList = await _miteNiaGestionDalService.Instance.GetWarehousesAsync(companyId);
            // FirstOrDefault yields null when no company matches, and that null is passed on to
            // SetProductStockAsync unchanged.
            CompanyDao company = (await _miteNiaGestionDalService.Instance.GetCompanysAsync(companyId)).FirstOrDefault();

            // The first argument is left null and only the receipt id is given, so the lines are
            // looked up by receipt rather than by line id; an empty result makes the loop do
            // nothing.
            var items = await _miteNiaGestionDalService.Instance.GetGoodReceiptItemsAsync(null, receipt.Id);
            // Lines are awaited one after another, so movements are written in line order. If one
            // fails, the loop stops and the movements already written for earlier lines stay in
            // place.
            foreach (var item in items)
            {
                // Each line moves in with its own quantity and pre-tax unit price, and the
                // movement is tied to this receipt through its id and its number.
                await SetProductStockAsync(warehouseList, company, item.ProductId, item.Quantity, item.WithoutTaxUnitPrice, MovementTypeEnum.In, receipt.ExerciceId, null, null, receipt.Id, null, receipt.Number);
            }


        }
        #endregion
        #region Audit
        /// <summary>
        /// Writes the audit entry under the GoodReceipt item name, keyed on the receipt's own id. A
        /// null UserId falls back to user 1. newValue is dereferenced, so it must not be null.
        /// </summary>
        private async Task AddAudit(string action, GoodReceipt oldValue, GoodReceipt newValue)
        {
            await AddAudit(action, ItemsEnum.GoodReceipt.ToString(), newValue.Id, newValue.UserId ?? 1, oldValue, newValue);
        }
        #endregion
        #endregion

        #region GoodReceiptItem





        /// <summary>
        /// Delete a GoodReceiptItem
        /// </summary>
        public async Task<ServiceMessage<GoodReceiptItem>> DeleteGoodReceiptItemAsync(int id, int? userId = null)
        {
            ServiceMessage<GoodReceiptItem> message = new ServiceMessage<GoodReceiptItem>();
            try
            {
                Initialize();
                // Success is set before any work, and the catch block sets it back to false if a
                // step throws.
                message.IsOperationSuccess = true;

                // The line is read first so its parent receipt id is known for the audit key.
                var oldItem = (await _miteNiaGestionDalService.Instance.GetGoodReceiptItemsAsync(id)).FirstOrDefault();
                // If no line had this id, oldItem is null and the audit below is keyed on receipt
                // id 0. If the delete throws, no audit is written, because the audit call comes
                // after it.
                await _miteNiaGestionDalService.Instance.DeleteGoodReceiptItemAsync(id);
                // The old value carries only the id and the new value the user and the receipt id
                // read before the delete, which the audit is keyed on.
                await AddAudit(AuditActionEnum.Delete.ToString(), new GoodReceiptItem() { Id = id }, new GoodReceiptItem() { UserId = userId, ReceiptId = oldItem?.ReceiptId ?? 0 });

            }

            catch (Exception ex)
            {
                // The exception is logged and its message copied into the result rather than
                // rethrown. The same handling is repeated in every method of this file.
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        #region Audit
        /// <summary>
        /// Line audits are filed under the GoodReceipt item name and keyed on newValue.ReceiptId,
        /// the parent receipt, not on the line id. Line changes therefore land in the same audit
        /// trail as their receipt. As with receipts, a null UserId becomes user 1.
        /// </summary>
        private async Task AddAudit(string action, GoodReceiptItem oldValue, GoodReceiptItem newValue)
        {
            await AddAudit(action, ItemsEnum.GoodReceipt.ToString(), newValue.ReceiptId, newValue.UserId ?? 1, oldValue, newValue);

        }
        #endregion
        #endregion

        #region ItemAttach

        /// <summary>
        /// Return a ItemAttach list from source by itemId and Type
        /// </summary>
        public async Task<ServiceMessage<ItemAttach>> GetItemAttachsAsync(int itemId, ItemsEnum type)
        {
            ServiceMessage<ItemAttach> message = new ServiceMessage<ItemAttach>();
            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                // The service-layer enum is converted to the DAO enum type that the data-layer
                // query takes. A conversion failure is caught like any other exception.
                var dtype = Utility.EnumToEnum<ItemsEnum, ItemsEnumDao>(type);
                // The attachments are filtered by both the item id and the converted type, and the
                // DAO list is mapped back to service objects.
                message.List = Assembler.Assembler.ToItemAttachsList(await _miteNiaGestionDalService.Instance.GetItemAttachsAsync(itemId, dtype));

            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Save or Update a ItemAttach
        /// </summary>
        public async Task<ServiceMessage<ItemAttach>> SaveItemAttachAsync(ItemAttach itemAttach)
        {
            ServiceMessage<ItemAttach> message = new ServiceMessage<ItemAttach>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // An empty Guid marks an attachment that has not been stored yet. Any other value
                // is sent as an update, even if no attachment with that id exists.
                if (itemAttach.Id == Guid.Empty)
                {
                    // Only the Id of the created DAO is copied back onto the caller's object; the
                    // rest of the returned DAO is discarded.
                    itemAttach.Id = (await _miteNiaGestionDalService.Instance.CreateItemAttachAsync(Assembler.Assembler.ToItemAttachDao(itemAttach))).Id;
                }
                else
                {
                    // The update's return value is not used, so the message returns the caller's
                    // object exactly as it was passed in.
                    await _miteNiaGestionDalService.Instance.UpdateItemAttachAsync(Assembler.Assembler.ToItemAttachDao(itemAttach));
                }

                // The saved attachment is returned as a one-item list, carrying its new id when it
                // was created.
                message.List = new List<ItemAttach>() { itemAttach };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }




        /// <summary>
        /// Delete a ItemAttach
        /// </summary>
        public async Task<ServiceMessage<ItemAttach>> DeleteItemAttachAsync(Guid Id)
        {
            ServiceMessage<ItemAttach> message = new ServiceMessage<ItemAttach>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // No attachment is returned after a delete. A successful message only means the
                // data-layer call did not throw.
                await _miteNiaGestionDalService.Instance.DeleteItemAttachAsync(Id);
            }

            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        #endregion

        #region LegalStatus

        /// <summary>
        /// Return a LegalStatus list from source
        /// </summary>
        public async Task<ServiceMessage<LegalStatus>> GetLegalStatusAsync()
        {
            ServiceMessage<LegalStatus> message = new ServiceMessage<LegalStatus>();
            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                // The full list is returned with no filter, mapped from DAOs to service objects.
                message.List = Assembler.Assembler.ToLegalStatusList(await _miteNiaGestionDalService.Instance.GetLegalStatusesAsync());
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Save or Update a LegalStatus
        /// </summary>
        public async Task<ServiceMessage<LegalStatus>> SaveLegalStatusAsync(LegalStatus status)
        {
            // Here Initialize runs before the try block, so an exception thrown by it reaches the
            // caller instead of becoming a failed message, unlike the other methods.
            Initialize();
            ServiceMessage<LegalStatus> message = new ServiceMessage<LegalStatus>();
            try
            {

                message.IsOperationSuccess = true;
                // Id 0 means the status is new and the database assigns the key. Any other id is
                // treated as an existing row to update.
                if (status.Id == 0)
                {
                    // Only the generated Id is copied back from the created DAO onto the caller's
                    // object.
                    status.Id = (await _miteNiaGestionDalService.Instance.CreateLegalStatusAsync(Assembler.Assembler.ToLegalStatusDao(status))).Id;
                }
                else
                {
                    await _miteNiaGestionDalService.Instance.UpdateLegalStatusAsync(Assembler.Assembler.ToLegalStatusDao(status));
                }

                // The result holds the caller's object, now carrying the assigned id, not a fresh
                // read from the data layer.
                message.List = new List<LegalStatus>() { status };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }




        /// <summary>
        /// Delete a LegalStatus
        /// </summary>
        public async Task<ServiceMessage<LegalStatus>> DeleteLegalStatusAsync(int Id)
        {
            ServiceMessage<LegalStatus> message = new ServiceMessage<LegalStatus>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // The delete goes straight to the data layer with no lookup first, so the
                // message's List is left unset.
                await _miteNiaGestionDalService.Instance.DeleteLegalStatusAsync(Id);
            }

            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        #endregion

        #region OtherExpense

        /// <summary>
        /// Return a OtherExpense list from source
        /// </summary>
        public async Task<ServiceMessage<OtherExpense>> GetOtherExpensesAsync()
        {
            ServiceMessage<OtherExpense> message = new ServiceMessage<OtherExpense>();
            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                // No filter is applied, so every other-expense record is mapped and returned.
                message.List = Assembler.Assembler.ToOtherExpensesList(await _miteNiaGestionDalService.Instance.GetOtherExpensesAsync());
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Save or Update a OtherExpense
        /// </summary>
        public async Task<ServiceMessage<OtherExpense>> SaveOtherExpenseAsync(OtherExpense otherExpense)
        {
            ServiceMessage<OtherExpense> message = new ServiceMessage<OtherExpense>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // Same rule as the other saves: 0 creates a record and copies the new Id back,
                // while any other id updates.
                if (otherExpense.Id == 0)
                {
                    otherExpense.Id = (await _miteNiaGestionDalService.Instance.CreateOtherExpenseAsync(Assembler.Assembler.ToOtherExpenseDao(otherExpense))).Id;
                }
                else
                {
                    await _miteNiaGestionDalService.Instance.UpdateOtherExpenseAsync(Assembler.Assembler.ToOtherExpenseDao(otherExpense));
                }

                // A one-item list holds the caller's object, which includes the new id after a
                // create.
                message.List = new List<OtherExpense>() { otherExpense };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }




        /// <summary>
        /// Delete a OtherExpense
        /// </summary>
        public async Task<ServiceMessage<OtherExpense>> DeleteOtherExpenseAsync(int Id)
        {
            ServiceMessage<OtherExpense> message = new ServiceMessage<OtherExpense>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // Nothing is read back after the delete. Success only reflects that the call did
                // not throw.
                await _miteNiaGestionDalService.Instance.DeleteOtherExpenseAsync(Id);
            }

            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        #endregion

        #region OtherTaxe

        /// <summary>
        /// Return a OtherTaxe list from source
        /// </summary>
        public async Task<ServiceMessage<OtherTaxe>> GetOtherTaxesAsync()
        {
            ServiceMessage<OtherTaxe> message = new ServiceMessage<OtherTaxe>();
            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                // No filter is applied, so every other-tax record is mapped and returned.
                message.List = Assembler.Assembler.ToOtherTaxesList(await _miteNiaGestionDalService.Instance.GetOtherTaxesAsync());
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Save or Update a OtherTaxe
        /// </summary>
        public async Task<ServiceMessage<OtherTaxe>> SaveOtherTaxeAsync(OtherTaxe otherTaxe)
        {
            ServiceMessage<OtherTaxe> message = new ServiceMessage<OtherTaxe>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // Id 0 creates a record and takes its generated Id. A non-zero id is sent as an
                // update.
                if (otherTaxe.Id == 0)
                {
                    otherTaxe.Id = (await _miteNiaGestionDalService.Instance.CreateOtherTaxeAsync(Assembler.Assembler.ToOtherTaxeDao(otherTaxe))).Id;
                }
                else
                {
                    await _miteNiaGestionDalService.Instance.UpdateOtherTaxeAsync(Assembler.Assembler.ToOtherTaxeDao(otherTaxe));
                }

                // The caller's object is returned as passed, carrying only the new id after a
                // create.
                message.List = new List<OtherTaxe>() { otherTaxe };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }




        /// <summary>
        /// Delete a OtherTaxe
        /// </summary>
        public async Task<ServiceMessage<OtherTaxe>> DeleteOtherTaxeAsync(int Id)
        {
            ServiceMessage<OtherTaxe> message = new ServiceMessage<OtherTaxe>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // The delete is passed through directly and no entity is returned.
                await _miteNiaGestionDalService.Instance.DeleteOtherTaxeAsync(Id);
            }

            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        #endregion


        #region Packaging


        /// <summary>
        /// Return a Packaging list from source
        /// </summary>
        public async Task<ServiceMessage<Packaging>> GetPackagingsAsync()
        {
            ServiceMessage<Packaging> message = new ServiceMessage<Packaging>();
            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                // The full packaging list is returned with no filter.
                message.List = Assembler.Assembler.ToPackagingsList(await _miteNiaGestionDalService.Instance.GetPackagingsAsync());
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Save or Update a Packaging
        /// </summary>
        public async Task<ServiceMessage<Packaging>> SavePackagingAsync(Packaging packaging)
        {
            ServiceMessage<Packaging> message = new ServiceMessage<Packaging>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // Unlike the other saves, this one maps the DAO returned by the data layer back
                // into the message. The caller's packaging object is left unchanged, and any
                // values the data layer set appear only in message.List.
                if (packaging.Id == 0)
                {
                    message.List = Assembler.Assembler.ToPackagingsList(new List<PackagingDao>() { await _miteNiaGestionDalService.Instance.CreatePackagingAsync(Assembler.Assembler.ToPackagingDao(packaging)) });
                }
                else
                {
                    // The update path also returns the DAO the data layer sends back, mapped into
                    // a one-item list, rather than the object that was passed in.
                    message.List = Assembler.Assembler.ToPackagingsList(new List<PackagingDao>() { await _miteNiaGestionDalService.Instance.UpdatePackagingAsync(Assembler.Assembler.ToPackagingDao(packaging)) });
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }




        /// <summary>
        /// Delete a Packaging
        /// </summary>
        public async Task<ServiceMessage<Packaging>> DeletePackagingAsync(int Id)
        {
            ServiceMessage<Packaging> message = new ServiceMessage<Packaging>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // The delete is passed through to the data layer and the message's List is left
                // unset.
                await _miteNiaGestionDalService.Instance.DeletePackagingAsync(Id);
            }

            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }


        #endregion

        #region PaymentCondition


        /// <summary>
        /// Return a PaymentCondition list from source by id
        /// </summary>
        public async Task<ServiceMessage<PaymentCondition>> GetPaymentConditionsAsync(int? id = null)
        {
            ServiceMessage<PaymentCondition> message = new ServiceMessage<PaymentCondition>();
            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                // The optional id is handed to the data layer unchanged. With the default null, no
                // id is given to the lookup.
                message.List = Assembler.Assembler.ToPaymentConditionsList(await _miteNiaGestionDalService.Instance.GetPaymentConditionsAsync(id));
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }


        #endregion

    }
}
