/*
 * Saves a customer have and its items inside one ambient transaction. A zero Id creates the
 * header; any other Id updates it after comparing the stored Etag with the caller's. Each item
 * goes through SaveCustomerHaveItemAsync, and an item failure is rethrown so the scope is disposed
 * without completing. Creating an already validated have, or changing its validation state,
 * applies or rolls back stock before the transaction commits. Both methods log exceptions and
 * report them in the returned ServiceMessage rather than throwing.
 */
using MiteNia.Common;
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.Gestion.Service.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Transactions;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService : IMiteNiaGestionService
    {
        public async Task<ServiceMessage<CustomerHave>> SaveCustomerHaveAsync(CustomerHave customerHave)
        {
            var serviceMessage = new ServiceMessage<CustomerHave>();

            try
            {
                Initialize();
                serviceMessage.IsOperationSuccess = true;
                // Null means stock is left alone, true applies stock and false rolls it back.
                bool? stockAction = null;

                // Async flow must be enabled so the ambient transaction follows the awaited calls
                // below.
                using (var tx = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    if (customerHave.Id == 0)
                    {
                        // A reference is generated for the have's exercice only when the caller
                        // supplied no Number.
                        if (string.IsNullOrEmpty(customerHave.Number))
                            customerHave.Number = await GetReference(ItemsEnum.CustomerHave, customerHave.ExerciceId);

                        // Every write gets a fresh Etag, so a client must send back the latest one
                        // it read.
                        customerHave.Etag = Guid.NewGuid();
                        var id = await _miteNiaGestionDalService.Instance.CreateCustomerHaveAsync(customerHave.ToCustomerHaveDao());
                        // The database Id is copied back so the audit and the items below point to
                        // the new row.
                        customerHave.Id = id.Id;
                        await AddAudit("Add", null, customerHave);
                        // A have created already validated moves stock exactly as a later
                        // validation would.
                        if (customerHave.IsValidated)
                            stockAction = true;
                    }
                    else
                    {
                        // This reads the stored version filtered by Id. If no row comes back,
                        // customerHaveOld is null and the next line throws, and the catch reports
                        // that as a failed save.
                        var serviceMessageOld = await GetCustomerHavesAsync(customerHave.Id, null, null, null, null, null, null, null, null, 1, 200);

                        CustomerHave customerHaveOld = serviceMessageOld?.List?.FirstOrDefault();

                        CheckEtag(customerHaveOld.Etag, customerHave.Etag);

                        customerHave.Etag = Guid.NewGuid();
                        await _miteNiaGestionDalService.Instance.UpdateCustomerHaveAsync(customerHave.ToCustomerHaveDao());

                        var auditAction = "Update";
                        // Only a change of IsValidated touches stock. Old false and new true gives
                        // "Validate" and true; old true and new false gives "Devalidate" and
                        // false; no change keeps "Update" and null.
                        if (customerHaveOld.IsValidated != customerHave.IsValidated)
                        {
                            auditAction = customerHave.IsValidated ? "Validate" : "Devalidate";
                            stockAction = customerHave.IsValidated;
                        }

                        await AddAudit(auditAction, customerHaveOld, customerHave);
                    }

                    if (customerHave.Items != null && customerHave.Items.Any())
                    {
                        foreach (var item in customerHave.Items)
                        {
                            // Items take the header's Id and UserId, which matters for new headers
                            // whose Id was just assigned.
                            item.HaveId = customerHave.Id;
                            item.UserId = customerHave.UserId;
                            var customerHaveItemMessage = await SaveCustomerHaveItemAsync(item);

                            // Turning the item's failure message into an exception leaves the
                            // scope uncompleted, so the header write is discarded as well.
                            if (!customerHaveItemMessage.IsOperationSuccess)
                                throw new OperationCanceledException(customerHaveItemMessage.ErrorMessage);
                        }
                    }

                    // traitement de Stock
                    if (stockAction.HasValue)
                    {
                        if (stockAction.Value)
                            await Update_stock(customerHave);
                        else
                            await Rollback_Stock(customerHave);
                    }

                    // This is reached only when every write, item and stock step succeeded.
                    tx.Complete();
                }

                // The returned object carries the assigned Id, Number and new Etag.
                serviceMessage.List = new List<CustomerHave> { customerHave };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                serviceMessage.IsOperationSuccess = false;
                // Any error whose text contains "unique", in any case, is reported as this Number
                // already being in use.
                if (ex.Message.ToLower().Contains("unique"))
                    serviceMessage.ErrorMessage = "Ce numéro '" + customerHave.Number + "' est déjà utilisé, veuillez choisir un autre.";
                else
                    serviceMessage.ErrorMessage = ex.Message;
            }

            return serviceMessage;
        }

        /// <summary>
        /// Creates the item when Id is zero and updates it otherwise. When called from the header
        /// save it runs in that save's ambient transaction.
        /// </summary>
        public async Task<ServiceMessage<CustomerHaveItem>> SaveCustomerHaveItemAsync(CustomerHaveItem customerHaveItem)
        {
            var serviceMessage = new ServiceMessage<CustomerHaveItem>();
            try
            {
                Initialize();
                serviceMessage.IsOperationSuccess = true;

                if (customerHaveItem.Id == 0)
                {
                    var currentCustomerHaveItem = await _miteNiaGestionDalService.Instance.CreateCustomerHaveItemAsync(customerHaveItem.ToCustomerHaveItemDao());
                    customerHaveItem.Id = currentCustomerHaveItem.Id;
                    await AddAudit("ItemAdd", null, customerHaveItem);
                }
                else
                {
                    // The previous copy is used only for the audit and may be null.
                    var oldMessage = await GetCustomerHaveItemsAsync(customerHaveItem.Id);
                    CustomerHaveItem customerHaveItemOld = oldMessage?.List?.FirstOrDefault();

                    await _miteNiaGestionDalService.Instance.UpdateCustomerHaveItemAsync(customerHaveItem.ToCustomerHaveItemDao());
                    await AddAudit("ItemUpdate", customerHaveItemOld, customerHaveItem);
                }

                serviceMessage.List = new List<CustomerHaveItem> { customerHaveItem };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                serviceMessage.IsOperationSuccess = false;
                // Failures are returned rather than thrown, so callers must check
                // IsOperationSuccess.
                serviceMessage.ErrorMessage = ex.Message;
            }
            return serviceMessage;
        }
    }
}
