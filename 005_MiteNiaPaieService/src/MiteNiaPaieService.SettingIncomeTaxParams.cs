/*
 * Serves the income-tax parameter settings: a profile-filtered read, a save that creates or
 * updates depending on the Id, and a delete by id. Each goes through
 * _miteNiaPaieDalService.Instance after Initialize. Results and errors travel back in a
 * ServiceMessage, whose List carries either the rows that were read or the single saved object.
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

        #region SettingIncomeTaxParams

        /// <summary>
        /// Maps the DAL result with ToIncomeTaxParamssList. The profileId is not checked here, so a
        /// null or unknown id is passed straight to the DAL.
        /// </summary>
        public async Task<ServiceMessage<SettingIncomeTaxParams>> GetSettingIncomeTaxParamsAsync(Guid? profileId)
        {
            var message = new ServiceMessage<SettingIncomeTaxParams>();
            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                message.List = (await _miteNiaPaieDalService.Instance.GetSettingIncomeTaxParamsAsync(profileId)).ToIncomeTaxParamssList();
            }
            catch (Exception ex)
            {
                ex.TraceLog();
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        public async Task<ServiceMessage<SettingIncomeTaxParams>> SaveSettingIncomeTaxParamsAsync(SettingIncomeTaxParams settingIncomeTaxParams)
        {
            var message = new ServiceMessage<SettingIncomeTaxParams>();
            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                // Example: a new object arriving with Id Guid.Empty is created and receives the
                // created row's Id. A second save of that same object then takes the update branch
                // instead of creating another record.
                if (settingIncomeTaxParams.Id == Guid.Empty)
                {
                    settingIncomeTaxParams.Id = (await _miteNiaPaieDalService.Instance.CreateSettingIncomeTaxParamsAsync(settingIncomeTaxParams.ToIncomeTaxParamsDao())).Id;
                }
                else
                {
                    await _miteNiaPaieDalService.Instance.UpdateSetingIncomeTaxParamsAsync(settingIncomeTaxParams.ToIncomeTaxParamsDao());
                }

                // The caller's instance, now holding its Id, is what goes back in List.
                message.List = new List<SettingIncomeTaxParams>(){ settingIncomeTaxParams };
            }
            catch (Exception ex)
            {
                ex.TraceLog();
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        public async Task<ServiceMessage<SettingIncomeTaxParams>> DeleteSettingIncomeTaxParamsAsync(Guid id)
        {
            var message = new ServiceMessage<SettingIncomeTaxParams>();
            try
            {
                // The delete result is not read, so success only means the DAL call returned
                // without throwing.
                Initialize();

                message.IsOperationSuccess = true;

                await _miteNiaPaieDalService.Instance.DeleteSettingIncomeTaxParamsAsync(id);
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
