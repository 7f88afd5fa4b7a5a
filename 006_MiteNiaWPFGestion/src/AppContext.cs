using MiteNia.Gestion.Service.Data;
using MiteNia.Common.Exception;
using MiteNia.Gestion.Service.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using MiteNia.Common.Cache;
using MiteNia.Common.Communication;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.Gestion.Service.Inputs;
using MiteNia.WPF.Gestion.Helper;
using MiteNia.WPF.Gestion.ViewModel;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("MiteNia.Tests")]

namespace MiteNia.WPF.Gestion
{
    public partial class AppContext
    {
        public AppContext()
        {
        }

        #region [ Context ]

        private static AppContext _current;
        private static Dictionary<string, object> _items;
        private static Module _module;
        private static IMiteNiaGestionService _miteNiaGestionService;
        private Company _company;
        private CompanyExercice _exercice;

        public static AppContext Current => _current ?? (_current = new AppContext());

        public static Dictionary<string, object> Items
        {
            get => _items ?? (_items = new Dictionary<string, object>());
            set
            {
                if (value != null)
                    _items = value;
            }
        }

        internal static AppViewModel AppViewModel { get; set; }

        /// <summary>
        /// Modules granted by the licence (set by the licensing helper)
        /// </summary>
        public static Module Module
        {
            get => _module ?? (_module = new Module());
            set => _module = value;
        }

        public static DTabItem CurrentTab { get; set; }

        /// <summary>
        /// Application features, loaded at login
        /// </summary>
        public static List<Feature> Features { get; set; }

        public Company Company
        {
            get => _company ?? (_company = new Company());
            set => _company = value;
        }

        public CompanyExercice Exercice
        {
            get => _exercice ?? (_exercice = new CompanyExercice { StartDate = DateTime.Today, EndDate = DateTime.Today.AddYears(1).AddDays(-1) });
            set => _exercice = value;
        }

        public User User { get; set; }

        public Currency Currency { get; set; }

        public List<FeatureRight> UserRights { get; internal set; }

        public static IMiteNiaGestionService MiteNiaGestionService
        {
            get
            {
                if (_miteNiaGestionService == null)
                    ConfigService();
                return _miteNiaGestionService;
            }
        }

        internal static void ConfigService(string address = null)
        {
            if (AppHelper.IsNetwork())
            {
                address = address ?? AppHelper.GetNetworkAddress();
                string url = string.Format(Constant.SmartWcfAddress, address);
                ChannelFactory<IMiteNiaGestionService> channelFactory = new ChannelFactory<IMiteNiaGestionService>(new BasicHttpBinding(), new EndpointAddress(url));
                _miteNiaGestionService = channelFactory.CreateChannel();
            }
            else
            {
                _miteNiaGestionService = new MiteNia.Gestion.Service.MiteNiaGestionService();
            }
        }

        /// <summary>
        /// Right of the current user on a feature; an administrator has every right
        /// </summary>
        public FeatureRight GetFeatureRight(string name)
        {
            if (User != null && User.IsAdmin)
                return new FeatureRight { Read = true, Edit = true, Delete = true, Validate = true, Print = true, Details = true };
            var feature = Features?.FirstOrDefault(a => a.Name == name);
            return UserRights?.FirstOrDefault(a => feature != null && a.FeatureId == feature.Id) ?? new FeatureRight();
        }

        #endregion

        #region [ Database ]

        public void CreateDatabaseIfNotExiste()
        {
            MiteNiaGestionService.CreateDatabaseIfNotExiste();
        }

        public void UpdateDatabaseSchema()
        {
            Task task = Task.Run(async () => { await MiteNiaGestionService.UpdateDatabaseSchema(); });
            task.Wait();
        }

        public Task<bool> BackupDatabase(string filename)
        {
            return MiteNiaGestionService.BackupDatabase(filename);
        }

        public Task<bool> RestoreDatabase(string filename)
        {
            return MiteNiaGestionService.RestoreDatabase(filename);
        }

