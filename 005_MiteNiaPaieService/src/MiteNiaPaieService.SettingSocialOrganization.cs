/*
 * Serves social organization settings and per-company organisation states, converting DAL results
 * through SmartAssembler and reporting the outcome in a ServiceMessage. The single-item and list
 * variants of save and delete share the same rule: an empty Id means create, any other Id means
 * update, and deletes go one Id at a time. Each method runs Initialize before it uses the DAL
 * instance. Every exception is caught, logged and returned as ErrorMessage with IsOperationSuccess
 * false, instead of being rethrown.
 */
using MiteNia.Common.Communication;
using MiteNia.Common.Log;

using MiteNia.Paie.Dal;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Service.Assembler;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Interface;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Threading.Tasks;

namespace MiteNia.Paie.Service
{
    public partial class MiteNiaPaieService : IMiteNiaPaieService
    {
        public async Task<ServiceMessage<SettingSocialOrganization>> GetSettingSocialOrganizationsAsync(Guid? profileId)
        {
            var message = new ServiceMessage<SettingSocialOrganization>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // The nullable profileId is forwarded exactly as received, with no check at this
                // level.
                message.List = SmartAssembler.ToSettingSocialOrganizationsList(await _miteNiaPaieDalService.Instance.GetSettingSocialOrganizationsAsync(profileId));
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        public async Task<ServiceMessage<OrganisationsState>> GetOrganisationsStatesAsync(Guid companyId, DateTime from, DateTime to, Guid? organizmeId = null, Guid? employeeId = null)
        {
            var message = new ServiceMessage<OrganisationsState>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // All five filters, including organizmeId and employeeId, which default to null,
                // go straight to the DAL. The date range is not validated here, so a from value
                // later than to reaches the DAL as given.
                message.List = SmartAssembler.ToOrganisationsStatesList(await _miteNiaPaieDalService.Instance.GetOrganisationsStatesAsync(companyId, from, to, organizmeId, employeeId));
                }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        public async Task<ServiceMessage<SettingSocialOrganization>> SaveSettingSocialOrganizationAsync(SettingSocialOrganization settingSocialOrganization)
        {
            var message = new ServiceMessage<SettingSocialOrganization>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // Guid.Empty selects create, and the Id returned by the DAL is copied onto the
                // argument. Both the object placed in message.List and the caller's reference then
                // carry the new key.
                if (settingSocialOrganization.Id == Guid.Empty)
                {
                    settingSocialOrganization.Id = (await _miteNiaPaieDalService.Instance.CreateSettingSocialOrganizationAsync(SmartAssembler.ToSettingSocialOrganizationDao(
                        settingSocialOrganization))).Id;
                }
                else
                {
                    await _miteNiaPaieDalService.Instance.UpdateSettingSocialOrganizationAsync(SmartAssembler.ToSettingSocialOrganizationDao(settingSocialOrganization));
                }
                message.List = new List<SettingSocialOrganization> { settingSocialOrganization };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        public async Task<ServiceMessage<SettingSocialOrganization>> SaveSettingSocialOrganizationListAsync(List<SettingSocialOrganization> settingSocialOrganizationList)
        {
            var message = new ServiceMessage<SettingSocialOrganization>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // Items are saved one after another, and each is awaited before the next. If the
                // third of five throws, the first two are already stored, with any new Ids written
                // back, the last two are never sent, and the message reports failure. A null list
                // throws on enumeration and lands in the catch. An empty list returns success with
                // nothing done.
                foreach (var settingSocialOrganization in settingSocialOrganizationList)
                {

                    if (settingSocialOrganization.Id == Guid.Empty)
                    {
                        settingSocialOrganization.Id = (await _miteNiaPaieDalService.Instance.CreateSettingSocialOrganizationAsync(SmartAssembler.ToSettingSocialOrganizationDao(
                            settingSocialOrganization))).Id;
                    }
                    else
                    {
                        await _miteNiaPaieDalService.Instance.UpdateSettingSocialOrganizationAsync(SmartAssembler.ToSettingSocialOrganizationDao(settingSocialOrganization));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        public async Task<ServiceMessage<SettingSocialOrganization>> DeleteSettingSocialOrganizationAsync(Guid id)
        {
            var message = new ServiceMessage<SettingSocialOrganization>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                await _miteNiaPaieDalService.Instance.DeleteSettingSocialOrganizationAsync(id);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        public async Task<ServiceMessage<SettingSocialOrganization>> DeleteSettingSocialOrganizationListAsync(List<Guid> idss)
        {
            var message = new ServiceMessage<SettingSocialOrganization>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // Ids are deleted in list order, and the first failure stops the loop just as in
                // the save loop. Earlier deletes are not undone when a later one throws, and a
                // duplicate Id is sent to the DAL twice.
                foreach (var id in idss)
                    await _miteNiaPaieDalService.Instance.DeleteSettingSocialOrganizationAsync(id);
                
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
