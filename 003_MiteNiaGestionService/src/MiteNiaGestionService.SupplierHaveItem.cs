/*
 * Creates or updates a credit-note line and writes an audit entry for each change, recorded
 * against the parent credit note rather than against the line. Failures are logged and reported in
 * the reply instead of being thrown.
 */
using MiteNia.Common.Communication;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        public async Task<ServiceMessage<SupplierHaveItem>> SaveSupplierHaveItemAsync(SupplierHaveItem supplierHaveItem)
        {
            var message = new ServiceMessage<SupplierHaveItem>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // An empty line stands as the before-value in the audit entry for an insert.
                var oldSupplierHaveItem = new SupplierHaveItem();

                if (supplierHaveItem.Id == 0)
                {
                    // A new line gets both stamps; an update refreshes only DateModification.
                    supplierHaveItem.DateCreation = DateTime.Now;
                    supplierHaveItem.DateModification = DateTime.Now;
                    var savedSupplierHaveItem =
                        await _miteNiaGestionDalService.Instance.CreateSupplierHaveItemAsync(
                            supplierHaveItem.ToSupplierHaveItemDao());
                    // The Id is copied back before auditing, so the audit entry refers to the
                    // stored line.
                    supplierHaveItem.Id = savedSupplierHaveItem.Id;
                    await AddAudit("Add", oldSupplierHaveItem, supplierHaveItem);

                }
                else
                {
                    supplierHaveItem.DateModification = DateTime.Now;
                    var savedSupplierHaveItem =
                      await _miteNiaGestionDalService.Instance.GetSupplierHaveItemsAsync(supplierHaveItem.Id);
                    // The stored line is read before the update, so the audit records the
                    // before-and-after pair.
                    oldSupplierHaveItem = savedSupplierHaveItem.FirstOrDefault().ToSupplierHaveItem();

                    await _miteNiaGestionDalService.Instance.UpdateSupplierHaveItemAsync(
                        supplierHaveItem.ToSupplierHaveItemDao());
                    await AddAudit("Update", oldSupplierHaveItem, supplierHaveItem);
                }

                // The reply returns the caller's object with its Id and dates filled in.
                message.List = new[] { supplierHaveItem }.ToList();
            }
            catch (Exception ex)
            {
                Common.Log.Logger.TraceLog(Common.Log.LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        private async Task AddAudit(string action, SupplierHaveItem oldValue, SupplierHaveItem newValue)
        {
            var value = newValue ?? oldValue;
            // The audit is filed under the SupplierHave item type with the parent HaveId. newValue
            // is used when present, otherwise oldValue, and a missing UserId becomes 1.
            await AddAudit(action, ItemsEnum.SupplierHave.ToString(), value.HaveId, value.UserId ?? 1, oldValue, newValue);
        }
    }
}
