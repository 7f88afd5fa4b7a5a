/*
 * Service operations for customer orders, customer payments, customers, features and feature
 * rights, each passing its arguments to the data access layer and mapping the DAO results back
 * through the Assembler. Every public method has the same shape: build a ServiceMessage, call
 * Initialize, mark success, do the work, and on any exception log it and return the message with
 * IsOperationSuccess false and the exception text, so callers never see an exception. Save methods
 * create when Id is 0 and update otherwise, writing the new id back into the input object and
 * returning that object as the only list element. Payment creation and deletion run in a
 * TransactionScope, together with the status changes they make on linked documents through
 * UpdateItemStatusAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Common.Util;
using MiteNia.Gestion.Dal;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Dal.Dao.Enum;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Gestion.Dal.Interface;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.Gestion.Service.Interface;
using System.Transactions;
using System.ServiceModel;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService : IMiteNiaGestionService
    {
        #region CustomerOrder

        /// <summary>
        /// Every filter is forwarded unchanged to the data layer; paging defaults to page 1 with
        /// 200 rows, and the data layer's pagination is copied into the message next to the mapped
        /// list.
        /// </summary>
        public async Task<ServiceMessage<CustomerOrder>> GetCustomerOrdersAsync(
            int? id = null,
            string keyword = null,
            DateTime? startDate = null,
            DateTime? endDate = null,
            int? customerId = null,
            int? commercialId = null,
            int? statusId = null,
            int? exerciceId = null,
            int? quotationId = null,
            int page = 1,
            int size = 200)
        {
            // The message is built outside the try block, so a message is returned even when
            // Initialize or the data call fails.
            var message = new ServiceMessage<CustomerOrder>();
            try
            {
                // Initialize runs inside the try block, so a failure here is also reported through
                // the message rather than thrown to the caller.
                Initialize();
                // Success is set before the work and reset to false in the catch, so the flag
                // stays true only when every step below completes.
                message.IsOperationSuccess = true;
                var result = await _miteNiaGestionDalService.Instance.GetCustomerOrdersAsync(id, keyword, startDate, endDate,
                                                                                               customerId, commercialId, statusId, exerciceId, quotationId, page, size);
                // A null result from the data layer would throw here and be reported by the catch
                // like any other failure.
                message.List = Assembler.Assembler.ToCustomerOrdersList(result.List);
                message.Pagination = Assembler.Assembler.ToPagination(result.Pagination);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }


        /// <summary>
        /// Only the order row is deleted here; no audit entry is written and nothing else is
        /// touched. On success the message carries no list.
        /// </summary>
        public async Task<ServiceMessage<CustomerOrder>> DeleteCustomerOrderAsync(int Id)
        {
            var message = new ServiceMessage<CustomerOrder>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                await _miteNiaGestionDalService.Instance.DeleteCustomerOrderAsync(Id);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }


        /// <summary>
        /// The audit entry is keyed by newValue's Id, and UserId falls back to 1 when it is null;
        /// newValue must be non-null because it is dereferenced, while oldValue is passed through
        /// as it is.
        /// </summary>
        private async Task AddAudit(string action, CustomerOrder oldValue, CustomerOrder newValue)
        {
            await AddAudit<CustomerOrder>(action, ItemsEnum.CustomerOrder.ToString(), newValue.Id, newValue.UserId.GetValueOrDefault(1), oldValue, newValue);
        }

        #endregion

        #region CustomerOrderItem




        /// <summary>
        /// Item changes are filed under the CustomerOrder item type and the parent OrderId, not
        /// under the item's own id, so they join the order's audit trail.
        /// </summary>
        private async Task AddAudit(string action, CustomerOrderItem oldValue, CustomerOrderItem newValue)
        {
            await AddAudit<CustomerOrderItem>(action, ItemsEnum.CustomerOrder.ToString(), newValue.OrderId, newValue.UserId.GetValueOrDefault(1), oldValue, newValue);
        }

        #endregion

        #region CustomerPayment

        /// <summary>
        /// Filters on two separate date ranges, startDate/endDate and
        /// deadLineStartDate/deadLineEndDate, plus mode, exercice, invoice and customer, all
        /// forwarded unchanged to the data layer.
        /// </summary>
        public async Task<ServiceMessage<CustomerPayment>> GetCustomerPaymentsAsync(
            int? id = null,
            string keyword = null,
            DateTime? startDate = null,
            DateTime? endDate = null,
            DateTime? deadLineStartDate = null,
            DateTime? deadLineEndDate = null,
            int? paymentModeId = null,
            int? exerciceId = null,
            int? invoiceId = null,
            int? customerId = null,
            int page = 1,
            int size = 200)
        {
            var message = new ServiceMessage<CustomerPayment>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                var result = await _miteNiaGestionDalService.Instance.GetCustomerPaymentsAsync(id, keyword, startDate, endDate,
                                                                                               deadLineStartDate, deadLineEndDate, paymentModeId, exerciceId, invoiceId, customerId, page, size);
                message.List = Assembler.Assembler.ToCustomerPaymentsList(result.List);
                message.Pagination = Assembler.Assembler.ToPagination(result.Pagination);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        public async Task<ServiceMessage<CustomerPayment>> SaveCustomerPaymentAsync(CustomerPayment customerPayment)
        {
            var message = new ServiceMessage<CustomerPayment>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // An Id of 0 marks a new payment; any other value takes the update path.
                if (customerPayment.Id == 0)
                {
                    // TransactionScopeAsyncFlowOption.Enabled lets the ambient transaction follow
                    // the awaits below when they resume on other threads; without it the awaited
                    // data calls would not share the scope.
                    using (var scope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                    {
                        // The payment number is drawn from the CustomerRegulation sequence for the
                        // payment's exercice and is set before the insert, so the DAO carries it.
                        customerPayment.Number = await GetReference(ItemsEnum.CustomerRegulation, customerPayment.ExerciceId);
                        // The generated id is written back into the input object, so the items
                        // below and the returned message both carry it.
                        customerPayment.Id = (await _miteNiaGestionDalService.Instance.CreateCustomerPaymentAsync(Assembler.Assembler.ToCustomerPaymentDao(customerPayment))).Id;
                        if (customerPayment.Items != null && customerPayment.Items.Any())
                        {
                            foreach (var item in customerPayment.Items)
                            {
                                // Each item is stamped with the new payment id before it is
                                // inserted.
                                item.PaymentId = customerPayment.Id;
                                await _miteNiaGestionDalService.Instance.CreatePaymentItemAsync(Assembler.Assembler.ToPaymentItemDao(item));
                                // Passing true sets Status on the linked invoice or
                                // credit note. DeleteCustomerPaymentAsync passes false for the
                                // same items. Exercice 0 looks the item up by its id alone, as the
                                // delete does: a payment may settle an earlier year's document.
                                await UpdateItemStatusAsync(item, 0, true);
                            }
                        }
                        // Complete is reached only if the number, the payment, every item and
                        // every status update succeeded; an exception skips it, and disposing the
                        // scope then rolls all of them back.
                        scope.Complete();
                    }
                }
                else
                {
                    // The update path uses no transaction, keeps the existing number, and neither
                    // rewrites the items nor changes the status of linked documents.
                    await _miteNiaGestionDalService.Instance.UpdateCustomerPaymentAsync(Assembler.Assembler.ToCustomerPaymentDao(customerPayment));
                }
                // On creation the returned object now holds the generated Id and Number.
                message.List = new List<CustomerPayment>() { customerPayment };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Removes each link between the payment and an invoice or credit note, resets the status
        /// of each linked document, and then deletes the payment itself, all in one transaction.
        /// </summary>
        public async Task<ServiceMessage<CustomerPayment>> DeleteCustomerPaymentAsync(int id)
        {
            var message = new ServiceMessage<CustomerPayment>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                using (var scope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    // Invoice links and credit note links are read separately and merged into
                    // one list, so both kinds are unlinked before the payment row is deleted.
                    var list = await _miteNiaGestionDalService.Instance.GetPaymentItemsAsync(id, ItemsEnumDao.CustomerInvoice);
                    list.AddRange(await _miteNiaGestionDalService.Instance.GetPaymentItemsAsync(id, ItemsEnumDao.CustomerHave));
                    // Converts the merged DAO rows into service payment items, whose ItemTypeId
                    // drives both the delete key and the status switch below.
                    var items = list?.ToPaymentItemsList();
                    if (items != null && items.Any())
                    {
                        foreach (var item in items)
                        {
                            // DeletePaymentItemAsync takes the data-layer enum, so the service
                            // item type is converted back; a link row is identified by payment id,
                            // item type and item id together.
                            var itemTypeId = item.ItemTypeId.EnumToEnum<ItemsEnum, ItemsEnumDao>();
                            await _miteNiaGestionDalService.Instance.DeletePaymentItemAsync(item.PaymentId, itemTypeId, item.ItemId);
                            // Once the link is gone, the linked document's status is set to false,
                            // which reverses the true set by SaveCustomerPaymentAsync.
                            await UpdateItemStatusAsync(item, 0, false);
                        }
                    }
                    // The payment row is deleted only after all of its item rows, inside the same
                    // scope.
                    await _miteNiaGestionDalService.Instance.DeleteCustomerPaymentAsync(id);
                    scope.Complete();
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Writes the status flag onto the document a payment item points to: a customer invoice,
        /// a supplier order, a supplier invoice, a supplier or a customer credit note; any other item type
        /// falls through the switch and changes nothing.
        /// </summary>
        private async Task UpdateItemStatusAsync(PaymentItem item, int exerciceId, bool status)
        {
            // Each case loads the document by ItemId and exerciceId, takes the first row, changes
            // only Status and writes the whole record back. If the lookup returns no rows, List[0]
            // throws; the exception reaches the caller's catch and its scope is never completed.
            switch (item.ItemTypeId)
            {
                case ItemsEnum.CustomerInvoice:
                    // Both callers pass exerciceId 0.
                    var invoice = await _miteNiaGestionDalService.Instance.GetCustomerInvoicesAsync(item.ItemId, exerciceId: exerciceId);
                    // Only Status is changed; the other fields of the fetched record are written
                    // back as they were read.
                    invoice.List[0].Status = status;
                    await _miteNiaGestionDalService.Instance.UpdateCustomerInvoiceAsync(invoice.List[0]);
                    break;
                case ItemsEnum.SupplierOrder:
                    var supplierOrder = await _miteNiaGestionDalService.Instance.GetSupplierOrdersAsync(item.ItemId, exerciceId: exerciceId);
                    supplierOrder.List[0].Status = status;
                    await _miteNiaGestionDalService.Instance.UpdateSupplierOrderAsync(supplierOrder.List[0]);
                    break;
                case ItemsEnum.SupplierInvoice:
                    var supplierInvoice = await _miteNiaGestionDalService.Instance.GetSupplierInvoicesAsync(item.ItemId, exerciceId: exerciceId);
                    supplierInvoice.List[0].Status = status;
                    await _miteNiaGestionDalService.Instance.UpdateSupplierInvoiceAsync(supplierInvoice.List[0]);
                    break;
                case ItemsEnum.SupplierHave:
                    var supplierHave = await _miteNiaGestionDalService.Instance.GetSupplierHavesAsync(item.ItemId, exerciceId: exerciceId);
                    supplierHave.List[0].Status = status;
                    await _miteNiaGestionDalService.Instance.UpdateSupplierHaveAsync(supplierHave.List[0]);
                    break;
                case ItemsEnum.CustomerHave:
                    var customerHave = await _miteNiaGestionDalService.Instance.GetCustomerHavesAsync(item.ItemId, exerciceId: exerciceId);
                    customerHave.List[0].Status = status;
                    await _miteNiaGestionDalService.Instance.UpdateCustomerHaveAsync(customerHave.List[0]);
                    break;
            }
        }

        #endregion

        #region Customer

        /// <summary>
        /// Returns customers filtered by keyword, company, enabled flag, third-party type and
        /// parent, paged with the same defaults as the other list methods.
        /// </summary>
        public async Task<ServiceMessage<Customer>> GetCustomersAsync(
            int? id = null,
            string keyword = null,
            int? companyId = null,
            bool? enabled = null,
            ThirdTypeEnum? type = null,
            int? parentId = null,
            int page = 1,
            int size = 200)
        {
            var message = new ServiceMessage<Customer>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // The type filter is converted to the data-layer enum only when it is given, so a
                // null type reaches the data layer as null.
                ThirdTypeEnumDao? stype = null;
                if (type.HasValue)
                {
                    stype = type.Value.EnumToEnum<ThirdTypeEnum, ThirdTypeEnumDao>();
                }
                
                var result = await _miteNiaGestionDalService.Instance.GetCustomersAsync(id, keyword, companyId, enabled, stype, parentId, page, size);
                message.List = Assembler.Assembler.ToCustomersList(result.List);
                message.Pagination = Assembler.Assembler.ToPagination(result.Pagination);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }


        /// <summary>
        /// Only the customer row is deleted here; no audit entry is written, and on success the
        /// message carries no list.
        /// </summary>
        public async Task<ServiceMessage<Customer>> DeleteCustomerAsync(int id)
        {
            var message = new ServiceMessage<Customer>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                await _miteNiaGestionDalService.Instance.DeleteCustomerAsync(id);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Customer audits are keyed by the customer's own Id under the Customer item type, with
        /// UserId falling back to 1 when null.
        /// </summary>
        private async Task AddAudit(string action, Customer oldValue, Customer newValue)
        {
            await AddAudit<Customer>(action, ItemsEnum.Customer.ToString(), newValue.Id, newValue.UserId.GetValueOrDefault(1), oldValue, newValue);
        }

        #endregion

        #region Feature

        /// <summary>
        /// Unlike the other list methods, this takes no filters or paging; the data result is
        /// mapped directly and Pagination is left unset.
        /// </summary>
        public async Task<ServiceMessage<Feature>> GetFeaturesAsync()
        {
            var message = new ServiceMessage<Feature>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                var result = await _miteNiaGestionDalService.Instance.GetFeaturesAsync();
                message.List = Assembler.Assembler.ToFeaturesList(result);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Creates the feature when Id is 0 and stores the generated id on it, otherwise updates
        /// it; either way the same object is returned as the single list element.
        /// </summary>
        public async Task<ServiceMessage<Feature>> SaveFeatureAsync(Feature feature)
        {
            var message = new ServiceMessage<Feature>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                if (feature.Id == 0)
                {
                    feature.Id = (await _miteNiaGestionDalService.Instance.CreateFeatureAsync(Assembler.Assembler.ToFeatureDao(feature))).Id;
                }
                else
                {
                    await _miteNiaGestionDalService.Instance.UpdateFeatureAsync(Assembler.Assembler.ToFeatureDao(feature));
                }
                message.List = new List<Feature>() { feature };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Deletes the feature by id with no other checks; on success the message carries no list.
        /// </summary>
        public async Task<ServiceMessage<Feature>> DeleteFeatureAsync(int Id)
        {
            var message = new ServiceMessage<Feature>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                await _miteNiaGestionDalService.Instance.DeleteFeatureAsync(Id);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        #endregion

        #region FeatureRight

        /// <summary>
        /// Returns the feature rights for one user, with no paging and no Pagination set on the
        /// message.
        /// </summary>
        public async Task<ServiceMessage<FeatureRight>> GetFeatureRightsAsync(int userId)
        {
            var message = new ServiceMessage<FeatureRight>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                var result = await _miteNiaGestionDalService.Instance.GetFeatureRightsAsync(userId);
                message.List = Assembler.Assembler.ToFeatureRightsList(result);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Same create-or-update rule as SaveFeatureAsync: an Id of 0 inserts and stores the new id
        /// on the object, and any other Id updates the existing right.
        /// </summary>
        public async Task<ServiceMessage<FeatureRight>> SaveFeatureRightAsync(FeatureRight featureRight)
        {
            var message = new ServiceMessage<FeatureRight>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                if (featureRight.Id == 0)
                {
                    featureRight.Id = (await _miteNiaGestionDalService.Instance.CreateFeatureRightAsync(Assembler.Assembler.ToFeatureRightDao(featureRight))).Id;
                }
                else
                {
                    await _miteNiaGestionDalService.Instance.UpdateFeatureRightAsync(Assembler.Assembler.ToFeatureRightDao(featureRight));
                }
                message.List = new List<FeatureRight>() { featureRight };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        #endregion
    }
}
