/*
 * Saves a single good delivery item: it inserts the item when its Id is zero, updates it
 * otherwise, and writes an audit entry on both paths. Failures are caught and reported in the
 * ServiceMessage rather than thrown, so callers must check IsOperationSuccess.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using MiteNia.Common.Database;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Base;
using MiteNia.Gestion.Service.Data.Enum;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        #region "GoodDeliveryItem"

        public async System.Threading.Tasks.Task<MiteNia.Common.Communication.ServiceMessage<Data.GoodDeliveryItem>> SaveGoodDeliveryItemAsync(Data.GoodDeliveryItem goodDeliveryItem)
        {
            var serviceMessageGoodDeliveryItem = new MiteNia.Common.Communication.ServiceMessage<Data.GoodDeliveryItem>();
            try
            {                
                Initialize();
                // Success is assumed up front and cleared only by the catch block; on failure List
                // stays unset because the assignment below is skipped.
                serviceMessageGoodDeliveryItem.IsOperationSuccess = true;

                if (goodDeliveryItem.Id == 0)
                {
                    // The Id returned by the data layer is copied onto the caller's object, so the
                    // returned item carries its new key.
                    goodDeliveryItem.Id = (await _miteNiaGestionDalService.Instance.CreateGoodDeliveryItemAsync(Assembler.Assembler.ToGoodDeliveryItemDao(goodDeliveryItem))).Id;
                    await AddAudit("ItemAdd", null, goodDeliveryItem);
                }
                else
                {
                    // The stored version is read before the update so the audit gets the old and
                    // new values; the null-conditional chain yields null when nothing is found.
                    var oldGoodDeliveryItem =
                        (await GetGoodDeliveryItemsAsync(goodDeliveryItem.Id))?.List?.FirstOrDefault();
                    await _miteNiaGestionDalService.Instance.UpdateGoodDeliveryItemAsync(
                        Assembler.Assembler.ToGoodDeliveryItemDao(goodDeliveryItem));
                    await AddAudit("ItemUpdate", oldGoodDeliveryItem, goodDeliveryItem);
                }
                serviceMessageGoodDeliveryItem.List = new List<Data.GoodDeliveryItem>() { goodDeliveryItem };
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.Datalayer, exception, null);
                serviceMessageGoodDeliveryItem.IsOperationSuccess = false;
                serviceMessageGoodDeliveryItem.ErrorMessage = exception.Message;
            }

            return serviceMessageGoodDeliveryItem;
        }

        #endregion
    }
}
