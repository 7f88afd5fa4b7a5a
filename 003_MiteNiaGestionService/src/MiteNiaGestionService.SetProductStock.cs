/*
 * Records a stock change for one product as stock movements carrying the product's weighted
 * average cost. An incoming quantity becomes one movement into a warehouse, creating a default
 * warehouse when the product has none and the passed list is empty. An outgoing quantity is spread
 * over the product's warehouses from the fullest down, one movement per warehouse drawn from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Gestion.Dal;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Gestion.Service.Interface;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.Gestion.Dal.Dao;
using System.ServiceModel;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService : IMiteNiaGestionService
    {
        #region Private methods
        /// <summary>
        /// Returns without saving for an unknown product, one without stock management, or a type
        /// other than In or Out. warehouseList is changed in place when a warehouse is created.
        /// With number left at "", Reference ends in "N° ".
        /// </summary>
        private async Task SetProductStockAsync(List<WarehouseDao> warehouseList, CompanyDao company, int productId, double quantity, double price, MovementTypeEnum type, int exericeId, int? invoiceId = null, int? deliveryId = null, int? recieptId = null, int? haveId = null, string number = "")
        {
            var product = (await _miteNiaGestionDalService.Instance.GetProductsAsync(productId))?.List.ToProductsList()?.FirstOrDefault();

            if (product == null || !product.HasStockManagement) return;

            var productWarehouses = await _miteNiaGestionDalService.Instance.GetProductWarehousesAsync(null, productId);

            // One movement object is built and reused: the In branch saves it once, while the Out
            // branch overwrites Quantity, SourceId and Id before each save. OldCmup falls back to
            // the buying price while Cmup is 0.
            var stockMovement = new Data.StockMovement
            {
                Date = DateTime.UtcNow,
                TypeId = type,
                ProductId = productId,
                Product = product,
                WithoutTaxUnitPrice = price,
                Quantity = quantity,
                InvoiceId = invoiceId,
                DeliveryId = deliveryId,
                ReceiptId = recieptId,
                HaveId = haveId,
                ExerciceId = exericeId,
                Reference = "Mise à jour par la piece N° " + number,
                IgnoreTransaction = true,
                OldCmup = product.Cmup != 0 ? product.Cmup : product.BuyingPrice,
                OldQuantity = product.Stock
            };

            // Weighted average cost. Example: old cost 10 for 5 units, plus 5 units at 16, gives
            // (50 + 80) / 10 = 13. If old and incoming quantities add up to zero, the incoming
            // price is used.
            if (type == MovementTypeEnum.In)
                stockMovement.Cmup = (stockMovement.OldQuantity + stockMovement.Quantity) != 0 ? (stockMovement.OldCmup * stockMovement.OldQuantity + stockMovement.WithoutTaxUnitPrice * stockMovement.Quantity) / (stockMovement.OldQuantity + stockMovement.Quantity) : stockMovement.WithoutTaxUnitPrice;
            else
                stockMovement.Cmup = stockMovement.OldCmup;

            if (type == MovementTypeEnum.In)
            {
                // A product already held somewhere receives into the first warehouse row returned
                // for it, whatever that row's stock.
                if (productWarehouses != null && productWarehouses.Any())
                    stockMovement.TargetId = productWarehouses.FirstOrDefault().WarehouseId;
                else
                {
                    // Otherwise the list's default warehouse is preferred, then its first entry.
                    var warehouse = warehouseList.FirstOrDefault(a => a.IsDefault) ?? warehouseList.FirstOrDefault();

                    //Create default warehouse.
                    if (warehouse == null)
                    {
                        // The object returned by CreateWarehouseAsync replaces the built one, and
                        // its Id becomes the target.
                        warehouse = GetDefaultWarehouse(company);
                        var newWarehouse = await _miteNiaGestionDalService.Instance.CreateWarehouseAsync(warehouse);
                        warehouse = newWarehouse;

                        // Added to the caller's list so later calls sharing that list find it
                        // instead of creating another.
                        warehouseList.Add(warehouse);
                    }

                    stockMovement.TargetId = warehouse.Id;
                }

                await SaveStockMovementAsync(stockMovement);
            }
            else if (type == MovementTypeEnum.Out)
            {
                //Deleted quantity decremented for each warehouse.
                var currentQuantity = quantity;

                // With no warehouse rows, the exit returns without saving or throwing.
                if (productWarehouses == null) return;

                // Fullest first. Example: an exit of 8 over stocks 5, 4 and 0 takes 5 from the
                // first and 3 from the second, then stops.
                foreach (var productWarehouse in productWarehouses?.OrderByDescending(a => a.Stock)?.AsEnumerable())
                {

                    // Empty or negative warehouses are skipped.
                    if (productWarehouse.Stock > 0)
                    {
                        //Calculate the quantity to remove from the warehouse.
                        stockMovement.Quantity = currentQuantity <= productWarehouse.Stock ? currentQuantity : productWarehouse.Stock;
                        currentQuantity = currentQuantity - stockMovement.Quantity;

                        stockMovement.SourceId = productWarehouse.WarehouseId;
                        stockMovement.Id = 0;
                        await SaveStockMovementAsync(stockMovement);
                    }

                    // Stops once the requested quantity is covered, leaving the remaining
                    // warehouses untouched.
                    if (currentQuantity <= 0)
                        break;
                }

                // An exit larger than the positive stock is refused, as a movement that would leave
                // a warehouse negative is.
                if (currentQuantity > 0)
                    throw new OperationCanceledException("Invalid_Stock_State");
            }
        }
        #endregion
    }
}
