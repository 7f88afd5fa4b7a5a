using MiteNia.Gestion.Service.Data;
using MiteNia.Common.Exception;
using MiteNia.Gestion.Service.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Common.Cache;
using Res = MiteNia.WPF.Gestion.Resources.Language;

namespace MiteNia.WPF.Gestion
{
    public partial class AppContext
    {
        public AppContext()
        {
        }

        #region [ Sales Module Tabs ]

        /// <summary>
        /// Les onglets du module de vente
        /// </summary>
        public static List<string> SalesModule = new List<string>
            { "CutomersList","Customer" ,"Sales", "QuotationList", "Quotation", "CustomerOrder", "CustomerInvoice"
                , "GoodDelivery", "CustomerHave", "CustomerAdvance", "CustomerPayment" };

        /// <summary>
        /// Les onglets du module achat
        /// </summary>
        public static List<string> PurchasesModule = new List<string>
            { "SuppliersList","Supplier" ,"Purchases" ,"SupplierOrder", "SupplierInvoice", "GoodReceipt"
                , "SupplierHave", "SupplierAdvance", "SupplierPayment" };
        /// <summary>
        /// Les onglets du module stock
        /// </summary>
        public static List<string> StockModule = new List<string>
            { "StockMovement", "Warehouses" };

        #endregion

        #region [ TradeCommission ]

