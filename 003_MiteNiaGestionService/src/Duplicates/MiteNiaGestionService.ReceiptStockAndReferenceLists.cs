// Copies of members of MiteNiaGestionService cut out of MiteNiaGestionService.ReceiptStockAndReferenceLists.cs because the member
// stands in another piece (the kept copy); left out of the build (see the .csproj).
//   GetGoodReceiptItemsAsync -> kept in MiteNiaGestionService.QuotationAndSupplierDocumentLines.cs
//   SaveGoodReceiptItemAsync -> kept in MiteNiaGestionService.SaveReceiptLineAndProduct.cs
namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        /// <summary>
        /// Return a GoodReceiptItem list from source by id or receipt id
        /// </summary>
        public async Task<ServiceMessage<GoodReceiptItem>> GetGoodReceiptItemsAsync(int? id = null, int? receiptId = null)
        {
            // Every public operation returns a ServiceMessage instead of throwing.
            // IsOperationSuccess is set to true before the work and reset to false in the catch,
            // with the exception message copied to ErrorMessage.
            ServiceMessage<GoodReceiptItem> message = new ServiceMessage<GoodReceiptItem>();
            try
            {
                // Initialize runs inside the try, so a setup failure is logged and returned like
                // any other error.
                Initialize();

                message.IsOperationSuccess = true;

                // Both filters are passed unchanged to the data layer, including when both are
                // null.
                message.List = Assembler.Assembler.ToGoodReceiptItemsList(await _miteNiaGestionDalService.Instance.GetGoodReceiptItemsAsync(id, receiptId));
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.MiteNia, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        /// <summary>
        /// Save or Update a GoodReceiptItem
        /// </summary>
        public async Task<ServiceMessage<GoodReceiptItem>> SaveGoodReceiptItemAsync(GoodReceiptItem goodReceiptItem)
        {
            ServiceMessage<GoodReceiptItem> message = new ServiceMessage<GoodReceiptItem>();
            try
            {
                Initialize();

                message.IsOperationSuccess = true;
                // For a new line the previous value is an empty item, so the audit records every
                // field as changed.
                var oldValue = new GoodReceiptItem();
                // An Id of 0 marks a line that does not exist yet. The generated id is written
                // back onto the caller's object and returned in the list.
                if (goodReceiptItem.Id == 0)
                {
                    goodReceiptItem.Id = (await _miteNiaGestionDalService.Instance.CreateGoodReceiptItemAsync(Assembler.Assembler.ToGoodReceiptItemDao(goodReceiptItem))).Id;
                }
                else
                {
                    // The stored state is read before the update so the audit can show the before
                    // and after values.
                    var oldItem = (await _miteNiaGestionDalService.Instance.GetGoodReceiptItemsAsync(goodReceiptItem.Id)).FirstOrDefault();
                    oldValue = Assembler.Assembler.ToGoodReceiptItem(oldItem);
                    await _miteNiaGestionDalService.Instance.UpdateGoodReceiptItemAsync(Assembler.Assembler.ToGoodReceiptItemDao(goodReceiptItem));
                }
                // Both create and update are audited with the Update action. The audit runs after
                // the write, so if auditing throws, the caller gets a failure even though the line
                // is already saved.
                await AddAudit(AuditActionEnum.Update.ToString(), oldValue, goodReceiptItem);

                // The list holds the caller's own object, not a fresh read from storage.
                message.List = new List<GoodReceiptItem>() { goodReceiptItem };

            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.MiteNia, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
    }
}
