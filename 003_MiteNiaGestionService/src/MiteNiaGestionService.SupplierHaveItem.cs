using MiteNia.Common.Communication;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.Gestion.Service.Extensions;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        /// <summary>
        /// Lists credit-note lines by line Id or by parent credit note Id; both null is passed on
        /// as is.
        /// </summary>
        public async Task<ServiceMessage<SupplierHaveItem>> GetSupplierHaveItemsAsync(int? id = null, int? haveId = null)
        {
            var message = new ServiceMessage<SupplierHaveItem>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                var result = await _miteNiaGestionDalService.Instance.GetSupplierHaveItemsAsync(id, haveId);
                message.List = result.ToSupplierHaveItemsList();
            }
            catch (Exception ex)
            {
                Common.Log.Logger.TraceLog(Common.Log.LProjectEnum.MiteNia_Gestion_Service, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        public async Task<ServiceMessage<SupplierHaveItem>> SaveSupplierHaveItemAsync(SupplierHaveItem supplierHaveItem)
        {
            var message = new ServiceMessage<SupplierHaveItem>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                var oldSupplierHaveItem = new SupplierHaveItem();

                // Id 0 means a new line; its creation and modification times are set here, not by
                // the caller.
                if (supplierHaveItem.Id == 0)
                {
                    supplierHaveItem.DateCreation = DateTime.Now;
                    supplierHaveItem.DateModification = DateTime.Now;
                    var savedSupplierHaveItem =
                        await _miteNiaGestionDalService.Instance.CreateSupplierHaveItemAsync(
                            supplierHaveItem.ToSupplierHaveItemDao());
                    supplierHaveItem.Id = savedSupplierHaveItem.Id;
                    await AddAudit("Add", oldSupplierHaveItem, supplierHaveItem);

                }
                else
                {
                    supplierHaveItem.DateModification = DateTime.Now;
                    var savedSupplierHaveItem =
                      await _miteNiaGestionDalService.Instance.GetSupplierHaveItemsAsync(supplierHaveItem.Id);
                    // The previous state of the line is loaded before the update so the audit can
                    // record old and new values.
                    oldSupplierHaveItem = savedSupplierHaveItem.FirstOrDefault().ToSupplierHaveItem();

                    await _miteNiaGestionDalService.Instance.UpdateSupplierHaveItemAsync(
                        supplierHaveItem.ToSupplierHaveItemDao());
                    await AddAudit("Update", oldSupplierHaveItem, supplierHaveItem);
                }

                message.List = new[] { supplierHaveItem }.ToList();
            }
            catch (Exception ex)
            {
                Common.Log.Logger.TraceLog(Common.Log.LProjectEnum.MiteNia_Gestion_Service, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        public async Task<ServiceMessage<SupplierHaveItem>> DeleteSupplierHaveItemAsync(int id, int? userId = null)
        {
            var message = new ServiceMessage<SupplierHaveItem>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // The line is read before deletion because the audit and quantity sync below both
                // need its data.
                var supplierHaveItem = (await GetSupplierHaveItemsAsync(id)).List.FirstOrDefault();
                await _miteNiaGestionDalService.Instance.DeleteSupplierHaveItemAsync(id);
                await AddAudit("Delete", supplierHaveItem, null);

                // sync quantity
                supplierHaveItem.Quantity = 0;
                await UpdateQuantityToReceiveSupplierHaveItemAsync(supplierHaveItem);
            }
            catch (Exception ex)
            {
                Common.Log.Logger.TraceLog(Common.Log.LProjectEnum.MiteNia_Gestion_Service, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        /// <summary>
        /// Line audits are filed under the parent credit note (HaveId) with the SupplierHave item
        /// type. On delete newValue is null, so the old value supplies the Id and user.
        /// </summary>
        private async Task AddAudit(string action, SupplierHaveItem oldValue, SupplierHaveItem newValue)
        {
            var value = newValue ?? oldValue;
            await AddAudit(action, ItemsEnum.SupplierHave.ToString(), value.HaveId, value.UserId ?? 1, oldValue, newValue);
        }
    }
}
