/*
 * Undoes one stock movement by loading it, putting its quantity back into the per-warehouse stock
 * rows and the product's overall stock, and then deleting the movement record. Warehouse rows are
 * adjusted first and the product total second. The movement is deleted last, so it is removed only
 * if every stock check before it passes.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MovementTypeEnumDao = MiteNia.Gestion.Dal.Dao.Enum.MovementTypeEnumDao;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        #region Methods

        private async Task RevertStockMovementAsync(int Id)
        {
            // Only the first movement returned for this Id is used.
            var stockMovementResult =
                await
                    _miteNiaGestionDalService.Instance.GetStockMovementsAsync(Id,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        1,
                        200);

            var stockMovement = stockMovementResult.List.FirstOrDefault();

            var productResult =
                await
                    _miteNiaGestionDalService.Instance.GetProductsAsync(stockMovement.ProductId,
                        null,
                        null,
                        null,
                        null,
                        null,
                        false,
                        null,
                        null,
                        1,
                        200);

            var productDao = productResult?.List?.FirstOrDefault();

            var productWarehouses =
                await
                    _miteNiaGestionDalService.Instance.GetProductWarehousesAsync(null, stockMovement.ProductId);

            // Any type other than In is treated as having drawn from SourceId, so its quantity is
            // added back to that warehouse, and nothing changes if the product has no row there;
            // e.g. an Out of 5 from a row holding 10 leaves 15.
            if (stockMovement.TypeId != MovementTypeEnumDao.In)
            {
                if (productWarehouses.Any(x => x.WarehouseId == stockMovement.SourceId))
                {
                    var productWarehouse =
                        productWarehouses.FirstOrDefault(x => x.WarehouseId == stockMovement.SourceId);

                    productWarehouse.Stock += stockMovement.Quantity;

                    await _miteNiaGestionDalService.Instance.UpdateProductWarehouseAsync(productWarehouse);
                }
            }

            // Any type other than Out is treated as having delivered to TargetId, so the quantity
            // is taken off there. A result below zero throws, which skips the product update and
            // the delete.
            if (stockMovement.TypeId != MovementTypeEnumDao.Out)
            {
                if (productWarehouses.Any(x => x.WarehouseId == stockMovement.TargetId))
                {
                    var productWarehouse =
                        productWarehouses.FirstOrDefault(x => x.WarehouseId == stockMovement.TargetId);

                    productWarehouse.Stock -= stockMovement.Quantity;

                    if (productWarehouse.Stock < 0)
                    {
                        throw new OperationCanceledException("Invalid_Stock_State");
                    }

                    await _miteNiaGestionDalService.Instance.UpdateProductWarehouseAsync(productWarehouse);
                }
            }

            // The product total changes only for In and Out, and any other type leaves it as it
            // is. An In of 5 on a total of 3 gives -2 and throws.
            if (stockMovement.TypeId == MovementTypeEnumDao.In)
            {
                productDao.Stock -= stockMovement.Quantity;

                if (productDao.Stock < 0)
                {
                    throw new OperationCanceledException("Invalid_Stock_State");
                }
            }
            else if (stockMovement.TypeId == MovementTypeEnumDao.Out)
            {
                productDao.Stock += stockMovement.Quantity;
            }

            // A fresh Etag marks the product row as changed before it is saved.
            productDao.Etag = Guid.NewGuid();

            await _miteNiaGestionDalService.Instance.UpdateProductAsync(productDao);

            await _miteNiaGestionDalService.Instance.DeleteStockMovementAsync(Id);
        }

        #endregion
    }
}
