/*
 * Deletes a supplier-item link by id: it loads the record, stamps the acting user on it, deletes
 * it through the data-access service, then audits it under the "ItemDelete" label.
 */
using System;
using System.Threading.Tasks;
using MiteNia.Common.Communication;
using MiteNia.Gestion.Service.Data;
using System.Linq;
using MiteNia.Common.Log;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        #region Methods

        public async Task<ServiceMessage<SupplierHaveItem>> DeleteSupplierHaveItemAsync(int id, int? userId = null)
        {
            var serviceMessage = new ServiceMessage<SupplierHaveItem>();

            try
            {
                Initialize();

                // Failures are not rethrown: the catch logs them, sets IsOperationSuccess to false
                // and copies the exception message for the caller.
                serviceMessage.IsOperationSuccess = true;

                var itemResult =
                   await
                       GetSupplierHaveItemsAsync(id, null);

                var item = itemResult?.List?.FirstOrDefault();
                // The user id is set on the loaded record so it is part of what the audit call
                // receives.
                item.UserId = userId;

                await _miteNiaGestionDalService.Instance.DeleteSupplierHaveItemAsync(id);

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
