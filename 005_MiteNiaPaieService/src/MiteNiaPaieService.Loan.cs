/*
 * Fetches loans from the DAL service filtered by four nullable criteria, converts them with
 * SmartAssembler, and returns them in a ServiceMessage, turning any exception into a logged
 * failure with its message.
 */
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Paie.Service.Assembler;
using MiteNia.Paie.Service.Data;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Service
{
    public partial class MiteNiaPaieService
    {
        public async Task<ServiceMessage<Loan>> GetLoansAsync(Guid? id, Guid? employeeId, bool? notRefunded, Guid? bulletinId)
        {
            var message = new ServiceMessage<Loan>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // All four filters reach the DAL unchanged, so what a null filter means is decided
                // there.
                message.List = SmartAssembler.ToLoansList(await _miteNiaPaieDalService.Instance.GetLoansAsync(id, employeeId, notRefunded, bulletinId));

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
