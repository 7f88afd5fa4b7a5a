/*
 * Saves addresses and contacts through the DAL service and writes an audit entry for each save,
 * returning the saved item or the error in a ServiceMessage. Both add methods choose between
 * create and update by whether the Id is 0. On update they first read the stored record, then
 * write the new one, then audit old against new. Each public method calls Initialize before using
 * the DAL, and catches every exception, logs it and reports it through IsOperationSuccess and
 * ErrorMessage instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MiteNia.Gestion.Service.Interface;
using MiteNia.Common.Pattern;
using MiteNia.Common.Communication;
using MiteNia.Gestion.Dal.Dao.Enum;

using Assembler = MiteNia.Gestion.Service.Assembler.Assembler;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Dal;
using System.Threading.Tasks;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using Matching = System.ServiceModel.Dispatcher.ClientRuntime;
using System.Transactions;
using MiteNia.Common.Log;
using MiteNia.Common;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService : IMiteNiaGestionService
    {
        #region Address

        /// <summary>
        /// Creates the address when its Id is 0 and otherwise updates the stored one; the returned
        /// message carries the same address object, with its Id filled in after a create.
        /// </summary>
        public async Task<ServiceMessage<Address>> AddAddressAsync(Address address)
        {
            var sm = new ServiceMessage<Address>();

            try
            {
                Initialize();

                // Set to true before any work; the catch resets it to false, so success is
                // reported only if the DAL write and the audit both complete.
                sm.IsOperationSuccess = true;

                // For example, Id 0 creates a new row, while Id 42 overwrites address 42.
                if (address.Id == 0)
                {
                    var addressDao = await _miteNiaGestionDalService.Instance.CreateAddressAsync(Assembler.Assembler.ToAddressDao(address));

                    // The DAL-assigned Id is copied back so both the audit entry and the caller
                    // see the stored Id.
                    address.Id = addressDao.Id;

                    await AddAudit("AddressAdd", null, address);
                }
                else
                {
                    // The stored state is read before the update so the audit can record the old
                    // values next to the new ones.
                    var r = await this.GetAddressesAsync(address.Id);

                    var previousAddressData = r?.List?.FirstOrDefault();

                    await _miteNiaGestionDalService.Instance.UpdateAddressAsync(Assembler.Assembler.ToAddressDao(address));

                    // When the type is unchanged, the old copy's TypeId is replaced with ALL
                    // before auditing; the code expects an existing address here, since
                    // previousAddressData is dereferenced without a null check.
                    if (previousAddressData.TypeId == address.TypeId) previousAddressData.TypeId = AddressTypeEnum.ALL;

                    await AddAudit("AddressUpdate", previousAddressData, address);
                }

                sm.List = new List<Address> { address };
            }
            catch (Exception ex)
            {
                // Failures from any step, including the audit after a successful write, end up
                // here, so a false result does not mean nothing was written.
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);

                sm.IsOperationSuccess = false;
                sm.ErrorMessage = ex.Message;
            }

            return sm;
        }
        #endregion

        #region Contact

        /// <summary>
        /// Reads one contact by its id; the list is empty when none has it.
        /// </summary>
        public async Task<ServiceMessage<Contact>> GetContactsAsync(int id)
        {
            var sm = new ServiceMessage<Contact>();

            try
            {
                Initialize();

                sm.IsOperationSuccess = true;
                // The id is passed with the two other filters left null.
                sm.List = Assembler.Assembler.ToContactsList(await _miteNiaGestionDalService.Instance.GetContactsAsync(id, null, null));
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);

                sm.IsOperationSuccess = false;
                sm.ErrorMessage = ex.Message;
            }

            return sm;
        }

        /// <summary>
        /// Contacts are audited under the customer or supplier they belong to, as addresses are.
        /// </summary>
        private async Task AddAudit(string action, Contact oldValue, Contact newValue)
        {
            // A set CustomerId files the entry under the customer, otherwise under the supplier;
            // if both ids are null the id becomes 0, and a null UserId becomes 1.
            string type = newValue.CustomerId != null ? ItemsEnum.Customer.ToString() : ItemsEnum.Supplier.ToString();
            int? id = newValue.CustomerId != null ? newValue.CustomerId : newValue.SupplierId;
            await AddAudit(action, type, id ?? default(int), newValue.UserId ?? 1, oldValue, newValue);
        }

        /// <summary>
        /// Follows the same create-or-update, audit and error pattern as AddAddressAsync.
        /// </summary>
        public async Task<ServiceMessage<Contact>> AddContactAsync(Contact contact)
        {
            var sm = new ServiceMessage<Contact>();

            try
            {
                Initialize();

                sm.IsOperationSuccess = true;

                if (contact.Id == 0)
                {
                    var contactDao = await _miteNiaGestionDalService.Instance.CreateContactAsync(Assembler.Assembler.ToContactDao(contact));

                    contact.Id = contactDao.Id;

                    await AddAudit("ContactAdd", null, contact);
                }
                else
                {
                    var r = await this.GetContactsAsync(contact.Id);

                    var previousContactData = r?.List?.FirstOrDefault();

                    await _miteNiaGestionDalService.Instance.UpdateContactAsync(Assembler.Assembler.ToContactDao(contact));

                    // An unchanged name is cleared on the old copy, so "Ana" to "Ana" audits a
                    // null old name, while "Ana" to "Bea" keeps "Ana".
                    previousContactData.Name = previousContactData.Name == contact.Name ? null : previousContactData.Name;

                    await AddAudit("ContactUpdate", previousContactData, contact);
                }

                sm.List = new List<Contact> { contact };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);

                sm.IsOperationSuccess = false;
                sm.ErrorMessage = ex.Message;
            }

            return sm;
        }
        #endregion
    }
}
