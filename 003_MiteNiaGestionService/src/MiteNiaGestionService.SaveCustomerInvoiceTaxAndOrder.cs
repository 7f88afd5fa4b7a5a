/*
 * Saves customer invoice "other tax" records and customer orders through the DAL. Each method
 * creates the record when its Id is 0 and updates it otherwise, then writes an audit entry with
 * the before and after state. An order save runs inside a TransactionScope, so the order, its
 * generated number and every item saved through SaveCustomerOrderItemAsync commit together only
 * when ts.Complete is reached. Both methods catch any exception, log it, and return a
 * ServiceMessage with IsOperationSuccess false and the error text instead of throwing.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Transactions;
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Gestion.Dal;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.Gestion.Service.Interface;

#endregion

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService : IMiteNiaGestionService
    {
        // Methods
        
		#region InvoiceOtherTaxe
        
        public async Task<ServiceMessage<CustomerInvoiceOtherTaxe>> SaveCustomerInvoiceOtherTaxeAsync(CustomerInvoiceOtherTaxe customerInvoiceOtherTaxe)
        {
            var serviceMessage = new ServiceMessage<CustomerInvoiceOtherTaxe>();
            try
            {
                Initialize();

                // Success is set up front and only the catch block clears it, so any exception
                // from the DAL or the audit turns the result into a failure.
                serviceMessage.IsOperationSuccess = true;

                if (customerInvoiceOtherTaxe.Id == 0)
                {
                    // The DAL result's Id is copied back so the audit entry and the returned list
                    // carry the stored key.
                    var result = await _miteNiaGestionDalService.Instance.CreateCustomerInvoiceOtherTaxeAsync(Assembler.Assembler.ToCustomerInvoiceOtherTaxeDao(customerInvoiceOtherTaxe));

                    customerInvoiceOtherTaxe.Id = result.Id;
                    await AddAudit("TaxAdd", null, customerInvoiceOtherTaxe);
                }
                else
                {
                    // The current stored state is read before the update so the audit can record
                    // old against new values; it is null when no record matches.
                    var customerInvoiceOtherTaxeBefore = (await GetCustomerInvoiceOtherTaxesAsync(customerInvoiceOtherTaxe.Id)).List?.FirstOrDefault();

                    await _miteNiaGestionDalService.Instance.UpdateCustomerInvoiceOtherTaxeAsync(Assembler.Assembler.ToCustomerInvoiceOtherTaxeDao(customerInvoiceOtherTaxe));

                    await AddAudit("TaxUpdate", customerInvoiceOtherTaxeBefore, customerInvoiceOtherTaxe);
                }

                serviceMessage.List = new List<CustomerInvoiceOtherTaxe> { customerInvoiceOtherTaxe };
            }
            catch (Exception ex)
            {

                Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_SERVICE, ex);
                serviceMessage.IsOperationSuccess = false;
                serviceMessage.ErrorMessage = ex.Message;
            }
            return serviceMessage;
        }
        
        
        #endregion

		#region CustomerOrder
        
        public async Task<ServiceMessage<CustomerOrder>> SaveCustomerOrderAsync(CustomerOrder customerOrder)
        {
            var serviceMessage = new ServiceMessage<CustomerOrder>();
            try
            {
                Initialize();

                serviceMessage.IsOperationSuccess = true;
                // With async flow enabled, the ambient transaction follows the code across each
                // await, so the DAL calls and item saves below enlist in the same scope.
                using (var ts = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    if (customerOrder.Id == 0)
                    {
						//Generate number
						if(string.IsNullOrEmpty(customerOrder.Number))
                        customerOrder.Number = await GetReference(ItemsEnum.CustomerOrder, customerOrder.ExerciceId);
						
                        // A fresh Etag is assigned on every create and update, so each saved
                        // version of the order carries a new token.
                        customerOrder.Etag = Guid.NewGuid();
                        var result = await _miteNiaGestionDalService.Instance.CreateCustomerOrderAsync(Assembler.Assembler.ToCustomerOrderDao(customerOrder));

                        customerOrder.Id = result.Id;
                        await AddAudit("Add", null, customerOrder);
                    }
                    else
                    {
                        var customerOrderBefore = (await GetCustomerOrdersAsync(customerOrder.Id)).List?.FirstOrDefault();
                        // The stored Etag is checked against the one the caller sent before a new
                        // one replaces it.
                        CheckEtag(customerOrderBefore.Etag, customerOrder.Etag);
                        customerOrder.Etag = Guid.NewGuid();
                        await _miteNiaGestionDalService.Instance.UpdateCustomerOrderAsync(Assembler.Assembler.ToCustomerOrderDao(customerOrder));

                        string action = "Update";
                        // The audit action is derived from the validation flag. For example, false
                        // before and true now gives "Validate", true to false gives "Devalidate",
                        // and an unchanged flag stays "Update".
                        if (customerOrderBefore.IsValidated != customerOrder.IsValidated)
                        {
                            action = customerOrder.IsValidated ? "Validate" : "Devalidate";
                        }
                        await AddAudit(action, customerOrderBefore, customerOrder);
                    }
                    if (customerOrder.Items != null && customerOrder.Items.Any())
                    {
                        foreach (var item in customerOrder.Items)
                        {
                            // Each item takes the order's Id, whether just created or existing,
                            // and its user. A failed item throws, so the scope is left without
                            // Complete and the whole save rolls back.
                            item.OrderId = customerOrder.Id;
                            item.UserId = customerOrder.UserId;
                            var resultInsertOrEidt = await SaveCustomerOrderItemAsync(item);
                            if (!resultInsertOrEidt.IsOperationSuccess) throw new OperationCanceledException(resultInsertOrEidt.ErrorMessage);
                        }
                    }
                    ts.Complete();
                }

                serviceMessage.List = new List<CustomerOrder> { customerOrder };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_SERVICE, ex);
                serviceMessage.IsOperationSuccess = false;
                // Any error whose message contains "unique", in any case, is reported as a
                // duplicate order number, quoting that number; other errors pass their message
                // through unchanged.
                if (ex.Message.ToLower().Contains("unique"))
                    serviceMessage.ErrorMessage =
                        "Ce numéro '" + customerOrder.Number + "' est déjà utilisé, veuillez choisir un autre.";
                else
                    serviceMessage.ErrorMessage = ex.Message;
            }
            return serviceMessage;
        }

        
        
        #endregion

		#region CustomerOrderItem
        
        
        
        #endregion
    }
}