        /// <summary>
        /// GetCalculatedCommissionAsync
        /// </summary>
        internal async Task<CalculatedCommercialCommission> GetCalculatedCommissionAsync(int commercialId
            , DateTime? startDate, DateTime? endDate, bool payment, bool details = false)
        {
            try
            {
                var message = await MiteNiaGestionService
                    .GetCalculatedCommissionAsync(commercialId, startDate, endDate, payment, details);
                // A successful reply with a null list is treated as a failure. An empty list
                // returns null rather than throwing.
                if (message.IsOperationSuccess && null != message.List)
                    return message.List?.FirstOrDefault();
                throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                // The exception thrown just above for a failed reply is caught here as well. Every
                // failure therefore leaves as a new MiteNiaNonLoadException built from the caught
                // exception's message and inner exception, and the caught exception's stack trace
                // is not carried over.
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveTradeCommissionAsync
        /// </summary>
        internal async Task<TradeCommission> SaveTradeCommissionAsync(TradeCommission tradeCommission)
        {
            try
            {
                // This stamps the current company on the caller's object before sending,
                // overwriting whatever company id it held.
                tradeCommission.CompanyId = AppContext.Current.Company.Id;
                var message = await MiteNiaGestionService.SaveTradeCommissionAsync(tradeCommission);
                // On success the variable is replaced by the service's returned copy, and that
                // copy is what the method returns. An empty list yields null.
                if (message.IsOperationSuccess && null != message.List)
                    tradeCommission = message.List?.FirstOrDefault();
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
            return tradeCommission;
        }

        /// <summary>
        /// DeleteTradeCommissionAsync
        /// </summary>
        internal async Task<bool> DeleteTradeCommissionAsync(int Id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteTradeCommissionAsync(Id);
                // A refusal from the service comes back as false rather than an exception. Only a
                // failing call throws, and even for this delete it is wrapped as
                // MiteNiaNonLoadException.
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// GetTradeCommissionItemsAsync
        /// </summary>
        internal async Task<List<TradeCommissionItem>> GetTradeCommissionItemsAsync(int commissionId)
        {
            try
            {
                var message = await MiteNiaGestionService.GetTradeCommissionItemsAsync(commissionId);
                // A successful reply with a null list is treated as a failure, while an empty list
                // is returned as is.
                if (message.IsOperationSuccess && null != message.List)
                    return message.List;
                throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// Save a TradeCommissionItem
        /// </summary>
        internal async Task<TradeCommissionItem> SaveTradeCommissionItemAsync(TradeCommissionItem tradeCommissionItem)
        {
            try
            {
                var message = await MiteNiaGestionService.SaveTradeCommissionItemAsync(tradeCommissionItem);
                if (message.IsOperationSuccess && null != message.List)
                    tradeCommissionItem = message.List?.FirstOrDefault();
                else
                    throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
            return tradeCommissionItem;
        }

        /// <summary>
        /// Delete a TradeCommissionItem
        /// </summary>
        internal async Task<bool> DeleteTradeCommissionItemAsync(int Id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteTradeCommissionItemAsync(Id);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }
        #endregion

        #region [ Unit ]
        /// <summary>
        /// GetUnitsAsync
        /// </summary>
        internal async Task<List<Unit>> GetUnitsAsync()
        {
            try
            {
                // Units are cached under one fixed key with no company id, so every company shares
                // the same cached list.
                var list = await CacheManager.GetAsync<List<Unit>>("Units", "List",
                    async () =>
                    {
                        var message = await MiteNiaGestionService.GetUnitsAsync();
                        if (message.IsOperationSuccess && null != message.List)
                            return message.List;
                        throw new MiteNiaNonLoadException(message.ErrorMessage);
                    });
                return list;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }


        /// <summary>
        /// SaveUnitAsync
        /// </summary>
        internal async Task<Unit> SaveUnitAsync(Unit unit)
        {
            try
            {
                var message = await MiteNiaGestionService.SaveUnitAsync(unit);
                if (message.IsOperationSuccess && null != message.List)
                {
                    // The cached unit list is dropped only after a successful save, so the next
                    // GetUnitsAsync reloads it. A refused or failed save leaves the cache as it
                    // was.
                    CacheManager.RemoveFromCache("Units", "List");
                    return message.List?.FirstOrDefault();

                }
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteUnitAsync
        /// </summary>
        internal async Task<bool> DeleteUnitAsync(int Id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteUnitAsync(Id);
                if (message.IsOperationSuccess)
                {
                    // The cache is cleared only when the service accepts the delete.
                    CacheManager.RemoveFromCache("Units", "List");
                    return true;
                }
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                // The MiteNiaNonSaveException thrown above for a refused delete is caught here,
                // so callers only ever receive MiteNiaNonLoadException from this method.
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }
        #endregion

        #region [ User ]
        /// <summary>
        /// GetUsersAsync
        /// </summary>
        internal async Task<List<User>> GetUsersAsync()
        {
            try
            {
                var message = await MiteNiaGestionService.GetUsersAsync();
                if (message.IsOperationSuccess && null != message.List)
                    return message.List;
                throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }


        /// <summary>
        /// CheckLogin
        /// </summary>
        internal async Task<User> CheckLogin(string login, string password)
        {
            try
            {
                var message = await MiteNiaGestionService.CheckLogin(login, password);
                // A successful reply with no list counts as a failure. An empty list returns null,
                // so callers must handle a null user.
                if (message.IsOperationSuccess && null != message.List)
                    return message.List?.FirstOrDefault();
                throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveUserAsync
        /// </summary>
        internal async Task<User> SaveUserAsync(User user)
        {
            try
            {
                var message = await MiteNiaGestionService.SaveUserAsync(user);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List?.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteUserAsync
        /// </summary>
        internal async Task<bool> DeleteUserAsync(int Id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteUserAsync(Id);
                // When the service refuses, execution falls through to return false. Only a
                // failing call throws.
                if (message.IsOperationSuccess)
                    return true;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
            return false;
        }
        #endregion

        #region [ Warehouses ]
        /// <summary>
        /// GetWarehousesAsync
        /// </summary>
        internal async Task<List<Warehouse>> GetWarehousesAsync()
        {
            try
            {
                // The cache key carries the company id, so each company keeps its own warehouse
                // list, for example key "List_7" in region "Warehouses" for company 7. Save and
                // delete must clear the key in exactly this form, or a stale list stays cached.
                var list = await CacheManager.GetAsync<List<Warehouse>>("Warehouses",
                    $"List_{Current.Company.Id}",
                    async () =>
                    {
                        // The request uses the same company id as the cache key, so the cached
                        // list always belongs to the company named in its key.
                        var message = await MiteNiaGestionService.GetWarehousesAsync(Current.Company.Id);
                        if (message.IsOperationSuccess && null != message.List)
                            return message.List;
                        throw new MiteNiaNonLoadException(message.ErrorMessage);
                    });
                return list;
            }
            catch (Exception ex)
            {
                // Warehouse failures are logged before being rethrown. The other regions rethrow
                // without logging.
                Common.Log.Logger.TraceLog(Common.Log.LProjectEnum.WPFGestion, ex);
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }


        /// <summary>
        /// SaveWarehouseAsync
        /// </summary>
        internal async Task<Warehouse> SaveWarehouseAsync(Warehouse warehouse)
        {
            try
            {
                // This stamps the current company on the caller's object, overwriting any company
                // id it held, so the warehouse is saved under the company whose cache is cleared
                // below.
                warehouse.CompanyId = Current.Company.Id;
                var message = await MiteNiaGestionService.SaveWarehouseAsync(warehouse);
                if (message.IsOperationSuccess && null != message.List)
                {
                    // This must match the key built in GetWarehousesAsync. The company is read
                    // again at save time, so it is the current company's list that gets cleared.
                    CacheManager.RemoveFromCache("Warehouses",
                        $"List_{Current.Company.Id}");
                    return message.List?.FirstOrDefault();

                }
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                Common.Log.Logger.TraceLog(Common.Log.LProjectEnum.WPFGestion, ex);
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteWarehouseAsync
        /// </summary>
        internal async Task<bool> DeleteWarehouseAsync(int Id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteWarehouseAsync(Id);
                if (message.IsOperationSuccess)
                {
                    CacheManager.RemoveFromCache("Warehouses",
                        $"List_{Current.Company.Id}");
                    return true;
                }
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                Common.Log.Logger.TraceLog(Common.Log.LProjectEnum.WPFGestion, ex);
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }
        #endregion

        #region [ Customer Advances ]
        /// <summary>
        /// DeleteCustomerAdvanceAsync
        /// </summary>
        internal async Task<bool> DeleteCustomerAdvanceAsync(int Id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteCustomerAdvanceAsync(Id);
                if (message.IsOperationSuccess)
                    return true;
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                // The MiteNiaNonSaveException thrown above is caught here, so a refused delete
                // reaches the caller as MiteNiaNonLoadException.
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }
        #endregion

        #region [ Customer Payment ]
        /// <summary>
        /// DeleteCustomerPaymentAsync
        /// </summary>
        internal async Task<bool> DeleteCustomerPaymentAsync(int Id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteCustomerPaymentAsync(Id);
                if (message.IsOperationSuccess)
                    return true;
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                // The MiteNiaNonSaveException thrown above is caught here, so a refused delete
                // reaches the caller as MiteNiaNonLoadException.
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }
        #endregion

    }
}
