// Copies of members of MiteNiaGestionService cut out of MiteNiaGestionService.AddressContactAndCreditNoteLineDeletes.cs because the member
// stands in another piece (the kept copy); left out of the build (see the .csproj).
//   DeleteCustomerInvoiceAsync -> kept in MiteNiaGestionService.CustomerDocumentDeletes.cs
namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        /// <summary>
        /// Removes an invoice together with rows that point at it: stock movements filed under the
        /// invoice id as documentId, then its other expenses, then the invoice row itself. All the
        /// DAL calls run inside one transaction, so either every deletion commits or none does. On
        /// any failure the exception is logged, IsOperationSuccess is set back to false and
        /// ErrorMessage carries the exception text. List is never filled.
        /// </summary>
        public async Task<ServiceMessage<CustomerInvoice>> DeleteCustomerInvoiceAsync(int id)
        {
            var result = new ServiceMessage<CustomerInvoice>();
            try
            {
                Initialize();
                result.IsOperationSuccess = true;
                // RequiresNew opens a transaction apart from any ambient one, so these deletions
                // commit or roll back on their own. Async flow is needed for the scope to follow
                // the awaits below.
                using (var scope = new TransactionScope(TransactionScopeOption.RequiresNew, TransactionScopeAsyncFlowOption.Enabled))

                {
                    try
                    {
                        // Dependent rows are deleted first and the invoice last, so nothing still
                        // refers to the invoice when it is removed.
                        IEnumerable<StockMovementDao> movements = (await _miteNiaGestionDalService.Instance.GetStockMovementsAsync(documentId: id)).List;
                        foreach (var movement in movements)
                        {
                            await _miteNiaGestionDalService.Instance.DeleteStockMovementAsync(movement.Id);
                        }
                        var otherExpenses = await _miteNiaGestionDalService.Instance.GetCustomerInvoiceOtherExpenseAsync(customerInvoiceId: id);
                        foreach (var otherExpense in otherExpenses)
                        {
                            await _miteNiaGestionDalService.Instance.DeleteCustomerInvoiceOtherExpenseAsync(otherExpense.Id);
                        }

                        await _miteNiaGestionDalService.Instance.DeleteCustomerInvoiceAsync(id);
                        // Without Complete, disposing the scope rolls back every deletion above.
                        scope.Complete();
                    }
                    catch
                    {
                        scope.Dispose();
                        throw;
                    }
                    finally
                    {
                        scope.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.SERVICE, ex, null);
                result.IsOperationSuccess = false;
                result.ErrorMessage = ex.Message;
            }

            return result;
        }
    }
}
