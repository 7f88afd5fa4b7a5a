// Copies of members of MiteNiaGestionService cut out of MiteNiaGestionService.SaveCustomerOrderLineAndDelivery.cs because the member
// stands in another piece (the kept copy); left out of the build (see the .csproj).
//   SaveGoodDeliveryItemAsync -> kept in MiteNiaGestionService-GoodDelivery.cs
namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        /// <summary>
        /// Inserts the delivery line when its Id is 0 (the default for int) and updates it
        /// otherwise. Each path writes an audit entry. Every exception is caught and logged, then
        /// returned as IsOperationSuccess false with the exception message, so callers must test
        /// the flag instead of catching.
        /// </summary>
        public async Task<ServiceMessage<GoodDeliveryItem>> SaveGoodDeliveryItemAsync(GoodDeliveryItem goodDeliveryItem)
        {
            var ret = new ServiceMessage<GoodDeliveryItem>();
            try
            {
                // Runs before any DAL access in the method.
                Initialize();

                // The flag is set to true first, and only the catch turns it back to false. If the
                // insert succeeds but AddAudit then throws, the new row stays in the database
                // while the result reports failure.
                ret.IsOperationSuccess = true;
                if (goodDeliveryItem.Id == default(int))
                {
                    // item is the same reference as goodDeliveryItem. Writing item.Id therefore
                    // puts the new id on the caller's object, which is also the one returned in
                    // List.
                    var item = goodDeliveryItem;
                    var id = await _miteNiaGestionDalService.Instance.CreateGoodDeliveryItemAsync(goodDeliveryItem.ToGoodDeliveryItemDao());
                    item.Id = id.Id;
                    await AddAudit("ItemAdd", null, goodDeliveryItem);
                }
                else
                {
                    // The stored row is read before the update so the audit gets the state before
                    // the change. If the lookup finds nothing, or returns no list, storedItem is
                    // null and AddAudit receives null as the old value.
                    var lastStateGoodDeliveryItem = await GetGoodDeliveryItemsAsync(goodDeliveryItem.Id);
                    var storedItem = lastStateGoodDeliveryItem?.List?.FirstOrDefault();
                    await _miteNiaGestionDalService.Instance.UpdateGoodDeliveryItemAsync(goodDeliveryItem.ToGoodDeliveryItemDao());
                    await AddAudit("ItemUpdate", storedItem, goodDeliveryItem);
                }

                // The list always holds the input object itself, with the new id after an insert,
                // not a fresh read from the database.
                ret.List = new List<GoodDeliveryItem>() { goodDeliveryItem };
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.Gestion, e);
                ret.IsOperationSuccess = false;
                ret.ErrorMessage = e.Message;
            }
            return ret;
        }
    }
}
