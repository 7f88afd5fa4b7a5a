/*
 * Provides the EmployeeHomeLoan read, save and delete operations of the payroll service, each
 * returning its result in a ServiceMessage. Each method calls Initialize, marks the reply
 * successful, then makes one call on _miteNiaPaieDalService.Instance, mapping models through
 * SmartAssembler. Reading requires a non-nullable employee id, which is passed straight through to
 * the data layer. Any exception is logged under PAIE_SERVICE and turned into a failed reply that
 * holds the exception message.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Paie.Service.Assembler;
using MiteNia.Paie.Service.Data;

namespace MiteNia.Paie.Service
{
    public partial class MiteNiaPaieService
    {
        #region EmployeeHomeLoan
        /// <summary>
        /// Get all EmployeeHomeLoan accordibg Optional arguments
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        /// <returns></returns>
        public async Task<ServiceMessage<EmployeeHomeLoan>> GetEmployeeHomeLoansAsync(Guid employeeId)
        {
            // Ini the ServiceMessage
            var message = new ServiceMessage<EmployeeHomeLoan>();
            // Keeping Initialize inside the try means a setup failure also comes back as a failed
            // reply rather than escaping to the caller.
            try
            {
                // Initialize
                Initialize();
                // The flag is set to true up front and is cleared only by the catch. A loan query
                // that returns nothing is still a successful reply.
                message.IsOperationSuccess = true;
                // Set the List of EmployeeHomeLoan
                message.List = SmartAssembler.ToEmployeeHomeLoansList(await _miteNiaPaieDalService.Instance.GetEmployeeHomeLoansAsync(employeeId));
            }
            catch (Exception ex)
            {
                // Only ex.Message reaches the caller, while the log receives the whole exception.
                // On failure, List is left unassigned by this method.
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        /// <summary>
        /// Save the employeeHomeLoan.
        /// </summary>
        /// <param name="employeeHomeLoan">The employee.</param>
        /// <returns></returns>
        public async Task<ServiceMessage<EmployeeHomeLoan>> SaveEmployeeHomeLoanAsync(EmployeeHomeLoan employeeHomeLoan)
        {
            // Ini the ServiceMessage
            var message = new ServiceMessage<EmployeeHomeLoan>();
            try
            {
                // Initialize
                Initialize();
                message.IsOperationSuccess = true;
                // The choice between create and update rests only on the Id. For example, a loan
                // with Id Guid.Empty is created and receives the Id the data layer returns, while
                // a loan with any non-empty Id is updated. Passing null throws at this check and
                // is reported as a failure.
                if (employeeHomeLoan.Id == Guid.Empty)
                {
                    // Create the EmployeHomeLoan
                    employeeHomeLoan.Id = (await _miteNiaPaieDalService.Instance.CreateEmployeeHomeLoanAsync(SmartAssembler.ToEmployeeHomeLoanDao(employeeHomeLoan))).Id;
                }
                else
                {
                    // Nothing is read back after the update. The caller's object is returned as
                    // sent.
                    await _miteNiaPaieDalService.Instance.UpdateEmployeeHomeLoanAsync(SmartAssembler.ToEmployeeHomeLoanDao(employeeHomeLoan));
                }
                // Fill the return list from the model list
                message.List = new List<EmployeeHomeLoan>() { employeeHomeLoan };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        /// <summary>
        /// Delete the EmployeeHomeLoan with the given id.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public async Task<ServiceMessage<EmployeeHomeLoan>> DeleteEmployeeHomeLoanAsync(Guid id)
        {
            // Ini the ServiceMessage
            var message = new ServiceMessage<EmployeeHomeLoan>();
            try
            {
                // Initialize
                Initialize();
                // No list is set on delete. The caller learns the outcome only from
                // IsOperationSuccess and ErrorMessage.
                message.IsOperationSuccess = true;
                // Delete the EmployeeHomeLoan
                await _miteNiaPaieDalService.Instance.DeleteEmployeeHomeLoanAsync(id);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        #endregion
    }
}
