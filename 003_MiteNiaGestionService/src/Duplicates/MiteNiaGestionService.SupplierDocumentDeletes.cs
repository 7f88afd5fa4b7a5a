// Copies of members of MiteNiaGestionService cut out of MiteNiaGestionService.SupplierDocumentDeletes.cs because the member
// stands in another piece (the kept copy); left out of the build (see the .csproj).
//   DeleteSupplierInvoiceItemAsync -> kept in MiteNiaGestionService.SupplierInvoiceItem.cs
//   DeleteSupplierInvoiceOtherTaxeAsync -> kept in MiteNiaGestionService.SupplierInvoiceOtherTaxe.cs
namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        //Invoice Items
        public async Task<ServiceMessage<SupplierInvoiceItem>> DeleteSupplierInvoiceItemAsync(int id, int? userId)
        {
            // Deletes one supplier invoice line by id. The line is read first so the "ItemDelete"
            // audit can record the removed line as its old state, with the caller's userId stamped
            // on it.
            var message = new ServiceMessage<SupplierInvoiceItem>();

            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                // ConfigureAwait(false) lets each continuation run without going back to the
                // captured context. The read must come before the delete, because the line cannot
                // be read once it is gone.
                SupplierInvoiceItem oldItem = (await GetSupplierInvoiceItemsAsync(id: id).ConfigureAwait(false))?.List?.FirstOrDefault();
                // The userId goes onto the old copy, which is the only object passed to the audit,
                // so the audit can tell who removed the line.
                oldItem.UserId = userId;

                await _miteNiaGestionDalService.Instance.DeleteSupplierInvoiceItemAsync(id).ConfigureAwait(false);
                // Named arguments pass null as the new state and the line read earlier as the old
                // state.
                await AddAudit("ItemDelete", newSupplierInvoiceItem: null, oldSupplierInvoiceItem: oldItem).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(Common.Log.LProjectEnum.Gestion, ex);

                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }
        //Taxes
        public async Task<ServiceMessage<SupplierInvoiceOtherTaxe>> DeleteSupplierInvoiceOtherTaxeAsync(int id, int? userId)
        {
            // Deletes one supplier invoice tax row. It follows the same steps as the invoice line
            // delete: read the row, stamp the userId, delete it, then audit "TaxDelete" with the
            // removed row as the old state.
            var message = new ServiceMessage<SupplierInvoiceOtherTaxe>();

            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                // The row is read before the delete so the audit still has its values once the DAL
                // has removed it.
                var oldItem = (await GetSupplierInvoiceOtherTaxesAsync(id: id).ConfigureAwait(false))?.List?.FirstOrDefault();

                oldItem.UserId = userId;

                await _miteNiaGestionDalService.Instance.DeleteSupplierInvoiceOtherTaxeAsync(id).ConfigureAwait(false);
                await AddAudit("TaxDelete", newSupplierInvoiceOtherTaxe: null, oldSupplierInvoiceOtherTaxe: oldItem).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(Common.Log.LProjectEnum.Gestion, ex);

                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }
    }
}
