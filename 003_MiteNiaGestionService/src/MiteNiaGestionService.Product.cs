/*
 * Implements the product side of the management service: it reads product history, sales margins,
 * attachments, families, prices, suppliers and per-warehouse stock rows, saves and deletes them,
 * and recomputes average costs and stock. Each public method delegates to
 * `_miteNiaGestionDalService.Instance` and maps the DAO results with assembler extension methods.
 * Each one returns a `ServiceMessage` whose `IsOperationSuccess` and `ErrorMessage` carry the
 * outcome, logging an exception instead of rethrowing it. Save methods create when the Id is 0 (or
 * `Guid.Empty`) and update otherwise. For prices, suppliers and warehouse rows they read the
 * stored value first so an audit entry can hold the old and new state. `RecalculateCmupAsync` runs
 * inside one transaction scope: `CalculateSingleProductCmup` rewrites movement chains and saves
 * stock through `SaveProductWarehouseAsync`, then `UpdateProductMovement` runs for each product.
 */
using MiteNia.Common.Communication;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Gestion.Service.Data.Enum;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using MiteNia.Common.Log;
using MiteNia.Gestion.Service.Inputs;
using System.Transactions;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Dal.Dao.Enum;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {

        /// <summary>
        /// Passes `productId` and `limit` (10 by default) to the DAL and maps the rows with
        /// `ToProductHistoryList`. Success is set before the DAL call, so an exception thrown by
        /// that call or by the mapping turns it back to false and puts the exception text in
        /// `ErrorMessage`.
        /// </summary>
        public async Task<ServiceMessage<Data.ProductHistory>> GetProductSalesHistoryAsync(int productId, int limit = 10)
        {
            ServiceMessage<Data.ProductHistory> message = new ServiceMessage<Data.ProductHistory>();
            try
            {
                // `Initialize` runs inside the try, so an exception it throws is logged and
                // reported like any other.
                Initialize();
                message.IsOperationSuccess = true;
                message.List = (await _miteNiaGestionDalService.Instance.GetProductSalesHistoryAsync(productId, limit)).ToProductHistoryList();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex, null);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Creates the first stock row and its matching entry movement for a product. The row goes
        /// to `product.DefaultWarehouseId` when that is set, otherwise to the warehouse chosen or
        /// created by `GetPrincipalWareHouseId`. The movement is an In of `product.Stock` starting
        /// from zero quantity and zero average cost, with the buying price as both unit price and
        /// new `Cmup`. It is filed in the first exercise the DAL returns for the company, numbered
        /// through `GetReference`. It expects that exercise to exist, since its Id is read
        /// directly, and it has no try block, so DAL failures reach the caller.
        /// </summary>
        private async Task InitStock(Data.Product product)
        {
            //REcupérer l'exercice
            Dal.Dao.CompanyExerciceDao currentExercice = (await _miteNiaGestionDalService.Instance.GetCompanyExercicesAsync(product.CompanyId, true)).FirstOrDefault();

            //récupérer le magasin par défaut
            int defaultWarehouseId = product.DefaultWarehouseId ?? await GetPrincipalWareHouseId(product.CompanyId);
            //CREER STOCK
            await _miteNiaGestionDalService.Instance.CreateProductWarehouseAsync(new Dal.Dao.ProductWarehouseDao
            {
                ProductId = product.Id,
                Stock = product.Stock,
                WarehouseId = defaultWarehouseId,
            });

            //CREER MOUVEMENT
            await _miteNiaGestionDalService.Instance.CreateStockMovementAsync(new StockMovementDao
            {
                Number = await GetReference(ItemsEnum.StockMouvment, currentExercice.Id, product.CompanyId),
                Reference = "Stock initial",
                Quantity = product.Stock,
                ProductId = product.Id,
                Date = DateTime.Today,
                OldCmup = 0,
                OldQuantity = 0,
                TypeId = MovementTypeEnumDao.In,
                WithoutTaxUnitPrice = product.BuyingPrice,
                Cmup = product.BuyingPrice,
                ExerciceId = currentExercice.Id,
                TargetId = defaultWarehouseId
            });
        }

        /// <summary>
        /// Picks the company's warehouse for new stock. If the DAL returns null or an empty list, a
        /// warehouse flagged `IsDefault` is created and its Id returned, so the caller always gets
        /// an Id.
        /// </summary>
        private async Task<int> GetPrincipalWareHouseId(int companyId)
        {
            var warehouseList = await _miteNiaGestionDalService.Instance.GetWarehousesAsync(companyId);
            if (warehouseList is null || !warehouseList.Any())
            {
                var warehouse = await _miteNiaGestionDalService.Instance.CreateWarehouseAsync(new WarehouseDao
                {
                    Name = "Par default",
                    IsDefault = true,
                    CompanyId = companyId
                });
                return warehouse.Id;
            }
            // Example: with warehouses A (not default) and B (default), B's Id is returned. With A
            // and C, neither default, the first in the list, A, is returned.
            var defaultW = warehouseList.FirstOrDefault(a => a.IsDefault);
            return defaultW != null ? defaultW.Id : warehouseList.FirstOrDefault().Id;
        }

        /// <summary>
        /// Recomputes movement chains and warehouse stock for the products matched by `criteria` in
        /// the company's current exercise. Nothing is rewritten unless an exercise is returned, it
        /// is not `Fenced`, and the search yields at least one product. In those cases the scope
        /// still completes and the response simply carries an empty list.
        /// </summary>
        public async Task<ServiceMessage<Data.Product>> RecalculateCmupAsync(ProductSearchCriteria criteria)
        {
            // The message starts as successful; only the catch block sets it to false.
            var message = new ServiceMessage<Data.Product>
            {
                IsOperationSuccess = true
            };
            try
            {
                // `TransactionScopeAsyncFlowOption.Enabled` lets the ambient transaction follow
                // the awaits below. The using declaration disposes the scope when the try block
                // ends, and disposing it without `Complete` aborts the transaction, so an
                // exception anywhere in the loop discards the writes made through it.
                using var scope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled);
                
                // The caller's `criteria` object is modified in place. `StockState` is forced to
                // `GeneratedByUI` before the search, replacing any value the caller passed.
                criteria.StockState = (int)ProductStockStatusEnum.GeneratedByUI;
                // A null message from `GetProductsAsync` yields a null list, which the condition
                // below treats like an empty one.
                var products = (await GetProductsAsync(criteria))?.List;
                var exercice = (await _miteNiaGestionDalService.Instance.GetCompanyExercicesAsync(criteria.CompanyId, true)).FirstOrDefault();
                // A fenced exercise is left untouched: no movement or stock row is rewritten for
                // it.
                if (exercice != null && !exercice.Fenced && products != null && products.Any())
                {
                    foreach (var product in products)
                    {
                        // Products are processed one at a time in list order. For each,
                        // `CalculateSingleProductCmup` finishes its movement and stock rewrites
                        // before `UpdateProductMovement` starts.
                        await CalculateSingleProductCmup(product, exercice.Id, criteria.UserId);
                        // The product's average cost is replayed from the year's movements.
                        await UpdateProductMovement(product, exercice.Id, criteria.UserId);
                    }
                }
                // `Complete` only marks the scope; the commit happens when the scope is disposed
                // at the end of the try block.
                scope.Complete();
                message.List = new List<Data.Product>();
                // Products are returned only when `criteria.Id` has a value. For a search without
                // an Id, the list stays empty even though products were recalculated.
                if (criteria.Id.HasValue)
                {
                    message.List.AddRange(products);
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex, null);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Forwards the exercise, the optional date bounds and the optional product id to the DAL
        /// unchanged. The rows are mapped with `ToProductMarginList`, using the same success and
        /// error pattern as the other read methods.
        /// </summary>
        public async Task<ServiceMessage<Data.ProductSalesMargin>> GetProductSalesMarginAsync(int exerciceId, DateTime? from, DateTime? to, int? productId)
        {
            ServiceMessage<Data.ProductSalesMargin> message = new ServiceMessage<Data.ProductSalesMargin>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                message.List = (await _miteNiaGestionDalService.Instance.GetProductSalesMarginAsync(exerciceId, from, to, productId)).ToProductMarginList();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex, null);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// For each distinct warehouse holding a stock row for the product, it reloads all of the
        /// product's stock movements and realigns the stored before-values on them. It then
        /// recomputes that warehouse's stock from the same movements. The movement list is fetched
        /// by product only, so the per-warehouse part comes solely from the `TargetId` and
        /// `SourceId` filters in the stock sum.
        /// </summary>
        private async Task CalculateSingleProductCmup(Data.Product product, int exerciceId, int? userId = 1)
        {
            // `Distinct` ensures each warehouse is processed once even if it has several rows. A
            // null or empty result ends the method with no changes.
            var occurenceList = (await _miteNiaGestionDalService.Instance.GetProductWarehousesAsync(null, product.Id))?.Select(a => a.WarehouseId)?.Distinct()?.ToList();
            if (occurenceList is not null && occurenceList.Any())
            {
                foreach (var warehouseId in occurenceList)
                {
                    //Vérifier la présence
                    var movementList = (await _miteNiaGestionDalService.Instance.GetStockMovementsAsync(productId: product.Id, size: int.MaxValue)).List;
                    // If the product has no movements, this warehouse is skipped and its stock row
                    // is left unchanged.
                    var lastMovement = movementList.FirstOrDefault();
                    if (lastMovement is null)
                    {
                        continue;
                    }
                    //Salas, Reçu, Retour Client
                    var saleReceivedReturnList = movementList.Where(a => a.TypeId == MovementTypeEnumDao.Internal).OrderBy(x => x.Date).ToList();
                    // Each Internal movement is aligned, in date order, with the state just before
                    // it. `lastcmup` is the `Cmup` of the highest-Id movement dated on or before
                    // it that has a positive `Cmup`, or 0 if there is none. `lastquantity` is the
                    // `NewQuantity` of the highest-Id movement dated on or before it. Example: for
                    // Internal movement 7 on day D, an In movement 5 on day D with `Cmup` 10 and
                    // `NewQuantity` 20 gives 10 and 20.
                    foreach (var mov in saleReceivedReturnList)
                    {
                        //Get Cmup previous
                        var cmupList = movementList.Where(a => a.Date <= mov.Date && a.Id != mov.Id && a.Cmup > 0).OrderByDescending(a => a.Id);
                        var lastcmup = cmupList.FirstOrDefault()?.Cmup ?? 0;
                        var lastquantity = movementList.Where(a => a.Date <= mov.Date && a.Id != mov.Id).OrderByDescending(a => a.Id).FirstOrDefault()?.NewQuantity ?? 0;
                        // The update call is made only when a stored value differs from the
                        // computed one, so already aligned movements cause no DAL write.
                        if (mov.Cmup != lastcmup || mov.OldCmup != lastcmup || mov.NewCmup != lastcmup || mov.OldQuantity != lastquantity)
                        {
                            // An Internal movement thus records the previous average cost as both
                            // its `Cmup` and `OldCmup`, leaving the cost unchanged through it.
                            mov.OldQuantity = lastquantity;
                            mov.Cmup = lastcmup;
                            mov.OldCmup = lastcmup;
                            await _miteNiaGestionDalService.Instance.UpdateStockMovementAsync(mov);
                        }
                    }
                    //Purchase, Delivey etc ...
                    var otherList = movementList.Where(a => a.TypeId == MovementTypeEnumDao.In || a.TypeId == MovementTypeEnumDao.Out).OrderBy(x => x.Id).ToList();
                    // `oldCmup` and `oldQuantity` carry the state after the previous In or Out
                    // movement in Id order. Both are null at the start, so the first movement is
                    // never rewritten and only seeds them.
                    double? oldCmup = null;
                    double? oldQuantity = null;
                    foreach (var mov in otherList)
                    {
                        // Example: the previous movement ended with `NewQuantity` 20 and carried
                        // cost 12. An In with `Quantity` 5, `NewQuantity` 25, `OldQuantity` 18 and
                        // `OldCmup` 12 fails the check 18 = 20, so it is rewritten with
                        // `OldQuantity` 20 and `OldCmup` 12. Only these two fields change;
                        // `Quantity`, `NewQuantity` and `Cmup` keep their stored values.
                        if (oldCmup != null && oldQuantity != null && (mov.OldQuantity != mov.NewQuantity - mov.Quantity || mov.OldCmup != oldCmup || mov.OldQuantity != oldQuantity))
                        {
                            mov.OldCmup = oldCmup.Value;
                            mov.OldQuantity = oldQuantity.Value;
                            await _miteNiaGestionDalService.Instance.UpdateStockMovementAsync(mov);
                        }
                        // The carried cost advances only when this movement's `Cmup` differs from
                        // its `OldCmup`, for instance an In moving it from 12 to 13. Otherwise the
                        // previous carried value stays, so if the first movement's `Cmup` equals
                        // its `OldCmup`, `oldCmup` remains null and the next movement is not
                        // checked either. The carried quantity always advances to `NewQuantity`.
                        oldCmup = mov.Cmup == mov.OldCmup ? oldCmup : mov.Cmup;
                        oldQuantity = mov.NewQuantity;
                    }
                    // The existing row for this product and warehouse supplies the Id and
                    // `ArticleLocation`, so the save below updates it; with no row, Id 0 makes it
                    // a create. Stock example for warehouse 3: an In of 10 targeting 3, a movement
                    // of another type of 4 from source 3 to target 5, and an Out of 2 from source
                    // 3 give 10 − (4 + 2) = 4. Warehouse 5 gets 4.
                    var stockW =
                        (await _miteNiaGestionDalService.Instance.GetProductWarehousesAsync(null, product.Id, warehouseId))?.FirstOrDefault();
                    // Saving through `SaveProductWarehouseAsync` also writes an audit entry. That
                    // method reports errors in its returned message rather than throwing, and the
                    // message is not read here, so a failed save does not end the loop.
                    await SaveProductWarehouseAsync(new Data.ProductWarehouse
                    {
                        Id = stockW?.Id ?? 0,
                        ProductId = product.Id,
                        WarehouseId = warehouseId,
                        ArticleLocation = stockW?.ArticleLocation,
                        // What this warehouse received (entries, transfers in) less what left it.
                        Stock = movementList.Where(a => a.TargetId == warehouseId && a.TypeId != MovementTypeEnumDao.Out).Sum(a => a.Quantity)
                              - movementList.Where(a => a.SourceId == warehouseId && a.TypeId != MovementTypeEnumDao.In).Sum(a => a.Quantity)
                    });
                }
            }
        }

        /// <summary>
        /// Add audit
        /// </summary>
        private async Task AddAudit(string action, Data.Product oldValue, Data.Product newValue)
        {
            // Records the change under the Product item name, keyed by `newValue.Id` and
            // attributed to `newValue.UserId`, or to user 1 when that is null. `newValue` must be
            // non-null because its Id and user are read.
            await AddAudit(action, ItemsEnum.Product.ToString(), newValue.Id, newValue.UserId ?? 1, oldValue, newValue);
        }

        /// <summary>
        /// A null `productId` is passed to the DAL as is; the rows are mapped with
        /// `ToProductAttachsList`.
        /// </summary>
        public async Task<ServiceMessage<Data.ProductAttach>> GetProductAttachsAsync(int? productId)
        {
            var message = new ServiceMessage<Data.ProductAttach>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                message.List = (await _miteNiaGestionDalService.Instance.GetProductAttachsAsync(productId)).ToProductAttachsList();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex, null);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        public async Task<ServiceMessage<Data.ProductAttach>> SaveProductAttachAsync(Data.ProductAttach productAttach)
        {
            var message = new ServiceMessage<Data.ProductAttach>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // `Guid.Empty` marks a new attachment. The fresh Guid is set first so the DAO sent
                // for the insert carries it, then it is replaced by the Id the DAL returns.
                if (productAttach.Id == Guid.Empty)
                {
                    productAttach.Id = Guid.NewGuid();
                    productAttach.Id = (await _miteNiaGestionDalService.Instance.CreateProductAttachAsync(productAttach.ToProductAttachDao())).Id;
                }
                else
                {
                    await _miteNiaGestionDalService.Instance.UpdateProductAttachAsync(productAttach.ToProductAttachDao());
                }
                // The caller's own object is returned, carrying the stored Id after a create.
                // Attachments are saved without an audit entry.
                message.List = new List<Data.ProductAttach> { productAttach };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex, null);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// The message has no List, and success only means the DAL delete did not throw.
        /// </summary>
        public async Task<ServiceMessage<Data.ProductAttach>> DeleteProductAttachAsync(Guid Id)
        {
            var message = new ServiceMessage<Data.ProductAttach>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                await _miteNiaGestionDalService.Instance.DeleteProductAttachAsync(Id);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex, null);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Unlike the other methods here, `Initialize` runs before the try, so an exception from it
        /// reaches the caller instead of becoming a failed message.
        /// </summary>
        public async Task<ServiceMessage<Data.ProductFamily>> GetProductsFamiliesAsync(int CompanyId)
        {
            Initialize();
            ServiceMessage<Data.ProductFamily> message = new ServiceMessage<Data.ProductFamily>();
            try
            {
                message.IsOperationSuccess = true;
                message.List = (await _miteNiaGestionDalService.Instance.GetProductFamiliesAsync(CompanyId)).ToProductsFamilies();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex, null);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Id 0 means create, and the Id returned by the DAL is written back onto the input.
        /// Families are saved without an audit entry.
        /// </summary>
        public async Task<ServiceMessage<Data.ProductFamily>> SaveProductFamilyAsync(Data.ProductFamily productFamily)
        {
            var message = new ServiceMessage<Data.ProductFamily>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                if (productFamily.Id == 0)
                {
                    productFamily.Id = (await _miteNiaGestionDalService.Instance.CreateProductFamilyAsync(productFamily.ToProductFamilyDao())).Id;
                }
                else
                {
                    await _miteNiaGestionDalService.Instance.UpdateProductFamilyAsync(productFamily.ToProductFamilyDao());
                }
                message.List = new List<Data.ProductFamily> { productFamily };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex, null);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// No List is returned, and no audit entry is written for family deletions.
        /// </summary>
        public async Task<ServiceMessage<Data.ProductFamily>> DeleteProductFamilyAsync(int Id)
        {
            var message = new ServiceMessage<Data.ProductFamily>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                await _miteNiaGestionDalService.Instance.DeleteProductFamilyAsync(Id);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex, null);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Both filters are optional and passed through as given, as in `GetProductWarehousesAsync`
        /// and `GetProductSuppliersAsync`.
        /// </summary>
        public async Task<ServiceMessage<Data.ProductPrice>> GetProductPricesAsync(int? id = null, int? productId = null)
        {
            var message = new ServiceMessage<Data.ProductPrice>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                message.List = (await _miteNiaGestionDalService.Instance.GetProductPricesAsync(id, productId)).ToProductPricesList();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex, null);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Saves a price and audits it under its product.
        /// </summary>
        public async Task<ServiceMessage<Data.ProductPrice>> SaveProductPriceAsync(Data.ProductPrice productPrice)
        {
            var message = new ServiceMessage<Data.ProductPrice>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                Data.ProductPrice oldValue = null;
                // The action is decided before the create branch, because a create assigns a
                // non-zero Id to `productPrice`.
                var action = productPrice.Id == 0 ? AuditActionEnum.Create.ToString() : AuditActionEnum.Update.ToString();
                if (productPrice.Id == 0)
                {
                    productPrice.Id = (await _miteNiaGestionDalService.Instance.CreateProductPriceAsync(productPrice.ToProductPriceDao())).Id;
                }
                else
                {
                    // The stored value is read before the update so the audit receives the
                    // previous state. On a create, `oldValue` stays null.
                    oldValue = (await _miteNiaGestionDalService.Instance.GetProductPricesAsync(id: productPrice.Id))?.ToProductPricesList()?.FirstOrDefault();
                    await _miteNiaGestionDalService.Instance.UpdateProductPriceAsync(productPrice.ToProductPriceDao());
                }
                message.List = new List<Data.ProductPrice> { productPrice };
                // The audit runs after the save and after `List` is set. If it throws, the message
                // becomes failed although the price was already stored.
                await AddAudit(action, oldValue, productPrice);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex, null);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        /// <summary>
        /// Add audit
        /// </summary>
        private async Task AddAudit(string action, Data.ProductPrice oldValue, Data.ProductPrice newValue)
        {
            // Price changes are audited under the Product item and keyed by `ProductId`, so they
            // appear in the owning product's history rather than under the price's own Id.
            await AddAudit(action, ItemsEnum.Product.ToString(), newValue.ProductId, newValue.UserId ?? 1, oldValue, newValue);
        }

        /// <summary>
        /// The price is read before deletion so the audit can record what was removed. If it no
        /// longer exists, the delete still runs but no audit is written. The user defaults to 1.
        /// </summary>
        public async Task<ServiceMessage<Data.ProductPrice>> DeleteProductPriceAsync(int id, int? userId = null)
        {
            var message = new ServiceMessage<Data.ProductPrice>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                var oldValue = (await _miteNiaGestionDalService.Instance.GetProductPricesAsync(id: id))?.ToProductPricesList()?.FirstOrDefault();
                await _miteNiaGestionDalService.Instance.DeleteProductPriceAsync(id);
                if (oldValue != null)
                    await AddAudit(AuditActionEnum.Delete.ToString(), ItemsEnum.Product.ToString(), oldValue.ProductId, userId ?? 1, oldValue, null);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex, null);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Returns supplier links filtered by the optional link Id or product Id, mapped with
        /// `ToProductSuppliersList`.
        /// </summary>
        public async Task<ServiceMessage<Data.ProductSupplier>> GetProductSuppliersAsync(int? id = null, int? productId = null)
        {
            var message = new ServiceMessage<Data.ProductSupplier>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                message.List = (await _miteNiaGestionDalService.Instance.GetProductSuppliersAsync(id, productId)).ToProductSuppliersList();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex, null);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Follows the same steps as `SaveProductPriceAsync`: the action is chosen from the
        /// incoming Id, the old value is read only for an update, and the audit runs last.
        /// </summary>
        public async Task<ServiceMessage<Data.ProductSupplier>> SaveProductSupplierAsync(Data.ProductSupplier productSupplier)
        {
            var message = new ServiceMessage<Data.ProductSupplier>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                Data.ProductSupplier oldValue = null;
                var action = productSupplier.Id == 0 ? AuditActionEnum.Create.ToString() : AuditActionEnum.Update.ToString();
                if (productSupplier.Id == 0)
                {
                    productSupplier.Id = (await _miteNiaGestionDalService.Instance.CreateProductSupplierAsync(productSupplier.ToProductSupplierDao())).Id;
                }
                else
                {
                    oldValue = (await _miteNiaGestionDalService.Instance.GetProductSuppliersAsync(id: productSupplier.Id))?.ToProductSuppliersList()?.FirstOrDefault();
                    await _miteNiaGestionDalService.Instance.UpdateProductSupplierAsync(productSupplier.ToProductSupplierDao());
                }
                message.List = new List<Data.ProductSupplier> { productSupplier };
                await AddAudit(action, oldValue, productSupplier);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex, null);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        /// <summary>
        /// Add audit
        /// </summary>
        private async Task AddAudit(string action, Data.ProductSupplier oldValue, Data.ProductSupplier newValue)
        {
            // Like the price overload, it keys the audit by `ProductId` under the Product item,
            // with user 1 when `UserId` is null.
            await AddAudit(action, ItemsEnum.Product.ToString(), newValue.ProductId, newValue.UserId ?? 1, oldValue, newValue);
        }

        /// <summary>
        /// The old row is fetched before the delete because it cannot be read afterwards. Without
        /// it, no audit entry is written.
        /// </summary>
        public async Task<ServiceMessage<Data.ProductSupplier>> DeleteProductSupplierAsync(int id, int? userId = null)
        {
            var message = new ServiceMessage<Data.ProductSupplier>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                var oldValue = (await _miteNiaGestionDalService.Instance.GetProductSuppliersAsync(id: id))?.ToProductSuppliersList()?.FirstOrDefault();
                await _miteNiaGestionDalService.Instance.DeleteProductSupplierAsync(id);
                if (oldValue != null)
                    await AddAudit(AuditActionEnum.Delete.ToString(), ItemsEnum.Product.ToString(), oldValue.ProductId, userId ?? 1, oldValue, null);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex, null);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Uses the two-filter DAL lookup. `CalculateSingleProductCmup` calls the DAL directly with
        /// a third warehouse argument to find one product-warehouse row.
        /// </summary>
        public async Task<ServiceMessage<Data.ProductWarehouse>> GetProductWarehousesAsync(int? id = null, int? productId = null)
        {
            var message = new ServiceMessage<Data.ProductWarehouse>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                message.List = (await _miteNiaGestionDalService.Instance.GetProductWarehousesAsync(id, productId)).ToProductWarehousesList();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex, null);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Also called by `CalculateSingleProductCmup` for each recalculated warehouse. An Id of 0
        /// creates the row, otherwise it is updated, and both cases end with an audit entry.
        /// </summary>
        public async Task<ServiceMessage<Data.ProductWarehouse>> SaveProductWarehouseAsync(Data.ProductWarehouse productWarehouse)
        {
            var message = new ServiceMessage<Data.ProductWarehouse>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                Data.ProductWarehouse oldValue = null;
                var action = productWarehouse.Id == 0 ? AuditActionEnum.Create.ToString() : AuditActionEnum.Update.ToString();
                if (productWarehouse.Id == 0)
                {
                    productWarehouse.Id = (await _miteNiaGestionDalService.Instance.CreateProductWarehouseAsync(productWarehouse.ToProductWarehouseDao())).Id;
                }
                else
                {
                    oldValue = (await _miteNiaGestionDalService.Instance.GetProductWarehousesAsync(id: productWarehouse.Id))?.ToProductWarehousesList()?.FirstOrDefault();
                    await _miteNiaGestionDalService.Instance.UpdateProductWarehouseAsync(productWarehouse.ToProductWarehouseDao());
                }
                message.List = new List<Data.ProductWarehouse> { productWarehouse };
                await AddAudit(action, oldValue, productWarehouse);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex, null);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        /// <summary>
        /// Add audit
        /// </summary>
        private async Task AddAudit(string action, Data.ProductWarehouse oldValue, Data.ProductWarehouse newValue)
        {
            // Stock row changes are logged under the owning product's Id, with user 1 when
            // `UserId` is null.
            await AddAudit(action, ItemsEnum.Product.ToString(), newValue.ProductId, newValue.UserId ?? 1, oldValue, newValue);
        }

        /// <summary>
        /// The row is read before deletion for the audit. A missing row still leads to the DAL
        /// delete call but produces no audit entry.
        /// </summary>
        public async Task<ServiceMessage<Data.ProductWarehouse>> DeleteProductWarehouseAsync(int id, int? userId = null)
        {
            var message = new ServiceMessage<Data.ProductWarehouse>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                var oldValue = (await _miteNiaGestionDalService.Instance.GetProductWarehousesAsync(id: id))?.ToProductWarehousesList()?.FirstOrDefault();
                await _miteNiaGestionDalService.Instance.DeleteProductWarehouseAsync(id);
                if (oldValue != null)
                    await AddAudit(AuditActionEnum.Delete.ToString(), ItemsEnum.Product.ToString(), oldValue.ProductId, userId ?? 1, oldValue, null);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex, null);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
    }
}
