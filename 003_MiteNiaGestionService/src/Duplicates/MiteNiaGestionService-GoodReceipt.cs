// Copies of members of MiteNiaGestionService cut out of MiteNiaGestionService-GoodReceipt.cs because the member
// stands in another piece (the kept copy); left out of the build (see the .csproj).
//   SaveGoodReceiptAsync -> kept in MiteNiaGestionService_GoodReceipt.cs
namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        /// <summary>
        /// Purpose : Create or Update GoodReceipt to database
        /// </summary>
        /// <param name="goodReceipt">GoodReceipt which must be save</param>
        /// <returns>Service Message returned with created or updated item</returns>
        public async Task<ServiceMessage<Data.GoodReceipt>> SaveGoodReceiptAsync(Data.GoodReceipt goodReceipt)
        {
            var message = new ServiceMessage<Data.GoodReceipt>();
            try
            {
                Initialize();
                // IsOperationSuccess is set first and reset to false in the catch, so it stays
                // true only when the whole save succeeds.
                message.IsOperationSuccess = true;
                // The async flow option keeps one ambient transaction across the awaits, so the
                // numbering, the write, the audit and the stock update commit or roll back
                // together.
                using (var scope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    var receipt = Assembler.Assembler.ToGoodReceiptDao(goodReceipt);
                    // An Id of 0 means a new receipt: it gets a number from its exercise's
                    // sequence, today's date and an unvalidated state; the Id and Number are then
                    // copied back for the audit and the stock update.
                    if (receipt.Id == 0)
                    {
                        receipt.Number = await GetReference(ItemsEnum.GoodReceipt, receipt.ExerciceId);
                        receipt.Date = DateTime.Today;
                        receipt.IsValidated = false;
                        await _miteNiaGestionDalService.Instance.CreateGoodReceiptAsync(receipt);
                        goodReceipt.Id = receipt.Id;
                        goodReceipt.Number = receipt.Number;
                       
                        await AddAudit("Add", null, goodReceipt);
                        await Update_stock(goodReceipt);
                    }
                    else
                    {
                        // The stored receipt is read before the update to serve as the old value
                        // in the audit entry.
                        var oldReceiptDao = await _miteNiaGestionDalService.Instance.GetGoodReceiptsAsync(receipt.Id);
                        var oldReceipt = Assembler.Assembler.ToGoodReceiptView(oldReceiptDao.List.FirstOrDefault());
                        oldReceipt.Number = oldReceiptDao.List.FirstOrDefault().Number;
                        oldReceipt.UserId = goodReceipt.UserId;

                        // An update needs the Etag concurrency token, and it is refused without
                        // one.
                        if (receipt.Etag == null)
                            throw new InvalidOperationException("Les modifications ne sont pas enregistrées, l'opération de mise à jour d'un bon de Réception nécessite le champ Etag");

                        var returnVal = await _miteNiaGestionDalService.Instance.UpdateGoodReceiptAsync(receipt);
                        
                        // A false result means the stored record changed since it was read;
                        // throwing leaves the scope uncompleted, so the writes are rolled back.
                        if (!returnVal)
                        { 
                           throw new InvalidOperationException("Impossible de modifier ce bon de Réception car une autre modification a été déjà effectuée, Veuillez Actualiser SVP !");
                        }

                        await AddAudit("Update", oldReceipt, goodReceipt);
                        await Update_stock(goodReceipt);
                    }
                    // Without this call, disposing the scope rolls back every write above.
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
