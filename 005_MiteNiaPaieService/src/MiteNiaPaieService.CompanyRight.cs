/*
 * Exposes read, save and delete for company rights, each wrapped in the same pattern: call
 * Initialize, assume success, call the data-access service, and turn any exception into a logged,
 * failed ServiceMessage. Reads convert data-layer objects to service objects with SmartAssembler;
 * saves convert the other way. Every method needs Initialize to run before the data-access
 * instance is used.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Paie.Service.Assembler;
using MiteNia.Paie.Service.Data;

namespace MiteNia.Paie.Service
{
    public partial class MiteNiaPaieService
    {
        #region COMPANY COMPANY_ROLE

        /// <summary>
        /// Both filters are optional and passed straight through, so with neither set the filtering
        /// is whatever the data layer does with two nulls.
        /// </summary>
        public async Task<ServiceMessage<CompanyRight>> GetCompanyRightsAsync(Guid? companyId = null, Guid? userId = null)
        {
            var message = new ServiceMessage<CompanyRight>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                message.List = SmartAssembler.ToCompanyRightsList(await _miteNiaPaieDalService.Instance.GetCompanyRightsAsync(companyId, userId));
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex, null);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        public async Task<ServiceMessage<CompanyRight>> SaveCompanyRightAsync(CompanyRight companyRight)
        {
            var message = new ServiceMessage<CompanyRight>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // An empty Guid marks a new right: the create call's returned Id is written back
                // onto the caller's object, so a second save of the same object becomes an update
                // rather than a second insert.
                if (companyRight.Id == Guid.Empty)
                    companyRight.Id = (await _miteNiaPaieDalService.Instance.CreateCompanyRightAsync(
                        SmartAssembler.ToCompanyRightDao(companyRight))).Id;
                else
                    await _miteNiaPaieDalService.Instance.UpdateCompanyRightAsync(
                            SmartAssembler.ToCompanyRightDao(companyRight));

                // The list holds the same object the caller passed in, now carrying its Id for a
                // new record, not a fresh read from storage.
                message.List = new List<CompanyRight> { companyRight };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex, null);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        /// <summary>
        /// The message carries no list here; callers learn only whether the delete completed.
        /// </summary>
        public async Task<ServiceMessage<CompanyRight>> DeleteCompanyRightAsync(Guid id)
        {
            var message = new ServiceMessage<CompanyRight>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                await _miteNiaPaieDalService.Instance.DeleteCompanyRightAsync(id);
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
