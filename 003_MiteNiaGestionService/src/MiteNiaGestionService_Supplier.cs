/*
 * Saves a supplier, creating it when its Id is zero and updating it otherwise, and writes an audit
 * entry that holds the prior state. It then ties each contact and address to the supplier's Id,
 * saves them, and copies their new Ids back onto the caller's objects. A failure is logged and
 * returned as a message whose IsOperationSuccess is false. When the exception text contains
 * "unique" in any letter case, the message names the duplicated supplier number.
 */
namespace MiteNia.Gestion.Service
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using MiteNia.Common.Communication;
    using MiteNia.Common.Log;

    using MiteNia.Gestion.Dal;
    using MiteNia.Gestion.Dal.Dao;
    using MiteNia.Gestion.Service.Assembler;
    using MiteNia.Gestion.Service.Data;
    using MiteNia.Gestion.Service.Data.Enum;

    /// <summary>
    /// Définit la classe MiteNiaGestionService_Supplier
    /// </summary>
    public partial class MiteNiaGestionService
    {
        /// <summary>
        /// Methode qui appelle les services Dal.MiteNiaService pour effectuer l'operation : SaveSupplierAsync
        /// </summary>
        /// <param name="supplier"> Entity Supplier. </param>
        /// <returns> The <see cref="Task"/>. </returns>
        public async Task<ServiceMessage<Supplier>> SaveSupplierAsync(Supplier supplier)
        {
            var returnValue = new ServiceMessage<Supplier>();

            try
            {
                this.Initialize();

                // Success is set up front and only cleared in the catch block, so an exception
                // after the supplier row is written still reports the whole operation as failed.
                returnValue.IsOperationSuccess = true;

                // An Id of zero marks a new supplier, and the database Id from the created DAO is
                // copied back so the contacts and addresses below can point at it.
                if (supplier.Id == 0)
                {
                    if (string.IsNullOrWhiteSpace(supplier.Number))
                    {
                        supplier.Number = await this.GetReference(ItemsEnum.Supplier, companyId: supplier.CompanyId);
                    }

                    var dao = await this._miteNiaGestionDalService.Instance.CreateSupplierAsync(supplier.ToSupplierDao());
                    supplier.Id = dao.Id;
                    await this.AddAudit("Add", null, supplier);
                }
                else
                {
                    // The stored state is read before the update so the audit entry gets both the
                    // before and the after values; this is null when the lookup returns nothing.
                    var oldSupplier = (await this.GetSuppliersAsync(supplier.Id))?.List?.FirstOrDefault();
                    await this._miteNiaGestionDalService.Instance.UpdateSupplierAsync(supplier.ToSupplierDao());
                    await this.AddAudit("Update", oldSupplier, supplier);
                }

                returnValue.List = new List<Supplier>(1) { supplier };

                // Children are saved only once the supplier has a positive Id, for example right
                // after a create that set Id from dao.Id.
                if (supplier.Id > 0)
                {
                    if (supplier.Contacts != null && supplier.Contacts.Any())
                    {
                        foreach (Contact contact in supplier.Contacts)
                        {
                            contact.SupplierId = supplier.Id;
                            var cSave = await this.AddContactAsync(contact);

                            // Writing the saved Id back onto the passed-in contact means the
                            // supplier returned in List carries the database Ids of its children.
                            contact.Id = cSave.List.FirstOrDefault().Id;
                        }
                    }

                    if (supplier.Addresses != null && supplier.Addresses.Any())
                    {
                        foreach (Address address in supplier.Addresses)
                        {
                            address.SupplierId = supplier.Id;
                            var aSave = await this.AddAddressAsync(address);

                            address.Id = aSave.List.FirstOrDefault().Id;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);

                returnValue.IsOperationSuccess = false;
                if (ex.Message.ToLower().Contains("unique"))
                {
                    returnValue.ErrorMessage = "Impossible d’insérer le numéro " + supplier.Number + " en double";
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
