/*
 * Exposes quotation, shipping mode, statistics, VAT/withholding, dashboard and stock movement
 * operations as async service calls that forward to the shared data-access instance and map its
 * DAO results into service data types. Every public method follows the same shape: it builds a
 * ServiceMessage, calls Initialize, marks success, awaits the data-access call and fills List (and
 * Pagination for paged queries). Any exception is caught, logged under GESTION_SERVICE, and
 * returned as IsOperationSuccess false with the exception text, so callers read failures from the
 * message rather than from a thrown exception. The monthly statistics methods walk an exercise
 * month by month, and stock movement saves may open their own transaction.
 */
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Common.Util;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Dal.Dao.Enum;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;

using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        #region Quotation

        public async Task<ServiceMessage<Quotation>> GetQuotationsAsync(int? id = null, string keyword = null,
                                                                    DateTime? startDate = null, DateTime? endDate = null,
                                                                    int? customerId = null, int? commercialId = null,
                                                                    int? statusId = null, int? exerciceId = null, int page = 1, int size = 200)
        {
            // The message is created outside the try so the catch block can still fill and return
            // it when Initialize or the data call fails.
            var message = new ServiceMessage<Quotation>();
            try
            {
                Initialize();
                // Success is set before the call and reset to false in the catch, so the flag ends
                // true only if every later step in the try completes.
                message.IsOperationSuccess = true;
                var result = await _miteNiaGestionDalService.Instance.GetQuotationsAsync(id, keyword, startDate, endDate,
                          customerId, commercialId, statusId, exerciceId, page, size);
                message.List = result.List.ToQuotationsList();
                // Pagination comes from the data-access result, so page and size are applied
                // there, not here; defaults ask for page 1 of 200 rows.
                message.Pagination = result.Pagination.ToPagination();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }


        public async Task<ServiceMessage<Quotation>> DeleteQuotationAsync(int Id)
        {
            var message = new ServiceMessage<Quotation>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // Only the id is sent; List stays unset, so a successful delete returns a message
                // with success true and no items.
                await _miteNiaGestionDalService.Instance.DeleteQuotationAsync(Id);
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

        #region Statics

        public async Task<ServiceMessage<QuotationStatics>> GetQuotationStaticsAsync(int exerciceId, int? commercialId = null)
        {
            var message = new ServiceMessage<QuotationStatics>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // List starts empty, so an unknown exercise id (null exercise) yields success with
                // no months rather than an error.
                message.List = new List<QuotationStatics>();
                // get exercice
                var exercice = await _miteNiaGestionDalService.Instance.GetCompanyExerciceById(exerciceId);
                if (exercice != null)
                {
                    // Buckets are aligned to whole calendar months: an exercise that begins
                    // mid-month still gets a first bucket running from that month's day 1, which
                    // may fall before the exercise start.
                    var firstDate = new DateTime(exercice.StartDate.Year, exercice.StartDate.Month, 1);
                    var currentDate = firstDate;
                    // The test uses the first day of each month, so a month is included when it
                    // starts before EndDate, even if EndDate falls partway through it.
                    while (currentDate < exercice.EndDate)
                    {
                        // One data-access query is awaited per month, in sequence, so a
                        // twelve-month exercise makes twelve round trips.
                        var quotationStatics = await _miteNiaGestionDalService.Instance.GetQuotationStaticsAsync(
                                                         exerciceId,
                                                         currentDate,
                                                         currentDate.AddMonths(1).AddDays(-1),
                                                         true,
                                                         commercialId);
                        // From, To and Month are set on the DAO object before ToStatics converts
                        // it, so the service item carries the bucket's range and label.
                        quotationStatics.From = currentDate;
                        quotationStatics.To = currentDate.AddMonths(1).AddDays(-1);
                        quotationStatics.Month = GetMonthsName(currentDate.Month);

                        message.List.Add(quotationStatics.ToStatics());
                        currentDate = currentDate.AddMonths(1);
                        // The count is checked after each add, so the loop stops once a 13th month
                        // has been added; no more than 13 buckets are returned, however long the
                        // exercise is.
                        if (message.List.Count > 12)
                        {
                            break;
                        }
                    }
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

        private async Task AddAudit(string action, Quotation oldValue, Quotation newValue)
        {
            // The quotation's own Id is the audited item id, and a missing UserId is recorded as
            // user 1; newValue is dereferenced, so it must not be null.
            await AddAudit<Quotation>(action, ItemsEnum.Quotation.ToString(), newValue.Id, newValue.UserId.GetValueOrDefault(1), oldValue, newValue);
        }

        #endregion

        #region Quotation Item




        private async Task AddAudit(string action, QuotationItem oldValue, QuotationItem newValue)
        {
            // Item changes are audited under the Quotation item type and keyed by QuotationId, so
            // they are recorded against the parent quotation rather than the item's own id.
            await AddAudit<QuotationItem>(action, ItemsEnum.Quotation.ToString(), newValue.QuotationId, newValue.UserId.GetValueOrDefault(1), oldValue, newValue);
        }

        #endregion

        #region Shipping Mode

        public async Task<ServiceMessage<ShippingMode>> GetShippingModesAsync()
        {
            var message = new ServiceMessage<ShippingMode>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                var result = await _miteNiaGestionDalService.Instance.GetShippingModesAsync();
                // The whole list is returned unpaged; no Pagination is set for this query.
                message.List = result.ToShippingModesList();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        public async Task<ServiceMessage<ShippingMode>> SaveShippingModeAsync(ShippingMode shippingMode)
        {
            var message = new ServiceMessage<ShippingMode>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // Insert or update
                if (shippingMode.Id == 0)
                {
                    var result = await _miteNiaGestionDalService.Instance.CreateShippingModeAsync(shippingMode.ToShippingModeDao());
                    // The generated id is copied back onto the caller's object, so the returned
                    // item and the instance passed in both hold the new id.
                    shippingMode.Id = result.Id;
                }
                else
                {
                    await _miteNiaGestionDalService.Instance.UpdateShippingModeAsync(shippingMode.ToShippingModeDao());
                }

                // The returned item is the same instance that was passed in, not a re-read from
                // storage, so it shows only what the caller supplied plus any new id.
                message.List = new List<ShippingMode>() { shippingMode };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        public async Task<ServiceMessage<ShippingMode>> DeleteShippingModeAsync(int Id)
        {
            var message = new ServiceMessage<ShippingMode>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // As with quotations, a successful delete returns no items, only the success flag.
                await _miteNiaGestionDalService.Instance.DeleteShippingModeAsync(Id);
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

        #region Statistics

        public async Task<ServiceMessage<SalesState>> GetSalesStatesAsync(int companyId, DateTime start, DateTime end)
        {
            var message = new ServiceMessage<SalesState>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // The company id and both dates go straight to the data-access query; this layer
                // does no check that start precedes end.
                message.List = (await _miteNiaGestionDalService.Instance.GetSalesStatesAsync(companyId, start, end)).ToSalesStateList();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        public async Task<ServiceMessage<OrderState>> GetOrderSatesAsync(ThirdPartyFamilyTypeEnum type, int? thirdId = null,
                      int? commercialId = null, int? productId = null, DateTime? start = null, DateTime? end = null, int? exerciceId = null)
        {
            var message = new ServiceMessage<OrderState>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // Only CUSTOMER selects the customer query; every other enum value falls through
                // to the supplier query.
                if (type == ThirdPartyFamilyTypeEnum.CUSTOMER)
                    message.List = (await _miteNiaGestionDalService.Instance.GetCustomerOrderSatesAsync(commercialId, thirdId, productId, start, end, exerciceId)).ToOrderStateList();
                else
                    message.List = (await _miteNiaGestionDalService.Instance.GetSupplierOrderSatesAsync(thirdId, productId, start, end, exerciceId)).ToOrderStateList();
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

        #region TVA RAS

        public async Task<ServiceMessage<TavRasState>> GetTvaRasStatesAsync(int exerciceId, ThirdPartyFamilyTypeEnum type,
                                                                      int? thirdId, DateTime? start, DateTime? end)
        {
            var message = new ServiceMessage<TavRasState>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                message.List = (await _miteNiaGestionDalService.Instance.GetTvaRasStatesAsync(exerciceId,
                  type.EnumToEnum<ThirdPartyFamilyTypeEnum, ThirdPartyFamilyTypeEnumDao>(), thirdId, start, end)).ToTavRasStateList();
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

        #region Dashboard

        public async Task<ServiceMessage<Dashboard>> GetDashboardStaticsAsync(int exerciceId, int? commercialId = null)
        {
            var message = new ServiceMessage<Dashboard>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // Unlike the quotation statistics, this method always returns exactly one
                // Dashboard item on success.
                message.List = new List<Dashboard>();
                // get exercice
                var exercice = await _miteNiaGestionDalService.Instance.GetCompanyExerciceById(exerciceId);
                // The dashboard is built even when the exercise is not found, so a missing
                // exercise gives one Dashboard with an empty turnover list.
                var dashboard = new Dashboard();
                dashboard.TurnoverEvolutionList = new List<Statics>();
                if (exercice != null)
                {
                    var firstDate = new DateTime(exercice.StartDate.Year, exercice.StartDate.Month, 1);
                    var currentDate = firstDate;
                    // Same month walk as GetQuotationStaticsAsync: buckets start on each month's
                    // day 1, end on its last day, and stop after 13 entries.
                    while (currentDate < exercice.EndDate)
                    {
                        var statics = await _miteNiaGestionDalService.Instance.GetStaticsAsync(
                                                   exerciceId,
                                                   currentDate,
                                                   currentDate.AddMonths(1).AddDays(-1),
                                                   true,
                                                   commercialId);
                        statics.From = currentDate;
                        statics.To = currentDate.AddMonths(1).AddDays(-1);
                        statics.Month = GetMonthsName(currentDate.Month);

                        // Only the turnover evolution list is filled here; any other Dashboard
                        // members keep their defaults.
                        dashboard.TurnoverEvolutionList.Add(statics.ToStatics());
                        currentDate = currentDate.AddMonths(1);
                        if (dashboard.TurnoverEvolutionList.Count > 12)
                        {
                            break;
                        }
                    }
                }
                message.List.Add(dashboard);

            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        public async Task<ServiceMessage<StaticsResume>> GetSalesResumeAsync(int exerciceId, int? commercialId = null)
        {
            var message = new ServiceMessage<StaticsResume>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // The single resume object is wrapped in a one-item list so it fits the
                // ServiceMessage list shape.
                message.List = new List<StaticsResume>() { (await _miteNiaGestionDalService.Instance.GetSalesResumeAsync(exerciceId, commercialId)).ToStatics() };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        public async Task<ServiceMessage<StaticsResume>> GetPurchasesResumeAsync(int exerciceId)
        {
            var message = new ServiceMessage<StaticsResume>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // Unlike the sales resume, the purchases resume takes no commercial filter.
                message.List = new List<StaticsResume>() { (await _miteNiaGestionDalService.Instance.GetPurchasesResumeAsync(exerciceId)).ToStatics() };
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

        #region Stock movements

        public async Task<ServiceMessage<StockMovement>> GetStockMovementsAsync(int? id = null, int? productId = null, int? exerciceId = null,
                                                                               int? invoiceId = null, int? deliveryId = null, int? receiptId = null,
                                                                               int? typeId = null, int? warehouseId = null, DateTime? from = null,
                                                                               DateTime? to = null, int page = 1, int size = 200)
        {
            var message = new ServiceMessage<StockMovement>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                var result = await _miteNiaGestionDalService.Instance.GetStockMovementsAsync(id, productId, exerciceId, invoiceId, deliveryId,
                         receiptId, null, typeId, warehouseId, from, to, page, size);
                message.List = result.List.ToStockMovementsList();
                message.Pagination = result.Pagination.ToPagination();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        public async Task<ServiceMessage<StockMovement>> SaveStockMovementAsync(StockMovement stockMovement)
        {
            var message = new ServiceMessage<StockMovement>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // When IgnoreTransaction is set, no scope is opened here, so the save runs under
                // whatever ambient transaction the calling code holds, or none if there is none.
                if (stockMovement.IgnoreTransaction)
                {
                    // this call is generated by another
                    await SaveStockMovementLogicAsync(stockMovement);
                }
                else
                {
                    // this is a single call
                    using (var scope = new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.RequiresNew,
                                                                                System.Transactions.TransactionScopeAsyncFlowOption.Enabled))
                    {
                        // Everything the save logic writes belongs to this scope and commits or
                        // rolls back as one unit.
                        await SaveStockMovementLogicAsync(stockMovement);
                        // Complete is reached only if the save did not throw; otherwise disposing
                        // the scope rolls back, and the outer catch reports the failure after that
                        // rollback.
                        scope.Complete();
                    }
                }
                // The caller's own instance is returned in the list, not a copy read back after
                // the save.
                message.List = new List<StockMovement>() { stockMovement };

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
        /// The create-or-update choice rests only on Id being zero; a new movement is numbered and
        /// moves the warehouse and product stock (CreateOrUpdateStockMovementAsync).
        /// </summary>
        private async Task SaveStockMovementLogicAsync(StockMovement stockMovement)
        {
            // The call is awaited so that any exception surfaces inside the caller's transaction
            // scope and prevents it from being completed.
            await CreateOrUpdateStockMovementAsync(stockMovement);
        }

        #endregion
    }
}
