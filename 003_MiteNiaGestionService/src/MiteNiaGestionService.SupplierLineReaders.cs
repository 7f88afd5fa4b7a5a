/*
 * Fetches supplier invoice lines and supplier order lines from the data layer, maps them to
 * service objects and fills in each line's product with a further data-layer lookup. Both methods
 * take the same path: initialize, query, map, enrich each line, and on any exception log it and
 * return a failed response instead of throwing.
 */
namespace MiteNia.Gestion.Service
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Transactions;
    using MiteNia.Common.Communication;
    using MiteNia.Common.Log;
    using MiteNia.Gestion.Dal.Dao;
    using MiteNia.Gestion.Service.Assembler;
    using MiteNia.Gestion.Service.Data;
    using MiteNia.Gestion.Service.Data.Enum;
    using MiteNia.Gestion.Service.Interface;

    public partial class MiteNiaGestionService : IMiteNiaGestionService
    {
        public async Task<ServiceMessage<SupplierInvoiceItem>> GetSupplierInvoiceItems(int? id = null, int? invoiceId = null)
        {
            ServiceMessage<SupplierInvoiceItem> response = new ServiceMessage<SupplierInvoiceItem>();
            try
            {
                this.Initialize();

                // Success is set before any work, so only the catch below can turn it false.
                response.IsOperationSuccess = true;

                // Both filters are optional and are passed unchanged to the data-layer query.
                var result = await this._miteNiaGestionDalService.Instance.GetSupplierInvoiceItemsAsync(id, invoiceId);
                response.List = Assembler.Assembler.ToSupplierInvoiceItemsList(result);

                if (response.List != null && response.List.Any())
                {
                    // Products are fetched one awaited call per line, in sequence, and the first
                    // match for the line's product id is kept, or null when nothing comes back.
                    foreach (var item in response.List)
                    {
                        //Loading product
                        item.Product = (await this._miteNiaGestionDalService.Instance
                            .GetProductsAsync(id: item.ProductId, page: 1, size: 200))?.List?.ToProductsList().FirstOrDefault();
                    }
                }
            }
            catch (Exception ex)
            {
                // If a product lookup fails partway through the loop, List stays assigned with
                // only the earlier lines enriched, alongside the failure flag.
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                response.IsOperationSuccess = false;
                response.ErrorMessage = ex.Message;
            }

            return response;
        }

        public async Task<ServiceMessage<SupplierOrderItem>> GetSupplierOrderItems(int? id = null, int? orderId = null)
        {
            ServiceMessage<SupplierOrderItem> response = new ServiceMessage<SupplierOrderItem>();
            try
            {
                this.Initialize();

                response.IsOperationSuccess = true;

                var result = await this._miteNiaGestionDalService.Instance.GetSupplierOrderItemsAsync(id, orderId);

                response.List = result.ToSupplierOrderItemsList();

                if (response.List != null && response.List.Any())
                {
                    // Same per-line product lookup as for invoice lines.
                    foreach (var item in response.List)
                    {
                        //Loading product
                        item.Product = (await this._miteNiaGestionDalService.Instance
                            .GetProductsAsync(id: item.ProductId, page: 1, size: 200))?.List?.ToProductsList().FirstOrDefault();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                response.IsOperationSuccess = false;
                response.ErrorMessage = ex.Message;
            }

            // Returned in both outcomes, so callers must check IsOperationSuccess and ErrorMessage
            // rather than catch.
            return response;
        }
    }
}
