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
        #region EmployeeHomeLoanItem
        /// <summary>
        /// Get all EmployeeHomeLoanItem accordibg Optional arguments
        /// </summary>
        /// <param name="loanId">The loan identifier.</param>
        /// /// <param name="employeeId">The employee identifier.</param>
        /// <returns></returns>
        public async Task<ServiceMessage<EmployeeHomeLoanItem>> GetEmployeeHomeLoanItemsAsync(Guid? loanId = null, Guid? employeeId = null,DateTime? startDate = null, DateTime? endDate = null)
        {
            // Ini the ServiceMessage
            var message = new ServiceMessage<EmployeeHomeLoanItem>();
            // All four filters are optional and passed on unchanged, so a call with no arguments
            // leaves the filtering entirely to the data layer.
            try
            {
                // Initialize
                Initialize();
                // Set before the query so that only an exception can turn the result into a
                // failure.
                message.IsOperationSuccess = true;
                // Set the List of EmployeeHomeLoanItem
                message.List = SmartAssembler.ToEmployeeHomeLoanItemsList(await _miteNiaPaieDalService.Instance.GetEmployeeHomeLoanItemsAsync(loanId, employeeId, startDate, endDate));
            }
            catch (Exception ex)
            {
                // The exception is logged before its text is copied into
                // the reply.
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        /// <summary>
        /// Save the employeeHomeLoanItem.
        /// </summary>
        /// <param name="employeeHomeLoanItem">The EmployeeHomeLoanItem.</param>
        /// <returns></returns>
        public async Task<ServiceMessage<EmployeeHomeLoanItem>> SaveEmployeeHomeLoanItemAsync(EmployeeHomeLoanItem employeeHomeLoanItem)
        {
            // Ini the ServiceMessage
            var message = new ServiceMessage<EmployeeHomeLoanItem>();
            try
            {
                // Initialize
                Initialize();
                message.IsOperationSuccess = true;
                // Guid.Empty marks an instalment that does not exist yet; any other Id is sent to
                // the update call.
                if (employeeHomeLoanItem.Id == Guid.Empty)
                {
                    // Create the EmployeHomeLoanItem
                    employeeHomeLoanItem.Id = (await _miteNiaPaieDalService.Instance.CreateEmployeeHomeLoanItemAsync(SmartAssembler.ToEmployeeHomeLoanItemDao(employeeHomeLoanItem))).Id;
                }
                else
                {
                    // The update returns nothing used here, so the reply holds the instalment
                    // exactly as received.
                    await _miteNiaPaieDalService.Instance.UpdateEmployeeHomeLoanItemAsync(SmartAssembler.ToEmployeeHomeLoanItemDao(employeeHomeLoanItem));
                }
                // Fill the return list from the model list
                message.List = new List<EmployeeHomeLoanItem>() { employeeHomeLoanItem };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                // A client sees only the exception message; details such as the stack stay in the
                // trace log.
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        /// <summary>
        /// Delete the EmployeeHomeLoanItem with the given id.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public async Task<ServiceMessage<EmployeeHomeLoanItem>> DeleteEmployeeHomeLoanItemAsync(Guid id)
        {
            // Ini the ServiceMessage
            var message = new ServiceMessage<EmployeeHomeLoanItem>();
            try
            {
                // Initialize
                Initialize();
                // Delete sets no List, so callers get an empty result with the flag on success.
                message.IsOperationSuccess = true;
                // Delete the EmployeeHomeLoanItem
                await _miteNiaPaieDalService.Instance.DeleteEmployeeHomeLoanItemAsync(id);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                // The caller is told of a failure only through this flag and text, since nothing
                // is rethrown.
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        #endregion
    }
}
