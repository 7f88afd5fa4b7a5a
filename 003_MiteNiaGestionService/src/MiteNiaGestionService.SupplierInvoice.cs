using MiteNia.Common.Communication;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Dal.Dao.Enum;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        /// <summary>
        /// Paged query over supplier invoices; optional filters are passed straight to the data
        /// layer.
        /// </summary>
        public async Task<ServiceMessage<SupplierInvoice>> GetSupplierInvoicesAsync(
        int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? supplierId = null,
        int? statusId = null, int? exerciceId = null, int? orderId = null, int? receiptId=null, int? companyId = null, int page = 1,int size=200)
        {
            var message = new ServiceMessage<SupplierInvoice>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                var result = await _miteNiaGestionDalService.Instance.GetSupplierInvoicesAsync(id, keyword, startDate,
                    endDate, supplierId, statusId, exerciceId,
             orderId, receiptId, companyId, page, size);
                message.List = result.List.ToSupplierInvoicesList();
                message.Pagination = result.Pagination.ToPagination();
            }
            catch (Exception ex)
            {
                Common.Log.Logger.TraceLog(Common.Log.LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
       
        /// <summary>
        /// Undoes the stock effect of an invoice: each linked entry is deleted, and its quantity
        /// is taken back off the matching stock row. For example, 10 available with a movement of 4
        /// leaves 6.
        /// </summary>
        private async Task Rollback_Stock(SupplierInvoice invoice)
        {
            var stockmovements = (await this._miteNiaGestionDalService.Instance.GetStockMovementsAsync(invoiceId: invoice.Id))?.List?.Where(a => a.TypeId == MovementTypeEnumDao.In);

            if (stockmovements != null && stockmovements.Any())
                foreach (var stockmovement in stockmovements)
                {
                    // The logical delete takes the quantity back off the warehouse it went into.
                    await DeleteStockMovementLogicalAsync(stockmovement.Id);
                }
        }
    }
}
