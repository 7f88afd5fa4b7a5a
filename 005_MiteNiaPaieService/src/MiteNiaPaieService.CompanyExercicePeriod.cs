/*
 * Deletes one company exercise period through the data-access service and reports the outcome in a
 * ServiceMessage instead of throwing; any exception is logged and becomes a failed message
 * carrying the exception text.
 */
using System;
using System.Threading.Tasks;
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Paie.Service.Assembler;
using MiteNia.Paie.Service.Data;

namespace MiteNia.Paie.Service
{
    public partial class MiteNiaPaieService
    {
        #region COMPANY EXERCICE PERIOD

        public async Task<ServiceMessage<CompanyExercicePeriod>> DeleteCompanyExercicePeriodAsync(Guid id)
        {
            var message = new ServiceMessage<CompanyExercicePeriod>();
            try
            {
                Initialize();
                // The flag is set before the delete runs; if the delete throws, the catch block
                // sets it back to false, so the returned flag always reflects whether the call
                // completed.
                message.IsOperationSuccess = true;
                await _miteNiaPaieDalService.Instance.DeleteCompanyExercicePeriodAsync(id);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex, null);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        #endregion
    }
}
