/*
 * Saves one good receipt item, using ReceivedQuantity to choose between insert, update and delete,
 * and audits inserts and updates. It catches its own exceptions, so SaveGoodReceiptAsync has to
 * inspect IsOperationSuccess in order to roll back.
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
        #region GoodReceiptItem

        /// <summary>
        /// Create an item in good retreipt
        /// </summary>
        /// <param name="goodReceiptItem"></param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<Common.Communication.ServiceMessage<Data.GoodReceiptItem>> SaveGoodReceiptItemAsync(Data.GoodReceiptItem goodReceiptItem)
        {
            var serviceMessageGoodReceiptItem = new Common.Communication.ServiceMessage<Data.GoodReceiptItem>();
            try
            {
                Initialize();
                // Success is assumed and cleared only in the catch block. List is assigned after
                // the try block, so the item is returned even when the save failed.
                serviceMessageGoodReceiptItem.IsOperationSuccess = true;

                if (goodReceiptItem.Id == 0)
                {               
                    // A new item with a quantity of zero or less is skipped: nothing is stored,
                    // its Id stays 0, and the result still reports success.
                    if (goodReceiptItem.ReceivedQuantity>0)
                    {
                        goodReceiptItem.Id =(await _miteNiaGestionDalService.Instance.CreateGoodReceiptItemAsync(Assembler.Assembler.ToGoodReceiptItemDao(goodReceiptItem))).Id;
                        
                        await AddAudit("ItemAdd", null, goodReceiptItem);
                    }
                }
                else
                {
                    if (goodReceiptItem.ReceivedQuantity>0)
                    {
                        // The previous state is read before the update so AddAudit receives both
                        // versions.
                        var oldGoodReceiptItem = (await GetGoodReceiptItemsAsync(goodReceiptItem.Id)).List.FirstOrDefault();
                        await _miteNiaGestionDalService.Instance.UpdateGoodReceiptItemAsync(Assembler.Assembler.ToGoodReceiptItemDao(goodReceiptItem));
                        
                        await AddAudit("ItemUpdate", oldGoodReceiptItem, goodReceiptItem);
                    }
                    else
                    {
                        // An existing item whose quantity drops to zero or below is deleted. For
                        // example, Id 7 with ReceivedQuantity 0 calls
                        // DeleteGoodReceiptItemById(7), and this path writes no audit entry here.
                        await DeleteGoodReceiptItemById(goodReceiptItem.Id);   
                    }
                    

                    
                }
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.Datalayer, exception, null);
                serviceMessageGoodReceiptItem.IsOperationSuccess = false;
                serviceMessageGoodReceiptItem.ErrorMessage = exception.Message;
            }

            serviceMessageGoodReceiptItem.List = new List<Data.GoodReceiptItem>() { goodReceiptItem };
            return serviceMessageGoodReceiptItem;
        }

        #endregion
    }
}
