/*
 * Saves good receipt items and products through the DAL singleton and records an audit entry for
 * each create or update. An Id of 0 means the record is new, and the Id the DAL assigns is written
 * back onto the caller's object. Product saves run inside one async-flowing transaction. The
 * product is written first, then its suppliers, warehouses and prices, each stamped with the new
 * product Id. Exceptions are logged and returned as a failed ServiceMessage rather than rethrown.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Common.Communication;
using MiteNia.Common.Exception;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.Gestion.Service.Inputs;
using MiteNia.Gestion.Service.Interface;
using System.ServiceModel;
using System.Transactions;
using System.ServiceModel.Channels;
using MiteNia.Common.Utilities;

#endregion

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService : IMiteNiaGestionService
    {
        /// <summary>
        /// Returns the same instance it was given, now holding its Id, wrapped in a one-element
        /// list; on failure the list stays unset.
        /// </summary>
        public async Task<ServiceMessage<GoodReceiptItem>> SaveGoodReceiptItemAsync(GoodReceiptItem goodReceiptItem)
        {
            var msg = new ServiceMessage<GoodReceiptItem>();
            try
            {
                Initialize();
                // Success is set before any work so that only the catch block can clear it.
                msg.IsOperationSuccess = true;

                if (goodReceiptItem.Id == 0)
                {
                    var item = goodReceiptItem;
                    // item and goodReceiptItem are the same reference, so the Id assigned here
                    // also appears in the returned message and the audit.
                    var goodReceiptItemDao = await _miteNiaGestionDalService.Instance.CreateGoodReceiptItemAsync(goodReceiptItem.ToGoodReceiptItemDao());
                    item.Id = goodReceiptItemDao.Id;

                    await AddAudit("ItemAdd", null, goodReceiptItem);
                }
                else
                {
                    // The stored version is read before the update so the audit can record both
                    // the old and the new state.
                    var serviceMessage = await GetGoodReceiptItemsAsync(id: goodReceiptItem.Id);
                    var oldGoodReceiptItem = serviceMessage?.List?.FirstOrDefault();

                    await _miteNiaGestionDalService.Instance.UpdateGoodReceiptItemAsync(goodReceiptItem.ToGoodReceiptItemDao());

                    await AddAudit("ItemUpdate", oldGoodReceiptItem, goodReceiptItem);
                }

                msg.List = new List<GoodReceiptItem> { goodReceiptItem };
            }
            catch (System.Exception ex)
            {
                // Any failure, including a failed audit after the DAL write, is reported only
                // through the message's flag and text.
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                msg.IsOperationSuccess = false;
                msg.ErrorMessage = ex.Message;
            }
            return msg;
        }

        /// <summary>
        /// Saves the product and its child collections as one unit and returns the updated product,
        /// including any generated reference, new Etag and child Ids.
        /// </summary>
        public async Task<ServiceMessage<Product>> SaveProductAsync(Product product)
        {
            var msg = new ServiceMessage<Product>();
            try
            {
                Initialize();
                msg.IsOperationSuccess = true;

                // Async flow is enabled so the ambient transaction follows the awaits; without it,
                // the scope would not carry across the asynchronous calls.
                using (TransactionScope scope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    if (product.Id == 0)
                    {
                        // A reference is generated only when the caller left it blank; a supplied
                        // one is kept as is.
                        if (string.IsNullOrWhiteSpace(product.InternalReference))
                        {
                            var item = product;
                            item.InternalReference = await GetReference(ItemsEnum.Product, companyId: product.CompanyId);
                        }

                        // A new product starts with a fresh Etag, which later updates must
                        // present.
                        product.Etag = Guid.NewGuid();

                        var item1 = product;
                        var productDao = await _miteNiaGestionDalService.Instance.CreateProductAsync(product.ToProductDao());
                        item1.Id = productDao.Id;

                        // Add initial stock
                        if (product.Stock > 0)
                        {
                            // This runs after the Id has been copied back, because the stock being
                            // created belongs to the stored product.
                            await InitStock(product);
                        }

                        await AddAudit("Add", null, product);
                    }
                    else
                    {
                        var searchProduct = new ProductSearchCriteria()
                        {
                            Id = product.Id
                        };

                        // The stored Etag must be read before the new Guid below replaces the
                        // incoming one; reversing the order would compare the new value against
                        // itself.
                        var serviceMessage = await GetProductsAsync(searchProduct);
                        var oldProduct = serviceMessage?.List?.FirstOrDefault();

                        // Checking inconsistency
                        CheckEtag(oldProduct.Etag, product.Etag);
                        // Update Etag value for Optimistic concurrency
                        product.Etag = Guid.NewGuid();

                        await _miteNiaGestionDalService.Instance.UpdateProductAsync(product.ToProductDao());

                        await AddAudit("Update", oldProduct, product);
                    }

                    // Both branches leave a positive Id here when the save worked, so this guards
                    // the child saves against an unsaved product.
                    if (product.Id > 0)
                    {
                        // Save ProductSupplier
                        if (product.Suppliers != null && product.Suppliers.Any())
                        {
                            // Each child is linked to this product and user before it is saved,
                            // and its Id is copied back so a later save of the same graph updates
                            // it instead of inserting it again.
                            foreach (var productSupplier in product.Suppliers)
                            {
                                productSupplier.ProductId = product.Id;
                                productSupplier.UserId = product.UserId;
                                var resultService = await SaveProductSupplierAsync(productSupplier);
                                productSupplier.Id = resultService.List.FirstOrDefault().Id;
                            }
                        }

                        // Save Product Warehouse
                        if (product.ProductWarehouses != null && product.ProductWarehouses.Any())
                        {
                            foreach (var productWarehouse in product.ProductWarehouses)
                            {
                                productWarehouse.ProductId = product.Id;
                                productWarehouse.UserId = product.UserId;
                                var resultService = await SaveProductWarehouseAsync(productWarehouse);
                                productWarehouse.Id = resultService.List.FirstOrDefault().Id;
                            }
                        }

                        // Save Product Prices
                        if (product.Prices != null && product.Prices.Any())
                        {
                            foreach (var productPrice in product.Prices)
                            {
                                productPrice.ProductId = product.Id;
                                productPrice.UserId = product.UserId;
                                var resultService = await SaveProductPriceAsync(productPrice);
                                productPrice.Id = resultService.List.FirstOrDefault().Id;
                            }
                        }
                    }

                    msg.List = new List<Product> { product };

                    // Complete is reached only if every step succeeded; if an exception skips it,
                    // disposing the scope rolls back any work that enlisted in the transaction,
                    // child saves included.
                    scope.Complete();
                }
            }
            catch (System.Exception ex)
            {
                // The exception is caught outside the using block, so the scope has already been
                // disposed without Complete when this runs.
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                msg.IsOperationSuccess = false;
                msg.ErrorMessage = ex.Message;
            }
            return msg;
        }

    }
}
