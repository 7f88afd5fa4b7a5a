/*
 * Handles indemnity and bonus settings: a read filtered by profile, a single save, a list save and
 * a delete by id, all through _miteNiaPaieDalService.Instance after Initialize. Saves choose
 * between create and update by whether the Id is Guid.Empty, and write the created Id back onto
 * the caller's object. Each method catches exceptions inside its try block and reports them
 * through the returned ServiceMessage.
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

        #region SettingIndemnityBonus

        public async Task<ServiceMessage<SettingIndemnityBonus>> GetSettingIndemnityBonussAsync(Guid? profileId)
        {
            var message = new ServiceMessage<SettingIndemnityBonus>();
            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                message.List = (await _miteNiaPaieDalService.Instance.GetSettingIndemnityBonussAsync(profileId)).ToSettingIndemnityBonussList();
            }
            catch (Exception ex)
            {
                ex.TraceLog();
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        public async Task<ServiceMessage<SettingIndemnityBonus>> SaveSettingIndemnityBonusAsync(SettingIndemnityBonus settingIndemnityBonus)
        {
            var message = new ServiceMessage<SettingIndemnityBonus>();
            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                if (settingIndemnityBonus.Id == Guid.Empty)
                {
                    settingIndemnityBonus.Id = (await _miteNiaPaieDalService.Instance.CreateSettingIndemnityBonusAsync(settingIndemnityBonus.ToSettingIndemnityBonusDao())).Id;
                }
                else
                {
                    await _miteNiaPaieDalService.Instance.UpdateSettingIndemnityBonusAsync(settingIndemnityBonus.ToSettingIndemnityBonusDao());
                }

                message.List = new List<SettingIndemnityBonus>(){ settingIndemnityBonus };
            }
            catch (Exception ex)
            {
                ex.TraceLog();
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        /// <summary>
        /// Repeats the single-save logic inline for each item instead of calling
        /// SaveSettingIndemnityBonusAsync, so Initialize runs once for the whole list.
        /// </summary>
        public async Task<ServiceMessage<SettingIndemnityBonus>> SaveSettingIndemnityBonusListAsync(List<SettingIndemnityBonus> settingIndemnityBonusList)
        {
            var message = new ServiceMessage<SettingIndemnityBonus>();
            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                // Items are handled in order, and an exception from any of them ends the loop.
                // Items before it already have their new Ids, items after it are untouched, and
                // the returned failure message has no List assigned.
                foreach(var settingIndemnityBonus in settingIndemnityBonusList)
                {
                    // Example: for a list holding a new item followed by a stored one, the first
                    // is created and gains an Id, and the second is sent as an update.
                    if (settingIndemnityBonus.Id == Guid.Empty)
                    {
                        settingIndemnityBonus.Id = (await _miteNiaPaieDalService.Instance.CreateSettingIndemnityBonusAsync(settingIndemnityBonus.ToSettingIndemnityBonusDao())).Id;
                    }
                    else
                    {
                        await _miteNiaPaieDalService.Instance.UpdateSettingIndemnityBonusAsync(settingIndemnityBonus.ToSettingIndemnityBonusDao());
                    }

                }

                // List is the caller's own list object, so the Ids written in the loop are visible
                // both here and to the caller.
                message.List = settingIndemnityBonusList;
            }
            catch (Exception ex)
            {
                ex.TraceLog();
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        public async Task<ServiceMessage<SettingIndemnityBonus>> DeleteSettingIndemnityBonusAsync(Guid id)
        {
            var message = new ServiceMessage<SettingIndemnityBonus>();
            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                // Only an exception from the DAL marks the delete as failed. The call's result, if
                // any, is not examined.
                await _miteNiaPaieDalService.Instance.DeleteSettingIndemnityBonusAsync(id);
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