        public async Task<string> Bing()
        {
            try
            {
                var message = await MiteNiaGestionService.Bing();
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        public async Task<bool> SendFile(FileTransferRequest fileToPush)
        {
            try
            {
                var message = await MiteNiaGestionService.SendFile(fileToPush);
                if (message.IsOperationSuccess)
                    return true;
                throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        public async Task<FileTransferRequest> GetFile(string fileName, string folder)
        {
            try
            {
                return await MiteNiaGestionService.GetFile(fileName, folder);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        #endregion

        #region [ Documents ]

        /// <summary>
        /// Transfer a document into another kind of document, in the name of the current user
        /// </summary>
        internal async Task<List<string>> Transfer(int id, ItemsEnum source, ItemsEnum target)
        {
            try
            {
                return await MiteNiaGestionService.Transfer(id, source, target, Current.User.Id);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// RollbackPaymentAsync: removes a payment and what it settled
        /// </summary>
        internal async Task<bool> RollbackPaymentAsync(int id, ItemsEnum type)
        {
            try
            {
                var message = await MiteNiaGestionService.DeletePaymentAsync(id, type);
                if (message.IsOperationSuccess)
                    return true;
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// GetProjectsAsync
        /// </summary>
        internal async Task<List<Project>> GetProjectsAsync(int? id = null)
        {
            try
            {
                var message = await MiteNiaGestionService.GetProjetsAsync(id);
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
        /// GetFeatureRightsAsync: the rights of the given user, of the current user by default
        /// </summary>
        internal async Task<List<FeatureRight>> GetFeatureRightsAsync(int? userId = null)
        {
            try
            {
                var message = await MiteNiaGestionService.GetFeatureRightsAsync(userId ?? Current.User.Id);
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
        /// DeleteBankAsync
        /// </summary>
        internal async Task<bool> DeleteBankAsync(int Id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteBankAsync(Id);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteCommercialAsync
        /// </summary>
        internal async Task<bool> DeleteCommercialAsync(int Id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteCommercialAsync(Id);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteCompanyAsync
        /// </summary>
        internal async Task<bool> DeleteCompanyAsync(int Id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteCompanyAsync(Id);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteCustomerAsync
        /// </summary>
        internal async Task<bool> DeleteCustomerAsync(int id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteCustomerAsync(id);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteCustomerHaveItemAsync
        /// </summary>
        internal async Task<bool> DeleteCustomerHaveItemAsync(int id, int? userId)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteCustomerHaveItemAsync(id, userId);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteCustomerInvoiceAsync
        /// </summary>
        internal async Task<bool> DeleteCustomerInvoiceAsync(int id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteCustomerInvoiceAsync(id);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteCustomerInvoiceItemAsync
        /// </summary>
        internal async Task<bool> DeleteCustomerInvoiceItemAsync(int id, int? userId = null)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteCustomerInvoiceItemAsync(id, userId);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteCustomerInvoiceOtherTaxeAsync
        /// </summary>
        internal async Task<bool> DeleteCustomerInvoiceOtherTaxeAsync(int id, int? userId = null)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteCustomerInvoiceOtherTaxeAsync(id, userId);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteGoodDeliveryAsync
        /// </summary>
        internal async Task<bool> DeleteGoodDeliveryAsync(int Id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteGoodDeliveryAsync(Id);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteGoodDeliveryItemAsync
        /// </summary>
        internal async Task<bool> DeleteGoodDeliveryItemAsync(int id, int? userId = null)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteGoodDeliveryItemAsync(id, userId);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteGoodReceiptAsync
        /// </summary>
        internal async Task<bool> DeleteGoodReceiptAsync(int Id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteGoodReceiptAsync(Id);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteGoodReceiptItemAsync
        /// </summary>
        internal async Task<bool> DeleteGoodReceiptItemAsync(int id, int? userId = null)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteGoodReceiptItemAsync(id, userId);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteItemAttachAsync
        /// </summary>
        internal async Task<bool> DeleteItemAttachAsync(Guid Id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteItemAttachAsync(Id);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteLegalStatusAsync
        /// </summary>
        internal async Task<bool> DeleteLegalStatusAsync(int Id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteLegalStatusAsync(Id);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteOtherExpenseAsync
        /// </summary>
        internal async Task<bool> DeleteOtherExpenseAsync(int Id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteOtherExpenseAsync(Id);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeletePackagingAsync
        /// </summary>
        internal async Task<bool> DeletePackagingAsync(int Id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeletePackagingAsync(Id);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeletePaymentModeAsync
        /// </summary>
        internal async Task<bool> DeletePaymentModeAsync(int Id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeletePaymentModeAsync(Id);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteProductAsync
        /// </summary>
        internal async Task<bool> DeleteProductAsync(int Id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteProductAsync(Id);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteProductFamilyAsync
        /// </summary>
        internal async Task<bool> DeleteProductFamilyAsync(int Id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteProductFamilyAsync(Id);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteProjetAsync
        /// </summary>
        internal async Task<bool> DeleteProjetAsync(int id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteProjetAsync(id);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteQuotationAsync
        /// </summary>
        internal async Task<bool> DeleteQuotationAsync(int Id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteQuotationAsync(Id);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteQuotationItemAsync
        /// </summary>
        internal async Task<bool> DeleteQuotationItemAsync(int id, int? userId = null)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteQuotationItemAsync(id, userId);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteShippingModeAsync
        /// </summary>
        internal async Task<bool> DeleteShippingModeAsync(int Id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteShippingModeAsync(Id);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteSupplierAdvanceAsync
        /// </summary>
        internal async Task<bool> DeleteSupplierAdvanceAsync(int Id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteSupplierAdvanceAsync(Id);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteSupplierAsync
        /// </summary>
        internal async Task<bool> DeleteSupplierAsync(int id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteSupplierAsync(id);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteSupplierHaveAsync
        /// </summary>
        internal async Task<bool> DeleteSupplierHaveAsync(int Id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteSupplierHaveAsync(Id);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteSupplierHaveItemAsync
        /// </summary>
        internal async Task<bool> DeleteSupplierHaveItemAsync(int id, int? userId = null)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteSupplierHaveItemAsync(id, userId);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteSupplierInvoiceAsync
        /// </summary>
        internal async Task<bool> DeleteSupplierInvoiceAsync(int Id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteSupplierInvoiceAsync(Id);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteSupplierInvoiceItemAsync
        /// </summary>
        internal async Task<bool> DeleteSupplierInvoiceItemAsync(int id, int? userId = null)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteSupplierInvoiceItemAsync(id, userId);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteSupplierOrderAsync
        /// </summary>
        internal async Task<bool> DeleteSupplierOrderAsync(int Id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteSupplierOrderAsync(Id);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteSupplierOrderItemAsync
        /// </summary>
        internal async Task<bool> DeleteSupplierOrderItemAsync(int id, int? userId)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteSupplierOrderItemAsync(id, userId);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteSupplierPaymentAsync
        /// </summary>
        internal async Task<bool> DeleteSupplierPaymentAsync(int id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteSupplierPaymentAsync(id);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteTavTaxAsync
        /// </summary>
        internal async Task<bool> DeleteTavTaxAsync(int id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteTavTaxAsync(id);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteOtherTaxeAsync
        /// </summary>
        internal async Task<bool> DeleteOtherTaxeAsync(int id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteOtherTaxeAsync(id);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteThirdPartyFamilyAsync
        /// </summary>
        internal async Task<bool> DeleteThirdPartyFamilyAsync(int Id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteThirdPartyFamilyAsync(Id);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// GetAddressesAsync
        /// </summary>
        internal async Task<List<Address>> GetAddressesAsync(int? id = null, int? customerId = null, int? supplierId = null)
        {
            try
            {
                var message = await MiteNiaGestionService.GetAddressesAsync(id, customerId, supplierId);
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
        /// GetAuditsAsync
        /// </summary>
        internal async Task<List<Audit>> GetAuditsAsync(string type, int typeId)
        {
            try
            {
                var message = await MiteNiaGestionService.GetAuditsAsync(type, typeId);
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
        /// GetBanksAsync
        /// </summary>
        internal async Task<List<Bank>> GetBanksAsync()
        {
            try
            {
                var message = await MiteNiaGestionService.GetBanksAsync();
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
        /// GetCommercialsAsync
        /// </summary>
        internal async Task<List<Commercial>> GetCommercialsAsync(int? id = null)
        {
            try
            {
                var message = await MiteNiaGestionService.GetCommercialsAsync(id, Current.Company.Id);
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
        /// GetCompanyExercicesAsync
        /// </summary>
        internal async Task<List<CompanyExercice>> GetCompanyExercicesAsync(bool? current = null)
        {
            try
            {
                var message = await MiteNiaGestionService.GetCompanyExercicesAsync(Current.Company.Id, current);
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
        /// GetCompanyPreferencessAsync
        /// </summary>
        internal async Task<List<CompanyPreferences>> GetCompanyPreferencessAsync()
        {
            try
            {
                var message = await MiteNiaGestionService.GetCompanyPreferencessAsync(Current.Company.Id);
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
        /// GetCompanysAsync
        /// </summary>
        internal async Task<List<Company>> GetCompanysAsync()
        {
            try
            {
                var message = await MiteNiaGestionService.GetCompanysAsync();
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
        /// GetContactsTitlesAsync
        /// </summary>
        internal async Task<List<ContactTitle>> GetContactsTitlesAsync()
        {
            try
            {
                var message = await MiteNiaGestionService.GetContactsTitlesAsync();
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
        /// GetCurrencysAsync
        /// </summary>
        internal async Task<List<Currency>> GetCurrencysAsync(int? id = null)
        {
            try
            {
                var message = await MiteNiaGestionService.GetCurrencysAsync(id);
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
        /// GetCustomerAdvancesAsync
        /// </summary>
        internal async Task<ServiceMessage<CustomerAdvance>> GetCustomerAdvancesAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? exerciceId = null, int? orderId = null, int? deliveryId = null, int? invoiceId = null, int? paymentId = null, int? customerId = null, int page = 1, int size = 200)
        {
            try
            {
                var message = await MiteNiaGestionService.GetCustomerAdvancesAsync(id, keyword, startDate, endDate, exerciceId, orderId, deliveryId, invoiceId, paymentId, customerId, page, size);
                if (message.IsOperationSuccess && null != message.List)
                    return message;
                throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// GetCustomerHaveItemsAsync
        /// </summary>
        internal async Task<List<CustomerHaveItem>> GetCustomerHaveItemsAsync(int? haveId = null, int? id = null)
        {
            try
            {
                var message = await MiteNiaGestionService.GetCustomerHaveItemsAsync(id, haveId);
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
        /// GetCustomerHavesAsync
        /// </summary>
        internal async Task<ServiceMessage<CustomerHave>> GetCustomerHavesAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? customerId = null, int? statusId = null, int? exerciceId = null, int? invoiceId = null, int page = 1, int size = 200)
        {
            try
            {
                var message = await MiteNiaGestionService.GetCustomerHavesAsync(id, keyword, startDate, endDate, customerId, statusId, exerciceId, invoiceId, Current.Company.Id, page, size);
                if (message.IsOperationSuccess && null != message.List)
                    return message;
                throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// GetCustomerInvoiceItemsAsync
        /// </summary>
        internal async Task<List<CustomerInvoiceItem>> GetCustomerInvoiceItemsAsync(int? invoiceId = null, int? id = null)
        {
            try
            {
                var message = await MiteNiaGestionService.GetCustomerInvoiceItemsAsync(id, invoiceId);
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
        /// GetCustomerOrdersAsync
        /// </summary>
        internal async Task<ServiceMessage<CustomerOrder>> GetCustomerOrdersAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? customerId = null, int? commercialId = null, int? statusId = null, int? exerciceId = null, int? quotationId = null, int page = 1, int size = 200)
        {
            try
            {
                var message = await MiteNiaGestionService.GetCustomerOrdersAsync(id, keyword, startDate, endDate, customerId, commercialId, statusId, exerciceId, quotationId, page, size);
                if (message.IsOperationSuccess && null != message.List)
                    return message;
                throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// GetCustomerPaymentsAsync
        /// </summary>
        internal async Task<ServiceMessage<CustomerPayment>> GetCustomerPaymentsAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, DateTime? deadLineStartDate = null, DateTime? deadLineEndDate = null, int? paymentModeId = null, int? exerciceId = null, int? invoiceId = null, int? customerId = null, int page = 1, int size = 200)
        {
            try
            {
                var message = await MiteNiaGestionService.GetCustomerPaymentsAsync(id, keyword, startDate, endDate, deadLineStartDate, deadLineEndDate, paymentModeId, exerciceId, invoiceId, customerId, page, size);
                if (message.IsOperationSuccess && null != message.List)
                    return message;
                throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// GetCustomersAsync
        /// </summary>
        internal async Task<ServiceMessage<Customer>> GetCustomersAsync(int? id = null, string keyword = null, bool? enabled = null, ThirdTypeEnum? type = null, int? parentId = null, int page = 1, int size = 200)
        {
            try
            {
                var message = await MiteNiaGestionService.GetCustomersAsync(id, keyword, Current.Company.Id, enabled, type, parentId, page, size);
                if (message.IsOperationSuccess && null != message.List)
                    return message;
                throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// GetFeaturesAsync
        /// </summary>
        internal async Task<List<Feature>> GetFeaturesAsync()
        {
            try
            {
                var message = await MiteNiaGestionService.GetFeaturesAsync();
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
        /// GetGoodDeliveryItemsAsync
        /// </summary>
        internal async Task<List<GoodDeliveryItem>> GetGoodDeliveryItemsAsync(int? deliveryId = null, int? id = null)
        {
            try
            {
                var message = await MiteNiaGestionService.GetGoodDeliveryItemsAsync(id, deliveryId);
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
        /// GetGoodDeliverysAsync
        /// </summary>
        internal async Task<ServiceMessage<GoodDelivery>> GetGoodDeliverysAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? customerId = null, int? commercialId = null, int? statusId = null, int? exerciceId = null, int? quotationId = null, int? orderId = null, int page = 1, int size = 200)
        {
            try
            {
                var message = await MiteNiaGestionService.GetGoodDeliverysAsync(id, keyword, startDate, endDate, customerId, commercialId, statusId, exerciceId, Current.Company.Id, quotationId, orderId, page, size);
                if (message.IsOperationSuccess && null != message.List)
                    return message;
                throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// GetGoodReceiptItemsAsync
        /// </summary>
        internal async Task<List<GoodReceiptItem>> GetGoodReceiptItemsAsync(int? receiptId = null, int? id = null)
        {
            try
            {
                var message = await MiteNiaGestionService.GetGoodReceiptItemsAsync(id, receiptId);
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
        /// GetGoodReceiptsAsync
        /// </summary>
        internal async Task<ServiceMessage<GoodReceipt>> GetGoodReceiptsAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? supplierId = null, int? statusId = null, int? exerciceId = null, int? orderId = null, int page = 1, int size = 200)
        {
            try
            {
                var message = await MiteNiaGestionService.GetGoodReceiptsAsync(id, keyword, startDate, endDate, supplierId, statusId, exerciceId, orderId, page, size);
                if (message.IsOperationSuccess && null != message.List)
                    return message;
                throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// GetItemAttachsAsync
        /// </summary>
        internal async Task<List<ItemAttach>> GetItemAttachsAsync(int itemId, ItemsEnum type)
        {
            try
            {
                var message = await MiteNiaGestionService.GetItemAttachsAsync(itemId, type);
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
        /// GetLegalStatusAsync
        /// </summary>
        internal async Task<List<LegalStatus>> GetLegalStatusAsync()
        {
            try
            {
                var message = await MiteNiaGestionService.GetLegalStatusAsync();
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
        /// GetOtherExpensesAsync
        /// </summary>
        internal async Task<List<OtherExpense>> GetOtherExpensesAsync()
        {
            try
            {
                var message = await MiteNiaGestionService.GetOtherExpensesAsync();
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
        /// GetOtherTaxesAsync
        /// </summary>
        internal async Task<List<OtherTaxe>> GetOtherTaxesAsync()
        {
            try
            {
                var message = await MiteNiaGestionService.GetOtherTaxesAsync();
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
        /// GetPackagingsAsync
        /// </summary>
        internal async Task<List<Packaging>> GetPackagingsAsync()
        {
            try
            {
                var message = await MiteNiaGestionService.GetPackagingsAsync();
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
        /// GetPaymentConditionItemsAsync
        /// </summary>
        internal async Task<List<PaymentConditionItem>> GetPaymentConditionItemsAsync(int conditionId)
        {
            try
            {
                var message = await MiteNiaGestionService.GetPaymentConditionItemsAsync(conditionId);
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
        /// GetPaymentConditionsAsync
        /// </summary>
        internal async Task<List<PaymentCondition>> GetPaymentConditionsAsync(int? id = null)
        {
            try
            {
                var message = await MiteNiaGestionService.GetPaymentConditionsAsync(id);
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
        /// GetPaymentDeadlinesAsync
        /// </summary>
        internal async Task<List<PaymentDeadline>> GetPaymentDeadlinesAsync(int invoiceId)
        {
            try
            {
                var message = await MiteNiaGestionService.GetPaymentDeadlinesAsync(invoiceId);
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
        /// GetPaymentItemsAsync
        /// </summary>
        internal async Task<List<PaymentItem>> GetPaymentItemsAsync(int paymentId, ItemsEnum itemType)
        {
            try
            {
                var message = await MiteNiaGestionService.GetPaymentItemsAsync(paymentId, itemType);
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
        /// GetPaymentModesAsync
        /// </summary>
        internal async Task<List<PaymentMode>> GetPaymentModesAsync()
        {
            try
            {
                var message = await MiteNiaGestionService.GetPaymentModesAsync();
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
        /// GetProductPricesAsync
        /// </summary>
        internal async Task<List<ProductPrice>> GetProductPricesAsync(int? productId = null, int? id = null)
        {
            try
            {
                var message = await MiteNiaGestionService.GetProductPricesAsync(id, productId);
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
        /// GetProductSuppliersAsync
        /// </summary>
        internal async Task<List<ProductSupplier>> GetProductSuppliersAsync(int? productId = null, int? id = null)
        {
            try
            {
                var message = await MiteNiaGestionService.GetProductSuppliersAsync(id, productId);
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
        /// GetProductWarehousesAsync
        /// </summary>
        internal async Task<List<ProductWarehouse>> GetProductWarehousesAsync(int? productId = null, int? id = null)
        {
            try
            {
                var message = await MiteNiaGestionService.GetProductWarehousesAsync(id, productId);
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
        /// GetProductsAsync
        /// </summary>
        internal async Task<ServiceMessage<Product>> GetProductsAsync(ProductSearchCriteria criteria)
        {
            try
            {
                var message = await MiteNiaGestionService.GetProductsAsync(criteria);
                if (message.IsOperationSuccess && null != message.List)
                    return message;
                throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// GetProductsFamiliesAsync
        /// </summary>
        internal async Task<List<ProductFamily>> GetProductsFamiliesAsync()
        {
            try
            {
                var message = await MiteNiaGestionService.GetProductsFamiliesAsync(Current.Company.Id);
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
        /// GetPurchasesResumeAsync
        /// </summary>
        internal async Task<StaticsResume> GetPurchasesResumeAsync()
        {
            try
            {
                var message = await MiteNiaGestionService.GetPurchasesResumeAsync(Current.Exercice.Id);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// GetQuotationItemsAsync
        /// </summary>
        internal async Task<List<QuotationItem>> GetQuotationItemsAsync(int? quotationId = null, int? id = null)
        {
            try
            {
                var message = await MiteNiaGestionService.GetQuotationItemsAsync(id, quotationId);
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
        /// GetDashboardStaticsAsync
        /// </summary>
        internal async Task<Dashboard> GetDashboardStaticsAsync(int? commercialId = null)
        {
            try
            {
                var message = await MiteNiaGestionService.GetDashboardStaticsAsync(Current.Exercice.Id, commercialId);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// GetQuotationStaticsAsync
        /// </summary>
        internal async Task<List<QuotationStatics>> GetQuotationStaticsAsync(int? commercialId = null)
        {
            try
            {
                var message = await MiteNiaGestionService.GetQuotationStaticsAsync(Current.Exercice.Id, commercialId);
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
        /// GetQuotationsAsync
        /// </summary>
        internal async Task<ServiceMessage<Quotation>> GetQuotationsAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? customerId = null, int? commercialId = null, int? statusId = null, int? exerciceId = null, int page = 1, int size = 200)
        {
            try
            {
                var message = await MiteNiaGestionService.GetQuotationsAsync(id, keyword, startDate, endDate, customerId, commercialId, statusId, exerciceId, page, size);
                if (message.IsOperationSuccess && null != message.List)
                    return message;
                throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// GetSalesResumeAsync
        /// </summary>
        internal async Task<StaticsResume> GetSalesResumeAsync(int? commercialId = null)
        {
            try
            {
                var message = await MiteNiaGestionService.GetSalesResumeAsync(Current.Exercice.Id, commercialId);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// GetSalesStatesAsync
        /// </summary>
        internal async Task<List<SalesState>> GetSalesStatesAsync(DateTime start, DateTime end)
        {
            try
            {
                var message = await MiteNiaGestionService.GetSalesStatesAsync(Current.Company.Id, start, end);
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
        /// GetShippingModesAsync
        /// </summary>
        internal async Task<List<ShippingMode>> GetShippingModesAsync()
        {
            try
            {
                var message = await MiteNiaGestionService.GetShippingModesAsync();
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
        /// GetSupplierAdvancesAsync
        /// </summary>
        internal async Task<ServiceMessage<SupplierAdvance>> GetSupplierAdvancesAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? supplierId = null, int? exerciceId = null, int? invoiceId = null, int? receiptId = null, int page = 1, int size = 200)
        {
            try
            {
                var message = await MiteNiaGestionService.GetSupplierAdvancesAsync(id, keyword, startDate, endDate, supplierId, exerciceId, invoiceId, receiptId, page, size);
                if (message.IsOperationSuccess && null != message.List)
                    return message;
                throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// GetSupplierHaveItemsAsync
        /// </summary>
        internal async Task<List<SupplierHaveItem>> GetSupplierHaveItemsAsync(int? haveId = null, int? id = null)
        {
            try
            {
                var message = await MiteNiaGestionService.GetSupplierHaveItemsAsync(id, haveId);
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
        /// GetSupplierHavesAsync
        /// </summary>
        internal async Task<ServiceMessage<SupplierHave>> GetSupplierHavesAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? supplierId = null, int? statusId = null, int? exerciceId = null, int? invoiceId = null, int page = 1, int size = 200)
        {
            try
            {
                var message = await MiteNiaGestionService.GetSupplierHavesAsync(id, keyword, startDate, endDate, supplierId, statusId, exerciceId, invoiceId, Current.Company.Id, page, size);
                if (message.IsOperationSuccess && null != message.List)
                    return message;
                throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// GetSupplierInvoiceItemsAsync
        /// </summary>
        internal async Task<List<SupplierInvoiceItem>> GetSupplierInvoiceItemsAsync(int? invoiceId = null, int? id = null)
        {
            try
            {
                var message = await MiteNiaGestionService.GetSupplierInvoiceItemsAsync(id, invoiceId);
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
        /// GetSupplierInvoicesAsync
        /// </summary>
        internal async Task<ServiceMessage<SupplierInvoice>> GetSupplierInvoicesAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? supplierId = null, int? statusId = null, int? exerciceId = null, int? orderId = null, int? receiptId=null, int page = 1, int size=200)
        {
            try
            {
                var message = await MiteNiaGestionService.GetSupplierInvoicesAsync(id, keyword, startDate, endDate, supplierId, statusId, exerciceId, orderId, receiptId, Current.Company.Id, page, size);
                if (message.IsOperationSuccess && null != message.List)
                    return message;
                throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// GetSupplierOrderItemsAsync
        /// </summary>
        internal async Task<List<SupplierOrderItem>> GetSupplierOrderItemsAsync(int? orderId = null, int? id = null)
        {
            try
            {
                var message = await MiteNiaGestionService.GetSupplierOrderItemsAsync(id, orderId);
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
        /// GetSupplierOrdersAsync
        /// </summary>
        internal async Task<ServiceMessage<SupplierOrder>> GetSupplierOrdersAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? supplierId = null, int? statusId = null, int? exerciceId = null, int page = 1, int size = 200)
        {
            try
            {
                var message = await MiteNiaGestionService.GetSupplierOrdersAsync(id, keyword, startDate, endDate, supplierId, statusId, exerciceId, page, size);
                if (message.IsOperationSuccess && null != message.List)
                    return message;
                throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// GetSupplierPaymentsAsync
        /// </summary>
        internal async Task<ServiceMessage<SupplierPayment>> GetSupplierPaymentsAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, DateTime? deadLineStartDate = null, DateTime? deadLineEndDate = null, int? paymentModeId = null, int? supplierId = null, int? exerciceId = null, int? invoiceId = null, int page = 1, int size = 200)
        {
            try
            {
                var message = await MiteNiaGestionService.GetSupplierPaymentsAsync(id, keyword, startDate, endDate, deadLineStartDate, deadLineEndDate, paymentModeId, supplierId, exerciceId, invoiceId, page, size);
                if (message.IsOperationSuccess && null != message.List)
                    return message;
                throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// GetSuppliersAsync
        /// </summary>
        internal async Task<ServiceMessage<Supplier>> GetSuppliersAsync(int? id = null, string keyword = null, int page = 1, int size = 200)
        {
            try
            {
                var message = await MiteNiaGestionService.GetSuppliersAsync(id, keyword, Current.Company.Id, page, size);
                if (message.IsOperationSuccess && null != message.List)
                    return message;
                throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// GetTavsTaxesAsync
        /// </summary>
        internal async Task<List<TavTax>> GetTavsTaxesAsync(int? id = null)
        {
            try
            {
                var message = await MiteNiaGestionService.GetTavsTaxesAsync(id);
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
        /// GetThirdPartyFamiliesAsync
        /// </summary>
        internal async Task<List<ThirdPartyFamily>> GetThirdPartyFamiliesAsync(ThirdPartyFamilyTypeEnum? type = null)
        {
            try
            {
                var message = await MiteNiaGestionService.GetThirdPartyFamiliesAsync(type);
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
        /// GetTopProduct
        /// </summary>
        internal async Task<List<TopProduct>> GetTopProduct(int top=5, int? commercialId=null)
        {
            try
            {
                var message = await MiteNiaGestionService.GetTopProduct(Current.Exercice.Id, top, commercialId);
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
        /// GetTradeCommissionsAsync
        /// </summary>
        internal async Task<List<TradeCommission>> GetTradeCommissionsAsync(int? id = null, bool details = false)
        {
            try
            {
                var message = await MiteNiaGestionService.GetTradeCommissionsAsync(id, Current.Company.Id, details);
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
        /// GetTvaRasStatesAsync
        /// </summary>
        internal async Task<List<TavRasState>> GetTvaRasStatesAsync(ThirdPartyFamilyTypeEnum type, int? thirdId = null, DateTime? start = null, DateTime? end = null)
        {
            try
            {
                var message = await MiteNiaGestionService.GetTvaRasStatesAsync(Current.Exercice.Id, type, thirdId, start, end);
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
        /// RecalculateCmupAsync
        /// </summary>
        internal async Task<List<Product>> RecalculateCmupAsync(ProductSearchCriteria criteria)
        {
            try
            {
                var message = await MiteNiaGestionService.RecalculateCmupAsync(criteria);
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
        /// SaveBankAsync
        /// </summary>
        internal async Task<Bank> SaveBankAsync(Bank bank)
        {
            try
            {
                var message = await MiteNiaGestionService.SaveBankAsync(bank);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveCommercialAsync
        /// </summary>
        internal async Task<Commercial> SaveCommercialAsync(Commercial commercial)
        {
            try
            {
                var message = await MiteNiaGestionService.SaveCommercialAsync(commercial);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveCompanyExerciceAsync
        /// </summary>
        internal async Task<CompanyExercice> SaveCompanyExerciceAsync(CompanyExercice companyExercice)
        {
            try
            {
                var message = await MiteNiaGestionService.SaveCompanyExerciceAsync(companyExercice);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveContactTitleAsync
        /// </summary>
        internal async Task<ContactTitle> SaveContactTitleAsync(ContactTitle contactTitle)
        {
            try
            {
                var message = await MiteNiaGestionService.SaveContactTitleAsync(contactTitle);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveCustomerAdvanceAsync
        /// </summary>
        internal async Task<CustomerAdvance> SaveCustomerAdvanceAsync(CustomerAdvance customerAdvance)
        {
            try
            {
                if (customerAdvance.Id == 0)
                    customerAdvance.ExerciceId = Exercice.Id;
                var message = await MiteNiaGestionService.SaveCustomerAdvanceAsync(customerAdvance);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveCustomerAsync
        /// </summary>
        internal async Task<Customer> SaveCustomerAsync(Customer customer)
        {
            try
            {
                var message = await MiteNiaGestionService.SaveCustomerAsync(customer);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveCustomerHaveAsync
        /// </summary>
        internal async Task<CustomerHave> SaveCustomerHaveAsync(CustomerHave customerHave)
        {
            try
            {
                if (customerHave.Id == 0)
                    customerHave.ExerciceId = Exercice.Id;
                var message = await MiteNiaGestionService.SaveCustomerHaveAsync(customerHave);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveCustomerInvoiceAsync
        /// </summary>
        internal async Task<CustomerInvoice> SaveCustomerInvoiceAsync(CustomerInvoice customerInvoice)
        {
            try
            {
                if (customerInvoice.Id == 0)
                    customerInvoice.ExerciceId = Exercice.Id;
                var message = await MiteNiaGestionService.SaveCustomerInvoiceAsync(customerInvoice);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveCustomerOrderAsync
        /// </summary>
        internal async Task<CustomerOrder> SaveCustomerOrderAsync(CustomerOrder customerOrder)
        {
            try
            {
                if (customerOrder.Id == 0)
                    customerOrder.ExerciceId = Exercice.Id;
                var message = await MiteNiaGestionService.SaveCustomerOrderAsync(customerOrder);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveCustomerPaymentAsync
        /// </summary>
        internal async Task<CustomerPayment> SaveCustomerPaymentAsync(CustomerPayment customerPayment)
        {
            try
            {
                if (customerPayment.Id == 0)
                    customerPayment.ExerciceId = Exercice.Id;
                var message = await MiteNiaGestionService.SaveCustomerPaymentAsync(customerPayment);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveFeatureRightAsync
        /// </summary>
        internal async Task<FeatureRight> SaveFeatureRightAsync(FeatureRight featureRight)
        {
            try
            {
                var message = await MiteNiaGestionService.SaveFeatureRightAsync(featureRight);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveGoodDeliveryAsync
        /// </summary>
        internal async Task<GoodDelivery> SaveGoodDeliveryAsync(GoodDelivery goodDelivery)
        {
            try
            {
                if (goodDelivery.Id == 0)
                    goodDelivery.ExerciceId = Exercice.Id;
                var message = await MiteNiaGestionService.SaveGoodDeliveryAsync(goodDelivery);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveGoodReceiptAsync
        /// </summary>
        internal async Task<GoodReceipt> SaveGoodReceiptAsync(GoodReceipt goodReceipt)
        {
            try
            {
                if (goodReceipt.Id == 0)
                    goodReceipt.ExerciceId = Exercice.Id;
                var message = await MiteNiaGestionService.SaveGoodReceiptAsync(goodReceipt);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveItemAttachAsync
        /// </summary>
        internal async Task<ItemAttach> SaveItemAttachAsync(ItemAttach itemAttach)
        {
            try
            {
                var message = await MiteNiaGestionService.SaveItemAttachAsync(itemAttach);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveLegalStatusAsync
        /// </summary>
        internal async Task<LegalStatus> SaveLegalStatusAsync(LegalStatus status)
        {
            try
            {
                var message = await MiteNiaGestionService.SaveLegalStatusAsync(status);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveOtherExpenseAsync
        /// </summary>
        internal async Task<OtherExpense> SaveOtherExpenseAsync(OtherExpense otherExpense)
        {
            try
            {
                var message = await MiteNiaGestionService.SaveOtherExpenseAsync(otherExpense);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveOtherTaxeAsync
        /// </summary>
        internal async Task<OtherTaxe> SaveOtherTaxeAsync(OtherTaxe otherTaxe)
        {
            try
            {
                var message = await MiteNiaGestionService.SaveOtherTaxeAsync(otherTaxe);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SavePackagingAsync
        /// </summary>
        internal async Task<Packaging> SavePackagingAsync(Packaging packaging)
        {
            try
            {
                var message = await MiteNiaGestionService.SavePackagingAsync(packaging);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SavePaymentConditionAsync
        /// </summary>
        internal async Task<PaymentCondition> SavePaymentConditionAsync(PaymentCondition paymentCondition)
        {
            try
            {
                var message = await MiteNiaGestionService.SavePaymentConditionAsync(paymentCondition);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SavePaymentConditionItemAsync
        /// </summary>
        internal async Task<PaymentConditionItem> SavePaymentConditionItemAsync(PaymentConditionItem paymentConditionItem)
        {
            try
            {
                var message = await MiteNiaGestionService.SavePaymentConditionItemAsync(paymentConditionItem);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SavePaymentDeadlineAsync
        /// </summary>
        internal async Task<PaymentDeadline> SavePaymentDeadlineAsync(PaymentDeadline paymentDeadline)
        {
            try
            {
                var message = await MiteNiaGestionService.SavePaymentDeadlineAsync(paymentDeadline);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SavePaymentModeAsync
        /// </summary>
        internal async Task<PaymentMode> SavePaymentModeAsync(PaymentMode paymentMode)
        {
            try
            {
                var message = await MiteNiaGestionService.SavePaymentModeAsync(paymentMode);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveProductAsync
        /// </summary>
        internal async Task<Product> SaveProductAsync(Product product)
        {
            try
            {
                var message = await MiteNiaGestionService.SaveProductAsync(product);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveProductFamilyAsync
        /// </summary>
        internal async Task<ProductFamily> SaveProductFamilyAsync(ProductFamily productFamily)
        {
            try
            {
                var message = await MiteNiaGestionService.SaveProductFamilyAsync(productFamily);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveProjetAsync
        /// </summary>
        internal async Task<Project> SaveProjetAsync(Project projet)
        {
            try
            {
                var message = await MiteNiaGestionService.SaveProjetAsync(projet);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveQuotationAsync
        /// </summary>
        internal async Task<Quotation> SaveQuotationAsync(Quotation quotation)
        {
            try
            {
                if (quotation.Id == 0)
                    quotation.ExerciceId = Exercice.Id;
                var message = await MiteNiaGestionService.SaveQuotationAsync(quotation);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveShippingModeAsync
        /// </summary>
        internal async Task<ShippingMode> SaveShippingModeAsync(ShippingMode shippingMode)
        {
            try
            {
                var message = await MiteNiaGestionService.SaveShippingModeAsync(shippingMode);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveStockMovementAsync
        /// </summary>
        internal async Task<StockMovement> SaveStockMovementAsync(StockMovement stockMovement)
        {
            try
            {
                var message = await MiteNiaGestionService.SaveStockMovementAsync(stockMovement);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveSupplierAdvanceAsync
        /// </summary>
        internal async Task<SupplierAdvance> SaveSupplierAdvanceAsync(SupplierAdvance supplierAdvance)
        {
            try
            {
                if (supplierAdvance.Id == 0)
                    supplierAdvance.ExerciceId = Exercice.Id;
                var message = await MiteNiaGestionService.SaveSupplierAdvanceAsync(supplierAdvance);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveSupplierAsync
        /// </summary>
        internal async Task<Supplier> SaveSupplierAsync(Supplier supplier)
        {
            try
            {
                var message = await MiteNiaGestionService.SaveSupplierAsync(supplier);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveSupplierHaveAsync
        /// </summary>
        internal async Task<SupplierHave> SaveSupplierHaveAsync(SupplierHave supplierHave)
        {
            try
            {
                if (supplierHave.Id == 0)
                    supplierHave.ExerciceId = Exercice.Id;
                var message = await MiteNiaGestionService.SaveSupplierHaveAsync(supplierHave);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveSupplierInvoiceAsync
        /// </summary>
        internal async Task<SupplierInvoice> SaveSupplierInvoiceAsync(SupplierInvoice supplierInvoice)
        {
            try
            {
                if (supplierInvoice.Id == 0)
                    supplierInvoice.ExerciceId = Exercice.Id;
                var message = await MiteNiaGestionService.SaveSupplierInvoiceAsync(supplierInvoice);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveSupplierOrderAsync
        /// </summary>
        internal async Task<SupplierOrder> SaveSupplierOrderAsync(SupplierOrder supplierOrder)
        {
            try
            {
                if (supplierOrder.Id == 0)
                    supplierOrder.ExerciceId = Exercice.Id;
                var message = await MiteNiaGestionService.SaveSupplierOrderAsync(supplierOrder);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveSupplierPaymentAsync
        /// </summary>
        internal async Task<SupplierPayment> SaveSupplierPaymentAsync(SupplierPayment supplierPayment)
        {
            try
            {
                if (supplierPayment.Id == 0)
                    supplierPayment.ExerciceId = Exercice.Id;
                var message = await MiteNiaGestionService.SaveSupplierPaymentAsync(supplierPayment);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveTavTaxAsync
        /// </summary>
        internal async Task<TavTax> SaveTavTaxAsync(TavTax tavTax)
        {
            try
            {
                var message = await MiteNiaGestionService.SaveTavTaxAsync(tavTax);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveThirdPartyFamilyAsync
        /// </summary>
        internal async Task<ThirdPartyFamily> SaveThirdPartyFamilyAsync(ThirdPartyFamily thirdPartyFamily)
        {
            try
            {
                var message = await MiteNiaGestionService.SaveThirdPartyFamilyAsync(thirdPartyFamily);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        #endregion

        #region [ Sales Module Tabs ]

        /// <summary>
        /// Les onglets du module de vente
        /// </summary>
        public static List<string> SalesModule = new List<string>
            { "CustomersList","Customer" ,"Sales", "QuotationList", "Quotation", "CustomerOrder", "CustomerInvoice"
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
                var list = await MiteNia.Common.Cache.CacheManager.GetAsync<List<Unit>>("Units", "List",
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
                    MiteNia.Common.Cache.CacheManager.RemoveFromCache("Units", "List");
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
                    MiteNia.Common.Cache.CacheManager.RemoveFromCache("Units", "List");
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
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
                var list = await MiteNia.Common.Cache.CacheManager.GetAsync<List<Warehouse>>("Warehouses",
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
                Common.Log.Logger.TraceLog(Common.Log.LProjectEnum.GESTION_WPF, ex);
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
                    MiteNia.Common.Cache.CacheManager.RemoveFromCache("Warehouses",
                        $"List_{Current.Company.Id}");
                    return message.List?.FirstOrDefault();

                }
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                Common.Log.Logger.TraceLog(Common.Log.LProjectEnum.GESTION_WPF, ex);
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
                    MiteNia.Common.Cache.CacheManager.RemoveFromCache("Warehouses",
                        $"List_{Current.Company.Id}");
                    return true;
                }
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                Common.Log.Logger.TraceLog(Common.Log.LProjectEnum.GESTION_WPF, ex);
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

        /// <summary>
        /// GetProductSuggestion
        /// </summary>
        internal async Task<List<Suggestion>> GetProductSuggestion(int customerId)
        {
            try
            {
                var message = await MiteNiaGestionService.GetProductSuggestion(customerId);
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
        /// GetCustomerInvoicesAsync
        /// </summary>
        internal async Task<ServiceMessage<CustomerInvoice>> GetCustomerInvoicesAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? customerId = null, int? commercialId = null, int? statusId = null, int? exerciceId = null, int? quotationId = null, int? orderId = null, int? deliveryId = null, int? companyId = null, int page = 1, int size = 200)
        {
            try
            {
                var message = await MiteNiaGestionService.GetCustomerInvoicesAsync(id, keyword, startDate, endDate, customerId, commercialId, statusId, exerciceId, quotationId, orderId, deliveryId, companyId, page, size);
                if (message.IsOperationSuccess && null != message.List)
                    return message;
                throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// GetCustomerInvoiceOtherExpensesAsync
        /// </summary>
        internal async Task<List<CustomerInvoiceOtherExpense>> GetCustomerInvoiceOtherExpensesAsync(int invoiceId)
        {
            try
            {
                var message = await MiteNiaGestionService.GetCustomerInvoiceOtherExpensesAsync(invoiceId);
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
        /// GetCustomerInvoiceOtherTaxesAsync
        /// </summary>
        internal async Task<List<CustomerInvoiceOtherTaxe>> GetCustomerInvoiceOtherTaxesAsync(int? invoiceId = null, int? id = null)
        {
            try
            {
                var message = await MiteNiaGestionService.GetCustomerInvoiceOtherTaxesAsync(id, invoiceId);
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
        /// DeleteCustomerHaveAsync
        /// </summary>
        internal async Task<bool> DeleteCustomerHaveAsync(int Id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteCustomerHaveAsync(Id);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteCustomerInvoiceOtherExpenseAsync
        /// </summary>
        internal async Task<bool> DeleteCustomerInvoiceOtherExpenseAsync(int Id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteCustomerInvoiceOtherExpenseAsync(Id);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// GetCustomerOrderItemsAsync
        /// </summary>
        internal async Task<List<CustomerOrderItem>> GetCustomerOrderItemsAsync(int? id = null, int? orderId = null)
        {
            try
            {
                var message = await MiteNiaGestionService.GetCustomerOrderItemsAsync(id, orderId);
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
        /// DeleteCustomerOrderAsync
        /// </summary>
        internal async Task<bool> DeleteCustomerOrderAsync(int Id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteCustomerOrderAsync(Id);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteCustomerOrderItemAsync
        /// </summary>
        internal async Task<bool> DeleteCustomerOrderItemAsync(int id, int? userId = null)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteCustomerOrderItemAsync(id, userId);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// SaveCompanyAsync
        /// </summary>
        internal async Task<Company> SaveCompanyAsync(Company company)
        {
            try
            {
                var message = await MiteNiaGestionService.SaveCompanyAsync(company);
                if (message.IsOperationSuccess && null != message.List)
                    return message.List.FirstOrDefault();
                throw new MiteNiaNonSaveException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonSaveException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// GetOrderSatesAsync
        /// </summary>
        internal async Task<List<OrderState>> GetOrderSatesAsync(ThirdPartyFamilyTypeEnum type, int? thirdId = null, int? commercialId = null, int? productId = null, DateTime? start = null, DateTime? end = null, int? exerciceId = null)
        {
            try
            {
                var message = await MiteNiaGestionService.GetOrderSatesAsync(type, thirdId, commercialId, productId, start, end, exerciceId);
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
        /// GetProductSalesMarginAsync
        /// </summary>
        internal async Task<List<ProductSalesMargin>> GetProductSalesMarginAsync(int exerciceId, DateTime? from, DateTime? to, int? productId)
        {
            try
            {
                var message = await MiteNiaGestionService.GetProductSalesMarginAsync(exerciceId, from, to, productId);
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
        /// GetStockMovementsAsync
        /// </summary>
        internal async Task<ServiceMessage<StockMovement>> GetStockMovementsAsync(int? id = null, int? productId = null, int? exerciceId = null, int? invoiceId = null, int? deliveryId = null, int? receiptId = null, int? typeId = null, int? warehouseId = null, DateTime? from = null, DateTime? to = null, int page = 1, int size = 200)
        {
            try
            {
                var message = await MiteNiaGestionService.GetStockMovementsAsync(id, productId, exerciceId, invoiceId, deliveryId, receiptId, typeId, warehouseId, from, to, page, size);
                if (message.IsOperationSuccess && null != message.List)
                    return message;
                throw new MiteNiaNonLoadException(message.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// DeleteStockMovementAsync
        /// </summary>
        internal async Task<bool> DeleteStockMovementAsync(int Id)
        {
            try
            {
                var message = await MiteNiaGestionService.DeleteStockMovementAsync(Id);
                return message.IsOperationSuccess;
            }
            catch (Exception ex)
            {
                throw new MiteNiaNonLoadException(ex.Message, ex.InnerException);
            }
        }
    }
}
