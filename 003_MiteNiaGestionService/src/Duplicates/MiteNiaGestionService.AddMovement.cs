// Members of MiteNiaGestionService cut out of MiteNiaGestionService.AddMovement.cs: each is another name for a member
// that stands in another piece; left out of the build (see the .csproj).
//   AddStockMovement -> MiteNiaGestionService.SetProductStock.cs (SetProductStockAsync: same twelve parameters, current data model; AddStockMovement was never called)
namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        /// <summary>
        /// Adds the stock movement.
        /// </summary>
        /// <param name="warehouseList">The warehouse list.</param>
        /// <param name="company">The company.</param>
        /// <param name="productId">The product identifier.</param>
        /// <param name="quantity">The quantity.</param>
        /// <param name="price">The price.</param>
        /// <param name="type">The type.</param>
        /// <param name="exericeId">The exerice identifier.</param>
        /// <param name="invoiceId">The invoice identifier.</param>
        /// <param name="deliveryId">The delivery identifier.</param>
        /// <param name="recieptId">The reciept identifier.</param>
        /// <param name="haveId">The have identifier.</param>
        /// <param name="number">The number.</param>
        private async Task AddStockMovement(List<WarehouseDao> warehouseList, CompanyDao company,
                                     int productId, double quantity, double price, MovementTypeEnum type,
                                     int exericeId, int? invoiceId, int? deliveryId, int? recieptId,
                                     int? haveId, string number)
        {
            Product product = null;

            // A product with this id must exist: its threshold is copied to new warehouse rows and
            // to the movement, and its id and description go on the movement.
            var product_dao = (await _miteNiaGestionDalService.Instance.GetProductsAsync(productId, null, null, null, null, null, null, false)).List.FirstOrDefault();

            var product_warehouse_List = new List<ProductWarehouseDao>();

            // An input adds the quantity to every warehouse in the list; any other type changes
            // only the first warehouse, so the list must not be empty.
            if (type.Equals(MovementTypeEnum.Input))
            {
                foreach (var warehouseDao in warehouseList)
                {
                    var product_warehouse_dao = await _miteNiaGestionDalService.Instance.GetProductWarehouseAsync(productId, warehouseDao.Id);
                    // A product with no row in this warehouse gets one, which holds the incoming
                    // quantity as its stock.
                    if (product_warehouse_dao == null)
                    {
                        product_warehouse_dao = new ProductWarehouseDao
                        {
                            Etag = Guid.NewGuid(),
                            WarehouseId = warehouseDao.Id,
                            ProductId = productId,
                            ThreshHold = product_dao.ThreshHold,
                            Quantity = quantity
                        };
                        product_warehouse_dao = await _miteNiaGestionDalService.Instance.AddProductWarehouseAsync(product_warehouse_dao);

                    }
                    else
                    {
                        var actualQuantity = product_warehouse_dao.Quantity;
                        var realQuantity = actualQuantity + quantity;
                        // A total above 2^31 or below -2^31 is stored as 0 rather than capped:
                        // 2147483640 held plus 10 gives 2147483650, which is written as 0.
                        product_warehouse_dao.Quantity = realQuantity > Math.Pow(2, 31) ? 0 : realQuantity < -Math.Pow(2, 31) ? 0 : realQuantity;
                        product_warehouse_dao = await _miteNiaGestionDalService.Instance.UpdateProductWarehouseAsync(product_warehouse_dao);

                    }

                    // The helper receives the row's quantity after the write, not the amount
                    // added.
                    QuantityReorderHelper.IncreaseQuantity(product_warehouse_dao.ProductId, product_warehouse_dao.Quantity);

                    // Every row that is touched is collected, so it can be linked to the movement
                    // at the end.
                    product_warehouse_List.Add(product_warehouse_dao);
                }
            }
            else
            {
                var product_warehouse_dao = await _miteNiaGestionDalService.Instance.GetProductWarehouseAsync(productId, warehouseList.First().Id);
                // With no row in this warehouse, a new one starts at the exit quantity when that
                // quantity is negative (-4 gives -4) and at 0 otherwise.
                if (product_warehouse_dao == null)
                {
                    product_warehouse_dao = new ProductWarehouseDao
                    {
                        Etag = Guid.NewGuid(),
                        Mvt_Etag = Guid.NewGuid(),
                        WarehouseId = warehouseList.First().Id,
                        ProductId = productId,
                        ThreshHold = product_dao.ThreshHold,
                        Quantity = quantity < 0 ? quantity : 0
                    };
                    product_warehouse_dao = await _miteNiaGestionDalService.Instance.AddProductWarehouseAsync(product_warehouse_dao);
                }
                else
                {
                    // The quantity as it was before any change is kept here, because the write
                    // below may change the record first.
                    var actualQuantity = product_warehouse_dao.Quantity;
                    // Positive stock is written first as what remains, or 0 when the exit takes
                    // more than is held, e.g. 10 held minus 3 leaves 7.
                    if (actualQuantity > 0)
                    {
                        product_warehouse_dao.Quantity = Math.Max(actualQuantity + quantity, 0);
                        product_warehouse_dao = await _miteNiaGestionDalService.Instance.UpdateProductWarehouseAsync(product_warehouse_dao);
                    }

                    // A zero or negative total is written again as the signed total, so stock can
                    // go below zero: 2 held minus 5 is first written as 0 above, then as -3 here;
                    // 0 held minus 5 skips the first write and gives -5.
                    var realQuantity = actualQuantity + quantity;
                    if (realQuantity <= 0)
                    {
                        product_warehouse_dao.Quantity = realQuantity < -Math.Pow(2, 31) ? 0 : realQuantity;
                        product_warehouse_dao = await _miteNiaGestionDalService.Instance.UpdateProductWarehouseAsync(product_warehouse_dao);
                    }
                }

                // As for inputs, the helper gets the row's resulting quantity.
                QuantityReorderHelper.IncreaseQuantity(product_warehouse_dao.ProductId, product_warehouse_dao.Quantity);

                product_warehouse_List.Add(product_warehouse_dao);
            }

            // The movement keeps the signed quantity and the price as given, and any type other
            // than Input is recorded as an output; the description joins the type's text, the
            // document number, today's UTC date as dd/MM/yyyy and the product description.
            var stockMovementDao = new StockMovementDao
            {
                Etag = Guid.NewGuid(),
                ItemId = product_dao.Id,
                StockMovementTypeId = MovementTypeEnumDao.Product,
                Quantity = quantity,
                Price = price,
                ThreshHold = product_dao.ThreshHold,
                Description = string.Format("{0} numéro {1} du {2} du produit {3}",
                    ConvertEnum.ToString(type),
                    number,
                    DateTime.UtcNow.ToString("dd/MM/yyyy"),
                    product_dao.Description),
                CreatedDate = DateTime.UtcNow,
                ExerciceId = exericeId,
                CompanyTypeId = 1,
                MovementTypeId = type.Equals(MovementTypeEnum.Input) ? MovementTypeEnumDao.Input : MovementTypeEnumDao.Output,
                IdInvoice = invoiceId,
                IdDelivery = deliveryId,
                IdRecieption = recieptId,
                IdHave = haveId
            };
            // The movement is written before the rows are linked, because the Etag and description
            // put on each row come from the stored movement in the response.
            var response = await _miteNiaGestionDalService.Instance.AddStockMovementAsync(stockMovementDao);
            foreach (var product_warehouse in product_warehouse_List)
            {
                product_warehouse.Mvt_Etag = response.Content.Etag;
                product_warehouse.Description = response.Content.Description;

                // Each row is written once more, so its last write is the one that carries the
                // movement's Etag and description.
                await _miteNiaGestionDalService.Instance.UpdateProductWarehouseAsync(product_warehouse);
            }
        }
    }
}
