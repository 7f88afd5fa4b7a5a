namespace MiteNia.Gestion.Service
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using System.ServiceModel.Configuration;
    using System.Threading.Tasks;
    using System.Transactions;
    using global::MiteNia.Common.Communication;
    using global::MiteNia.Common.Exception;
    using global::MiteNia.Common.Log;
    using global::MiteNia.Gestion.Dal;
    using global::MiteNia.Gestion.Dal.Dao;
    using global::MiteNia.Gestion.Dal.Enum;
    using global::MiteNia.Gestion.Service.Assembler;
    using global::MiteNia.Gestion.Service.Data;
    using global::MiteNia.Gestion.Service.Data.Enum;
    using global::MiteNia.Gestion.Service.Helper;
    using global::MiteNia.Gestion.Service.Interface;

    /// <summary>
    /// This is the main execution service
    /// </summary>
    public partial class MiteNiaGestionService : IMiteNiaGestionService
    {
        /// <summary>
        /// !!!!!!! Il faut mettre à jour le fichier Callback.cs si on met à jour la méthode ci dessous
        /// </summary>
        /// <param name="customer"></param>
        /// <returns></returns>
        public async Task<ServiceMessage<Customer>> SaveCustomerAsync(Customer customer)
        {
            #region delcaration

            var resp = new ServiceMessage<Customer>();

            #endregion delcaration

            try
            {
                this.Initialize();

                resp.IsOperationSuccess = true;

                // An id of 0 marks a new customer. Any other value is treated as an update.
                if (customer.Id == 0)
                {
                    #region ADD

                    // A number is generated only when none was supplied. A caller-supplied number
                    // is kept and may trigger the duplicate error.
                    if (string.IsNullOrWhiteSpace(customer.Number))
                    {
                        var thirdId = customer;

                        thirdId.Number = await this.GetReference(ItemsEnum.customers, null, customer.CompanyId);
                    }

                    var daoCustomer = customer;
                    var daoDao = await this._miteNiaGestionDalService.Instance.CreateCustomerAsync(customer.ToCustomerDao());
                    // The key assigned by the store is copied back onto the incoming object, which
                    // is the same instance returned to the caller.
                    daoCustomer.Id = daoDao.Id;

                    await this.AddAudit("Add", null, customer);

                    #endregion ADD
                }
                else
                {
                    #region UPDATE

                    // The stored state is read before the update so the audit entry can record
                    // both the old and the new values. It may be null if nothing is found.
                    var resultBeforeUpdate = await this.GetCustomersAsync(customerId: customer.Id);

                    var customerBeforeUpdate = resultBeforeUpdate?.List?.FirstOrDefault();

                    await this._miteNiaGestionDalService.Instance.UpdateCustomerAsync(customer.ToCustomerDao());

                    await this.AddAudit("Update", customerBeforeUpdate, customer);

                    #endregion UPDATE
                }

                // The returned customer is the same instance, so ids set afterwards on it and its
                // children still show up in the response.
                resp.List = new List<Customer> { customer };

                #region SAVE CONTACT AND ADDRESS

                // Contacts and addresses need the customer id as their foreign key, so they are
                // saved only once the customer has one.
                if (customer.Id > 0)
                {
                    if (customer.Contacts != null && customer.Contacts.Any())
                    {
                        foreach (var item in customer.Contacts)
                        {
                            item.CustomerId = customer.Id;

                            var res = await this.SaveContactAsync(item);
                            // Each child's generated id is copied back so the returned customer
                            // carries the saved ids.
                            item.Id = res.List.FirstOrDefault().Id;
                        }
                    }

                    if (customer.Addresses != null && customer.Addresses.Any())
                    {
                        foreach (var item in customer.Addresses)
                        {
                            item.CustomerId = customer.Id;

                            var res = await this.SaveAddressAsync(item);
                            item.Id = res.List.FirstOrDefault().Id;
                        }
                    }
                }

                #endregion SAVE CONTACT AND ADDRESS
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.MiteNiaGestion, ex);

                resp.IsOperationSuccess = false;

                // A duplicate number is recognised only by the word "unique" in the exception
                // message, whatever its case. The caller then gets a French message naming the
                // number. Any other failure passes the raw message through.
                if (ex.Message.ToLower().Contains("unique"))
                {
                    resp.ErrorMessage = $"Impossible d’insérer le numéro {customer.Number} en double";
                }
                else
                {
                    resp.ErrorMessage = ex.Message;
                }
            }

            return resp;
        }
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

                // An id of 0 marks a new credit note. Otherwise the existing one is updated.
                if (customerHave.Id == 0)
                {
                    #region ADD

                    if (string.IsNullOrWhiteSpace(customerHave.Number))
                    {
                        var thirdId = customerHave;

                        // Credit-note numbers are generated with the Giving third type, unlike
                        // customer numbers, which pass null.
                        thirdId.Number = await this.GetReference(ItemsEnum.customershave, ThirdTypeEnum.Giving, customerHave.CompanyId);
                    }

                    var daoCustomerHave = customerHave;

                    if (transaction == null)
                    {
                        transaction = this.NewTransaction();
                    }

                    if (isCreate == null)
                    {
                        isCreate = true;
                    }

                    // isCreate is always true at this point, because it starts as null and is set
                    // just above.
                    var daoDao = await this._miteNiaGestionDalService.Instance.CreateCustomerHaveAsync(customerHave.ToCustomerHaveDao(), (bool)  isCreate);

                    // On creation a workflow status is recorded only when the credit note arrives
                    // already confirmed, and it is keyed by the id the store just assigned.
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
                            // Lines are tied to the id the store returned, not to the incoming
                            // object's id.
                            item.CustomerHaveId = daoDao.Id;

                            var s = await this.SaveCustomerHaveItemAsync(item, false);
                            // On creation the header total is built by adding each saved line's
                            // amount to whatever TotalHt the caller sent. For example, lines of 40
                            // and 60 on a header sent with 0 give 100.
                            daoCustomerHave.TotalHt += s.List.FirstOrDefault().Amount;

                            item.Id = s.List.FirstOrDefault().Id;
                        }
                    }

                    // The header is written a second time so the total accumulated from the lines
                    // reaches the store.
                    await this._miteNiaGestionDalService.Instance.UpdateCustomerHaveAsync(daoCustomerHave.ToCustomerHaveDao(), (bool)isCreate);
                    await this.AddAudit("Add", null, customerHave);

                    #endregion ADD
                }
                else
                {
                    #region UPDATE
                    var resultBeforeUpdate = await this.GetCustomersHaveAsync(customerHaveId: customerHave.Id);

                    // The earlier state is kept on an instance field until the audit is written,
                    // and is cleared afterwards.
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

                    // The status is pushed only when the stored version was not yet confirmed, so
                    // a confirmed credit note keeps its workflow state. This reads List[0] of the
                    // earlier lookup directly.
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

                            // On update, line amounts are not added to the header total.
                            await this.SaveCustomerHaveItemAsync(item);
                        }
                    }

                    await this._miteNiaGestionDalService.Instance.UpdateCustomerHaveAsync(customerHave.ToCustomerHaveDao(), (bool)isCreate);

                    await this.AddAudit("Update", this.objectOld, customerHave);

                    this.objectOld = null;

                    #endregion UPDATE
                }

                resp.List = new List<CustomerHave> { customerHave };

                // Complete is reached only when every step above ran without throwing. Any
                // exception skips it, so the scope's work is not committed.
                if ((bool)isCreate)
                {
                    transaction.Complete();
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.MiteNiaGestion, ex);

                resp.IsOperationSuccess = false;

                if (ex.Message.ToLower().Contains("unique"))
                {
                    // The same duplicate rule applies to credit notes. It quotes the number, which
                    // may have been generated earlier in this call.
                    resp.ErrorMessage = $"Impossible d’insérer le numéro {customerHave.Number} en double";
                }
                else
                {
                    resp.ErrorMessage = ex.Message;
                }
            }

            return resp;
        }
    }
}
