/*
 * Deletes a customer or supplier payment by marking it unpaid and undoing its effects on linked
 * records, all inside one ambient transaction. The payment type picks a branch that loads the
 * payment and its linked invoices, credit notes and advances through the data access service.
 * Linked invoices get their Status cleared, credit notes go through UpdateItemStatusAsync, and
 * advances are deleted and their values added back to the payment before it is saved. Any
 * exception is logged and turned into a failed ServiceMessage instead of being thrown.
 */
namespace MiteNia.Gestion.Service;

using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Transactions;
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Dal.Dao.Enum;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;

public partial class MiteNiaGestionService
{
    /// <inheritdoc />
    public async Task<ServiceMessage<bool>> DeletePaymentAsync(int id, ItemsEnum type)
    {
        var serviceMessage = new ServiceMessage<bool>();
        try
        {
            Initialize();
            // Success is set before any work, so only the catch block can turn the result into a
            // failure.
            serviceMessage.IsOperationSuccess = true;
            // Async flow must be enabled so the ambient transaction follows the awaited data calls
            // across threads; without it the scope would not cover the continuations.
            using (var transactionScope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
            {
                // A type that is neither CustomerInvoice nor SupplierInvoice matches no branch, so
                // the scope completes with no changes and the call reports success.
                if (type == ItemsEnum.CustomerInvoice)
                {
                    var paymentDaoes = await _miteNiaGestionDalService.Instance!
                        .GetCustomerPaymentsAsync(id: id)
                        .ConfigureAwait(continueOnCapturedContext: false);

                    var paymentDao = paymentDaoes?.List?.FirstOrDefault();
                    // If no payment matches the id, paymentDao is null and this assignment throws;
                    // the catch then reports the failure and the transaction rolls back.
                    paymentDao!.Unpaid = true;
                    var paymentItemDaoes = await _miteNiaGestionDalService.Instance!.GetPaymentItemsAsync(paymentId: id, itemType: ItemsEnumDao.CustomerInvoice)
                        .ConfigureAwait(continueOnCapturedContext: false);

                    // Each payment item points to an invoice through ItemId, and each invoice that
                    // is found is set back to Status false and saved on its own.
                    if (paymentItemDaoes is not null && paymentItemDaoes.Any())
                    {
                        foreach (var paymentItemDao in paymentItemDaoes)
                        {
                            var invoiceDaoes = await _miteNiaGestionDalService.Instance!.GetCustomerInvoicesAsync(id: paymentItemDao.ItemId)
                                .ConfigureAwait(continueOnCapturedContext: false);

                            var invoiceDao = invoiceDaoes?.List?.FirstOrDefault();
                            if (invoiceDao is not null)
                            {
                                invoiceDao.Status = false;
                                await _miteNiaGestionDalService.Instance!.UpdateCustomerInvoiceAsync(invoiceDao)
                                    .ConfigureAwait(continueOnCapturedContext: false);
                            }
                        }
                    }

                    // The payment's credit notes are set back to unrefunded as its invoices are.
                    foreach (var haveItem in Assembler.Assembler.ToPaymentItemsList(await _miteNiaGestionDalService.Instance!
                        .GetPaymentItemsAsync(paymentId: id, itemType: ItemsEnumDao.CustomerHave)
                        .ConfigureAwait(continueOnCapturedContext: false)))
                    {
                        await UpdateItemStatusAsync(haveItem, 0, false).ConfigureAwait(continueOnCapturedContext: false);
                    }

                    // Only the first page of up to 200 advances is read, so only those advances
                    // are deleted and added back below.
                    var cas = await GetCustomerAdvancesAsync(
                            paymentId: id,
                            page: 1,
                            size: 200)
                        .ConfigureAwait(continueOnCapturedContext: false);

                    var customerAdvances = cas?.List;
                    if (customerAdvances is not null && customerAdvances.Any())
                    {
                        foreach (var customerAdvance in customerAdvances)
                        {
                            // Customer advances are deleted through this service's own
                            // DeleteCustomerAdvanceAsync, while the supplier branch calls the data
                            // access service directly.
                            await DeleteCustomerAdvanceAsync(customerAdvance.Id)
                                .ConfigureAwait(continueOnCapturedContext: false);
                        }
                    }

                    // Each deleted advance's value is added back to the payment, for example an
                    // amount of 100 with advances of 30 and 20 becomes 150. This runs after the
                    // deletions, and nothing is added when the lookup returned no list.
                    paymentDao.Amount += customerAdvances?.Sum(a => a.Value) ?? 0;
                    // The amount without tax is restored the same way from each advance's
                    // WithoutTaxValue.
                    paymentDao.WithoutTaxAmount += customerAdvances?.Sum(a => a.WithoutTaxValue) ?? 0;

                    // The payment is saved only after all invoice, credit note and advance
                    // changes, and it carries both the unpaid flag and the restored amounts.
                    await _miteNiaGestionDalService.Instance!.UpdateCustomerPaymentAsync(paymentDao)
                        .ConfigureAwait(continueOnCapturedContext: false);
                }
                else if (type == ItemsEnum.SupplierInvoice)
                {
                    var paymentDaoes = await _miteNiaGestionDalService.Instance!
                        .GetSupplierPaymentsAsync(id: id)
                        .ConfigureAwait(continueOnCapturedContext: false);

                    var paymentDao = paymentDaoes?.List?.FirstOrDefault();
                    // A missing supplier payment throws here in the same way as in the customer
                    // branch.
                    paymentDao!.Unpaid = true;
                    var paymentItemDaoes = await _miteNiaGestionDalService.Instance!
                        .GetPaymentItemsAsync(paymentId: id, itemType: ItemsEnumDao.SupplierInvoice)
                        .ConfigureAwait(continueOnCapturedContext: false);

                    if (paymentItemDaoes is not null && paymentItemDaoes.Any())
                    {
                        foreach (var paymentItemDao in paymentItemDaoes)
                        {
                            var invoiceDaoes = await _miteNiaGestionDalService.Instance!
                                .GetSupplierInvoicesAsync(id: paymentItemDao.ItemId)
                                .ConfigureAwait(continueOnCapturedContext: false);

                            var invoiceDao = invoiceDaoes?.List?.FirstOrDefault();
                            if (invoiceDao is not null)
                            {
                                invoiceDao.Status = false;
                                // Unlike the customer branch, each supplier invoice gets a fresh
                                // Etag before it is saved.
                                invoiceDao.Etag = Guid.NewGuid();

                                await _miteNiaGestionDalService.Instance!
                                    .UpdateSupplierInvoiceAsync(invoiceDao)
                                    .ConfigureAwait(continueOnCapturedContext: false);
                            }
                        }
                    }

                    foreach (var haveItem in Assembler.Assembler.ToPaymentItemsList(await _miteNiaGestionDalService.Instance!
                        .GetPaymentItemsAsync(paymentId: id, itemType: ItemsEnumDao.SupplierHave)
                        .ConfigureAwait(continueOnCapturedContext: false)))
                    {
                        await UpdateItemStatusAsync(haveItem, 0, false).ConfigureAwait(continueOnCapturedContext: false);
                    }

                    // Supplier advances come straight from the data access service, again limited
                    // to the first page of 200.
                    var supplierAdvanceDaoResult = await _miteNiaGestionDalService.Instance!
                        .GetSupplierAdvancesAsync(
                            paymentId: id,
                            page: 1,
                            size: 200)
                        .ConfigureAwait(continueOnCapturedContext: false);

                    var supplierAdvanceDaos = supplierAdvanceDaoResult?.List;
                    if (supplierAdvanceDaos is not null && supplierAdvanceDaos.Any())
                    {
                        foreach (var supplierAdvanceDao in supplierAdvanceDaos)
                        {
                            await _miteNiaGestionDalService.Instance!
                                .DeleteSupplierAdvanceAsync(id: supplierAdvanceDao.Id)
                                .ConfigureAwait(continueOnCapturedContext: false);
                        }
                    }


                    // Only Amount is restored from the deleted supplier advances; WithoutTaxAmount
                    // is left as it was.
                    paymentDao.Amount += supplierAdvanceDaos?.Sum(a => a.Value) ?? 0;

                    await _miteNiaGestionDalService.Instance!
                        .UpdateSupplierPaymentAsync(paymentDao)
                        .ConfigureAwait(continueOnCapturedContext: false);
                }

                // Complete is reached only when no step threw, so an exception leaves the scope
                // uncompleted and disposing it rolls back every update and deletion above.
                transactionScope.Complete();
            }
        }
        catch (Exception e)
        {
            // The exception is logged under the gestion service project before its message is
            // copied into the result.
            Logger.TraceLog(project: LProjectEnum.GESTION_SERVICE, ex: e);
            serviceMessage.IsOperationSuccess = false;
            serviceMessage.ErrorMessage = e.Message;
        }

        // The caller always gets a message, and IsOperationSuccess tells whether the transaction
        // was completed.
        return serviceMessage;
    }
}
