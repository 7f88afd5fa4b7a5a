/*
 * Lists supplier order lines by line id or parent order id, and files audits of order-line changes
 * under the parent order.
 */
using System;
using System.Threading.Tasks;
using MiteNia.Common.Assembler;
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        public async Task<ServiceMessage<SupplierOrderItem>> GetSupplierOrderItemsAsync(int? id = null, int? orderId = null)
        {
            var message = new ServiceMessage<SupplierOrderItem>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // Both filters go to the data layer unchanged, and the returned rows are converted
                // to view objects; failures come back as an unsuccessful message.
                message.List = (await _miteNiaGestionDalService.Instance.GetSupplierOrderItemsAsync(id, orderId)).ToSupplierOrderItemsList();
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;
        }
        private async Task AddAudit(string action, SupplierOrderItem oldValue, SupplierOrderItem newValue)
        {
            // Line changes are keyed by OrderId, so they appear in the parent order's audit
            // history; a missing user is recorded as 1.
            await this.AddAudit(action, ItemsEnum.SupplierOrder.ToString(), newValue.OrderId,
                  newValue.UserId.GetValueOrDefault(1), oldValue, newValue);
        }
    }
}
