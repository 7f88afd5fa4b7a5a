// Copies of members of MiteNiaGestionService cut out of MiteNiaGestionService.QuotationAndSupplierDocumentLines.cs because the member
// stands in another piece (the kept copy); left out of the build (see the .csproj).
//   GetGoodReceiptsAsync -> kept in MiteNiaGestionService-GoodReceipt.cs
namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        /// <summary>
        /// Get bon de reception
        /// </summary>
        /// <param name="id"></param>
        /// <param name="keyword"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="supplierId"></param>
        /// <param name="statusId"></param>
        /// <param name="exerciceId"></param>
        /// <param name="orderId"></param>
        /// <param name="page"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public async Task<ServiceMessage<GoodReceipt>> GetGoodReceiptsAsync(int? id, string keyword, DateTime? startDate, DateTime? endDate, int? supplierId, int? statusId, int? exerciceId, int? orderId, int page, int size)
        {
            var response = new ServiceMessage<GoodReceipt>();
            try
            {
                // Initialize runs inside the try, so a failure there is logged and reported in the
                // response like any other error.
                Initialize();
                response.IsOperationSuccess = true;
                // Every filter is passed through unchanged; the paging values page and size are
                // applied by the data layer.
                var result = await _miteNiaGestionDalService.Instance.GetGoodReceiptsAsync(id, keyword, startDate, endDate, supplierId, statusId, exerciceId, orderId, page, size);
                // The null-conditional operators leave List null when the data layer returns no
                // result or no list, rather than throwing.
                response.List = result?.List?.ToGoodReceiptsList();
                response.Pagination = result.Pagination.ToPagination();
            }
            catch (Exception exception)
            {
                // Errors are logged and then folded into the response instead of being rethrown,
                // so the caller always gets a message back and must check IsOperationSuccess.
                Logger.TraceLog(LProjectEnum.MiteNiaGestionService, exception);
                response.IsOperationSuccess = false;
                // Only the exception's message reaches the caller; the full exception goes to the
                // log.
                response.ErrorMessage = exception.Message;
            }

            return response;
        }
    }
}
