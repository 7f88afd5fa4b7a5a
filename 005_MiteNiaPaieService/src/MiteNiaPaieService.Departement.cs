/*
 * Serves departments to callers as ServiceMessage results: listing by company, saving one or many,
 * and deleting by id. Each method calls Initialize before touching the data-access instance, sets
 * success first, and lets the catch block log the exception and flip the message to failed with
 * the exception text. SmartAssembler maps between the service's Data.Departement and the data
 * layer's objects in both directions. Saving chooses create or update from whether the Id is
 * Guid.Empty.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Service.Assembler;
using MiteNia.Paie.Service.Data;
using System;

namespace MiteNia.Paie.Service
{
    public partial class MiteNiaPaieService
    {
        #region DEPARTEMENT

        /// <summary>
        /// Data.Departement is written in full because the data-layer namespace imported above also
        /// brings a Departement into scope.
        /// </summary>
        public async Task<ServiceMessage<Data.Departement>> GetDepartementsAsync(Guid? companyId)
        {
            var message = new ServiceMessage<Data.Departement>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                message.List = SmartAssembler.ToDepartementsList(await _miteNiaPaieDalService.Instance.GetDepartementsAsync(companyId));
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex, null);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        public async Task<ServiceMessage<Data.Departement>> SaveDepartementAsync(Data.Departement departement)
        {
            var message = new ServiceMessage<Data.Departement>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // For a new department the create call returns the stored record and only its Id
                // is copied back, so other values the store may set are not reflected in the
                // returned object.
                if (departement.Id == Guid.Empty)
                    departement.Id = (await _miteNiaPaieDalService.Instance.CreateDepartementAsync(SmartAssembler.ToDepartementDao(departement))).Id;
                else
                    await _miteNiaPaieDalService.Instance.UpdateDepartementAsync(SmartAssembler.ToDepartementDao(departement));

                message.List = new List<Data.Departement> { departement };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex, null);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        /// <summary>
        /// Items are saved one by one in list order, each awaited before the next, with no shared
        /// transaction shown here. If item three of five throws, items one and two have already
        /// been sent to the data layer, items four and five are skipped, and the whole message is
        /// marked failed. A null list throws on the foreach and is reported as a failure.
        /// </summary>
        public async Task<ServiceMessage<Data.Departement>> SaveDepartementListAsync(List<Data.Departement> departementList)
        {
            var message = new ServiceMessage<Data.Departement>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                foreach (var item in departementList)
                {
                    if (item.Id == Guid.Empty)
                        item.Id = (await _miteNiaPaieDalService.Instance.CreateDepartementAsync(SmartAssembler.ToDepartementDao(item))).Id;
                    else
                        await _miteNiaPaieDalService.Instance.UpdateDepartementAsync(SmartAssembler.ToDepartementDao(item));
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex, null);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            // message.List is not filled, so callers read new Ids from the items they passed in,
            // which were updated in place.
            return message;
        }

        /// <summary>
        /// Only the id is sent; the result carries the success flag and any error text, never the
        /// deleted department.
        /// </summary>
        public async Task<ServiceMessage<Data.Departement>> DeleteDepartementAsync(Guid id)
        {
            var message = new ServiceMessage<Data.Departement>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                await _miteNiaPaieDalService.Instance.DeleteDepartementAsync(id);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex, null);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        #endregion
    }
}
