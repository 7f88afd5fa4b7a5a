/*
 * Provides two read-only statistics queries over the DAL. One is per exercise with a validation
 * switch, and the other is filtered by optional period and exercise Ids. Both call Initialize, map
 * the DAL result through SmartAssembler, and report any exception as a logged failure with its
 * message rather than throwing.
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
        public async Task<ServiceMessage<Statics>> GetStaticsAsync(Guid exerciceId, bool isValidated = true)
        {
            var message = new ServiceMessage<Statics>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // isValidated defaults to true when omitted and is passed to the DAL together with
                // the required exerciceId.
                message.List = SmartAssembler.ToStaticsList(await _miteNiaPaieDalService.Instance.GetStaticsAsync(exerciceId, isValidated));
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        public async Task<ServiceMessage<AllStaticsItem>> GetAllStaticsAsync(Guid? periodId = null, Guid? exerciceId = null)
        {
            var message = new ServiceMessage<AllStaticsItem>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // periodId comes before exerciceId here and in the DAL call, so a caller passing a
                // single Id by position sets periodId, not exerciceId.
                message.List = SmartAssembler.ToAllStaticsList(await _miteNiaPaieDalService.Instance.GetAllStaticsAsync(periodId, exerciceId));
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
