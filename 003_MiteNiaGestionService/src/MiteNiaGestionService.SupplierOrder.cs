/*
 * Serves paged supplier order queries and deletes orders by id, reporting results and errors
 * through a ServiceMessage. The private AddAudit overload files order audits under the
 * SupplierOrder item type, keyed by the order's Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
        public async Task<ServiceMessage<SupplierOrder>> GetSupplierOrdersAsync(int? id, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? supplierId = null, int? statusId = null, int? exerciceId = null, int page = 1, int size = 200)
        {
            var message = new ServiceMessage<SupplierOrder>();
            try
            {
                Initialize();
                // All filters and paging values go to the data layer in order; when the caller
                // omits them, page is 1 and size is 200.
                message.IsOperationSuccess = true; var result = await _miteNiaGestionDalService.Instance.GetSupplierOrdersAsync(id, keyword, startDate, endDate, supplierId, statusId, exerciceId, page, size);
                // Both the rows and the paging details are converted, so the caller can request
                // further pages.
                message.List = result.List.ToSupplierOrdersList();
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

        public async Task<ServiceMessage<SupplierOrder>> DeleteSupplierOrderAsync(int Id)
        {
            var message = new ServiceMessage<SupplierOrder>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // The delete goes straight to the data layer; this method reads no snapshot and
                // writes no audit entry.
                await _miteNiaGestionDalService.Instance.DeleteSupplierOrderAsync(Id);
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;
        }
        private async Task AddAudit(string action, SupplierOrder oldValue, SupplierOrder newValue)
        {
            // A missing UserId is recorded as user 1 in the audit entry.
            await this.AddAudit(action, ItemsEnum.SupplierOrder.ToString(), newValue.Id,
                  newValue.UserId.GetValueOrDefault(1), oldValue, newValue);
        }
    }
}
