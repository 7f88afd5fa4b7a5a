// Copies of members of MiteNiaGestionService cut out of MiteNiaGestionService.SupplierHave.cs because the member
// stands in another piece (the kept copy); left out of the build (see the .csproj).
//   SaveSupplierHaveAsync -> kept in MiteNiaGestionService_SupplierHave.cs
namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        /// <summary>
        /// Saves a supplier credit note header and assigns a number on create. It then audits the
        /// change, saves the note's lines when any are sent, and adjusts stock by comparing the
        /// closed status before and after the save.
        /// </summary>
        public async Task<ServiceMessage<SupplierHave>> SaveSupplierHaveAsync(SupplierHave supplierHave)
        {
            var message = new ServiceMessage<SupplierHave>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // On create this blank object stands in for the previous state, both in the "Add"
                // audit and in the closed-status check further down.
                var oldSupplierHave = new SupplierHave();

                if (supplierHave.Id == 0)
                {
                    // Both dates are set from DateTime.Now on create. They come from two separate
                    // reads of the clock.
                    supplierHave.DateCreation = DateTime.Now;
                    supplierHave.DateModification = DateTime.Now;
                    // The number comes from GetReference for credit notes in the note's own
                    // exercice. It is set before the insert so the stored record carries it.
                    supplierHave.Number =
                        await GetReference(ItemsEnum.SupplierHave, supplierHave.ExerciceId);
                    var savedSupplierHave =
                        await _miteNiaGestionDalService.Instance.CreateSupplierHaveAsync(
                            supplierHave.ToSupplierHaveDao());
                    supplierHave.Id = savedSupplierHave.Id;

                    await AddAudit("Add", oldSupplierHave, supplierHave);
                }
                else
                {
                    // On update only DateModification is refreshed. DateCreation keeps whatever
                    // the caller sent.
                    supplierHave.DateModification = DateTime.Now;
                    var savedSupplierHave =
                      await _miteNiaGestionDalService.Instance.GetSupplierHavesAsync(supplierHave.Id);
                    // The stored record becomes the old state, so the audit and any stock rollback
                    // work from what was saved, not from the incoming object.
                    oldSupplierHave = savedSupplierHave.List.FirstOrDefault().ToSupplierHave();

                    await _miteNiaGestionDalService.Instance.UpdateSupplierHaveAsync(
                        supplierHave.ToSupplierHaveDao());
                    await AddAudit("Update", oldSupplierHave, supplierHave);
                }

                // The line save is skipped when HaveItems is null or empty, so a header-only save
                // does not call UpdateSupplierHaveItemsAsync.
                if (supplierHave.HaveItems != null && supplierHave.HaveItems.Count > 0)
                {
                    await UpdateSupplierHaveItemsAsync(supplierHave.Id, supplierHave.HaveItems);

                }

                // The stock effect of a previously closed note is undone before the new state is
                // applied. If the note was closed and stays closed, the old stock effect is rolled
                // back and the new one applied. If it goes from closed to open, only the rollback
                // runs. If it goes from open to closed, only Update_stock runs.
                if (oldSupplierHave.StatusId == (int)StatusSupplierHaveEnum.Cloturer)
                {
                    await Rollback_Stock(oldSupplierHave);
                }

                if (supplierHave.StatusId == (int)StatusSupplierHaveEnum.Cloturer)
                {
                    // update movement and stock
                    await Update_stock(supplierHave);
                }

                message.List = new List<SupplierHave>() { supplierHave };
            }
            catch (Exception ex)
            {
                Common.Log.Logger.TraceLog(Common.Log.LProjectEnum.MiteNia_Gestion_Service, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
    }
}
