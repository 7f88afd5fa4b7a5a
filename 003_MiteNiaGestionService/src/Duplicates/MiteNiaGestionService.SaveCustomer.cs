// Copies of members of MiteNiaGestionService cut out of MiteNiaGestionService.SaveCustomer.cs because the member
// stands in another piece (the kept copy); left out of the build (see the .csproj).
//   SaveCustomerHaveAsync -> kept in MiteNiaGestionService.SaveCustomerHave.cs
namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        public async Task<ServiceMessage<CustomerHave>> SaveCustomerHaveAsync(CustomerHave customerHave)
        {
            #region delcaration

            var resp = new ServiceMessage<CustomerHave>();
            bool? isCreate = null;
            TransactionScope transaction = null;

            #endregion delcaration

            try
            {
                this.Initialize();

                resp.IsOperationSuccess = true;

                // Id 0 means a new credit document. Any other Id reloads the stored document,
                // updates it, and saves its lines again.
                if (customerHave.Id == 0)
                {
                    #region ADD

                    // A blank or whitespace-only Number is replaced with a generated reference.
                    // This happens before the transaction is opened, so the numbering call runs
                    // outside that transaction.
                    if (string.IsNullOrWhiteSpace(customerHave.Number))
                    {
                        var thirdId = customerHave;

                        thirdId.Number = await this.GetReference(ItemsEnum.customershave, ThirdTypeEnum.Giving, customerHave.CompanyId);
                    }

                    var daoCustomerHave = customerHave;

                    if (transaction == null)
                    {
                        // The transaction scope is opened only after the reference has been
                        // generated. Every data-layer write from here on runs inside it, and the
                        // finally block disposes it.
                        transaction = this.NewTransaction();
                    }

                    if (isCreate == null)
                    {
                        // isCreate is always null at this point, so it becomes true. The same
                        // happens in the update branch, so the later Complete call runs whenever
                        // the try block reaches its end.
                        isCreate = true;
                    }

                    var daoDao = await this._miteNiaGestionDalService.Instance.CreateCustomerHaveAsync(customerHave.ToCustomerHaveDao(), (bool)  isCreate);

                    // The workflow status is set only when the new document is created already
                    // Confirmed. The id given to the workflow is the one returned by the insert.
                    if (daoCustomerHave.StatusId == (int)StatusEnum.Confirmed)
                    {
                        await this.SetStatus(new WorkflowInstance
                        {
                            CompanyId = customerHave.CompanyId,
                            CustomerId = daoDao.Id,
                            StatusId = daoCustomerHave.StatusId,
                            ItemType = ItemsEnum.customershave.ToString(),
                        }, null);
                    }

                    if (customerHave.Lines != null && customerHave.Lines.Any())
                    {
                        foreach (var item in customerHave.Lines)
                        {
                            // Each line is linked to the header's new id before it is saved,
                            // because the header id only exists after the insert.
                            item.CustomerHaveId = daoDao.Id;

                            var s = await this.SaveCustomerHaveItemAsync(item, false);
                            // Each saved line's Amount is added to TotalHt. For example, lines of
                            // 100 and 50 raise TotalHt by 150 above whatever value it held on
                            // entry.
                            daoCustomerHave.TotalHt += s.List.FirstOrDefault().Amount;

                            item.Id = s.List.FirstOrDefault().Id;
                        }
                    }

                    // The header is written a second time so that the totals gathered from the
                    // lines are stored.
                    await this._miteNiaGestionDalService.Instance.UpdateCustomerHaveAsync(daoCustomerHave.ToCustomerHaveDao(), (bool)isCreate);
                    await this.AddAudit("Add", null, customerHave);

                    #endregion ADD
                }
                else
                {
                    #region UPDATE
                    var resultBeforeUpdate = await this.GetCustomersHaveAsync(customerHaveId: customerHave.Id);

                    // objectOld is an instance field holding the state before the update. It is
                    // passed to the audit and then reset to null.
                    this.objectOld = resultBeforeUpdate?.List?.FirstOrDefault();

                    if (transaction == null)
                    {
                        transaction = this.NewTransaction();
                    }

                    if (isCreate == null)
                    {
                        isCreate = true;
                    }

                    await this._miteNiaGestionDalService.Instance.UpdateCustomerHaveAsync(customerHave.ToCustomerHaveDao(), (bool)isCreate);

                    // The workflow status is sent only if the stored document was not already
                    // Confirmed. List[0] assumes the lookup above returned at least one row.
                    if (resultBeforeUpdate.List[0].StatusId != (int)StatusEnum.Confirmed)
                    {
                        await this.SetStatus(new WorkflowInstance
                        {
                            CompanyId = customerHave.CompanyId,
                            CustomerId = customerHave.Id,
                            StatusId = customerHave.StatusId,
                            ItemType = ItemsEnum.customershave.ToString(),
                        }, null);
                    }

                    if (customerHave.Lines != null && customerHave.Lines.Any())
                    {
                        foreach (var item in customerHave.Lines)
                        {
                            item.CustomerHaveId = customerHave.Id;

                            await this.SaveCustomerHaveItemAsync(item);
                        }
                    }

                    // The header is saved again after its lines. Unlike the add branch, TotalHt is
                    // not recalculated here.
                    await this._miteNiaGestionDalService.Instance.UpdateCustomerHaveAsync(customerHave.ToCustomerHaveDao(), (bool)isCreate);

                    await this.AddAudit("Update", this.objectOld, customerHave);

                    this.objectOld = null;

                    #endregion UPDATE
                }

                resp.List = new List<CustomerHave> { customerHave };

                if ((bool)isCreate)
                {
                    // If Complete is skipped, for example because an exception was thrown,
                    // disposing the scope in the finally block rolls back the writes made inside
                    // it.
                    transaction.Complete();
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.MiteNiaGestion, ex);

                resp.IsOperationSuccess = false;

                // The message is lower-cased before the check, so any casing of "unique" in the
                // database error is reported as a duplicate Number.
                if (ex.Message.ToLower().Contains("unique"))
                {
                    resp.ErrorMessage = $"Impossible d’insérer le numéro {customerHave.Number} en double";
                }
                else
                {
                    resp.ErrorMessage = ex.Message;
                }
            }
            finally
            {
                transaction?.Dispose();
            }

            return resp;
        }
    }
}
