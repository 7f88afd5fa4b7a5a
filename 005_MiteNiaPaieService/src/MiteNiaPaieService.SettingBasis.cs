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
        /// Retrieves a filtered list of setting bases from the service layer.
        /// </summary>
        /// <param name="profileId">The unique identifier of the profile to filter setting bases by, or null.</param>
        /// <returns>
        /// A <see cref="ServiceMessage{SettingBasis}"/> containing the requested list of setting bases 
        /// and operation status. Check <see cref="EmptyServiceMessage.ErrorMessage"/> or 
        /// <see cref="EmptyServiceMessage.IsOperationSuccess"/> for operation results.
        /// </returns>
        /// <remarks>
        /// This method performs the following operations:
        /// 1. Initializes necessary resources via <see cref="Initialize"/>
        /// 2. Calls the data access layer to retrieve setting bases, filtered by profile ID
        /// 3. Converts the results to service layer format using <see cref="SmartAssembler.ToSettingBasissList"/>
        /// 4. Returns the setting bases list or error message
        /// 
        /// The method will return:
        /// - <see cref="EmptyServiceMessage.IsOperationSuccess"/> = true with populated list on success
        /// - <see cref="EmptyServiceMessage.IsOperationSuccess"/> = false with error message on failure
        /// </remarks>
        /// <seealso cref="SettingBasis"/>
        /// <seealso cref="ServiceMessage{SettingBasis}"/>
        /// <seealso cref="SmartAssembler.ToSettingBasissList"/>
        public async Task<ServiceMessage<SettingBasis>> GetSettingBasissAsync(Guid? profileId)
        {
            ServiceMessage<SettingBasis> message = new ServiceMessage<SettingBasis>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // A null profileId is passed straight to the data layer, which decides what it
                // selects.
                message.List = (await this._miteNiaPaieDalService.Instance.GetSettingBasissAsync(profileId)).ToSettingBasissList();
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
        /// Saves a setting basis configuration by creating a new record or updating an existing one.
        /// </summary>
        /// <param name="settingBasis">The setting basis configuration to be saved. Must not be null.</param>
        /// <returns>
        /// A <see cref="ServiceMessage{SettingBasis}"/> containing the saved setting basis 
        /// and operation status. Check <see cref="EmptyServiceMessage.ErrorMessage"/> or 
        /// <see cref="EmptyServiceMessage.IsOperationSuccess"/> for operation results.
        /// </returns>
        /// <remarks>
        /// This method handles both insert and update operations:
        /// 
        /// For new records (when <paramref name="settingBasis"/>.<see cref="SettingBasis.Id"/> is <see cref="Guid.Empty"/>):
        /// - Creates a new setting basis record in the database
        /// - Assigns the ID returned by the data access layer
        /// 
        /// For existing records (when Id is populated):
        /// - Updates the existing record in the database
        /// 
        /// The operation will:
        /// 1. Initialize necessary resources via <see cref="Initialize"/>
        /// 2. Convert the service layer object to database format using <see cref="SmartAssembler.ToSettingBasisDao"/>
        /// 3. Call the data access layer to perform the save operation
        /// 4. Return the saved object or error information
        /// 
        /// Any exceptions that occur are logged and returned in the response message.
        /// </remarks>
        /// <seealso cref="SettingBasis"/>
        /// <seealso cref="ServiceMessage{SettingBasis}"/>
        /// <seealso cref="SmartAssembler.ToSettingBasisDao"/>
        public async Task<ServiceMessage<SettingBasis>> SaveSettingBasisAsync(SettingBasis settingBasis)
        {
            ServiceMessage<SettingBasis> message = new ServiceMessage<SettingBasis>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // Guid.Empty marks a new setting basis. The created id is written back onto the
                // caller's object.
                if (settingBasis.Id == Guid.Empty)
                    settingBasis.Id = (await this._miteNiaPaieDalService.Instance.CreateSettingBasisAsync(settingBasis.ToSettingBasisDao())).Id;
                else
                    await this._miteNiaPaieDalService.Instance.UpdateSettingBasisAsync(settingBasis.ToSettingBasisDao());

                // The returned list holds the same instance that was passed in, now carrying its
                // id.
                message.List = new List<SettingBasis>() { settingBasis };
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
        /// Deletes a setting basis configuration by its unique identifier.
        /// </summary>
        /// <param name="id">The unique identifier of the setting basis to delete.</param>
        /// <returns>
        /// A <see cref="ServiceMessage{SettingBasis}"/> containing operation status and any error information.
        /// Check <see cref="EmptyServiceMessage.ErrorMessage"/> and 
        /// <see cref="EmptyServiceMessage.IsOperationSuccess"/> for operation results.
        /// </returns>
        /// <remarks>
        /// This method performs the following operations:
        /// 1. Initializes any required resources via <see cref="Initialize"/>
        /// 2. Delegates the deletion to the data access layer
        /// 3. Returns a standardized service message with operation results
        /// </remarks>
        /// <seealso cref="SettingBasis"/>
        /// <seealso cref="ServiceMessage{SettingBasis}"/>
        public async Task<ServiceMessage<SettingBasis>> DeleteSettingBasisAsync(Guid id)
        {
            ServiceMessage<SettingBasis> message = new ServiceMessage<SettingBasis>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // Success was already set above; if the delete throws, the catch resets it to
                // false.
                await this._miteNiaPaieDalService.Instance.DeleteSettingBasisAsync(id);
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
