/*
 * Loads the lines of four kinds of supplier-side documents (good receipts, supplier haves,
 * quotations and supplier invoices) for the service and attaches each line's product. Every method
 * follows one path: it calls the DAL through the shared _miteNiaGestionDalService.Instance, turns
 * the result into a service list with an assembler extension, then makes one further DAL product
 * lookup per line. Any exception is logged and reported inside the returned ServiceMessage rather
 * than thrown, so callers must check IsOperationSuccess and ErrorMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Interface;

namespace MiteNia.Gestion.Service
{
    /// <summary>
    /// service
    /// </summary>
    public partial class MiteNiaGestionService : IMiteNiaGestionService
    {

        #region GoodReceipt

        #endregion
        #region GoodReceiptItem

        /// <summary>
        /// GetGoodReceiptItemsAsync
        /// </summary>
        /// <param name="id"></param>
        /// <param name="receiptId"></param>
        /// <returns></returns>
        public async Task<ServiceMessage<GoodReceiptItem>> GetGoodReceiptItemsAsync(int? id = null, int? receiptId = null)
        {
            var response = new ServiceMessage<GoodReceiptItem>();
            try
            {
                // Initialize runs inside the try and before any DAL access, so an exception it
                // raises is reported through the response like any other.
                Initialize();
                // Success is set before the calls, and only the catch block turns it back to
                // false.
                response.IsOperationSuccess = true;
                // Both filters are passed to the DAL unchanged, including nulls.
                var result = await _miteNiaGestionDalService.Instance.GetGoodReceiptItemsAsync(id, receiptId);
                response.List = result.ToGoodReceiptItemsList();
                // The product loop is skipped when the mapped list is null or empty, leaving List
                // as the mapper returned it.
                if (response.List?.Any() == true)
                {
                    foreach (var item in response.List)
                    {
                        // Lookups run one after another, one per line, so three lines cost one
                        // item call plus three product calls.
                        var product = await _miteNiaGestionDalService.Instance.GetProductsAsync(item.ProductId);
                        // Product stays null when the product response, its List or the mapped
                        // list is null or empty, and only the first entry is kept if several come
                        // back.
                        item.Product = product?.List?.ToProductsList()?.FirstOrDefault();
                    }
                }
            }
            catch (Exception exception)
            {
                // response.List was assigned before the product loop, so a failure during a lookup
                // returns the lines already mapped together with the error.
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exception);
                response.IsOperationSuccess = false;
                response.ErrorMessage = exception.Message;
            }

            return response;
        }

        #endregion

        #region SupplierHave

        /// <summary>
        /// GetSupplierHaveItemsAsync
        /// </summary>
        /// <param name="id"></param>
        /// <param name="haveId"></param>
        /// <returns></returns>
        public async Task<ServiceMessage<SupplierHaveItem>> GetSupplierHaveItemsAsync(int? id = null, int? haveId = null)
        {
            var response = new ServiceMessage<SupplierHaveItem>();
            try
            {
                Initialize();
                response.IsOperationSuccess = true;
                // Same flow as the good receipt lines, with haveId as the document filter.
                var result = await _miteNiaGestionDalService.Instance.GetSupplierHaveItemsAsync(id, haveId);
                response.List = result.ToSupplierHaveItemsList();
                if (response.List?.Any() == true)
                {
                    foreach (var item in response.List)
                    {
                        // One product lookup per have line, awaited in order.
                        var product = await _miteNiaGestionDalService.Instance.GetProductsAsync(item.ProductId);
                        item.Product = product?.List?.ToProductsList()?.FirstOrDefault();
                    }
                }
            }
            catch (Exception exception)
            {
                // A failure is logged, and its message is returned with IsOperationSuccess false.
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exception);
                response.IsOperationSuccess = false;
                response.ErrorMessage = exception.Message;
            }

            return response;
        }

        #endregion

        #region QuotationItem

        /// <summary>
        /// GetQuotationItemsAsync
        /// </summary>
        /// <param name="id"></param>
        /// <param name="quotationId"></param>
        /// <returns></returns>
        public async Task<ServiceMessage<QuotationItem>> GetQuotationItemsAsync(int? id = null, int? quotationId = null)
        {
            var response = new ServiceMessage<QuotationItem>();
            try
            {
                Initialize();
                response.IsOperationSuccess = true;
                // Same flow as the good receipt lines, with quotationId as the document filter.
                var result = await _miteNiaGestionDalService.Instance.GetQuotationItemsAsync(id, quotationId);
                response.List = result.ToQuotationItemsList();
                if (response.List?.Any() == true)
                {
                    foreach (var item in response.List)
                    {
                        var product = await _miteNiaGestionDalService.Instance.GetProductsAsync(item.ProductId);
                        // A missing or empty product result leaves Product null instead of
                        // throwing.
                        item.Product = product?.List?.ToProductsList()?.FirstOrDefault();
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exception);
                response.IsOperationSuccess = false;
                response.ErrorMessage = exception.Message;
            }

            return response;
        }

        #endregion

        #region SupplierInvoiceItem

        /// <summary>
        /// GetSupplierInvoiceItemsAsync
        /// </summary>
        /// <param name="id"></param>
        /// <param name="invoiceId"></param>
        /// <returns></returns>
        public async Task<ServiceMessage<SupplierInvoiceItem>> GetSupplierInvoiceItemsAsync(int? id = null, int? invoiceId = null)
        {
            var response = new ServiceMessage<SupplierInvoiceItem>();
            try
            {
                Initialize();
                response.IsOperationSuccess = true;
                // Same flow as the good receipt lines, with invoiceId as the document filter.
                var result = await _miteNiaGestionDalService.Instance.GetSupplierInvoiceItemsAsync(id,invoiceId);
                response.List = result.ToSupplierInvoiceItemsList();
                if (response.List?.Any() == true)
                {
                    foreach (var item in response.List)
                    {
                        var product = await _miteNiaGestionDalService.Instance.GetProductsAsync(item.ProductId);
                        // Each invoice line gets the first product found for its ProductId, or
                        // null.
                        item.Product = product?.List?.ToProductsList()?.FirstOrDefault();
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exception);
                response.IsOperationSuccess = false;
                response.ErrorMessage = exception.Message;
            }

            // The response is returned in both the success and the error case.
            return response;
        }

        #endregion

    }

}
