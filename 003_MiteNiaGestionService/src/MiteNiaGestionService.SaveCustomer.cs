/*
 * Saves a customer, inserting it when its Id is zero and updating it otherwise, and writes an
 * audit entry for either case. After that, each contact and address is linked to the customer's Id
 * and stored. The saved customer is returned in a ServiceMessage. Any exception is logged and not
 * rethrown: it clears the success flag and fills the error message instead.
 */
namespace MiteNia.Gestion.Service
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using System.Threading.Tasks;
    using System.Transactions;
    using global::MiteNia.Common.Communication;
    using global::MiteNia.Common.Exception;
    using global::MiteNia.Common.Log;
    using global::MiteNia.Gestion.Dal;
    using global::MiteNia.Gestion.Dal.Dao;
    using global::MiteNia.Gestion.Service.Assembler;
    using global::MiteNia.Gestion.Service.Data;
    using global::MiteNia.Gestion.Service.Data.Enum;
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
                // Initialize runs before any data access or reference lookup in the steps below.
                this.Initialize();

                // Success is assumed from the start and is only cleared in the catch block.
                resp.IsOperationSuccess = true;

                // An Id of zero marks a new customer, and any other Id is treated as an existing
                // one.
                if (customer.Id == 0)
                {
                    #region ADD

                    if (string.IsNullOrWhiteSpace(customer.Number))
                    {
                        var thirdId = customer;

                        // An empty or whitespace-only Number is replaced by a generated reference
                        // for the customer's company before the insert.
                        thirdId.Number = await this.GetReference(ItemsEnum.Customer, null, customer.CompanyId);
                    }

                    var daoCustomer = customer;
                    var daoDao = await this._miteNiaGestionDalService.Instance.CreateCustomerAsync(customer.ToCustomerDao());
                    // The Id assigned on insert is copied back so that the contacts and addresses
                    // below, and the response, carry it.
                    daoCustomer.Id = daoDao.Id;

                    await this.AddAudit("Add", null, customer);

                    #endregion ADD
                }
                else
                {
                    #region UPDATE

                    // The stored state is read before the update so the audit can compare old and
                    // new values. It stays null if no customer is found.
                    var resultBeforeUpdate = await this.GetCustomersAsync(id: customer.Id);

                    var customerBeforeUpdate = resultBeforeUpdate?.List?.FirstOrDefault();

                    await this._miteNiaGestionDalService.Instance.UpdateCustomerAsync(customer.ToCustomerDao());

                    await this.AddAudit("Update", customerBeforeUpdate, customer);

                    #endregion UPDATE
                }

                resp.List = new List<Customer> { customer };

                #region SAVE CONTACT AND ADDRESS

                // Children are only saved once the customer has a positive Id.
                if (customer.Id > 0)
                {
                    if (customer.Contacts != null && customer.Contacts.Any())
                    {
                        foreach (var item in customer.Contacts)
                        {
                            // Each contact gets the customer's Id before it is saved, and the Id
                            // of the first returned item is written back to it.
                            item.CustomerId = customer.Id;

                            var res = await this.AddContactAsync(item);
                            item.Id = res.List.FirstOrDefault().Id;
                        }
                    }

                    if (customer.Addresses != null && customer.Addresses.Any())
                    {
                        foreach (var item in customer.Addresses)
                        {
                            // Addresses follow the same pattern as contacts: link to the customer,
                            // save, then copy back the new Id.
                            item.CustomerId = customer.Id;

                            var res = await this.AddAddressAsync(item);
                            item.Id = res.List.FirstOrDefault().Id;
                        }
                    }
                }

                #endregion SAVE CONTACT AND ADDRESS
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);

                resp.IsOperationSuccess = false;

                // The match ignores case, so a message such as "UNIQUE constraint failed" is
                // reported as a duplicate customer number.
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
    }
}
