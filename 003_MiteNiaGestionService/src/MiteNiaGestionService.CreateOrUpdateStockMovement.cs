/*
 * Records a stock movement and, for a new one, brings warehouse and product stock into line with
 * it. A zero Id marks a new movement: it gets a reference number and is saved, and its generated
 * Id is copied back onto the caller's object. Only after that are the warehouse rows and then the
 * product updated. A nonzero Id just stores the movement as given. Each write is a separate DAL
 * call made in order, so a later exception comes after the movement row already exists.
 */
using MiteNia.Common.Communication;
using MiteNia.Common.Exception;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.Gestion.Service.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Transactions;

namespace MiteNia.Gestion.Service
{
    /// <summary>
    /// MiteNia gestion service.
    /// </summary>
    public partial class MiteNiaGestionService : IMiteNiaGestionService
    {
        #region Public Methods

        #region Supplier

        #endregion Supplier

        #region Stock Movement

        /// <summary>
        /// Create or update stock movement.
        /// </summary>
        /// <param name="stockMovement">Stock movement.</param>
        public async Task CreateOrUpdateStockMovementAsync(StockMovement stockMovement)
        {
            // Only new movements, with Id 0, change any stock; edits take the else branch.
            if (stockMovement.Id == 0)
            {
                // The number is drawn from the exercise's reference sequence before the insert, so
                // the stored row carries it.
                stockMovement.Number = await GetReference(ItemsEnum.StockMouvment, stockMovement.ExerciceId);
                StockMovementDao stockMovementDao = await _miteNiaGestionDalService.Instance.CreateStockMovementAsync(Assembler.Assembler.ToStockMovementDao(stockMovement));
                stockMovement.Id = stockMovementDao.Id;
                List<ProductWarehouseDao> productWarehouses = await _miteNiaGestionDalService.Instance.GetProductWarehousesAsync(productId: stockMovement.ProductId);
                // Every type except Out credits the target warehouse. A transfer of 5 therefore
                // adds 5 here and also takes 5 from the source in the block below.
                if (stockMovement.TypeId != MovementTypeEnum.Out)
                {
                    var pro = productWarehouses.Any(p => p.WarehouseId == stockMovement.TargetId);
                    if (pro)
                    {
                        ProductWarehouseDao productWarehouseDao = productWarehouses.FirstOrDefault(p => p.WarehouseId == stockMovement.TargetId);
                        productWarehouseDao.Stock += stockMovement.Quantity;
                        await _miteNiaGestionDalService.Instance.UpdateProductWarehouseAsync(productWarehouseDao);
                    }
                    else
                    {
                        // With no row yet for this product in the target warehouse, the quantity
                        // becomes its opening stock; TargetId.Value throws if TargetId is null.
                        await _miteNiaGestionDalService.Instance.CreateProductWarehouseAsync(new ProductWarehouseDao { ProductId = stockMovement.ProductId, WarehouseId = stockMovement.TargetId.Value, Stock = stockMovement.Quantity });
                    }
                }

                if (stockMovement.TypeId != MovementTypeEnum.In)
                {
                    // Every type except In debits the source warehouse, which must already hold a
                    // row for the product.
                    if (productWarehouses.Any(p => p.WarehouseId == stockMovement.SourceId))
                    {
                        ProductWarehouseDao productWarehouseDao = productWarehouses.FirstOrDefault(p => p.WarehouseId == stockMovement.SourceId);
                        productWarehouseDao.Stock -= stockMovement.Quantity;
                        // Stock 3 minus quantity 5 gives -2, which throws before the row is
                        // written; earlier steps in this call have already run.
                        if (productWarehouseDao.Stock < 0)
                        {
                            throw new OperationCanceledException("Invalid_Stock_State");
                        }
                        await _miteNiaGestionDalService.Instance.UpdateProductWarehouseAsync(productWarehouseDao);
                    }
                    else
                    {
                        throw new OperationCanceledException("Le produit n'existe pas dans cette entrepôt");
                    }
                }

                // Takes the first product from a listing filtered by the movement's product id; if
                // none comes back, productDao is null and the next line throws.
                ProductDao productDao = (await _miteNiaGestionDalService.Instance.GetProductsAsync(stockMovement.ProductId, page: 1, size: 200))?.List?.FirstOrDefault();
                // The product's Cmup is replaced by the movement's value on every new movement.
                productDao.Cmup = stockMovement.Cmup;
                // The product's overall stock changes only for In and Out; other types just move
                // quantity between warehouses.
                if (stockMovement.TypeId == MovementTypeEnum.In)
                {
                    productDao.Stock += stockMovement.Quantity;
                }
                else if (stockMovement.TypeId == MovementTypeEnum.Out)
                {
                    productDao.Stock -= stockMovement.Quantity;
                    if (productDao.Stock < 0)
                    {
                        throw new OperationCanceledException("Invalid_Stock_State");
                    }
                }
                // A fresh Etag is written with every product update.
                productDao.Etag = Guid.NewGuid();
                await _miteNiaGestionDalService.Instance.UpdateProductAsync(productDao);
            }
            else
            {
                // Stock is not recomputed for an edited movement, so a changed quantity leaves
                // warehouse and product stock as they were.
                await _miteNiaGestionDalService.Instance.UpdateStockMovementAsync(Assembler.Assembler.ToStockMovementDao(stockMovement));
            }
        }
        #endregion Stock Movement

        #endregion Public Methods
    }
}
