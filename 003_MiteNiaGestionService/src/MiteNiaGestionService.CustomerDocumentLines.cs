/*
 * Reads the line items of four kinds of customer document (have, invoice, order and good delivery)
 * and returns each list wrapped in a ServiceMessage. Every method follows the same path: call
 * Initialize, ask the shared DAL instance for DAO rows filtered by item id and parent document id,
 * and convert them with the Assembler. It then fills each item's Product through a separate
 * product lookup by ProductId. An exception is logged under GESTION_SERVICE and turned into a
 * failed message instead of being rethrown, so callers check IsOperationSuccess and ErrorMessage
 * rather than catching.
 */
namespace MiteNia.Gestion.Service
{
    #region USING

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using MiteNia.Common.Communication;
    using MiteNia.Common.Log;
    using MiteNia.Common.Pattern;
    using MiteNia.Gestion.Dal;
    using MiteNia.Gestion.Dal.Dao;
    using MiteNia.Gestion.Service.Assembler;
    using MiteNia.Gestion.Service.Data;
    using MiteNia.Gestion.Service.Interface;

    #endregion

    public partial class MiteNiaGestionService : IMiteNiaGestionService
    {
        #region CUSTOMER HAVE ITEM

        /// <summary>
        ///     The get customer have items.
        /// </summary>
        /// <param name="id">Id of the CustomerHavesItem</param>
        /// <param name="haveId">Id of the CustomerHave linked to the items.</param>
        /// <returns>
        ///     The <see cref="Task" />.
        /// </returns>
        public async Task<ServiceMessage<CustomerHaveItem>> GetCustomerHaveItemsAsync(int? id = null, int? haveId = null)
        {
            // Created outside the try so the catch block can still mark it failed and the method
            // can return it on both paths.
            var serviceMessage = new ServiceMessage<CustomerHaveItem>();
            try
            {
                // Runs before the first use of _miteNiaGestionDalService.Instance in this method.
                this.Initialize();
                // Success is set up front and only the catch block turns it back to false, so true
                // means every DAL call and conversion finished.
                serviceMessage.IsOperationSuccess = true;
                List<CustomerHaveItemDao> customerHaveItems =
                    await this._miteNiaGestionDalService.Instance.GetCustomerHaveItemsAsync(id, haveId);
                serviceMessage.List = Assembler.Assembler.ToCustomerHaveItemsList(customerHaveItems);
                // Drops the local reference to the DAO rows, which are not read again once
                // converted.
                customerHaveItems = null;

                // Guards the enrichment loop so a null or empty list makes no product lookups.
                if (serviceMessage.List != null && serviceMessage.List.Any())
                {
                    foreach (CustomerHaveItem customerHaveItem in serviceMessage.List)
                    {
                        // One product query per item: a list of three items costs four DAL calls
                        // in total, one for the items and three for their products.
                        PaginatedResult<ProductDao> products =
                            await this._miteNiaGestionDalService.Instance.GetProductsAsync(customerHaveItem.ProductId);
                        // A null result or a null List leaves Product null; otherwise the first
                        // converted product is taken, so if the lookup returns several products
                        // only the first is kept.
                        customerHaveItem.Product = products?.List == null
                                                       ? null
                                                       : Assembler.Assembler.ToProductsList(products.List).FirstOrDefault();
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged with no extra context object; only ex.Message goes back to the caller.
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex, null);
                serviceMessage.IsOperationSuccess = false;
                serviceMessage.ErrorMessage = ex.Message;
            }
            // After a failure inside the product loop, List can still hold the converted items,
            // some with Product filled and some still unset.
            return serviceMessage;
        }
        #endregion
        
        #region CUSTOMER INVOICE ITEM
        /// <summary>
        ///     The get customer invoice items.
        /// </summary>
        /// <param name="id">
        ///     Id of the CustomerInvoiceItem.
        /// </param>
        /// <param name="invoiceId">
        ///     Id of the CustomerInvoice linked to the items.
        /// </param>
        /// <returns>
        ///     The <see cref="Task" />.
        /// </returns>
        public async Task<ServiceMessage<CustomerInvoiceItem>> GetCustomerInvoiceItemsAsync(int? id = null, int? invoiceId = null)
        {
            ServiceMessage<CustomerInvoiceItem> serviceMessage = new ServiceMessage<CustomerInvoiceItem>();
            try
            {
                this.Initialize();
                // As in the have-item method, the flag stays true unless an exception reaches the
                // catch.
                serviceMessage.IsOperationSuccess = true;
                List<CustomerInvoiceItemDao> customerInvoiceItems =
                    await this._miteNiaGestionDalService.Instance.GetCustomerInvoiceItemsAsync(id, invoiceId);
                serviceMessage.List = Assembler.Assembler.ToCustomerInvoiceItemsList(customerInvoiceItems);
                // The DAO list is not needed after conversion, so the reference is cleared.
                customerInvoiceItems = null;

                // A null or empty invoice item list skips enrichment and is returned as the
                // assembler produced it.
                if (serviceMessage.List != null && serviceMessage.List.Any())
                {
                    foreach (CustomerInvoiceItem customerInvoiceItem in serviceMessage.List)
                    {
                        // Lookups are awaited one after another, so invoice items are enriched in
                        // list order and the total time grows with the number of items.
                        PaginatedResult<ProductDao> products =
                            await this._miteNiaGestionDalService.Instance.GetProductsAsync(customerInvoiceItem.ProductId);
                        // Same rule as the other item types: no result or no list gives a null
                        // Product, otherwise the first assembled product.
                        customerInvoiceItem.Product = products?.List == null
                                                          ? null
                                                          : Assembler.Assembler.ToProductsList(products.List).FirstOrDefault();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, whether in the item query, the conversion or one product lookup,
                // ends the method here with IsOperationSuccess false.
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex, null);
                serviceMessage.IsOperationSuccess = false;
                serviceMessage.ErrorMessage = ex.Message;
            }
            return serviceMessage;
        }
        #endregion

        #region CUSTOMER ORDER ITEM
        /// <summary>
        ///     The get customer order items.
        /// </summary>
        /// <param name="id">
        ///     Id of the CustomerOrderItem.
        /// </param>
        /// <param name="orderId">
        ///     Id of the CustomerOrder linked to the items.
        /// </param>
        /// <returns>
        ///     The <see cref="Task" />.
        /// </returns>
        public async Task<ServiceMessage<CustomerOrderItem>> GetCustomerOrderItemsAsync(int? id = null, int? orderId = null)
        {
            ServiceMessage<CustomerOrderItem> serviceMessage = new ServiceMessage<CustomerOrderItem>();
            try
            {
                // Called first so the DAL instance used just below is ready for this order item
                // query.
                this.Initialize();
                serviceMessage.IsOperationSuccess = true;
                List<CustomerOrderItemDao> customerOrderItems =
                    await this._miteNiaGestionDalService.Instance.GetCustomerOrderItemsAsync(id, orderId);
                serviceMessage.List = Assembler.Assembler.ToCustomerOrderItemsList(customerOrderItems);
                customerOrderItems = null;

                // Only a non-empty order item list leads to product queries.
                if (serviceMessage.List != null && serviceMessage.List.Any())
                {
                    foreach (CustomerOrderItem customerOrderItem in serviceMessage.List)
                    {
                        PaginatedResult<ProductDao> products =
                            await this._miteNiaGestionDalService.Instance.GetProductsAsync(customerOrderItem.ProductId);
                        // An order item whose product lookup returns nothing keeps a null Product
                        // rather than failing the whole call.
                        customerOrderItem.Product = products?.List == null
                                                        ? null
                                                        : Assembler.Assembler.ToProductsList(products.List).FirstOrDefault();
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is not rethrown; the caller sees it only through ErrorMessage.
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex, null);
                serviceMessage.IsOperationSuccess = false;
                serviceMessage.ErrorMessage = ex.Message;
            }
            return serviceMessage;
        }
        #endregion

        #region GOOD DELIVERY ITEM
        /// <summary>
        ///     The get good delivery items.
        /// </summary>
        /// <param name="id">
        ///     Id of the GoodDeliveryItem.
        /// </param>
        /// <param name="deliveryId">
        ///     Id of the GoodDelivery.
        /// </param>
        /// <returns>
        ///     The <see cref="Task" />.
        /// </returns>
        public async Task<ServiceMessage<GoodDeliveryItem>> GetGoodDeliveryItemsAsync(int? id = null, int? deliveryId = null)
        {
            ServiceMessage<GoodDeliveryItem> serviceMessage = new ServiceMessage<GoodDeliveryItem>();
            try
            {
                this.Initialize();
                serviceMessage.IsOperationSuccess = true;
                List<GoodDeliveryItemDao> goodDeliveryItems =
                    await this._miteNiaGestionDalService.Instance.GetGoodDeliveryItemsAsync(id, deliveryId);
                // Good delivery rows are converted before any product lookup, so ProductId comes
                // from the assembled item.
                serviceMessage.List = Assembler.Assembler.ToGoodDeliveryItemsList(goodDeliveryItems);
                goodDeliveryItems = null;

                if (serviceMessage.List != null && serviceMessage.List.Any())
                {
                    foreach (GoodDeliveryItem goodDeliveryItem in serviceMessage.List)
                    {
                        PaginatedResult<ProductDao> products =
                            await this._miteNiaGestionDalService.Instance.GetProductsAsync(goodDeliveryItem.ProductId);
                        // With a result holding two products, only the first one after conversion
                        // is attached to the delivery item.
                        goodDeliveryItem.Product = products?.List == null
                                                       ? null
                                                       : Assembler.Assembler.ToProductsList(products.List).FirstOrDefault();
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception thrown partway through the loop leaves the delivery items processed
                // so far with their products attached.
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex, null);
                serviceMessage.IsOperationSuccess = false;
                serviceMessage.ErrorMessage = ex.Message;
            }
            // The same message object is returned whether the try completed or the catch ran.
            return serviceMessage;
        }
        #endregion


    }
}
