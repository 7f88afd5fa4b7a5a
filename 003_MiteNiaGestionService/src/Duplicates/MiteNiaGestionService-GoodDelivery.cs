// Copies of members of MiteNiaGestionService cut out of MiteNiaGestionService-GoodDelivery.cs because the member
// stands in another piece (the kept copy); left out of the build (see the .csproj).
//   DeleteGoodDeliveryItemAsync -> kept in MiteNiaGestionService.CustomerDocumentDeletes.cs
//   GetGoodDeliveryItemsAsync -> kept in MiteNiaGestionService.CustomerDocumentLines.cs
//   SaveGoodDeliveryAsync -> kept in MiteNiaGestionService.SaveCustomerOrderLineAndDelivery.cs
namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        /// <summary>
        /// Purpose : Delete GoodDeliveryItem
        /// </summary>
        /// <param name="id">Id is used for delete</param>
        /// <returns>Service Message returned with deleted item</returns>
        public async Task<ServiceMessage<Data.GoodDeliveryItem>> DeleteGoodDeliveryItemAsync(int id, int? userId = null)
        {
            // The message is returned in every case, so callers read IsOperationSuccess and
            // ErrorMessage instead of catching exceptions.
            var message = new ServiceMessage<Data.GoodDeliveryItem>();
            try
            {
                Initialize();
                // Success is set before the work, so it stays true only when no step below throws;
                // the catch block turns it back to false.
                message.IsOperationSuccess = true;
                // The item is deleted first and then read again by the same id, and the assembled
                // view is passed to the audit as the old value with no new value.
                await _miteNiaGestionDalService.Instance.DeleteGoodDeliveryItemAsync(id);
                var oldDeliveryItem = Assembler.Assembler.ToGoodDeliveryItemView((await _miteNiaGestionDalService.Instance.GetGoodDeliveryItemsAsync(id)).FirstOrDefault());
                // The audit entry gets the caller's user id, which may be null.
                oldDeliveryItem.UserId = userId;
                await AddAudit("Delete", oldDeliveryItem, null);
            }
            catch (Exception ex)
            {
                // Any failure, including one from Initialize, is logged under the service project,
                // and its text is returned as ErrorMessage; nothing is rethrown.
                Logger.TraceLog(LProjectEnum.MiteNiaGestionService, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        /// <summary>
        /// Purpose : Get GoodDeliveryItem from database
        /// </summary>
        /// <param name="page">Page</param>
        /// <param name="size">Size</param>
        /// <returns>Service Message returned with GoodDeliveryItem data</returns>
        public async Task<ServiceMessage<Data.GoodDeliveryItem>> GetGoodDeliveryItemsAsync(int? id = null, int? deliveryId = null)
        {
            var message = new ServiceMessage<Data.GoodDeliveryItem>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // Both filters go unchanged to the data layer, and the assembler turns the
                // returned records into one list of service objects.
                message.List =
                    Assembler.Assembler.ToGoodDeliveryItemsList(await
                        _miteNiaGestionDalService.Instance.GetGoodDeliveryItemsAsync(id, deliveryId));
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.MiteNiaGestionService, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        /// <summary>
        /// Purpose : Create or Update GoodDelivery to database
        /// </summary>
        /// <param name="goodDelivery">GoodDelivery which must be save</param>
        /// <returns>Service Message returned with created or updated item</returns>
        public async Task<ServiceMessage<Data.GoodDelivery>> SaveGoodDeliveryAsync(Data.GoodDelivery goodDelivery)
        {
            var message = new ServiceMessage<Data.GoodDelivery>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // TransactionScopeAsyncFlowOption.Enabled lets the ambient transaction follow the
                // awaits below, so the numbering, the insert or update, the audit and the stock
                // update commit together; without it, the scope would not flow to the
                // continuations.
                using (var scope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    var delivery = Assembler.Assembler.ToGoodDeliveryDao(goodDelivery);
                    // An Id of 0 marks a new delivery note: it gets the next reference for its
                    // exercise, today's date and an unvalidated state, whatever the caller sent
                    // for these.
                    if (delivery.Id == 0)
                    {
                        delivery.Number = await GetReference(ItemsEnum.GoodDelivery, delivery.ExerciceId);
                        delivery.Date = DateTime.Today;
                        delivery.IsValidated = false;
                        await _miteNiaGestionDalService.Instance.CreateGoodDeliveryAsync(delivery);
                        // The generated Id and Number are copied back onto the caller's object,
                        // because the audit and the stock update below work from that object, not
                        // from the record.
                        goodDelivery.Id = delivery.Id;
                        goodDelivery.Number = delivery.Number;
                        await AddAudit("Add", null, goodDelivery);
                        await Update_stock(goodDelivery);
                    }
                    else
                    {
                        // The stored delivery is read before the update, so the audit compares the
                        // values from before the change with the ones being saved.
                        var oldDeliveryDao = await _miteNiaGestionDalService.Instance.GetGoodDeliverysAsync(delivery.Id);
                        var oldDelivery = Assembler.Assembler.ToGoodDeliveryView(oldDeliveryDao.List.FirstOrDefault());
                        oldDelivery.Number = oldDeliveryDao.List.FirstOrDefault().Number;
                        oldDelivery.UserId = goodDelivery.UserId;

                        // The Etag is the concurrency token, and an update without one is refused
                        // before anything is written.
                        if (delivery.Etag == null)
                            throw new InvalidOperationException("Les modifications ne sont pas enregistrées, l'opération de mise à jour d'un bon de livraison nécessite le champ Etag");

                        var returnVal = await _miteNiaGestionDalService.Instance.UpdateGoodDeliveryAsync(delivery);
                        
                        // A false result is taken to mean the record was changed elsewhere since
                        // it was read; throwing here leaves the scope uncompleted, so nothing from
                        // this save is kept.
                        if (!returnVal)
                        { 
                           throw new InvalidOperationException("Impossible de modifier ce bon de livraison car une autre modification a été déjà effectuée, Veuillez Actualiser SVP !");
                        }

                        await AddAudit("Update", oldDelivery, goodDelivery);
                        await Update_stock(goodDelivery);
                    }
                    // Complete is reached only when no step threw; leaving the using block without
                    // it rolls back every write made in the scope.
                    scope.Complete();
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.MiteNiaGestionService, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }            
            return message;
        }
    }
}
