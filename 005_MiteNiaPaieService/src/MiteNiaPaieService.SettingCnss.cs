/*
 * Reads, saves and deletes CNSS setting records by passing them through the data-access layer. The
 * assembler extension methods convert between service objects and DAO objects. Every method
 * follows one shape: Initialize, mark success, call the DAL, and on any exception trace it, mark
 * failure and copy the exception message. Callers therefore check IsOperationSuccess rather than
 * catching exceptions raised inside the try.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Assembler;
using MiteNia.Paie.Service.Interface;
using MiteNia.Paie.Dal;


namespace MiteNia.Paie.Service
{
    public partial class MiteNiaPaieService : IMiteNiaPaieService
    {
        #region Import/Export

        #endregion

        #region SettingCnss

        /// <summary>
        /// The profileId, which may be null, goes to the DAL unchanged, and the returned rows are
        /// mapped to a service list. On failure List is never assigned here.
        /// </summary>
        public async Task<ServiceMessage<SettingCnss>> GetSettingCnsssAsync(Guid? profileId)
        {
            var message = new ServiceMessage<SettingCnss>();
            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                message.List = (await _miteNiaPaieDalService.Instance.GetSettingCnsssAsync(profileId)).ToSettingCnsssList();
            }
            catch (Exception ex)
            {
                ex.TraceLog();
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        public async Task<ServiceMessage<SettingCnss>> SaveSettingCnssAsync(SettingCnss settingCnss)
        {
            var message = new ServiceMessage<SettingCnss>();
            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                // A Guid.Empty Id means the record has never been stored, so it is created and
                // takes the Id the create call returns. Any other Id is sent as an update of that
                // record.
                if (settingCnss.Id == Guid.Empty)
                {
                    settingCnss.Id = (await _miteNiaPaieDalService.Instance.CreateSettingCnssAsync(settingCnss.ToSettingCnssDao())).Id;
                }
                else
                {
                    await _miteNiaPaieDalService.Instance.UpdateSettingCnssAsync(settingCnss.ToSettingCnssDao());
                }

                message.List = new List<SettingCnss>(){ settingCnss };
            }
            catch (Exception ex)
            {
                ex.TraceLog();
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        public async Task<ServiceMessage<SettingCnss>> DeleteSettingCnssAsync(Guid id)
        {
            var message = new ServiceMessage<SettingCnss>();
            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                await _miteNiaPaieDalService.Instance.DeleteSettingCnssAsync(id);
            }
            catch (Exception ex)
            {
                ex.TraceLog();
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        #endregion
    }
}
