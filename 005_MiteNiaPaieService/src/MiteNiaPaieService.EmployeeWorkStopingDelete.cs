/*
 * Deletes one employee work-stop record by id through the DAL service and reports the outcome in a
 * ServiceMessage whose List stays unset; any exception is logged and becomes IsOperationSuccess
 * false with the exception text as ErrorMessage.
 */
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Paie.Service.Data;
using System;
using System.Threading.Tasks;

namespace MiteNia.Paie.Service
{
    public partial class MiteNiaPaieService
    {
        public async Task<ServiceMessage<EmployeeWorkStoping>> DeleteEmployeeWorkStopingAsync(Guid id)
        {
            var message = new ServiceMessage<EmployeeWorkStoping>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                await _miteNiaPaieDalService.Instance.DeleteEmployeeWorkStopingAsync(id);

            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
    }
}
