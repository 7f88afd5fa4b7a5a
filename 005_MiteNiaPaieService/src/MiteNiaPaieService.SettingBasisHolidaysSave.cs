/*
 * Creates or updates one holiday-basis setting record through the data-access layer, and deletes
 * one by id. Each outcome is wrapped in a ServiceMessage instead of letting exceptions from the
 * work reach the caller. Both methods call Initialize before touching
 * _miteNiaPaieDalService.Instance.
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

        #region SettingBasisHolidays

        /// <summary>
        /// Chooses between create and update from the Id alone. A null argument throws on the Id
        /// read and comes back as a failed message rather than as an exception.
        /// </summary>
        public async Task<ServiceMessage<SettingBasisHolidays>> SaveSettingBasisHolidaysAsync(SettingBasisHolidays settingBasisHolidays)
        {
            var message = new ServiceMessage<SettingBasisHolidays>();
            try
            {
                Initialize();

                // Success is set up front, so only an exception thrown below turns it to false in
                // the catch.
                message.IsOperationSuccess = true;

                if (settingBasisHolidays.Id == Guid.Empty)
                {
                    // An Id of Guid.Empty marks a new record. The Id returned by the create call
                    // is written back onto the caller's own object, and that same object is what
                    // List returns.
                    settingBasisHolidays.Id = (await _miteNiaPaieDalService.Instance.CreateSettingBasisHolidaysAsync(settingBasisHolidays.ToSettingBasisHolidaysDao())).Id;
                }
                else
                {
                    await _miteNiaPaieDalService.Instance.UpdateSettingBasisHolidaysAsync(settingBasisHolidays.ToSettingBasisHolidaysDao());
                }

                message.List = new List<SettingBasisHolidays>() { settingBasisHolidays };
            }
            catch (Exception ex)
            {
                ex.TraceLog();
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        public async Task<ServiceMessage<SettingBasisHolidays>> DeleteSettingBasisHolidaysAsync(Guid id)
        {
            var message = new ServiceMessage<SettingBasisHolidays>();
            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                await _miteNiaPaieDalService.Instance.DeleteSettingBasisHolidaysAsync(id);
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
