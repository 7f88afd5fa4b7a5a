using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Assembler;

namespace MiteNia.Paie.Service
{
    public partial class MiteNiaPaieService
    {
        /// <summary>
        /// Retrieves setting basis holidays for the specified exercise.
        /// This method acts as the service layer that bridges the DAL and service layers
        /// by handling conversion between database objects (DAO) and service data objects.
        /// </summary>
        /// <param name="exerciceId">The unique identifier of the exercise.</param>
        /// <returns>
        /// A ServiceMessage containing either:
        /// - Success flag with list of SettingBasisHolidays (converted from DAO)
        /// - Error message with exception details if operation fails
        /// </returns>
        /// <seealso cref="SettingBasisHolidays"/>
        /// <seealso cref="ServiceMessage{SettingBasisHolidays}"/>
        /// <seealso cref="SmartAssembler.ToSettingBasisHolidayssList"/>        
        public async Task<ServiceMessage<SettingBasisHolidays>> GetSettingBasisHolidayssAsync(Guid exerciceId)
        {
            ServiceMessage<SettingBasisHolidays> message = new ServiceMessage<SettingBasisHolidays>();
            try
            {
                // Initialize runs before the data layer is used, as in every other operation of
                // this service.
                Initialize();
                message.IsOperationSuccess = true;
                // The exercise id is not nullable, so a filter is always applied. An unknown id
                // gives whatever list the data layer returns for it.
                message.List = (await this._miteNiaPaieDalService.Instance.GetSettingBasisHolidayssAsync(exerciceId)).ToSettingBasisHolidayssList();
            }
            catch (Exception ex)
            {
                // The exception is logged and only its message text reaches the caller.
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

    }
}
