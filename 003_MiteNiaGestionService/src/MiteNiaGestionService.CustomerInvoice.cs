/*
 * Handles sales invoices in this part of the service: filtered, paged invoice lookup; saving
 * invoice lines; CRUD on extra expenses; reading extra taxes; and audit helpers. Each public
 * method wraps its work in a ServiceMessage. It calls Initialize first, sets the success flag, and
 * on any exception logs it and returns the flag false with the exception text instead of throwing.
 * Stock is kept in step through Out movements tagged with the invoice id and number. Update_stock
 * posts them for all stored lines, SaveCustomerInvoiceItemAsync posts one for a line added to an
 * already validated invoice, and Rollback_Stock cancels them by logical delete.
 */
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Gestion.Dal;
using MiteNia.Gestion.Dal.Dao.Enum;
using MiteNia.Gestion.Service.Data.Enum;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        #region "Facture de vente"

        /// <summary>
        /// Every filter is passed unchanged to the data layer; page defaults to 1 and size to 200.
        /// The data list and its pagination are both mapped to service objects before returning.
        /// </summary>
        async public Task<ServiceMessage<Data.CustomerInvoice>> GetCustomerInvoicesAsync(Int32? id = null, String keyword = null, DateTime? startDate = null, DateTime? endDate = null,
            Int32? customerId = null, Int32? commercialId = null, Int32? statusId = null, Int32? exerciceId = null,
            Int32? quotationId = null, Int32? orderId = null, Int32? deliveryId = null, Int32? companyId = null, Int32 page = 1, Int32 size = 200)
        {
            ServiceMessage<Data.CustomerInvoice> message = new ServiceMessage<Data.CustomerInvoice>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                var result = await _miteNiaGestionDalService.Instance.GetCustomerInvoicesAsync(id, keyword, startDate, endDate,
                    customerId, commercialId, statusId, exerciceId, quotationId, orderId, deliveryId, companyId, page, size);
                message.List = Assembler.Assembler.ToCustomerInvoicesList(result.List);
                message.Pagination = Assembler.Assembler.ToPagination(result.Pagination);
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, e);
                message.IsOperationSuccess = false;
                message.ErrorMessage = e.Message;
            }

            return message;
        }


        /// <summary>
        /// Cancels only the Out movements tagged with this invoice id, matching the type
        /// Update_stock posts for invoices.
        /// </summary>
        async private Task Rollback_Stock(Data.CustomerInvoice invoice)
        {
            // Only Out movements are cancelled, which is the type Update_stock and
            // SaveCustomerInvoiceItemAsync post for invoices. A null or empty result leaves stock
            // unchanged.
            var stockmovements = (await this._miteNiaGestionDalService.Instance.GetStockMovementsAsync(invoiceId: invoice.Id))?.List?.Where(a => a.TypeId == MovementTypeEnumDao.Out);
            if (stockmovements != null && stockmovements.Any())
                foreach (Dal.Dao.StockMovementDao stockmovement in stockmovements)
                {
                    await this.DeleteStockMovementLogicalAsync(stockmovement.Id);
                }
        }



        /// <summary>
        /// Posts one Out movement per stored invoice line, priced at the line's WithoutTaxUnitPrice
        /// (the selling price before tax). The credit note version uses product cost instead. Each
        /// movement carries the invoice id and number so Rollback_Stock can find it.
        /// </summary>
        protected async Task Update_stock(Data.CustomerInvoice invoice)
        {
            // Warehouses and company are loaded once and shared by every line's movement.
            Int32 companyId = await GetCompanyId(invoice.ExerciceId);
            var warehouseList = await _miteNiaGestionDalService.Instance.GetWarehousesAsync(companyId);
            var company = (await _miteNiaGestionDalService.Instance.GetCompanysAsync(companyId)).FirstOrDefault();

            List<Dal.Dao.CustomerInvoiceItemDao> items = await _miteNiaGestionDalService.Instance.GetCustomerInvoiceItemsAsync(invoiceId: invoice.Id);
            foreach (Dal.Dao.CustomerInvoiceItemDao item in items)
            {
                await this.SetProductStockAsync(warehouseList: warehouseList, company: company, productId: item.ProductId, quantity: item.Quantity, price: item.WithoutTaxUnitPrice, type: MovementTypeEnum.Out, exericeId: invoice.ExerciceId, invoiceId: invoice.Id, number: invoice.Number);
            }
        }

        /// <summary>
        /// Audits the invoice under its own Id with user defaulting to 1; newValue must be non-null
        /// because its Id is read.
        /// </summary>
        private async Task AddAudit(String action, Data.CustomerInvoice oldValue, Data.CustomerInvoice newValue)
        {
            await this.AddAudit(action, Data.Enum.ItemsEnum.CustomerInvoice.ToString(), newValue.Id, newValue.UserId ?? 1, oldValue, newValue);
        }

        #endregion "Facture de vente"

        #region "Article du document facture de vente"


        /// <summary>
        /// Creates the line when Id is 0, otherwise updates it. It also registers unknown serial
        /// numbers and, for a new line on a validated invoice, adjusts stock at once.
        /// </summary>
        async public Task<ServiceMessage<Data.CustomerInvoiceItem>> SaveCustomerInvoiceItemAsync(Data.CustomerInvoiceItem customerInvoiceItem)
        {
            ServiceMessage<Data.CustomerInvoiceItem> message = new ServiceMessage<Data.CustomerInvoiceItem>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // Reads the stored line before writing, so an update can be audited with its
                // previous state as the old value.
                var currentItem = await this.GetCustomerInvoiceItemsAsync(id: customerInvoiceItem.Id, invoiceId: customerInvoiceItem.InvoiceId);
                // Captured before the Id is overwritten by the insert below, because the stock
                // step further down must still know this call created the line.
                Boolean created = customerInvoiceItem.Id == 0;
                if (customerInvoiceItem.Id == 0)
                {
                    customerInvoiceItem.Id = (await _miteNiaGestionDalService.Instance.CreateCustomerInvoiceItemAsync(Assembler.Assembler.ToCustomerInvoiceItemDao(customerInvoiceItem))).Id;
                    // Rank becomes the number of lines now stored on the invoice, including the
                    // new one. For example, a third line gets Rank 3; a null list gives 1.
                    customerInvoiceItem.Rank = (await _miteNiaGestionDalService.Instance.GetCustomerInvoiceItemsAsync(invoiceId: customerInvoiceItem.InvoiceId))?.Count ?? 1;
                    await this.AddAudit("Create", null, customerInvoiceItem);
                }
                else
                {
                    await _miteNiaGestionDalService.Instance.UpdateCustomerInvoiceItemAsync(Assembler.Assembler.ToCustomerInvoiceItemDao(customerInvoiceItem));
                    await this.AddAudit("Update", currentItem?.List?.FirstOrDefault(), customerInvoiceItem);
                }

                // SerialNumber holds numbers separated by ';'. Each is looked up, and only missing
                // ones are created, with Number and NumberReference both set to it and linked to
                // the line's product. For example, "A1;B2" with A1 already known creates only B2.
                if (customerInvoiceItem.SerialNumber != null)
                {
                    foreach (String currentSerialNumber in customerInvoiceItem.SerialNumber.Split(';'))
                    {
                        var productSerialNumber = (await this._miteNiaGestionDalService.Instance.GetProductSerialNumbersAsync(number: currentSerialNumber))?.FirstOrDefault();

                        if (productSerialNumber == null)
                            await this._miteNiaGestionDalService.Instance.CreateProductSerialNumberAsync(new Dal.Dao.ProductSerialNumberDao()
                            {
                                Number = currentSerialNumber,
                                NumberReference = currentSerialNumber,
                                ProductId = customerInvoiceItem.ProductId
                            });
                    }
                }
                // Updates never move stock here; only a newly created line can.
                if (created)
                {
                    // The invoice is re-read through the service method. If it is missing or not
                    // validated, no movement is posted, so stock for that line would only come
                    // from a later Update_stock.
                    var invoice = (await this.GetCustomerInvoicesAsync(id: customerInvoiceItem.InvoiceId))?.List?.FirstOrDefault();
                    if (invoice?.IsValidated == true)
                    {
                        Int32 companyId = await GetCompanyId(invoice.ExerciceId);
                        var warehouseList = await _miteNiaGestionDalService.Instance.GetWarehousesAsync(companyId);
                        var company = (await _miteNiaGestionDalService.Instance.GetCompanysAsync(companyId)).FirstOrDefault();
                        // Posts the single new line as an Out movement at its selling price,
                        // tagged like Update_stock's movements so Rollback_Stock also cancels it.
                        await this.SetProductStockAsync(warehouseList: warehouseList, company: company, productId: customerInvoiceItem.ProductId, quantity: customerInvoiceItem.Quantity,
                            price: customerInvoiceItem.WithoutTaxUnitPrice, type: MovementTypeEnum.Out,
                            exericeId: invoice.ExerciceId, invoiceId: invoice.Id, number: invoice.Number);
                    }
                }



                // Returns the caller's object, now carrying the generated Id and Rank when it was
                // created.
                message.List = new List<Data.CustomerInvoiceItem>() { customerInvoiceItem };
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, e);
                message.IsOperationSuccess = false;
                message.ErrorMessage = e.Message;
            }

            return message;
        }


        /// <summary>
        /// Records line changes under the parent InvoiceId, so they show in the invoice's audit
        /// trail. If both values are null nothing is written.
        /// </summary>
        private async Task AddAudit(String action, Data.CustomerInvoiceItem oldValue, Data.CustomerInvoiceItem newValue)
        {
            Data.CustomerInvoiceItem value = newValue ?? oldValue;
            if (value == null)
                return;
            await this.AddAudit(action, Data.Enum.ItemsEnum.CustomerInvoice.ToString(), value.InvoiceId, value.UserId ?? 1, oldValue, newValue);
        }

        #endregion "Article du document facture de vente"

        #region "CustomerInvoiceOtherExpense"

        /// <summary>
        /// Returns all extra expenses of one invoice, mapped to service objects.
        /// </summary>
        async public Task<ServiceMessage<Data.CustomerInvoiceOtherExpense>> GetCustomerInvoiceOtherExpensesAsync(Int32 invoiceId)
        {
            ServiceMessage<Data.CustomerInvoiceOtherExpense> message = new ServiceMessage<Data.CustomerInvoiceOtherExpense>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                message.List = Assembler.Assembler.ToCustomerInvoiceOtherExpensesList(await _miteNiaGestionDalService.Instance.GetCustomerInvoiceOtherExpensesAsync(invoiceId: invoiceId));
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, e);
                message.IsOperationSuccess = false;
                message.ErrorMessage = e.Message;
            }

            return message;
        }

        /// <summary>
        /// Id 0 means create, and the generated Id is copied back onto the returned object;
        /// otherwise the record is updated in place. No audit or stock step runs here.
        /// </summary>
        async public Task<ServiceMessage<Data.CustomerInvoiceOtherExpense>> SaveCustomerInvoiceOtherExpenseAsync(Data.CustomerInvoiceOtherExpense customerInvoiceOtherExpense)
        {
            ServiceMessage<Data.CustomerInvoiceOtherExpense> message = new ServiceMessage<Data.CustomerInvoiceOtherExpense>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                if (customerInvoiceOtherExpense.Id == 0)
                    customerInvoiceOtherExpense.Id = (await _miteNiaGestionDalService.Instance.CreateCustomerInvoiceOtherExpenseAsync(Assembler.Assembler.ToCustomerInvoiceOtherExpenseDao(customerInvoiceOtherExpense))).Id;
                else
                    await _miteNiaGestionDalService.Instance.UpdateCustomerInvoiceOtherExpenseAsync(Assembler.Assembler.ToCustomerInvoiceOtherExpenseDao(customerInvoiceOtherExpense));
                message.List = new List<Data.CustomerInvoiceOtherExpense>() { customerInvoiceOtherExpense };
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, e);
                message.IsOperationSuccess = false;
                message.ErrorMessage = e.Message;
            }

            return message;
        }

        /// <summary>
        /// Deletes by id only, with no audit entry and no stock change.
        /// </summary>
        async public Task<ServiceMessage<Data.CustomerInvoiceOtherExpense>> DeleteCustomerInvoiceOtherExpenseAsync(Int32 Id)
        {
            ServiceMessage<Data.CustomerInvoiceOtherExpense> message = new ServiceMessage<Data.CustomerInvoiceOtherExpense>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                await _miteNiaGestionDalService.Instance.DeleteCustomerInvoiceOtherExpenseAsync(Id);
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, e);
                message.IsOperationSuccess = false;
                message.ErrorMessage = e.Message;
            }

            return message;
        }

        #endregion "CustomerInvoiceOtherExpense"

        #region "Taxe supplémentaire facture de vente"

        /// <summary>
        /// Both filters are optional and passed straight through. The result has no pagination.
        /// </summary>
        async public Task<ServiceMessage<Data.CustomerInvoiceOtherTaxe>> GetCustomerInvoiceOtherTaxesAsync(Int32? id = null, Int32? invoiceId = null)
        {
            ServiceMessage<Data.CustomerInvoiceOtherTaxe> message = new ServiceMessage<Data.CustomerInvoiceOtherTaxe>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                var result = await _miteNiaGestionDalService.Instance.GetCustomerInvoiceOtherTaxesAsync(id,
                    invoiceId: invoiceId);
                message.List = Assembler.Assembler.ToCustomerInvoiceOtherTaxesList(result);
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, e);
                message.IsOperationSuccess = false;
                message.ErrorMessage = e.Message;
            }

            return message;
        }



        /// <summary>
        /// Tax changes are audited against the parent InvoiceId using whichever of new or old value
        /// is present.
        /// </summary>
        private async Task AddAudit(String action, Data.CustomerInvoiceOtherTaxe oldValue, Data.CustomerInvoiceOtherTaxe newValue)
        {
            Data.CustomerInvoiceOtherTaxe value = newValue ?? oldValue;
            if (value == null)
                return;
            await this.AddAudit(action, Data.Enum.ItemsEnum.CustomerInvoice.ToString(), value.InvoiceId, value.UserId ?? 1, oldValue, newValue);
        }

        #endregion "Taxe supplémentaire facture de vente"
    }
}
