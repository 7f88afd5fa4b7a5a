/*
 * Manages income-tax rate bands with a read by profile, a single save, a list save that reuses the
 * single save per band, and single and list deletes by id. Each public method uses the same
 * pattern: Initialize, an up-front success flag, and a catch that traces the exception and returns
 * its message. The list methods work one item at a time and stop at the first failure. Items
 * before that point have already gone through the DAL when the failed message comes back.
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

        #region SettingIncomeTaxRateBand

        public async Task<ServiceMessage<SettingIncomeTaxRateBand>> GetSettingIncomeTaxRateBandsAsync(Guid? profileId)
        {
            var message = new ServiceMessage<SettingIncomeTaxRateBand>();
            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                message.List = (await _miteNiaPaieDalService.Instance.GetSettingIncomeTaxRateBandsAsync(profileId)).ToSettingIncomeTaxRateBandsList();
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
        /// Creates the band when its Id is Guid.Empty, taking the new Id from the create result,
        /// and otherwise updates it. The same object is returned in List.
        /// </summary>
        public async Task<ServiceMessage<SettingIncomeTaxRateBand>> SaveSettingIncomeTaxRateBandAsync(SettingIncomeTaxRateBand settingIncomeTaxRateBand)
        {
            var message = new ServiceMessage<SettingIncomeTaxRateBand>();
            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                if (settingIncomeTaxRateBand.Id == Guid.Empty)
                {
                    settingIncomeTaxRateBand.Id = (await _miteNiaPaieDalService.Instance.CreateSettingIncomeTaxRateBandAsync( settingIncomeTaxRateBand.ToSettingIncomeTaxRateBandDao())).Id;
                }
                else
                {
                    await _miteNiaPaieDalService.Instance.UpdateSettingIncomeTaxRateBandAsync( settingIncomeTaxRateBand.ToSettingIncomeTaxRateBandDao());
                }

                message.List = new List<SettingIncomeTaxRateBand>(){ settingIncomeTaxRateBand };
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
        /// An empty list returns success with nothing saved. A null list throws at the foreach and
        /// comes back as a failure.
        /// </summary>
        public async Task<ServiceMessage<SettingIncomeTaxRateBand>> SaveSettingIncomeTaxRateBandListAsync(List<SettingIncomeTaxRateBand> settingIncomeTaxRateBandList)
        {
            var message = new ServiceMessage<SettingIncomeTaxRateBand>();
            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                foreach (var band in settingIncomeTaxRateBandList)
                {
                    // Each nested save runs Initialize again and catches its own exceptions. A
                    // failure therefore reaches this loop only as a message with
                    // IsOperationSuccess false.
                    var msg = await SaveSettingIncomeTaxRateBandAsync(band);
                    if (!msg.IsOperationSuccess)
                    {
                        // Rethrowing turns that message into an exception, so the outer catch
                        // marks the whole list failed with the same error text and skips the
                        // remaining bands. With three bands where the second fails, the first is
                        // saved and the third is never attempted.
                        throw new Exception(msg.ErrorMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.TraceLog();
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            // The saved bands are not put in this message's List. New Ids can be read from the
            // caller's own band objects, which each single save updates in place.
            return message;
        }

        public async Task<ServiceMessage<SettingIncomeTaxRateBand>> DeleteSettingIncomeTaxRateBandAsync(Guid id)
        {
            var message = new ServiceMessage<SettingIncomeTaxRateBand>();
            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                await _miteNiaPaieDalService.Instance.DeleteSettingIncomeTaxRateBandAsync(id);
            }
            catch (Exception ex)
            {
                ex.TraceLog();
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        public async Task<ServiceMessage<SettingIncomeTaxRateBand>> DeleteSettingIncomeTaxRateBandListAsync(List<Guid> idss)
        {
            var message = new ServiceMessage<SettingIncomeTaxRateBand>();
            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                // Ids are deleted one at a time in list order. An exception on one id ends the
                // loop, so later ids are not attempted.
                foreach(var id in idss)
                {
                    await _miteNiaPaieDalService.Instance.DeleteSettingIncomeTaxRateBandAsync(id);
                }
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
