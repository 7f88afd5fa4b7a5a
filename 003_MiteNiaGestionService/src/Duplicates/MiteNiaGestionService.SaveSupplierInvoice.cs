// Copies of members of MiteNiaGestionService cut out of MiteNiaGestionService.SaveSupplierInvoice.cs because the member
// stands in another piece (the kept copy); left out of the build (see the .csproj).
//   SaveSupplierHaveItemAsync -> kept in MiteNiaGestionService.SupplierHaveItem.cs
//   SaveSupplierInvoiceItemAsync -> kept in MiteNiaGestionService.SupplierInvoiceItem.cs
namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        /// <summary>
        /// Creates or updates one supplier credit-note line, choosing by Id (0 means create). It
        /// writes an audit entry that holds the state before and after the save. The saved line is
        /// returned as the only element of the List. Errors are logged and returned in the message.
        /// </summary>
        public async Task<ServiceMessage<Data.SupplierHaveItem>> SaveSupplierHaveItemAsync(Data.SupplierHaveItem supplierHaveItem)
        {
            var sm = new ServiceMessage<Data.SupplierHaveItem>();
            try
            {
                Initialize();
                sm.IsOperationSuccess = true;
                if (supplierHaveItem.Id == 0)
                {
                    // The line is mapped to its DAO for the insert, and only the Id is taken back
                    // from the result.
                    var supplierHaveItemDao = await _miteNiaGestionDalService.Instance.CreateSupplierHaveItemAsync(supplierHaveItem.ToSupplierHaveItemDao());
                    supplierHaveItem.Id = supplierHaveItemDao.Id;
                    // The previous state is null because nothing existed before the insert.
                    await AddAudit("ItemAdd", null, supplierHaveItem);
                }
                else
                {
                    // The stored line is read before the update, because afterwards only the new
                    // state could be read. List?.FirstOrDefault gives null when the id matches
                    // nothing, and that null then goes to the audit as the old state.
                    var oldSupplierHaveItem = (await GetSupplierHaveItemsAsync(supplierHaveItem.Id)).List?.FirstOrDefault();
                    await _miteNiaGestionDalService.Instance.UpdateSupplierHaveItemAsync(supplierHaveItem.ToSupplierHaveItemDao());
                    // The audit pairs the state read before the update with the object that was
                    // just written.
                    await AddAudit("ItemUpdate", oldSupplierHaveItem, supplierHaveItem);
                }
                sm.List = new List<Data.SupplierHaveItem> { supplierHaveItem };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GestionService, ex);
                sm.IsOperationSuccess = false;
                sm.ErrorMessage = ex.Message;
            }
            return sm;
        }
        /// <summary>
        /// Runs the same create-or-update and audit sequence as the credit-note line save, here for
        /// supplier invoice lines. The message that comes back holds the success flag and any error
        /// message.
        /// </summary>
        public async Task<ServiceMessage<Data.SupplierInvoiceItem>> SaveSupplierInvoiceItemAsync(Data.SupplierInvoiceItem supplierInvoiceItem)
        {
            var sm = new ServiceMessage<Data.SupplierInvoiceItem>();
            try
            {
                Initialize();
                sm.IsOperationSuccess = true;
                if (supplierInvoiceItem.Id == 0)
                {
                    var supplierInvoiceItemDao = await _miteNiaGestionDalService.Instance.CreateSupplierInvoiceItemAsync(supplierInvoiceItem.ToSupplierInvoiceItemDao());
                    supplierInvoiceItem.Id = supplierInvoiceItemDao.Id;
                    await AddAudit("ItemAdd", null, supplierInvoiceItem);
                }
                else
                {
                    // The stored state is read before the update so the "ItemUpdate" audit can
                    // compare the old line with the new one.
                    var oldSupplierInvoiceItem = (await GetSupplierInvoiceItemsAsync(supplierInvoiceItem.Id)).List?.FirstOrDefault();
                    await _miteNiaGestionDalService.Instance.UpdateSupplierInvoiceItemAsync(supplierInvoiceItem.ToSupplierInvoiceItemDao());
                    await AddAudit("ItemUpdate", oldSupplierInvoiceItem, supplierInvoiceItem);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged under the GestionService project value before it is
                // turned into the message's error text.
                Logger.TraceLog(LProjectEnum.GestionService, ex);
                sm.IsOperationSuccess = false;
                sm.ErrorMessage = ex.Message;
            }
            return sm;
        }
    }
}
