/*
 * Provides the EmployeeTag read, save and delete operations of the payroll service. Each operation
 * builds a ServiceMessage, calls Initialize, and delegates one call to
 * _miteNiaPaieDalService.Instance, converting with SmartAssembler. Reading takes no arguments and
 * returns the mapped result of the tag query. Saving creates or updates depending on whether the
 * Id is empty. Errors are logged under PAIE_SERVICE and reported as a failed reply with the
 * exception's message.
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
        #region EmployeeTag
        /// <summary>
        /// Get all EmployeeTag accordibg Optional arguments
        /// </summary>
        /// <returns></returns>
        public async Task<ServiceMessage<EmployeeTag>> GetEmployeeTagsAsync()
        {
            // Ini the ServiceMessage
            var message = new ServiceMessage<EmployeeTag>();
            // Initialize is guarded by the same try, so its exceptions produce a failed reply too.
            try
            {
                // Initialize
                Initialize();
                // IsOperationSuccess is true unless the catch runs, so an empty tag list still
                // succeeds.
                message.IsOperationSuccess = true;
                // Set the List of EmployeeTag
                message.List = SmartAssembler.ToEmployeeTagsList(await _miteNiaPaieDalService.Instance.GetEmployeeTagsAsync());
            }
            catch (Exception ex)
            {
                // The exception is logged in full, but only its Message is passed back in the
                // reply.
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        /// <summary>
        /// Save the employeeTag.
        /// </summary>
        /// <param name="employeeTag">The EmployeeTag.</param>
        /// <returns></returns>
        public async Task<ServiceMessage<EmployeeTag>> SaveEmployeeTagAsync(EmployeeTag employeeTag)
        {
            // Ini the ServiceMessage
            var message = new ServiceMessage<EmployeeTag>();
            try
            {
                // Initialize
                Initialize();
                message.IsOperationSuccess = true;
                // Guid.Empty sends the tag to create, and the new Id from the data layer is stored
                // on the tag so the reply carries it. Any other Id updates the existing record. A
                // null tag throws on this line and ends in the catch.
                if (employeeTag.Id == Guid.Empty)
                {
                    // Create the EmployeeTag
                    employeeTag.Id = (await _miteNiaPaieDalService.Instance.CreateEmployeeTagAsync(SmartAssembler.ToEmployeeTagDao(employeeTag))).Id;
                }
                else
                {
                    // No result from the update is used. The incoming tag itself goes into the
                    // reply list.
                    await _miteNiaPaieDalService.Instance.UpdateEmployeeTagAsync(SmartAssembler.ToEmployeeTagDao(employeeTag));
                }
                // Fill the return list from the model list
                message.List = new List<EmployeeTag>() { employeeTag };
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
        /// Delete the EmployeeTag with the given id.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public async Task<ServiceMessage<EmployeeTag>> DeleteEmployeeTagAsync(Guid id)
        {
            // Ini the ServiceMessage
            var message = new ServiceMessage<EmployeeTag>();
            try
            {
                // Initialize
                Initialize();
                // Delete leaves List unassigned. Success or failure is conveyed only by the flag
                // and ErrorMessage.
                message.IsOperationSuccess = true;
                // Delete the EmployeeTag
                await _miteNiaPaieDalService.Instance.DeleteEmployeeTagAsync(id);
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
