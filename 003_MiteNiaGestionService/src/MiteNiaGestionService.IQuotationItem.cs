/*
 * Deletes a quotation item through the data-access service and records an audit entry for it,
 * reporting the outcome in a ServiceMessage instead of throwing.
 */
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Interface;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService : IMiteNiaGestionService
    {
        #region Methods

        public async Task<ServiceMessage<QuotationItem>> DeleteQuotationItemAsync(int id, int? userId = null)
        {
            var serviceMessage = new ServiceMessage<QuotationItem>();

            try
            {
                Initialize();

                // Success is assumed up front; any exception in the steps below reaches the catch,
                // which sets it back to false.
                serviceMessage.IsOperationSuccess = true;

                // The record is read before the delete because once it is removed it can no longer
                // be loaded for the audit entry.
                var itemResult =
                   await
                       GetQuotationItemsAsync(id, null);

                var item = itemResult?.List?.FirstOrDefault();
                item.UserId = userId;

                await _miteNiaGestionDalService.Instance.DeleteQuotationItemAsync(id);

                await AddAudit("ItemDelete", null, item);
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exception);

                serviceMessage.IsOperationSuccess = false;
                serviceMessage.ErrorMessage = exception.Message;
            }

            return serviceMessage;
        }

        #endregion
    }
}
