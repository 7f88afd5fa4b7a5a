/*
 * Saves customer order items and good deliveries through the DAL, creating a record when Id is
 * zero and updating it otherwise, and writing an audit entry for each save. A good delivery, its
 * lines and any stock movement are saved inside one ambient transaction, so they commit together
 * or not at all. Both methods call Initialize before any DAL access. They catch every exception,
 * log it and report the failure through the returned ServiceMessage instead of throwing.
 */
using MiteNia.Gestion.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting;
using System.ServiceModel;
using System.Security.Permissions;
using System.Threading.Tasks;
using System.Transactions;
using MiteNia.Common.Communication;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Dal;
using MiteNia.Gestion.Service.Interface;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.Common.Log;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService : IMiteNiaGestionService
    {
        #region CustomerOrderItems

        public async Task<ServiceMessage<CustomerOrderItem>> SaveCustomerOrderItemAsync(CustomerOrderItem customerOrderItem)
        {
            var ret = new ServiceMessage<CustomerOrderItem>();
            try
            {
                Initialize();

                ret.IsOperationSuccess = true;

                // An Id of 0 marks a new item. The Id returned by the DAL is written back onto the
                // caller's object, because item is the same reference.
                if (customerOrderItem.Id == default(int))
                {
                    var item = customerOrderItem;
                    var id = await _miteNiaGestionDalService.Instance.CreateCustomerOrderItemAsync(customerOrderItem.ToCustomerOrderItemDao());
                    item.Id = id.Id;
                    await AddAudit("ItemAdd", null, customerOrderItem);
                }
                else
                {
                    // The stored state is read before the update so the audit can record both the
                    // before and after versions. If the lookup finds nothing, storedItem is null.
                    var lastStateCustomerOrderItem = await GetCustomerOrderItemsAsync(customerOrderItem.Id);
                    var storedItem = lastStateCustomerOrderItem?.List?.FirstOrDefault();
                    await _miteNiaGestionDalService.Instance.UpdateCustomerOrderItemAsync(customerOrderItem.ToCustomerOrderItemDao());
                    await AddAudit("ItemUpdate", storedItem, customerOrderItem);
                }

                // The returned list holds the caller's own object, including any Id assigned
                // above.
                ret.List = new List<CustomerOrderItem>() { customerOrderItem };
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, e);
                // The failure is reported through the message with the exception text rather than
                // rethrown.
                ret.IsOperationSuccess = false;
                ret.ErrorMessage = e.Message;
            }
            return ret;
        }
       
        #endregion

        #region GoodDelivery

        public async Task<ServiceMessage<GoodDelivery>> SaveGoodDeliveryAsync(GoodDelivery goodDelivery)
        {
            var ret = new ServiceMessage<GoodDelivery>();
            try
            {
                Initialize();

                ret.IsOperationSuccess = true;
                // Three-state flag: null leaves stock alone, true applies the delivery to stock,
                // and false reverts it.
                bool? isStockUpdated = null;
                // Async flow must be enabled so the ambient transaction follows the awaits below.
                // Nothing commits unless Complete is reached.
                using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, TransactionScopeAsyncFlowOption.Enabled))
                {
                    if (goodDelivery.Id == default(int))
                    {
                        // A number is generated only when the caller left it empty, scoped by the
                        // delivery's ExerciceId.
                        if (string.IsNullOrEmpty(goodDelivery.Number))
                        {
                            var item = goodDelivery;
                            var number = await GetReference(ItemsEnum.GoodDelivery, goodDelivery.ExerciceId);
                            item.Number = number;
                        }
                        // Each save issues a new Etag, so an older copy of the delivery no longer
                        // matches the stored one.
                        goodDelivery.Etag = Guid.NewGuid();

                        var good = goodDelivery;
                        var item2 = await _miteNiaGestionDalService.Instance.CreateGoodDeliveryAsync(goodDelivery.ToGoodDeliveryDao());
                        good.Id = item2.Id;
                        await AddAudit("Add", null, goodDelivery);
                        // A new delivery moves stock only if it is created already validated.
                        if (goodDelivery.IsValidated) isStockUpdated = true;
                    }
                    else
                    {
                        var lastStateGoodDelivery = await GetGoodDeliverysAsync(goodDelivery.Id, null);
                        GoodDelivery initialGoodDelivery = lastStateGoodDelivery?.List?.FirstOrDefault();

                        // The stored Etag and the one sent by the caller go to CheckEtag before
                        // anything is overwritten.
                        CheckEtag(initialGoodDelivery.Etag, goodDelivery.Etag);
                        goodDelivery.Etag = Guid.NewGuid();
                        await _miteNiaGestionDalService.Instance.UpdateGoodDeliveryAsync(goodDelivery.ToGoodDeliveryDao());

                        // The audit action stays "Update" unless the validation flag changed.
                        var item = "Update";
                        // Stock is touched only when the validation flag flips; a plain update of
                        // an already validated delivery leaves stock unchanged. A new delivery
                        // moves stock only when it is created validated.
                        if (initialGoodDelivery.IsValidated != goodDelivery.IsValidated)
                        {
                            isStockUpdated = goodDelivery.IsValidated;
                            item = (goodDelivery.IsValidated ? "Validate" : "Devalidate");
                        }

                        await AddAudit(item, initialGoodDelivery, goodDelivery);
                    }

                    if (goodDelivery.Items != null && goodDelivery.Items.Any())
                    {
                        foreach (var good2 in goodDelivery.Items)
                        {
                            // Each line receives the parent's Id, which is freshly assigned for a
                            // new delivery, and its UserId.
                            good2.DeliveryId = goodDelivery.Id;
                            good2.UserId = goodDelivery.UserId;

                            var item = await SaveGoodDeliveryItemAsync(good2);
                            var msg = item;
                            // A failed line throws here, so Complete is skipped and the delivery
                            // and all lines saved so far roll back.
                            if (!msg.IsOperationSuccess)
                                throw new OperationCanceledException(msg.ErrorMessage);
                        }
                    }

                    // MAJ stocks
                    if(isStockUpdated.HasValue)
                    {
                        // true applies the delivery to stock and false reverses it, matching a
                        // Validate or Devalidate transition.
                        if(isStockUpdated.Value == true)
                            await Update_stock(goodDelivery);
                        else
                            await Rollback_Stock(goodDelivery);
                    }

                    // Reached only after the delivery, every line and the stock change have
                    // succeeded.
                    scope.Complete();
                }

                ret.List = new List<GoodDelivery>() { goodDelivery };
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, e);
                ret.IsOperationSuccess = false;
                // Any error text containing "unique", in any case, is treated as a duplicate
                // delivery number. For example, number "BL-7" yields a French message naming
                // 'BL-7'. Any other error passes its raw message through.
                if(e.Message.ToLower().Contains("unique"))
                    ret.ErrorMessage = "Ce numéro '" + goodDelivery.Number + "' est déjà utilisé, veuillez choisir un autre.";
                else
                    ret.ErrorMessage = e.Message;
            }
            return ret;
        }

        #endregion

        #region GoodDeliveryItem

       
        #endregion

    }
}
