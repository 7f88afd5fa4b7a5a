/*
 * Saves a SupplierHave and its items inside one ambient transaction, so the header, the items, the
 * audit and any stock change succeed or fail together. A new record gets a number when it has
 * none, a fresh Etag and an "Add" audit. An existing record is first compared with the stored Etag
 * and is audited as "Update", "Validate" or "Devalidate" depending on whether IsValidated changed.
 * Stock is applied or rolled back only on that change, or when a record is created already
 * validated. Any exception skips Complete, which undoes the enlisted writes, and turns into an
 * error message.
 */
namespace MiteNia.Gestion.Service
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Transactions;

    using MiteNia.Common.Communication;
    using MiteNia.Common.Log;

    using MiteNia.Gestion.Dal;
    using MiteNia.Gestion.Dal.Dao;
    using MiteNia.Gestion.Service.Assembler;
    using MiteNia.Gestion.Service.Data;
    using MiteNia.Gestion.Service.Data.Enum;

    /// <summary>
    /// Définit la classe MiteNiaGestionService_SupplierHave
    /// </summary>
    public partial class MiteNiaGestionService
    {
        /// <summary>
        /// Methode qui appelle les services Dal.MiteNiaService pour effectuer l'operation : SaveSupplierHaveAsync
        /// </summary>
        /// <param name="supplierHave"> Entity SupplierHave. </param>
        /// <returns> The <see cref="Task"/>. </returns>
        public async Task<ServiceMessage<SupplierHave>> SaveSupplierHaveAsync(SupplierHave supplierHave)
        {
            var returnValue = new ServiceMessage<SupplierHave>();

            try
            {
                this.Initialize();

                returnValue.IsOperationSuccess = true;

                // Holds the stock action: null means none, 1 means Update_stock and -1 means
                // Rollback_Stock. For example, a stored IsValidated of false saved as true gives
                // 1.
                int? state = null;

                // Enabled lets the ambient transaction follow the awaits below onto other threads;
                // without it, async continuations would run outside the scope.
                using (var ts = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    if (supplierHave.Id == 0)
                    {
                        if (string.IsNullOrWhiteSpace(supplierHave.Number))
                        {
                            // The generated number uses the SupplierHave sequence, scoped to the
                            // exercise rather than the company.
                            supplierHave.Number = await this.GetReference(ItemsEnum.SupplierHave, exerciceId: supplierHave.ExerciceId);
                        }
                        supplierHave.Etag = Guid.NewGuid();
                        var dao = await this._miteNiaGestionDalService.Instance.CreateSupplierHaveAsync(supplierHave.ToSupplierHaveDao());
                        supplierHave.Id = dao.Id;
                        await this.AddAudit("Add", null, supplierHave);
                        // A record created already validated applies its stock at once, since no
                        // earlier state exists to compare against.
                        if (supplierHave.IsValidated) state = 1;
                    }
                    else
                    {
                        var oldSupplierHave = (await this.GetSupplierHavesAsync(supplierHave.Id))?.List?.FirstOrDefault();
                        // The caller's Etag is checked against the stored one before a new Guid
                        // replaces it, so the next save must carry the value assigned here.
                        this.CheckEtag(oldSupplierHave.Etag, supplierHave.Etag);
                        supplierHave.Etag = Guid.NewGuid();

                        await this._miteNiaGestionDalService.Instance.UpdateSupplierHaveAsync(supplierHave.ToSupplierHaveDao());

                        var action = "Update";
                        // Only a change in IsValidated sets state, so saving a validated record
                        // again with the flag unchanged does not apply its stock twice.
                        if(oldSupplierHave.IsValidated != supplierHave.IsValidated)
                        {
                            action = supplierHave.IsValidated ? "Validate" : "Devalidate";
                            state = supplierHave.IsValidated ? 1 : -1;
                        }
                    
                        await this.AddAudit(action, oldSupplierHave, supplierHave);
                    }

                    if (supplierHave.Items != null && supplierHave.Items.Any())
                    {
                        foreach (SupplierHaveItem item in supplierHave.Items)
                        {
                            item.HaveId = supplierHave.Id;
                            item.UserId = supplierHave.UserId;
                            var result = await this.SaveSupplierHaveItemAsync(item);

                            if (!result.IsOperationSuccess)
                            {
                                // Throwing here leaves the scope without Complete, so the header
                                // and the items already saved are rolled back. The item's error
                                // text becomes ErrorMessage unless it contains "unique".
                                throw new OperationCanceledException(result.ErrorMessage);
                            }
                        }
                    }

                    // The stock change runs after every item is saved and inside the same scope,
                    // so a failure here also undoes the header and item writes.
                    if (state != null)
                    {
                        if ((int)state > 0)
                        {
                            await this.Update_stock(supplierHave);
                        }
                        else
                        {
                            await this.Rollback_Stock(supplierHave);
                        }
                    }

                    // Complete only marks the scope for commit; the commit itself happens when the
                    // using block disposes the scope.
                    ts.Complete();
                }

                // List is set only after the scope has been disposed without error, so a failed
                // save returns no SupplierHave.
                returnValue.List = new List<SupplierHave>() { supplierHave };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);

                returnValue.IsOperationSuccess = false;

                if (ex.Message.ToLower().Contains("unique"))
                {
                    returnValue.ErrorMessage = "Ce numéro '" + supplierHave.Number + "' est déjà utilisé, veuillez choisir un autre.";
                }
                else
                {
                    returnValue.ErrorMessage = ex.Message;
                }
            }

            return returnValue;
        }
    }
}
