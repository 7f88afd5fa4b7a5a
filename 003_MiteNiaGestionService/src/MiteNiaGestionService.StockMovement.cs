/*
 * Deletes a stock movement for service callers. The public method wraps the work in an ambient
 * transaction and turns any exception into a failed reply. The private helper reverts the
 * movement's stock effect and removes its item lines. The invoice and credit-note Rollback_Stock
 * helpers call that helper directly.
 */
using MiteNia.Common.Communication;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Dal.Dao.Enum;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using System;
using System.Threading.Tasks;
using System.Transactions;
namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        public async Task<ServiceMessage<StockMovement>> DeleteStockMovementAsync(int Id)
        {
            var message = new ServiceMessage<StockMovement>();
            try
            {
                Initialize();
                // Set before the work starts, so an exception thrown anywhere in the try block is
                // what turns it to false.
                message.IsOperationSuccess = true;

                // Async flow lets the ambient transaction follow the awaits; if an exception skips
                // Complete, disposing the scope rolls back the work enlisted in it.
                using (var transactionScope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                   
                        // update operation
                        await DeleteStockMovementLogicalAsync(Id);

                        transactionScope.Complete();
                  
                }

            }
            catch (Exception ex)
            {
                Common.Log.Logger.TraceLog(Common.Log.LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        private async Task DeleteStockMovementLogicalAsync(int Id)
        {
            // The movement is read before the revert, which deletes it, so the null check below
            // reflects whether it existed beforehand.
            var movement = await _miteNiaGestionDalService.Instance.GetStockMovementsAsync(Id);
            // Puts back the warehouse and product stock the movement changed, then deletes it.
            await RevertStockMovementAsync(Id);

            if (movement != null)
            {
                var items = await _miteNiaGestionDalService.Instance.GetStockMovementItemsAsync(null, Id);

                foreach (var item in items)
                {
                    await _miteNiaGestionDalService.Instance.DeleteStockMovementItemAsync(item.Id);
                }
            }
        }
    }
}
