/*
 * Holds the service-side operations for good deliveries and one feature-right delete. Each public
 * method calls Initialize, then the DAL through _miteNiaGestionDalService.Instance, and turns any
 * exception into a failed ServiceMessage carrying the exception text. Deleting a delivery
 * logically deletes its stock movements and then the delivery, all inside one TransactionScope.
 * Transferring a delivery copies it and its items into a new unvalidated customer invoice, marks
 * the delivery as transferred, and writes audit entries. Update_stock posts an Out stock movement
 * per item tagged with the delivery id, and Rollback_Stock removes the movements that carry that
 * id.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using Data = MiteNia.Gestion.Service.Data;
using Dao = MiteNia.Gestion.Dal.Dao;
using System.ServiceModel;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Service.Interface;
using MiteNia.Gestion.Dal;
using System.Transactions;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Service.Data.Enum;
using System.Collections.Generic;
using MiteNia.Common.Assembler;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        /// <summary>
        /// Purpose : Delete FeatureRight
        /// </summary>
        /// <param name="Id">Id is used for delete</param>
        /// <returns>Service Message returned with deleted item</returns>
        public async Task<ServiceMessage<Data.FeatureRight>> DeleteFeatureRightAsync(int Id)
        {
            var message = new ServiceMessage<Data.FeatureRight>();
            try
            {
                Initialize();
                // The flag is set to true up front and only the catch sets it back to false, so
                // the result reads true only when Initialize and the DAL call both return without
                // throwing.
                message.IsOperationSuccess = true;
                // The returned message carries no item or list; the caller only gets the success
                // flag and, on failure, the error text.
                await _miteNiaGestionDalService.Instance.DeleteFeatureRightAsync(Id);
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
        /// Purpose : Get GoodDelivery from database
        /// </summary>
        /// <param name="page">Page</param>
        /// <param name="size">Size</param>
        /// <returns>Service Message returned with GoodDelivery data</returns>
        public async Task<ServiceMessage<Data.GoodDelivery>> GetGoodDeliverysAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? customerId = null, int? commercialId = null, int? statusId = null, int? exerciceId = null, int? companyId = null, int? quotationId = null, int? orderId = null, int page = 1, int size = 200)
        {
            var message = new ServiceMessage<Data.GoodDelivery>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                var goodDeliverysDao =
                    await
                        _miteNiaGestionDalService.Instance.GetGoodDeliverysAsync(id, keyword, startDate, endDate, customerId, commercialId, statusId, exerciceId, companyId, quotationId, orderId, page, size);
                // Both the list and the pagination come from the DAL result, so a null result
                // throws here and is reported through the catch as a failed message.
                message.List = Assembler.Assembler.ToGoodDeliverysList(goodDeliverysDao.List);
                message.Pagination = Assembler.Assembler.ToPagination(goodDeliverysDao.Pagination);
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
        /// Finds every stock movement linked to this delivery by deliveryId and logically deletes
        /// them one by one. A null DAL result or a null List is skipped through the
        /// null-conditional and the null check. It opens no TransactionScope of its own.
        /// </summary>
        private async Task Rollback_Stock(Data.GoodDelivery goodDelivery)
        {
            var stockmovements =
                   (await
                       _miteNiaGestionDalService.Instance.GetStockMovementsAsync(deliveryId: goodDelivery.Id))
                       ?.List;
            if (stockmovements != null && stockmovements.Any())
            {
                foreach (var item in stockmovements)
                {
                    await this.DeleteStockMovementLogicalAsync(item.Id);
                }
            }
        }

        /// <summary>
        /// Purpose : Delete GoodDelivery
        /// </summary>
        /// <param name="Id">Id is used for delete</param>
        /// <returns>Service Message returned with deleted item</returns>
        public async Task<ServiceMessage<Data.GoodDelivery>> DeleteGoodDeliveryAsync(int Id)
        {
            var message = new ServiceMessage<Data.GoodDelivery>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // AsyncFlowOption.Enabled lets the ambient transaction follow the awaits below
                // across threads; without it, disposing a scope after an await can throw. The
                // catch sits outside the using, so if any step throws, the scope is disposed
                // without Complete, and therefore rolled back, before the error is logged.
                using (var scope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    var stockMvts =
                        (await
                            _miteNiaGestionDalService.Instance.GetStockMovementsAsync(deliveryId: Id))?.List;
                    // Only null is guarded; an empty list just runs the loop zero times.
                    if (stockMvts != null)
                    {
                        // The movements are deleted in the same transaction as the delivery, so a
                        // failure on either side leaves both in place.
                        foreach (var item in stockMvts) await DeleteStockMovementLogicalAsync(item.Id);
                    }

                    await _miteNiaGestionDalService.Instance.DeleteGoodDeliveryAsync(Id);
                    // Complete is the last call, reached only after every delete has succeeded.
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
        /// Purpose : Transfer a GoodDelivery
        /// </summary>
        /// <param name="id">Id is used for transfer</param>
        /// <returns>Confirmation message and id of the created invoice</returns>
        private async Task<List<string>> TransferGoodDelivery(int id, ItemsEnum target, int userId)
        {
            // This guard runs before the target is checked. If any customer invoice already points
            // at this delivery, the call stops with an exception naming the first such invoice
            // number, so a delivery can be transferred at most once.
            var invoices = await this._miteNiaGestionDalService.Instance.GetCustomerInvoicesAsync(deliveryId:id);
            if (invoices != null && invoices.List.Any())
            {
                throw new InvalidOperationException("L'opération n'est pas réussi, ce bon de livraison est déjà transferé en facture N° " + invoices.List.First().Number);
            }

            // CustomerInvoice is the only target handled; any other target passes the guard and
            // returns null.
            if (target == ItemsEnum.CustomerInvoice)
            {               
                var delivery =
                        (await
                            this._miteNiaGestionDalService.Instance.GetGoodDeliverysAsync(id)).List
                            .FirstOrDefault();
               
                var oldItems =
                        await _miteNiaGestionDalService.Instance.GetGoodDeliveryItemsAsync(deliveryId: id);
                
                // Old is snapshotted before anything changes, with Number blanked. Together with
                // New.Number below, the Transfer audit therefore shows Number going from empty to
                // the new invoice number.
                var Old = GenericAssembler.AssemblerToView<Data.GoodDelivery>(delivery);
                Old.Number = string.Empty;
                Old.UserId = userId;

                // The invoice starts as a field-by-field copy of the delivery, so values such as
                // ExerciceId come from it. The lines below then override the link, the date
                // (today), the validation flag (false) and the number.
                var invoice = GenericAssembler.AssemblerToView<Dao.CustomerInvoiceDao>(delivery);
                invoice.DeliveryId = id;
                invoice.Date = DateTime.Today;
                invoice.IsValidated = false;
                // The reference is taken before the transaction opens, so it is not rolled back if
                // the inserts below fail.
                invoice.Number = await GetReference(ItemsEnum.CustomerInvoice, invoice.ExerciceId);
                    
                using (var scope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    // The item links below and the returned id both read invoice.Id after this
                    // call, so they depend on the create writing the generated key back into
                    // invoice.
                    await this._miteNiaGestionDalService.Instance.CreateCustomerInvoiceAsync(invoice);
                    var sInvoice = GenericAssembler.AssemblerToView<Data.CustomerInvoice>(invoice);
                    sInvoice.UserId = userId;

                    await AddAudit("Add", null, sInvoice);
                    if (oldItems != null && oldItems.Any())
                    {
                        foreach (var item in oldItems)
                        {
                            // Each delivery item is copied into an invoice item and attached to
                            // the new invoice through InvoiceId.
                            var invoiceItem = GenericAssembler.AssemblerToView<Dao.CustomerInvoiceItemDao>(item);
                            invoiceItem.InvoiceId = invoice.Id;
                            await this._miteNiaGestionDalService.Instance.CreateCustomerInvoiceItemAsync(invoiceItem);
                        }
                    }

                    // The delivery is flagged as transferred and given a fresh Etag in the same
                    // transaction that creates the invoice.
                    delivery.IsTransferred = true;
                    delivery.Etag = Guid.NewGuid();

                    await _miteNiaGestionDalService.Instance.UpdateGoodDeliveryAsync(delivery);

                    scope.Complete();
                }

                // New is built after the scope has committed, and the Transfer audit runs outside
                // it. If that audit throws, the invoice and the flag stay saved.
                var New = GenericAssembler.AssemblerToView<Data.GoodDelivery>(delivery);
                New.Number = invoice.Number;
                New.UserId = userId;
                
                await AddAudit("Transfer", Old, New);
                // Element 0 is the confirmation text and element 1 is the new invoice id as a
                // string, for example { "...facture N° X", "42" }.
                return new List<string>() { "Le bon de livraison N° " + delivery.Number + " est bien transferé en facture N° " + invoice.Number, $"{invoice.Id}" };
            }
            return null;
        }

        /// <summary>
        /// Resolves the company from the delivery's exercice and loads its warehouses and company
        /// record once. For each delivery item it then records an Out movement of the item quantity
        /// at its tax-free unit price, tagged with the delivery id and number. Those tags are what
        /// Rollback_Stock and DeleteGoodDeliveryAsync later query by deliveryId.
        /// </summary>
        protected async Task Update_stock(Data.GoodDelivery delivery)
        {
            var companyId = await GetCompanyId(delivery.ExerciceId);
            var warehouseList =
                await this._miteNiaGestionDalService.Instance.GetWarehousesAsync(companyId);

            var company = (await this._miteNiaGestionDalService.Instance.GetCompanysAsync(companyId)).FirstOrDefault();
            
            var items =
                await this._miteNiaGestionDalService.Instance.GetGoodDeliveryItemsAsync(deliveryId: delivery.Id);

            foreach (var item in items)
            {
                await this.SetProductStockAsync(warehouseList, company, item.ProductId, item.Quantity, item.WithoutTaxUnitPrice, MovementTypeEnum.Out, delivery.ExerciceId, deliveryId: delivery.Id, number: delivery.Number);
            }
        }

        /// <summary>
        /// Records the audit under the GoodDelivery entity name with the delivery's own Id. A null
        /// UserId falls back to 1. newValue is dereferenced and must not be null, while oldValue
        /// may be null, as in an "Add".
        /// </summary>
        private async Task AddAudit(string action, Data.GoodDelivery oldValue, Data.GoodDelivery newValue)
        {
            await AddAudit(action, ItemsEnum.GoodDelivery.ToString(), newValue.Id, newValue.UserId.GetValueOrDefault(1), oldValue, newValue);
        }



        /// <summary>
        /// Purpose : Create or Update GoodDeliveryItem to database
        /// </summary>
        /// <param name="goodDeliveryItem">GoodDeliveryItem which must be save</param>
        /// <returns>Service Message returned with created or updated item</returns>
        public async Task<ServiceMessage<Data.GoodDeliveryItem>> SaveGoodDeliveryItemAsync(Data.GoodDeliveryItem goodDeliveryItem)
        {
            var message = new ServiceMessage<Data.GoodDeliveryItem>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                var deliveryItem = Assembler.Assembler.ToGoodDeliveryItemDao(goodDeliveryItem);
                // An Id of 0 marks a new item to insert; any other value is treated as an existing
                // row to update.
                if (deliveryItem.Id == 0)
                {
                    await _miteNiaGestionDalService.Instance.CreateGoodDeliveryItemAsync(deliveryItem);
                    // The generated key is copied back onto the view object so the audit entry
                    // refers to the saved row.
                    goodDeliveryItem.Id = deliveryItem.Id;
                    await AddAudit("Add", null, goodDeliveryItem);
                }
                else
                {
                    // The old state is read before the update so the audit can hold both versions;
                    // if no row is found, FirstOrDefault passes null to the assembler.
                    var oldDeliveryItem =
                        Assembler.Assembler.ToGoodDeliveryItemView(
                            (await
                                _miteNiaGestionDalService.Instance.GetGoodDeliveryItemsAsync(deliveryItem.Id)).FirstOrDefault());

                    await _miteNiaGestionDalService.Instance.UpdateGoodDeliveryItemAsync(deliveryItem);
                    await AddAudit("Update", oldDeliveryItem, goodDeliveryItem);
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
        /// Item changes are logged under the GoodDelivery entity with the parent DeliveryId, not
        /// the item id, so they join the delivery's own audit trail.
        /// </summary>
        private async Task AddAudit(string action, Data.GoodDeliveryItem oldValue, Data.GoodDeliveryItem newValue)
        {
            await AddAudit(action, ItemsEnum.GoodDelivery.ToString(), newValue.DeliveryId, newValue.UserId.GetValueOrDefault(1), oldValue, newValue);
        }
    }
}
