// Copies of members of MiteNiaGestionService cut out of MiteNiaGestionService.SupplierInvoiceItem.cs because the member
// stands in another piece (the kept copy); left out of the build (see the .csproj).
//   GetSupplierInvoiceItemsAsync -> kept in MiteNiaGestionService.QuotationAndSupplierDocumentLines.cs
namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        /// <summary>
        /// Wraps the DAL lookup in a ServiceMessage. Failures are logged and returned as
        /// IsOperationSuccess = false with the exception text, never thrown.
        /// </summary>
        public async Task<ServiceMessage<SupplierInvoiceItem>> GetSupplierInvoiceItemsAsync(int? id = null, int? invoiceId = null)
        {
            var message = new ServiceMessage<SupplierInvoiceItem>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                message.List = (await _miteNiaGestionDalService.Instance.GetSupplierInvoiceItemsAsync(id, invoiceId)).ToSupplierInvoiceItemsList();
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.SmartBilling, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;
        }
    }
}
