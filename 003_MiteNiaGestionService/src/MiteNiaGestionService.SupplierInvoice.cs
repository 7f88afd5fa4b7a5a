using MiteNia.Common.Communication;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Dal.Dao.Enum;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.Gestion.Service.Extensions;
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
                Common.Log.Logger.TraceLog(Common.Log.LProjectEnum.MiteNia_Gestion_Service, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        public async Task<ServiceMessage<SupplierInvoice>> SaveSupplierInvoiceAsync(SupplierInvoice supplierInvoice)
        {
            var message = new ServiceMessage<SupplierInvoice>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                var oldSupplierInvoice = new SupplierInvoice();


                if (supplierInvoice.Id == 0)
                {
                    // The invoice number uses the fiscal year of the linked order, or the receipt
                    // when there is no order. With neither link, or when the link is not found,
                    // Number keeps the caller's value.
                    if (supplierInvoice.OrderId != null)
                    {
                        var order = (await GetSupplierOrdersAsync(supplierInvoice.OrderId)).List?.FirstOrDefault();
                        if (order != null)
                            supplierInvoice.Number =
                                  await GetReference(ItemsEnum.SupplierInvoice, order.ExerciceId);
                    }
                    else if (supplierInvoice.ReceiptId != null)
                    {
                        var receipt = (await GetGoodReceiptsAsync(supplierInvoice.ReceiptId)).List?.FirstOrDefault();
                        if (receipt != null)
                            supplierInvoice.Number =
                                  await GetReference(ItemsEnum.SupplierInvoice, receipt.ExerciceId);
                    }
                    var savedSupplierInvoice =
                        await _miteNiaGestionDalService.Instance.CreateSupplierInvoiceAsync(
                            supplierInvoice.ToSupplierInvoiceDao());
                    supplierInvoice.Id = savedSupplierInvoice.Id;
                    await AddAudit("Add", oldSupplierInvoice, supplierInvoice);
                }
                else
                {
                    var savedSupplierInvoice =
                        await _miteNiaGestionDalService.Instance.GetSupplierInvoicesAsync(supplierInvoice.Id);
                    oldSupplierInvoice = savedSupplierInvoice.List.FirstOrDefault().ToSupplierInvoice();

                    await _miteNiaGestionDalService.Instance.UpdateSupplierInvoiceAsync(
                        supplierInvoice.ToSupplierInvoiceDao());
                    await AddAudit("Update", oldSupplierInvoice, supplierInvoice);
                }

                // Lines are saved only when the list has entries; null or empty leaves stored
                // lines as they are.
                if (supplierInvoice.InvoiceItems != null && supplierInvoice.InvoiceItems.Count > 0)
                {
                    await UpdateSupplierInvoiceItemsAsync(supplierInvoice.Id, supplierInvoice.InvoiceItems);

                }

                // Stock is reversed only when the stored invoice was previously validated; a new
                // invoice starts from an empty object and never matches.
                if (oldSupplierInvoice.StatusId == (int)StatusSupplierInvoiceEnum.Valider)
                {
                    await Rollback_Stock(oldSupplierInvoice);
                }

                message.List = new List<SupplierInvoice>() { supplierInvoice };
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
        /// Undoes the stock effect of an invoice: each linked movement is deleted, and its quantity
        /// is taken back off the matching stock row. For example, 10 available with a movement of 4
        /// leaves 6.
        /// </summary>
        private async Task Rollback_Stock(SupplierInvoice invoice)
        {
            var stockmovements = (await this._miteNiaGestionDalService.Instance.GetStockMovementsAsync(null,null,null,null,null, invoice.Id))?.List;

            if (stockmovements != null && stockmovements.Any())
                foreach (var stockmovement in stockmovements)
                {
                    await DeleteStockMovementLogicalAsync(stockmovement.Id);

                    // The stock row is located by product, stocker and warehouse; when none
                    // matches, only the movement is removed.
                    var _stockDao = await this._miteNiaGestionDalService.Instance.GetStocksAsync(stockmovement.ProductId, stockmovement.StockerId, stockmovement.WarehouseId);
                    var stockDao = _stockDao?.FirstOrDefault();

                    if (stockDao != null)
                    {
                        stockDao.QuantityAvailable -= stockmovement.Quantity;
                        stockDao.DateLastModification = DateTime.Now;
                        await _miteNiaGestionDalService.Instance.UpdateStockAsync(stockDao);
                    }
                }
        }
        public async Task<ServiceMessage<SupplierInvoice>> DeleteSupplierInvoiceAsync(int Id)
        {
            var message = new ServiceMessage<SupplierInvoice>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                await _miteNiaGestionDalService.Instance.DeleteSupplierInvoiceAsync(Id);

            }
            catch (Exception ex)
            {
                Common.Log.Logger.TraceLog(Common.Log.LProjectEnum.MiteNia_Gestion_Service, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
    }
}
