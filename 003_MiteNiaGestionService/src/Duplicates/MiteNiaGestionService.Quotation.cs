// Copies of members of MiteNiaGestionService cut out of MiteNiaGestionService.Quotation.cs because the member
// stands in another piece (the kept copy); left out of the build (see the .csproj).
//   DeleteQuotationItemAsync -> kept in MiteNiaGestionService.IQuotationItem.cs
//   GetQuotationItemsAsync -> kept in MiteNiaGestionService.QuotationAndSupplierDocumentLines.cs
//   SaveQuotationAsync -> kept in MiteNiaGestionService.SaveQuotation.cs
//   SaveQuotationItemAsync -> kept in MiteNiaGestionService.SaveQuotation.cs
//   TransferQuotation -> kept in MiteNiaGestionService.TransferQuotation.cs
namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        /// <summary>
        /// Deletes one quotation line by its own id. The line is read before the delete so that the
        /// audit entry can record what was removed; the new value in the audit is null.
        /// </summary>
        public async Task<ServiceMessage<QuotationItem>> DeleteQuotationItemAsync(int id, int? userId = null)
        {
            var message = new ServiceMessage<QuotationItem>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // This read must come before the delete, because once the row is gone the lookup
                // can no longer return the values for the audit.
                var oldValue = (await GetQuotationItemsAsync(id)).List.FirstOrDefault();
                await _miteNiaGestionDalService.Instance.DeleteQuotationLineAsync(id);
                // The audit is written only after the delete call returns. If the delete throws,
                // the catch block runs and no audit entry is written.
                await AddAudit(AuditActionEnum.Delete.ToString(), oldValue, null);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        /// <summary>
        /// Both filters are optional and go straight to the data layer: id selects a single line,
        /// and quotationId selects the lines of one quotation. Errors are logged and returned in
        /// the message instead of being thrown.
        /// </summary>
        public async Task<ServiceMessage<QuotationItem>> GetQuotationItemsAsync(int? id = null, int? quotationId = null)
        {
            var message = new ServiceMessage<QuotationItem>();
            try
            {
                Initialize();
                // IsOperationSuccess is set up front and is set to false only in the catch block,
                // so any exception below marks the call as failed.
                message.IsOperationSuccess = true;
                var result = await _miteNiaGestionDalService.Instance.GetQuotationItemsAsync(id, quotationId);
                message.List = result.ToQuotationItemsList();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        /// <summary>
        /// Creates a quotation when Id is 0 and updates it for any other Id. The old value is
        /// looked up only when Id &gt; 0. For example, Id = -1 gives a null old value, still goes
        /// down the update branch, and is audited as a Create.
        /// </summary>
        public async Task<ServiceMessage<Quotation>> SaveQuotationAsync(Quotation quotation)
        {
            var message = new ServiceMessage<Quotation>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // get old value for audit
                var oldValue = quotation.Id > 0 ? (await GetQuotationsAsync(quotation.Id)).List.FirstOrDefault() : null;

                if (quotation.Id == 0)
                {
                    var result = await _miteNiaGestionDalService.Instance.CreateQuotationAsync(quotation.ToQuotationDao());
                    // The id produced by the data layer is copied back onto the caller's object.
                    // The returned message and the audit entry therefore both carry the stored id.
                    quotation.Id = result.Id;
                }
                else
                {
                    await _miteNiaGestionDalService.Instance.UpdateQuotationAsync(quotation.ToQuotationDao());
                }
                message.List = new List<Quotation>() { quotation };
                // The action name comes from oldValue, not from the branch taken. An existing Id
                // whose lookup finds nothing is therefore also audited as a Create.
                await AddAudit(oldValue == null ? AuditActionEnum.Create.ToString() : AuditActionEnum.Update.ToString(), oldValue, quotation);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        /// <summary>
        /// Uses the same create-or-update pattern as SaveQuotationAsync, but for one quotation
        /// line: Id 0 inserts the line, and any other Id updates it.
        /// </summary>
        public async Task<ServiceMessage<QuotationItem>> SaveQuotationItemAsync(QuotationItem quotationItem)
        {
            var message = new ServiceMessage<QuotationItem>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // Get old value for audit
                var oldValue = quotationItem.Id > 0 ? (await GetQuotationItemsAsync(quotationItem.Id)).List.FirstOrDefault() : null;
                if (quotationItem.Id == 0)
                {
                    // The new id is written onto the line that is passed in, so the caller sees it
                    // without any further read.
                    quotationItem.Id = (await _miteNiaGestionDalService.Instance.CreateQuotationLineAsync(quotationItem.ToQuotationItemDao())).Id;
                }
                else
                {
                    await _miteNiaGestionDalService.Instance.UpdateQuotationLineAsync(quotationItem.ToQuotationItemDao());
                }

                // The list is filled before the audit call, so it is already set even if AddAudit
                // later throws.
                message.List = new List<QuotationItem>() { quotationItem };

                // Audit
                await AddAudit(oldValue == null ? AuditActionEnum.Create.ToString() : AuditActionEnum.Update.ToString(), oldValue, quotationItem);

            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        private async Task<List<string>> TransferQuotation(int id, ItemsEnum target, int userId)
        {
            var references = new List<string>();
            return references;
        }
    }
}
