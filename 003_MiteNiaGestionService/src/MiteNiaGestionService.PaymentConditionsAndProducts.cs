/*
 * Exposes payment conditions, condition items, deadlines, payment items, payment modes and product
 * queries to callers, each public method wrapping calls to the data-access layer reached through
 * _miteNiaGestionDalService.Instance. Every public method follows the same envelope. It creates a
 * ServiceMessage, calls Initialize before touching the data layer, marks the message successful up
 * front, and converts data-layer objects to service types with assembler extension methods. Any
 * exception is logged and turned into a failed message carrying the exception text. The save
 * methods that check Id treat 0 as a new record and anything else as an update. The product
 * statistics method builds a month-by-month series over a company exercise, labelled through
 * GetMonthsName.
 */
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Common.Util;
using MiteNia.Gestion.Dal;
using MiteNia.Gestion.Dal.Dao.Enum;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.Gestion.Service.Inputs;
using MiteNia.Gestion.Service.Interface;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService: IMiteNiaGestionService
    {
        // ---------------------------------------------------------
        // PAYMENT CONDITIONS
        // ---------------------------------------------------------

        public async Task<ServiceMessage<PaymentCondition>> SavePaymentConditionAsync(PaymentCondition paymentCondition)
        {
            // The message is returned on every path, so callers learn of failure from
            // IsOperationSuccess and ErrorMessage, never from a thrown exception.
            var message = new ServiceMessage<PaymentCondition>();
            try
            {
                Initialize();
                // Success is set before the work so that the catch block is the only place the
                // flag turns false.
                message.IsOperationSuccess = true;

                // Only 0 counts as "not yet stored"; every other value, negative ones included, is
                // sent to the update call.
                if (paymentCondition.Id == 0)
                {
                    // The Id produced by the create call is written back onto the caller's own
                    // object, so the instance passed in carries the stored Id afterwards; for
                    // example input Id 0 with a created Id of 17 leaves paymentCondition.Id at 17
                    // in both the argument and List[0].
                    paymentCondition.Id = (await _miteNiaGestionDalService.Instance.CreatePaymentConditionAsync(paymentCondition.ToPaymentConditionDao())).Id;
                }
                else
                {
                    await _miteNiaGestionDalService.Instance.UpdatePaymentConditionAsync(paymentCondition.ToPaymentConditionDao());
                }

                // List holds the object that was passed in, not a reload from storage, so only Id
                // can differ from what the caller sent.
                message.List = new List<PaymentCondition>() { paymentCondition };
            }
            catch (Exception ex)
            {
                // Exceptions from Initialize, from the DAO conversion and from the data layer all
                // land here alike.
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// No List is set here, so on success the message carries only the flag.
        /// </summary>
        public async Task<ServiceMessage<PaymentCondition>> DeletePaymentConditionAsync(int Id)
        {
            var message = new ServiceMessage<PaymentCondition>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // Success is reported whenever this call returns without throwing; what happens
                // for an Id that does not exist is left to the data layer.
                await _miteNiaGestionDalService.Instance.DeletePaymentConditionAsync(Id);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        // ---------------------------------------------------------
        // PAYMENT CONDITION ITEMS
        // ---------------------------------------------------------

        public async Task<ServiceMessage<PaymentConditionItem>> GetPaymentConditionItemsAsync(int conditionId)
        {
            var message = new ServiceMessage<PaymentConditionItem>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // Items are fetched by their parent condition id and converted in one step with
                // ToPaymentConditionItemsList.
                message.List = (await _miteNiaGestionDalService.Instance.GetPaymentConditionItemsAsync(conditionId)).ToPaymentConditionItemsList();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        public async Task<ServiceMessage<PaymentConditionItem>> SavePaymentConditionItemAsync(PaymentConditionItem paymentConditionItem)
        {
            var message = new ServiceMessage<PaymentConditionItem>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // Same create-or-update rule as payment conditions: Id 0 creates, any other Id
                // updates.
                if (paymentConditionItem.Id == 0)
                {
                    // The created Id is copied back onto the caller's item before it is placed in
                    // List.
                    paymentConditionItem.Id = (await _miteNiaGestionDalService.Instance.CreatePaymentConditionItemAsync(paymentConditionItem.ToPaymentConditionItemDao())).Id;
                }
                else
                {
                    await _miteNiaGestionDalService.Instance.UpdatePaymentConditionItemAsync(paymentConditionItem.ToPaymentConditionItemDao());
                }

                message.List = new List<PaymentConditionItem>() { paymentConditionItem };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        public async Task<ServiceMessage<PaymentConditionItem>> DeletePaymentConditionItemAsync(int Id)
        {
            var message = new ServiceMessage<PaymentConditionItem>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // As with the other deletes, List stays unset and only the flag reports the
                // outcome.
                await _miteNiaGestionDalService.Instance.DeletePaymentConditionItemAsync(Id);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        // ---------------------------------------------------------
        // PAYMENT DEADLINES
        // ---------------------------------------------------------

        public async Task<ServiceMessage<PaymentDeadline>> GetPaymentDeadlinesAsync(int invoiceId)
        {
            var message = new ServiceMessage<PaymentDeadline>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // Deadlines are looked up by invoice id, not by deadline id.
                message.List = (await _miteNiaGestionDalService.Instance.GetPaymentDeadlinesAsync(invoiceId)).ToPaymentDeadlinesList();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        public async Task<ServiceMessage<PaymentDeadline>> SavePaymentDeadlineAsync(PaymentDeadline paymentDeadline)
        {
            var message = new ServiceMessage<PaymentDeadline>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                if (paymentDeadline.Id == 0)
                {
                    // The new Id is copied onto the caller's deadline so later saves of the same
                    // object go to the update branch.
                    paymentDeadline.Id = (await _miteNiaGestionDalService.Instance.CreatePaymentDeadlineAsync(paymentDeadline.ToPaymentDeadlineDao())).Id;
                }
                else
                {
                    await _miteNiaGestionDalService.Instance.UpdatePaymentDeadlineAsync(paymentDeadline.ToPaymentDeadlineDao());
                }

                message.List = new List<PaymentDeadline>() { paymentDeadline };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        public async Task<ServiceMessage<PaymentDeadline>> DeletePaymentDeadlineAsync(int id)
        {
            var message = new ServiceMessage<PaymentDeadline>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                await _miteNiaGestionDalService.Instance.DeletePaymentDeadlineAsync(id);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        // ---------------------------------------------------------
        // PAYMENT ITEMS
        // ---------------------------------------------------------

        public async Task<ServiceMessage<PaymentItem>> GetPaymentItemsAsync(int paymentId, ItemsEnum itemType)
        {
            var message = new ServiceMessage<PaymentItem>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // The service-level enum is mapped to its data-layer counterpart because the
                // data-layer query takes the DAO enum type.
                var itemTypeDao = itemType.EnumToEnum<ItemsEnum, ItemsEnumDao>();
                message.List = (await _miteNiaGestionDalService.Instance.GetPaymentItemsAsync(paymentId, itemTypeDao)).ToPaymentItemsList();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        public async Task<ServiceMessage<PaymentItem>> SavePaymentItemAsync(PaymentItem paymentItem)
        {
            var message = new ServiceMessage<PaymentItem>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // There is no Id check here: every call goes to CreatePaymentItemAsync, and its
                // result is discarded, so the item in List is exactly the input.
                await _miteNiaGestionDalService.Instance.CreatePaymentItemAsync(paymentItem.ToPaymentItemDao());

                message.List = new List<PaymentItem>() { paymentItem };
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
        /// Only PaymentId, ItemTypeId and ItemId of the passed item reach the data layer; its other
        /// fields are ignored.
        /// </summary>
        public async Task<ServiceMessage<PaymentItem>> DeletePaymentItemAsync(PaymentItem paymentItem)
        {
            var message = new ServiceMessage<PaymentItem>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // An item is identified by its payment, its item type and its item id together.
                await _miteNiaGestionDalService.Instance.DeletePaymentItemAsync(paymentItem.PaymentId, paymentItem.ItemTypeId.EnumToEnum<ItemsEnum, ItemsEnumDao>(), paymentItem.ItemId);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        // ---------------------------------------------------------
        // PAYMENT MODES
        // ---------------------------------------------------------

        public async Task<ServiceMessage<PaymentMode>> GetPaymentModesAsync()
        {
            var message = new ServiceMessage<PaymentMode>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // Modes are read without any filter and converted as a whole list.
                message.List = (await _miteNiaGestionDalService.Instance.GetPaymentModesAsync()).ToPaymentModesList();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        public async Task<ServiceMessage<PaymentMode>> SavePaymentModeAsync(PaymentMode paymentMode)
        {
            var message = new ServiceMessage<PaymentMode>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // Id 0 creates a mode and any other Id updates it, mirroring the other save
                // methods.
                if (paymentMode.Id == 0)
                {
                    // The generated Id is written back onto the caller's mode before it is
                    // returned.
                    paymentMode.Id = (await _miteNiaGestionDalService.Instance.CreatePaymentModeAsync(paymentMode.ToPaymentModeDao())).Id;
                }
                else
                {
                    await _miteNiaGestionDalService.Instance.UpdatePaymentModeAsync(paymentMode.ToPaymentModeDao());
                }

                message.List = new List<PaymentMode>() { paymentMode };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        public async Task<ServiceMessage<PaymentMode>> DeletePaymentModeAsync(int Id)
        {
            var message = new ServiceMessage<PaymentMode>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // Success only means the delete call did not throw.
                await _miteNiaGestionDalService.Instance.DeletePaymentModeAsync(Id);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }

        // ---------------------------------------------------------
        // PRODUCTS
        // ---------------------------------------------------------

        public async Task<ServiceMessage<Product>> GetProductsAsync(ProductSearchCriteria criteria)
        {
            var message = new ServiceMessage<Product>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // Every criteria field is passed positionally, so the argument order must match
                // the data-layer method's parameter order; Page and Size go straight through
                // without checks.
                var result = await _miteNiaGestionDalService.Instance.GetProductsAsync(criteria.Id, criteria.Keyword, criteria.Barcode, criteria.CategoryId, criteria.CustomerId, criteria.FamilyId, criteria.OnlyCustomers, criteria.CompanyId, criteria.StockState, criteria.Page, criteria.Size);
                // The data-layer result carries both the page of products and its pagination,
                // converted separately into List and Pagination.
                message.List = result.List.ToProductsList();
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

        public async Task<ServiceMessage<Product>> DeleteProductAsync(int Id)
        {
            var message = new ServiceMessage<Product>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // List is not set; the caller checks the flag to know whether the product was
                // removed.
                await _miteNiaGestionDalService.Instance.DeleteProductAsync(Id);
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
        /// Returns a single navigation object for the product wrapped in a one-element list.
        /// </summary>
        public async Task<ServiceMessage<Navigation>> GetProductNavigation(int productId)
        {
            var message = new ServiceMessage<Navigation>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                
                // The single data-layer result is converted with ToNavigation and wrapped so it
                // fits the list-shaped message.
                message.List =new List<Navigation>{((await _miteNiaGestionDalService.Instance.GetProductNavigation(productId)).ToNavigation())}; 

            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        public async Task<ServiceMessage<Suggestion>> GetProductSuggestion(int customerId)
        {
            var message = new ServiceMessage<Suggestion>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // Suggestions are keyed by customer id and converted as a list with
                // ToSuggestionsList.
                message.List = (await _miteNiaGestionDalService.Instance.GetProductSuggestion(customerId)).ToSuggestionsList();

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
        /// Builds one statistics entry per calendar month of the given exercise, querying the data
        /// layer once per month.
        /// </summary>
        public async Task<ServiceMessage<ProductStatics>> GetProductHistoricStaticsAsync(int productId, int exerciceId)
        {
            var message = new ServiceMessage<ProductStatics>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // The list starts empty before the exercise lookup, so an unknown exerciceId
                // yields a successful message with no entries.
                message.List = new List<ProductStatics>();

                var exercice = await _miteNiaGestionDalService.Instance.GetCompanyExerciceById(exerciceId);
                if (exercice!=null)
                {
                    // The series starts on the 1st of the exercise's start month even if the
                    // exercise starts later; a start on the 15th still gives a first window from
                    // the 1st to that month's last day.
                    var date = new DateTime(exercice.StartDate.Year,exercice.StartDate.Month,1);
                    // A month whose 1st falls on or after EndDate is not queried, so the loop ends
                    // with the month containing the end date.
                    while (date< exercice.EndDate)
                    {
                        // The window end is the first of the next month minus one day, i.e. the
                        // last day of the current month: 28 for February in a non-leap year, 31
                        // for January.
                        var statics = await _miteNiaGestionDalService.Instance.GetProductStaticsAsync(productId, exerciceId, date, date.AddMonths(1).AddDays(-1), true);
                        // From, To and Month are overwritten on the returned statistics so each
                        // entry is labelled with the window it was queried for, before conversion.
                        statics.From = date; 
                        statics.To =date.AddMonths(1).AddDays(-1);
                        // The month label comes from the current culture through GetMonthsName.
                        statics.Month = GetMonthsName(date.Month);
                   
                        message.List.Add(statics.ToProductStatics());

                        // Advancing by AddMonths keeps the date on the 1st, so each next window
                        // starts on a month boundary.
                        date = date.AddMonths(1);
                        // The count is checked after adding, so the break fires once the 13th
                        // entry is in; at most 13 months are returned even for a longer exercise.
                        if (message.List.Count > 12)
                            break;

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

        /// <summary>
        /// Maps a month number to a label: 0 gives "Tout", 1 to 12 give the current culture's month
        /// name in title case, for example "March" for 3 under an English culture. Values outside
        /// the range GetMonthName accepts make it throw.
        /// </summary>
        internal static string GetMonthsName(int months)
        {
            // The name follows CultureInfo.CurrentCulture of the running thread, so the language
            // of the labels depends on the server's culture settings.
            return months == 0 ? "Tout" : CultureInfo.CurrentCulture.TextInfo.ToTitleCase(CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(months));
        }

        /// <summary>
        /// top defaults to 5 and commercialId to null; both are passed through unchanged, and how
        /// null is treated is decided by the data layer.
        /// </summary>
        public async Task<ServiceMessage<TopProduct>> GetTopProduct(int exerciceId, int top=5, int? commercialId=null)
        {
            var message = new ServiceMessage<TopProduct>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                // The ranking is computed by the data layer for the exercise and converted with
                // ToTopProductList.
                message.List = (await _miteNiaGestionDalService.Instance.GetTopProduct(exerciceId, top, commercialId)).ToTopProductList();

            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }
     
    }
}
