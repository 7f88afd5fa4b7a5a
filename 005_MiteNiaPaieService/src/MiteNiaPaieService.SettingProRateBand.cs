/*
 * Exposes read, create-or-update and delete operations for pro-rate band settings, and wraps every
 * result in a ServiceMessage. Each method calls Initialize first, then reaches the data layer
 * through the _miteNiaPaieDalService instance, with SmartAssembler converting between service
 * objects and DAOs in both directions. No exception leaves these methods. Any failure is logged
 * under PAIE_SERVICE, IsOperationSuccess is cleared and the exception text goes into ErrorMessage,
 * so callers must check the flag rather than catch.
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
        public async Task<ServiceMessage<SettingProRateBand>> GetSettingProRateBandsAsync(Guid profileId)
        {
            var message = new ServiceMessage<SettingProRateBand>();

            try
            {
                Initialize();
                // The flag is raised before the DAL call and only lowered in the catch block, so
                // it stays true exactly when nothing threw.
                message.IsOperationSuccess = true;
                message.List = SmartAssembler.ToSettingProRateBandsList(await _miteNiaPaieDalService.Instance.GetSettingProRateBandsAsync(profileId));
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        public async Task<ServiceMessage<SettingProRateBand>> SaveSettingProRateBandAsync(SettingProRateBand settingProRateBand)
        {
            var message = new ServiceMessage<SettingProRateBand>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // An empty Guid marks a new band, and the Id of the record the create call returns
                // is written back onto the caller's object. Any other Id is sent as an update, so
                // a caller that sets its own Id never reaches the create path.
                if (settingProRateBand.Id == Guid.Empty)
                {
                    settingProRateBand.Id = (await _miteNiaPaieDalService.Instance.CreateSettingProRateBandAsync(SmartAssembler.ToSettingProRateBandDao(
                        settingProRateBand))).Id;
                }
                else
                {
                    await _miteNiaPaieDalService.Instance.UpdateSettingProRateBandAsync(SmartAssembler.ToSettingProRateBandDao(settingProRateBand));
                }
                // The returned list holds the caller's own object, now carrying its final Id.
                message.List = new List<SettingProRateBand> { settingProRateBand };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        public async Task<ServiceMessage<SettingProRateBand>> DeleteSettingProRateBandAsync(Guid id)
        {
            var message = new ServiceMessage<SettingProRateBand>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                await _miteNiaPaieDalService.Instance.DeleteSettingProRateBandAsync(id);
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
