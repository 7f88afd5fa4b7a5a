/*
 * Handles social organization settings attached to employees, plus a read-only query of social
 * journal entries. Reads are keyed by an optional bulletin Id or, for the journal, by any mix of
 * exercise, period, bulletin and tag Ids, all forwarded untouched to the DAL and mapped back
 * through SmartAssembler. Saves follow the empty-Id-means-create rule and write generated Ids back
 * onto the caller's objects. Every method calls Initialize first and turns any exception into a
 * logged failure message instead of throwing.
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
using System.Net.Mail;
using System.Threading.Tasks;

namespace MiteNia.Paie.Service
{
    public partial class MiteNiaPaieService : IMiteNiaPaieService
    {
        public async Task<ServiceMessage<SettingSocialOrganizationEmployee>> GetSettingSocialOrganizationEmployeesAsync(Guid? bulletinId)
        {
            var message = new ServiceMessage<SettingSocialOrganizationEmployee>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // bulletinId may be null and is passed on without a check; the DAL rows are
                // converted to service objects only after the await completes.
                message.List = SmartAssembler.ToSettingSocialOrganizationEmployeesList(await _miteNiaPaieDalService.Instance.GetSettingSocialOrganizationEmployeesAsync(bulletinId));
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        public async Task<ServiceMessage<SettingSocialOrganizationEmployee>> SaveSettingSocialOrganizationEmployeeAsync(SettingSocialOrganizationEmployee settingSocialOrganizationEmployee)
        {
            var message = new ServiceMessage<SettingSocialOrganizationEmployee>();

            try
            {
                Initialize();
                // Success is set before the work and cleared only in the catch, so only a thrown
                // DAL or mapping error makes this return false.
                message.IsOperationSuccess = true;

                // A new record is recognised only by Guid.Empty, so an object that already carries
                // any other Id gets an update call instead of a create.
                if (settingSocialOrganizationEmployee.Id == Guid.Empty)
                {
                    settingSocialOrganizationEmployee.Id = (await _miteNiaPaieDalService.Instance.CreateSettingSocialOrganizationEmployeeAsync(SmartAssembler.ToSettingSocialOrganizationEmployeeDao(
                        settingSocialOrganizationEmployee))).Id;
                }
                else
                {
                    await _miteNiaPaieDalService.Instance.UpdateSettingSocialOrganizationEmployeeAsync(SmartAssembler.ToSettingSocialOrganizationEmployeeDao(settingSocialOrganizationEmployee));
                }
                message.List = new List<SettingSocialOrganizationEmployee> { settingSocialOrganizationEmployee };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        public async Task<ServiceMessage<SettingSocialOrganizationEmployee>> SaveSettingSocialOrganizationEmployeeListAsync(List<SettingSocialOrganizationEmployee> settingSocialOrganizationEmployeeList)
        {
            var message = new ServiceMessage<SettingSocialOrganizationEmployee>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // Processing is sequential and nothing is rolled back. If an item in the middle
                // fails, items before it stay saved, items after it are skipped, and List is never
                // assigned, so the message keeps whatever its constructor gave it.
                foreach(var settingSocialOrganizationEmployee in settingSocialOrganizationEmployeeList)
                {
                    // The generated Ids are stored on the caller's objects, which are returned as
                    // the message list.
                    if (settingSocialOrganizationEmployee.Id == Guid.Empty)
                    {
                        settingSocialOrganizationEmployee.Id = (await _miteNiaPaieDalService.Instance.CreateSettingSocialOrganizationEmployeeAsync(SmartAssembler.ToSettingSocialOrganizationEmployeeDao(
                            settingSocialOrganizationEmployee))).Id;
                    }
                    else
                    {
                        await _miteNiaPaieDalService.Instance.UpdateSettingSocialOrganizationEmployeeAsync(SmartAssembler.ToSettingSocialOrganizationEmployeeDao(settingSocialOrganizationEmployee));
                    }
                }
                // The caller's own list instance is returned rather than a new one, so after
                // success it holds every item with its final Id; an empty input comes back as that
                // same empty list.
                message.List = settingSocialOrganizationEmployeeList;
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        public async Task<ServiceMessage<SettingSocialOrganizationEmployee>> DeleteSettingSocialOrganizationEmployeeAsync(Guid id)
        {
            var message = new ServiceMessage<SettingSocialOrganizationEmployee>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                await _miteNiaPaieDalService.Instance.DeleteSettingSocialOrganizationEmployeeAsync(id);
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
        /// Every filter defaults to null and is passed through as is, so a call with no arguments
        /// sends four nulls to the DAL.
        /// </summary>
        public async Task<ServiceMessage<JournalSocial>> GetJournalSocialsAsync(Guid? exerciceId = null, Guid? periodId = null, Guid? bulletinId = null, Guid? tagId = null)
        {
            var message = new ServiceMessage<JournalSocial>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                message.List = SmartAssembler.ToJournalSocialsList(await _miteNiaPaieDalService.Instance.GetJournalSocialsAsync(exerciceId, periodId, bulletinId, tagId));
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
