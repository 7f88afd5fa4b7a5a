// Members of MiteNiaGestionService cut out of MiteNiaGestionService.CreateOrUpdateStockMovement.cs: each is another name for a member
// that stands in another piece; left out of the build (see the .csproj).
//   CreateSupplierAsync -> MiteNiaGestionService_Supplier.cs (SaveSupplierAsync; this copy is written against an older ServiceMessage API: Status/Comment/Result/Exception, ServiceStatus, MiteNiaGestionServiceException, CreateContactAsync/CreateAddressAsync)
namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        /// <summary>
        /// Create supplier.
        /// </summary>
        /// <param name="supplier">Supplier.</param>
        public async Task<ServiceMessage<Supplier>> CreateSupplierAsync(Supplier supplier)
        {
            var serviceMessage = new ServiceMessage<Supplier>();
            try
            {
                // A null supplier returns at once with Fail and a message, before any transaction
                // is opened or any DAL call is made.
                if (supplier == null)
                {
                    serviceMessage.Status = ServiceStatus.Fail;
                    serviceMessage.Comment = "Paramètre invalide.";
                    return serviceMessage;
                }

                // Required joins a transaction the caller already has, or starts one if there is
                // none. Reads inside it use ReadUncommitted, and async flow lets the scope follow
                // the awaits.
                using (var ts = new TransactionScope(TransactionScopeOption.Required,
                    new TransactionOptions { IsolationLevel = IsolationLevel.ReadUncommitted }, TransactionScopeAsyncFlowOption.Enabled))
                {
                    // Id is forced to 0 so a new row is always inserted, whatever id the caller
                    // passed. Number comes from GetReference for suppliers in the supplier's
                    // ExerciceId.
                    supplier.Id = 0;
                    supplier.Number = await GetReference(ItemsEnum.Supplier, supplier.ExerciceId);

                    // Create supplier
                    SupplierDao supplierDao = Assembler.Assembler.ToSupplierDao(supplier);
                    SupplierDao supplierDaoCreated = await _miteNiaGestionDalService.Instance.CreateSupplierAsync(supplierDao);
                    // The id given by the database is written back onto the caller's object, so
                    // each contact and address below can point at it through ItemId.
                    supplier.Id = supplierDaoCreated.Id;

                    // Create contacts
                    if (supplier.Contacts != null)
                    {
                        foreach (Contact contact in supplier.Contacts)
                        {
                            contact.ItemId = supplier.Id;
                            var serviceMessageContact = await CreateContactAsync(contact);
                            if (serviceMessageContact.Status == ServiceStatus.Fail)
                            {
                                // Throwing here leaves the scope without Complete, which rolls
                                // back the supplier and every child already created. The catch
                                // below turns the exception into a Fail message.
                                throw new MiteNiaGestionServiceException(serviceMessageContact.Comment);
                            }
                            // Child ids are written onto the caller's objects as each one is
                            // created.
                            contact.Id = serviceMessageContact.Result.Id;
                        }
                    }

                    // Create addresses
                    if (supplier.Addresses != null)
                    {
                        foreach (Address address in supplier.Addresses)
                        {
                            address.ItemId = supplier.Id;
                            var serviceMessageAddress = await CreateAddressAsync(address);
                            if (serviceMessageAddress.Status == ServiceStatus.Fail)
                            {
                                throw new MiteNiaGestionServiceException(serviceMessageAddress.Comment);
                            }
                            address.Id = serviceMessageAddress.Result.Id;
                        }
                    }

                    // Complete runs only after the supplier and all its children were inserted.
                    // Result is set only on this path.
                    ts.Complete();
                    serviceMessage.Result = supplier;
                }
            }
            catch (System.Exception ex)
            {
                // On failure, any ids already written onto the supplier, its contacts and its
                // addresses stay on those objects, even though the rows were rolled back.
                serviceMessage.Status = ServiceStatus.Fail;
                serviceMessage.Exception = new MiteNiaGestionServiceException(ex.Message, ex);
                this.Log().Error(ex.Message, ex);
            }
            return serviceMessage;
        }
    }
}
