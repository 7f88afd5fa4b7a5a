using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Assembler;

namespace MiteNia.Paie.Service
{
    public partial class MiteNiaPaieService
    {

        /// <summary>
        /// Retrieves municipalities, optionally filtered by city ID.
        /// </summary>
        /// <param name="cityId">The unique identifier of the city to filter by, or null.</param>
        /// <returns>
        /// A <see cref="ServiceMessage{Municipality}"/> containing the municipalities or error information.
        /// Check <see cref="EmptyServiceMessage.ErrorMessage"/> and <see cref="EmptyServiceMessage.IsOperationSuccess"/> for operation status.
        /// </returns>
        /// <remarks>
        /// The method will:
        /// - Initialize necessary components via <see cref="Initialize"/>
        /// - Query the data access layer with the city filter
        /// - Convert results to service layer format
        /// - Return available municipalities or appropriate error message
        /// 
        /// All exceptions are logged and returned in the response message.
        /// </remarks>
        /// <seealso cref="Municipality"/>
        /// <seealso cref="ServiceMessage{Municipality}"/>
        /// <seealso cref="SmartAssembler.ToMunicipalitysList"/>
        public async Task<ServiceMessage<Municipality>> GetMunicipalitiesAsync(Guid? cityId)
        {
            ServiceMessage<Municipality> message = new ServiceMessage<Municipality>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // A null cityId is passed straight to the data layer, which decides whether it
                // means no filter.
                message.List = (await this._miteNiaPaieDalService.Instance.GetMunicipalitiesAsync(cityId)).ToMunicipalitysList();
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
        /// Saves a municipality by creating a new record or updating an existing one.
        /// </summary>
        /// <param name="municipality">The municipality to be saved. Must not be null.</param>
        /// <returns>
        /// A <see cref="ServiceMessage{Municipality}"/> containing the saved municipality and operation status.
        /// Check <see cref="EmptyServiceMessage.ErrorMessage"/> and 
        /// <see cref="EmptyServiceMessage.IsOperationSuccess"/> for operation results.
        /// </returns>
        /// <remarks>
        /// This method handles both insert and update operations for municipalities:
        /// 
        /// For new records (<paramref name="municipality"/>.<see cref="Municipality.Id"/> is <see cref="Guid.Empty"/>):
        /// - Creates a new record in the database
        /// - Assigns the ID returned by the data access layer
        /// 
        /// For existing records (when Id is populated):
        /// - Updates the existing record in the database
        /// 
        /// The operation will:
        /// 1. Initialize necessary components via <see cref="Initialize"/>
        /// 2. Convert the service layer object to database format using <see cref="SmartAssembler.ToMunicipalityDao"/>
        /// 3. Perform the appropriate create/update operation
        /// 4. Return the saved record or error information
        /// 
        /// All exceptions are caught, logged and returned in the response message.
        /// </remarks>
        /// <seealso cref="Municipality"/>
        /// <seealso cref="ServiceMessage{Municipality}"/>
        /// <seealso cref="SmartAssembler.ToMunicipalityDao"/>
        public async Task<ServiceMessage<Municipality>> SaveMunicipalityAsync(Municipality municipality)
        {
            ServiceMessage<Municipality> message = new ServiceMessage<Municipality>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // Guid.Empty marks a new municipality. The id returned by create is copied back
                // onto the caller's object.
                if (municipality.Id == Guid.Empty)
                    municipality.Id = (await this._miteNiaPaieDalService.Instance.CreateMunicipalityAsync(municipality.ToMunicipalityDao())).Id;
                else
                    await this._miteNiaPaieDalService.Instance.UpdateMunicipalityAsync(municipality.ToMunicipalityDao());

                // The returned list holds the same instance that was passed in, now carrying its
                // id. A null argument throws inside the try and is reported as an error.
                message.List = new List<Municipality>() { municipality };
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
        /// Deletes a municipality by its unique identifier.
        /// </summary>
        /// <param name="id">The unique identifier of the municipality to delete.</param>
        /// <returns>
        /// A <see cref="ServiceMessage{Municipality}"/> containing operation status and any error information.
        /// Check <see cref="EmptyServiceMessage.ErrorMessage"/> and 
        /// <see cref="EmptyServiceMessage.IsOperationSuccess"/> for operation results.
        /// </returns>
        /// <remarks>
        /// This method performs the following operations:
        /// 1. Initializes any required resources via <see cref="Initialize"/>
        /// 2. Delegates the deletion to the data access layer
        /// 3. Returns a standardized service message with operation results
        /// </remarks>
        /// <seealso cref="Municipality"/>
        /// <seealso cref="ServiceMessage{Municipality}"/>
        public async Task<ServiceMessage<Municipality>> DeleteMunicipalityAsync(Guid id)
        {
            ServiceMessage<Municipality> message = new ServiceMessage<Municipality>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // Success was already set above; if the delete throws, the catch resets it to
                // false.
                await this._miteNiaPaieDalService.Instance.DeleteMunicipalityAsync(id);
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
