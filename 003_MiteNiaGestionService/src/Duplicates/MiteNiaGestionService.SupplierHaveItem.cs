// Copies of members of MiteNiaGestionService cut out of MiteNiaGestionService.SupplierHaveItem.cs because the member
// stands in another piece (the kept copy); left out of the build (see the .csproj).
//   DeleteSupplierHaveItemAsync -> kept in MiteNiaGestionService.ISupplierHaveItem.cs
//   GetSupplierHaveItemsAsync -> kept in MiteNiaGestionService.QuotationAndSupplierDocumentLines.cs
namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        /// <summary>
        /// Deletes one credit-note line, audits the removal, and then updates the quantity to
        /// receive using the deleted line with its quantity set to zero.
        /// </summary>
        public async Task<ServiceMessage<SupplierHaveItem>> DeleteSupplierHaveItemAsync(int id, int? userId = null)
        {
            var message = new ServiceMessage<SupplierHaveItem>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // The line is read before the delete because both the audit and the quantity
                // update need its values.
                var supplierHaveItem = (await GetSupplierHaveItemsAsync(id)).List.FirstOrDefault();
                await _miteNiaGestionDalService.Instance.DeleteSupplierHaveItemAsync(id);
                // The audit receives the line as it was stored, with null as the new state.
                await AddAudit("Delete", supplierHaveItem, null);

                // sync quantity
                supplierHaveItem.Quantity = 0;
                // Quantity is set to zero after the audit, so the audit keeps the original
                // quantity while the update treats the deleted line as contributing nothing.
                await UpdateQuantityToReceiveSupplierHaveItemAsync(supplierHaveItem);
            }
            catch (Exception ex)
            {
                Common.Log.Logger.TraceLog(Common.Log.LProjectEnum.MiteNia_Gestion_Service, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        /// <summary>
        /// Reads credit-note lines filtered by line id, by credit-note id, or by both. Each
        /// optional filter is passed to the DAL as given.
        /// </summary>
        public async Task<ServiceMessage<SupplierHaveItem>> GetSupplierHaveItemsAsync(int? id = null, int? haveId = null)
        {
            var message = new ServiceMessage<SupplierHaveItem>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                var result = await _miteNiaGestionDalService.Instance.GetSupplierHaveItemsAsync(id, haveId);
                // The DAL result is converted to the service-side list type before it is returned.
                message.List = result.ToSupplierHaveItemsList();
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
