/*
 * Declares the contract through which callers reach the commercial-management service: saving and
 * deleting records, filtered and paged lookups, moving documents from one type to another,
 * reports, file exchange and database upkeep. Every member carries OperationContract, so under WCF
 * each one, the database members included, is an operation a channel can call. Unless Name is set,
 * WCF takes the operation name from the method name. Most members answer with a ServiceMessage
 * that wraps a list of data objects. The transfer members answer with a list of strings, and a few
 * return a bare bool, string, file request or no value.
 */
using MiteNia.Common.Communication;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.Gestion.Service.Inputs;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Service.Interface
{
    /// <summary>
    /// Contract of the commercial-management service, shared by the desktop program (in process)
    /// and remote clients. Under WCF only members marked OperationContract can be called through a
    /// channel; the database members (create, update schema, backup, restore) are called on the
    /// implementing object in the same process only.
    /// </summary>
    [ServiceContract]
    public interface IMiteNiaGestionService
    {
        /// <summary>
        /// Under WCF the argument is serialized, so the caller's own Address instance is never
        /// updated by the service. A caller reads the saved object, including any id the
        /// implementation assigns, from the List of the returned ServiceMessage, not from the
        /// object it passed in.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<Address>> AddAddressAsync(Address address);
        /// <summary>
        /// Contacts follow the same rule as addresses: whatever the implementation sets on the
        /// saved contact reaches a remote caller only through the returned ServiceMessage, never
        /// through the argument.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<Contact>> AddContactAsync(Contact contact);
        [OperationContract]
        Task<ServiceMessage<SupplierInvoiceItem>> AddSupplierInvoiceItemAsync(SupplierInvoiceItem supplierInvoiceItem);
        [OperationContract]
        Task<ServiceMessage<SupplierInvoiceOtherTaxe>> AddSupplierInvoiceOtherTaxeAsync(SupplierInvoiceOtherTaxe supplierInvoiceOtherTaxe);
        [OperationContract]
        Task<ServiceMessage<SupplierOrder>> AddSupplierOrderAsync(SupplierOrder supplierOrder);
        /// <summary>
        /// Only success or failure comes back, as a bool. Any file named by the string is resolved
        /// by the process that runs the implementation. Through a remote channel, that is not the
        /// caller's process.
        /// </summary>
        [OperationContract]
        Task<bool> BackupDatabase(string filename);
        /// <summary>
        /// Takes id, target and userId in the same order as TransferQuotation and
        /// TransferCustomerInvoice. The answer is a plain list of strings, not a ServiceMessage, so
        /// a failure the implementation throws reaches a remote caller as a WCF fault, not as an
        /// ErrorMessage.
        /// </summary>
        [OperationContract]
        Task<List<string>> BatchDocuments(int id, ItemsEnum target, int userId);
        [OperationContract]
        Task<ServiceMessage<string>> Bing();
        [OperationContract]
        Task<ServiceMessage<User>> CheckLogin(string login, string password);
        /// <summary>
        /// This is the only member that returns its result directly instead of a Task, so an
        /// in-process caller blocks until it finishes. IsOneWay is not set, so through a channel it
        /// is still a request-reply operation like the others.
        /// </summary>
        [OperationContract]
        bool CreateDatabaseIfNotExiste();
        /// <summary>
        /// Returns a bare Task with no result. IsOneWay is not set, so a remote caller still waits
        /// for the reply, and a failure arrives as a fault. SaveStockMovementAsync takes the same
        /// type but reports through a ServiceMessage instead.
        /// </summary>
        [OperationContract]
        Task CreateOrUpdateStockMovementAsync(StockMovement stockMovement);
        /// <summary>
        /// The three s in the name are part of the operation name that remote callers bind to, so
        /// renaming the method changes the contract. Like DeleteContactsAsync, it takes a list of
        /// ids plus the acting user, while most other deletes take a single id.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<Address>> DeleteAddresssAsync(List<int> ids, int? userId);
        /// <summary>
        /// Deletes come in two shapes. Some take one id alone, as here. Others, mostly for line and
        /// item types, take one id with a userId. Only the second shape gives the implementation a
        /// user it can record.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<Audit>> DeleteAuditAsync(int Id);
        [OperationContract]
        Task<ServiceMessage<Bank>> DeleteBankAsync(int Id);
        [OperationContract]
        Task<ServiceMessage<Commercial>> DeleteCommercialAsync(int Id);
        [OperationContract]
        Task<ServiceMessage<Company>> DeleteCompanyAsync(int Id);
        [OperationContract]
        Task<ServiceMessage<Contact>> DeleteContactsAsync(List<int> ids, int? userId);
        [OperationContract]
        Task<ServiceMessage<Currency>> DeleteCurrencyAsync(int id);
        [OperationContract]
        Task<ServiceMessage<CustomerAdvance>> DeleteCustomerAdvanceAsync(int Id);
        [OperationContract]
        Task<ServiceMessage<Customer>> DeleteCustomerAsync(int id);
        [OperationContract]
        Task<ServiceMessage<CustomerHave>> DeleteCustomerHaveAsync(int Id);
        [OperationContract]
        Task<ServiceMessage<CustomerInvoiceOtherExpense>> DeleteCustomerInvoiceOtherExpenseAsync(int Id);
        /// <summary>
        /// Unlike the neighbouring item deletes, userId has no default value here, so every caller
        /// must pass it explicitly, even when the value is null.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<CustomerHaveItem>> DeleteCustomerHaveItemAsync(int id, int? userId);
        /// <summary>
        /// The full System.Threading.Tasks namespace names the same Task type that the using
        /// directive brings in. The contract is the same as for the members written with the short
        /// form.
        /// </summary>
        [OperationContract]
        System.Threading.Tasks.Task<ServiceMessage<CustomerInvoice>> DeleteCustomerInvoiceAsync(int id);
        /// <summary>
        /// The C# compiler fills in the null default at each call site. So a caller built against
        /// this interface that leaves userId out sends null. The default is not part of what WCF
        /// metadata describes to other clients.
        /// </summary>
        [OperationContract]
        System.Threading.Tasks.Task<ServiceMessage<CustomerInvoiceItem>> DeleteCustomerInvoiceItemAsync(int id, int? userId = null);
        [OperationContract]
        System.Threading.Tasks.Task<ServiceMessage<CustomerInvoiceOtherTaxe>> DeleteCustomerInvoiceOtherTaxeAsync(int id, int? userId = null);
        [OperationContract]
        Task<ServiceMessage<CustomerOrder>> DeleteCustomerOrderAsync(int Id);
        [OperationContract]
        System.Threading.Tasks.Task<ServiceMessage<CustomerOrderItem>> DeleteCustomerOrderItemAsync(int id, int? userId = null);
        [OperationContract]
        Task<ServiceMessage<CustomerPayment>> DeleteCustomerPaymentAsync(int id);
        [OperationContract]
        Task<ServiceMessage<Feature>> DeleteFeatureAsync(int Id);
        [OperationContract]
        Task<ServiceMessage<Data.FeatureRight>> DeleteFeatureRightAsync(int Id);
        [OperationContract]
        Task<ServiceMessage<Data.GoodDelivery>> DeleteGoodDeliveryAsync(int Id);
        [OperationContract]
        System.Threading.Tasks.Task<ServiceMessage<GoodDeliveryItem>> DeleteGoodDeliveryItemAsync(int id, int? userId = null);
        [OperationContract]
        Task<ServiceMessage<Data.GoodReceipt>> DeleteGoodReceiptAsync(int Id);
        [OperationContract]
        Task<ServiceMessage<GoodReceiptItem>> DeleteGoodReceiptItemAsync(int id, int? userId = null);
        /// <summary>
        /// Attachments are keyed by Guid, not int, both here and for product attachments. Their
        /// keys cannot be passed to the int-keyed deletes.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<ItemAttach>> DeleteItemAttachAsync(Guid Id);
        [OperationContract]
        Task<ServiceMessage<LegalStatus>> DeleteLegalStatusAsync(int Id);
        [OperationContract]
        Task<ServiceMessage<OtherExpense>> DeleteOtherExpenseAsync(int Id);
        [OperationContract]
        Task<ServiceMessage<OtherTaxe>> DeleteOtherTaxeAsync(int Id);
        [OperationContract]
        Task<ServiceMessage<Packaging>> DeletePackagingAsync(int Id);
        /// <summary>
        /// The kind of payment is chosen by the ItemsEnum passed next to the id. The answer carries
        /// a bool rather than a data object, so callers read the outcome from that value and from
        /// IsOperationSuccess.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<bool>> DeletePaymentAsync(int id, ItemsEnum type);
        [OperationContract]
        Task<ServiceMessage<PaymentCondition>> DeletePaymentConditionAsync(int Id);
        [OperationContract]
        Task<ServiceMessage<PaymentConditionItem>> DeletePaymentConditionItemAsync(int Id);
        [OperationContract]
        Task<ServiceMessage<PaymentDeadline>> DeletePaymentDeadlineAsync(int id);
        /// <summary>
        /// Takes the whole PaymentItem rather than an id. The object is serialized in full, so
        /// every field the implementation reads must be filled in by the caller before the call.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<PaymentItem>> DeletePaymentItemAsync(PaymentItem paymentItem);
        [OperationContract]
        Task<ServiceMessage<PaymentMode>> DeletePaymentModeAsync(int Id);
        [OperationContract]
        Task<ServiceMessage<Product>> DeleteProductAsync(int Id);
        [OperationContract]
        Task<ServiceMessage<Data.ProductAttach>> DeleteProductAttachAsync(Guid Id);
        [OperationContract]
        Task<ServiceMessage<Data.ProductFamily>> DeleteProductFamilyAsync(int Id);
        [OperationContract]
        Task<ServiceMessage<Data.ProductPrice>> DeleteProductPriceAsync(int id, int? userId = null);
        [OperationContract]
        Task<ServiceMessage<Data.ProductSupplier>> DeleteProductSupplierAsync(int id, int? userId = null);
        [OperationContract]
        Task<ServiceMessage<Data.ProductWarehouse>> DeleteProductWarehouseAsync(int id, int? userId = null);
        [OperationContract]
        Task<ServiceMessage<Project>> DeleteProjetAsync(int id);
        [OperationContract]
        Task<ServiceMessage<Quotation>> DeleteQuotationAsync(int Id);
        [OperationContract]
        Task<ServiceMessage<QuotationItem>> DeleteQuotationItemAsync(int id, int? userId = null);
        [OperationContract]
        Task<ServiceMessage<ShippingMode>> DeleteShippingModeAsync(int Id);
        [OperationContract]
        Task<ServiceMessage<StockMovement>> DeleteStockMovementAsync(int Id);
        [OperationContract]
        Task<ServiceMessage<SupplierAdvance>> DeleteSupplierAdvanceAsync(int Id);
        [OperationContract]
        Task<ServiceMessage<Supplier>> DeleteSupplierAsync(int id);
        [OperationContract]
        Task<ServiceMessage<SupplierHave>> DeleteSupplierHaveAsync(int Id);
        [OperationContract]
        Task<ServiceMessage<SupplierHaveItem>> DeleteSupplierHaveItemAsync(int id, int? userId = null);
        [OperationContract]
        Task<ServiceMessage<SupplierInvoice>> DeleteSupplierInvoiceAsync(int Id);
        [OperationContract]
        Task<ServiceMessage<SupplierInvoiceItem>> DeleteSupplierInvoiceItemAsync(int id, int? userId = null);
        [OperationContract]
        Task<ServiceMessage<SupplierInvoiceOtherTaxe>> DeleteSupplierInvoiceOtherTaxeAsync(int id, int? userId = null);
        [OperationContract]
        Task<ServiceMessage<SupplierOrder>> DeleteSupplierOrderAsync(int Id);
        /// <summary>
        /// As with DeleteCustomerHaveItemAsync, userId has no default here, so callers must supply
        /// it explicitly.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<SupplierOrderItem>> DeleteSupplierOrderItemAsync(int id, int? userId);
        [OperationContract]
        Task<ServiceMessage<SupplierPayment>> DeleteSupplierPaymentAsync(int id);
        [OperationContract]
        Task<ServiceMessage<TavTax>> DeleteTavTaxAsync(int id);
        [OperationContract]
        Task<ServiceMessage<ThirdPartyFamily>> DeleteThirdPartyFamilyAsync(int Id);
        [OperationContract]
        Task<ServiceMessage<TradeCommission>> DeleteTradeCommissionAsync(int Id);
        [OperationContract]
        Task<ServiceMessage<TradeCommissionItem>> DeleteTradeCommissionItemAsync(int Id);
        [OperationContract]
        Task<ServiceMessage<Unit>> DeleteUnitAsync(int Id);
        [OperationContract]
        Task<ServiceMessage<User>> DeleteUserAsync(int Id);
        [OperationContract]
        Task<ServiceMessage<Warehouse>> DeleteWarehouseAsync(int Id);
        [OperationContract]
        Task<ServiceMessage<Address>> GetAddressesAsync(int? id = null, int? customerId = null, int? supplierId = null);
        [OperationContract]
        Task<ServiceMessage<Audit>> GetAuditsAsync(string type, int typeId);
        [OperationContract]
        Task<ServiceMessage<Bank>> GetBanksAsync();
        [OperationContract]
        Task<ServiceMessage<CalculatedCommercialCommission>> GetCalculatedCommissionAsync(int commercialId, DateTime? startDate, DateTime? endDate, bool payment, bool details = false);
        [OperationContract]
        Task<ServiceMessage<Commercial>> GetCommercialsAsync(int? id = null, int? companyId = null);
        /// <summary>
        /// Neither parameter has a default, so callers must pass both, using null for any filter
        /// they do not want.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<CompanyExercice>> GetCompanyExercicesAsync(int? companyId, bool? current);
        [OperationContract]
        Task<ServiceMessage<CompanyPreferences>> GetCompanyPreferencessAsync(int companyId);
        [OperationContract]
        Task<ServiceMessage<Company>> GetCompanysAsync();
        [OperationContract]
        Task<ServiceMessage<Contact>> GetContactsAsync(int id);
        [OperationContract]
        Task<ServiceMessage<ContactTitle>> GetContactsTitlesAsync();
        /// <summary>
        /// Works on the same counter keys as GetReference (an item type, with an optional exercise
        /// and an optional company), which makes it the read side of document numbering.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<Counter>> GetCountersAsync(ItemsEnum typeId, int? exerciceId = null, int? companyId = null);
        [OperationContract]
        Task<ServiceMessage<Currency>> GetCurrencysAsync(int? id = null);
        /// <summary>
        /// The paged queries share page = 1 and size = 200 as defaults. That is the same page size
        /// the transfer code in this document passes to the data layer. Rows beyond the first page
        /// are reached by raising page.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<CustomerAdvance>> GetCustomerAdvancesAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? exerciceId = null, int? orderId = null, int? deliveryId = null, int? invoiceId = null, int? paymentId = null, int? customerId = null, int page = 1, int size = 200);
        [OperationContract]
        Task<ServiceMessage<CustomerHaveItem>> GetCustomerHaveItemsAsync(int? id = null, int? haveId = null);
        [OperationContract]
        Task<ServiceMessage<CustomerHave>> GetCustomerHavesAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? customerId = null, int? statusId = null, int? exerciceId = null, int? invoiceId = null, int? companyId = null, int page = 1, int size = 200);
        /// <summary>
        /// Has the longest list of filters. quotationId, orderId and deliveryId narrow results to
        /// invoices linked to one earlier document, in the same way receiptId does for supplier
        /// invoices.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<CustomerInvoice>> GetCustomerInvoicesAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? customerId = null, int? commercialId = null, int? statusId = null, int? exerciceId = null, int? quotationId = null, int? orderId = null, int? deliveryId = null, int? companyId = null, int page = 1, int size = 200);
        [OperationContract]
        Task<ServiceMessage<CustomerInvoiceItem>> GetCustomerInvoiceItemsAsync(int? id = null, int? invoiceId = null);
        [OperationContract]
        Task<ServiceMessage<CustomerInvoiceOtherExpense>> GetCustomerInvoiceOtherExpensesAsync(int invoiceId);
        [OperationContract]
        Task<ServiceMessage<CustomerInvoiceOtherTaxe>> GetCustomerInvoiceOtherTaxesAsync(int? id = null, int? invoiceId = null);
        [OperationContract]
        Task<ServiceMessage<CustomerOrderItem>> GetCustomerOrderItemsAsync(int? id = null, int? orderId = null);
        [OperationContract]
        Task<ServiceMessage<CustomerOrder>> GetCustomerOrdersAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? customerId = null, int? commercialId = null, int? statusId = null, int? exerciceId = null, int? quotationId = null, int page = 1, int size = 200);
        [OperationContract]
        Task<ServiceMessage<CustomerPayment>> GetCustomerPaymentsAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, DateTime? deadLineStartDate = null, DateTime? deadLineEndDate = null, int? paymentModeId = null, int? exerciceId = null, int? invoiceId = null, int? customerId = null, int page = 1, int size = 200);
        [OperationContract]
        Task<ServiceMessage<Customer>> GetCustomersAsync(int? id = null, string keyword = null, int? companyId = null, bool? enabled = null, ThirdTypeEnum? type = null, int? parentId = null, int page = 1, int size = 200);
        [OperationContract]
        Task<ServiceMessage<Dashboard>> GetDashboardStaticsAsync(int exerciceId, int? commercialId = null);
        [OperationContract]
        Task<ServiceMessage<FeatureRight>> GetFeatureRightsAsync(int userId);
        [OperationContract]
        Task<ServiceMessage<Feature>> GetFeaturesAsync();
        /// <summary>
        /// Identifies the file by a folder and a file name rather than by an id. Both strings are
        /// passed as given to the implementation, which runs in the service process.
        /// </summary>
        [OperationContract]
        Task<FileTransferRequest> GetFile(string fileName,string folder);
        [OperationContract]
        Task<ServiceMessage<GoodDeliveryItem>> GetGoodDeliveryItemsAsync(int? id = null, int? deliveryId = null);
        [OperationContract]
        Task<ServiceMessage<Data.GoodDelivery>> GetGoodDeliverysAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? customerId = null, int? commercialId = null, int? statusId = null, int? exerciceId = null, int? companyId = null, int? quotationId = null, int? orderId = null, int page = 1, int size = 200);
        [OperationContract]
        Task<ServiceMessage<GoodReceiptItem>> GetGoodReceiptItemsAsync(int? id = null, int? receiptId = null);
        [OperationContract]
        Task<ServiceMessage<Data.GoodReceipt>> GetGoodReceiptsAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? supplierId = null, int? statusId = null, int? exerciceId = null, int? orderId = null, int page = 1, int size = 200);
        [OperationContract]
        Task<ServiceMessage<ItemAttach>> GetItemAttachsAsync(int itemId, ItemsEnum type);
        [OperationContract]
        Task<ServiceMessage<LegalStatus>> GetLegalStatusAsync();
        [OperationContract]
        Task<ServiceMessage<OrderState>> GetOrderSatesAsync(ThirdPartyFamilyTypeEnum type, int? thirdId = null, int? commercialId = null, int? productId = null, DateTime? start = null, DateTime? end = null, int? exerciceId = null);
        [OperationContract]
        Task<ServiceMessage<OtherExpense>> GetOtherExpensesAsync();
        [OperationContract]
        Task<ServiceMessage<OtherTaxe>> GetOtherTaxesAsync();
        [OperationContract]
        Task<ServiceMessage<Packaging>> GetPackagingsAsync();
        [OperationContract]
        Task<ServiceMessage<PaymentConditionItem>> GetPaymentConditionItemsAsync(int conditionId);
        [OperationContract]
        Task<ServiceMessage<PaymentCondition>> GetPaymentConditionsAsync(int? id = null);
        [OperationContract]
        Task<ServiceMessage<PaymentDeadline>> GetPaymentDeadlinesAsync(int invoiceId);
        [OperationContract]
        Task<ServiceMessage<PaymentItem>> GetPaymentItemsAsync(int paymentId, ItemsEnum itemType);
        [OperationContract]
        Task<ServiceMessage<PaymentMode>> GetPaymentModesAsync();
        [OperationContract]
        Task<ServiceMessage<Data.ProductAttach>> GetProductAttachsAsync(int? productId);
        [OperationContract]
        Task<ServiceMessage<ProductStatics>> GetProductHistoricStaticsAsync(int productId, int exerciceId);
        [OperationContract]
        Task<ServiceMessage<Navigation>> GetProductNavigation(int productId);
        [OperationContract]
        Task<ServiceMessage<Data.ProductPrice>> GetProductPricesAsync(int? id = null, int? productId = null);
        [OperationContract]
        Task<ServiceMessage<Data.ProductHistory>> GetProductSalesHistoryAsync(int productId, int limit = 10);
        [OperationContract]
        Task<ServiceMessage<Data.ProductSalesMargin>> GetProductSalesMarginAsync(int exerciceId, DateTime? from, DateTime? to, int? productId);
        [OperationContract]
        Task<ServiceMessage<Suggestion>> GetProductSuggestion(int customerId);
        [OperationContract]
        Task<ServiceMessage<Data.ProductSupplier>> GetProductSuppliersAsync(int? id = null, int? productId = null);
        [OperationContract]
        Task<ServiceMessage<Data.ProductWarehouse>> GetProductWarehousesAsync(int? id = null, int? productId = null);
        /// <summary>
        /// Takes its filters as one ProductSearchCriteria object instead of separate parameters.
        /// RecalculateCmupAsync takes the same type, so a criteria object built for this list can
        /// also be passed there.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<Product>> GetProductsAsync(ProductSearchCriteria criteria);
        [OperationContract]
        Task<ServiceMessage<Data.ProductFamily>> GetProductsFamiliesAsync(int CompanyId);
        [OperationContract]
        Task<ServiceMessage<Project>> GetProjetsAsync(int? id = null);
        [OperationContract]
        Task<ServiceMessage<StaticsResume>> GetPurchasesResumeAsync(int exerciceId);
        [OperationContract]
        Task<ServiceMessage<QuotationItem>> GetQuotationItemsAsync(int? id = null, int? quotationId = null);
        [OperationContract]
        Task<ServiceMessage<QuotationStatics>> GetQuotationStaticsAsync(int exerciceId, int? commercialId = null);
        [OperationContract]
        Task<ServiceMessage<Quotation>> GetQuotationsAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? customerId = null, int? commercialId = null, int? statusId = null, int? exerciceId = null, int page = 1, int size = 200);
        /// <summary>
        /// The goods-receipt transfer in this document calls this method with the SupplierInvoice
        /// type, the exercise copied from the receipt and a null company, and uses the result as
        /// the new invoice's Number. Changing what it returns changes how transferred documents are
        /// numbered.
        /// </summary>
        [OperationContract]
        Task<string> GetReference(ItemsEnum typeId, int? exerciceId = null, int? companyId = null);
        [OperationContract]
        Task<ServiceMessage<StaticsResume>> GetSalesResumeAsync(int exerciceId, int? commercialId = null);
        [OperationContract]
        Task<ServiceMessage<SalesState>> GetSalesStatesAsync(int companyId, DateTime start, DateTime end);
        [OperationContract]
        Task<ServiceMessage<ShippingMode>> GetShippingModesAsync();
        [OperationContract]
        Task<ServiceMessage<StockMovement>> GetStockMovementsAsync(int? id = null, int? productId = null, int? exerciceId = null, int? invoiceId = null, int? deliveryId = null, int? receiptId = null, int? typeId = null, int? warehouseId = null, DateTime? from = null, DateTime? to = null, int page = 1, int size = 200);
        [OperationContract]
        Task<ServiceMessage<SupplierAdvance>> GetSupplierAdvancesAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? supplierId = null, int? exerciceId = null, int? invoiceId = null, int? receiptId = null, int page = 1, int size = 200);
        [OperationContract]
        Task<ServiceMessage<SupplierHaveItem>> GetSupplierHaveItemsAsync(int? id = null, int? haveId = null);
        [OperationContract]
        Task<ServiceMessage<SupplierHave>> GetSupplierHavesAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? supplierId = null, int? statusId = null, int? exerciceId = null, int? invoiceId = null, int? companyId = null, int page = 1, int size = 200);
        /// <summary>
        /// Both this method and the one below are Task-based. For such methods WCF drops an Async
        /// suffix when it forms the operation name. Without a Name setting, both would map to
        /// GetSupplierInvoiceItems and the contract would fail to load.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<SupplierInvoiceItem>> GetSupplierInvoiceItems(int? id = null, int? invoiceId = null);
        /// <summary>
        /// Name keeps the suffix, so this method and the one above get different operation names.
        /// Removing Name brings the clash back.
        /// </summary>
        [OperationContract(Name = "GetSupplierInvoiceItemsAsync")]
        Task<ServiceMessage<SupplierInvoiceItem>> GetSupplierInvoiceItemsAsync(int? id = null, int? invoiceId = null);
        [OperationContract]
        Task<ServiceMessage<SupplierInvoiceOtherTaxe>> GetSupplierInvoiceOtherTaxesAsync(int? id = null, int? invoiceId = null);
        /// <summary>
        /// receiptId narrows the results to invoices made from one goods receipt. The transfer code
        /// in this document uses the data-layer version of this filter to refuse a second transfer:
        /// any row returned counts as an existing invoice.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<SupplierInvoice>> GetSupplierInvoicesAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? supplierId = null, int? statusId = null, int? exerciceId = null, int? orderId = null, int? receiptId=null, int? companyId = null, int page = 1,int size=200);
        [OperationContract]
        Task<ServiceMessage<SupplierOrderItem>> GetSupplierOrderItems(int? id = null, int? orderId = null);
        /// <summary>
        /// Same naming fix as GetSupplierInvoiceItemsAsync. Without Name, this method and
        /// GetSupplierOrderItems would both map to the operation GetSupplierOrderItems.
        /// </summary>
        [OperationContract(Name = "GetSupplierOrderItemsAsync")]
        Task<ServiceMessage<SupplierOrderItem>> GetSupplierOrderItemsAsync(int? id = null, int? orderId = null);
        /// <summary>
        /// Unlike the other paged queries, id has no default here, so callers must pass it
        /// explicitly. Null means the search is not limited to one order.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<SupplierOrder>> GetSupplierOrdersAsync(int? id, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? supplierId = null, int? statusId = null, int? exerciceId = null, int page = 1, int size = 200);
        [OperationContract]
        Task<ServiceMessage<SupplierPayment>> GetSupplierPaymentsAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, DateTime? deadLineStartDate = null, DateTime? deadLineEndDate = null, int? paymentModeId = null, int? supplierId = null, int? exerciceId = null, int? invoiceId = null, int page = 1, int size = 200);
        [OperationContract]
        Task<ServiceMessage<Supplier>> GetSuppliersAsync(int? id = null, string keyword = null, int? companyId = null, int page = 1, int size = 200);
        [OperationContract]
        Task<ServiceMessage<TavTax>> GetTavsTaxesAsync(int? id = null);
        [OperationContract]
        Task<ServiceMessage<ThirdPartyFamily>> GetThirdPartyFamiliesAsync(ThirdPartyFamilyTypeEnum? type);
        /// <summary>
        /// top defaults to five rows. commercialId is optional, and null means no limit to one
        /// commercial.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<TopProduct>> GetTopProduct(int exerciceId, int top=5, int? commercialId=null);
        [OperationContract]
        Task<ServiceMessage<TradeCommissionItem>> GetTradeCommissionItemsAsync(int commissionId);
        /// <summary>
        /// id and companyId are both required, and only id can be null. details defaults to false,
        /// so callers must ask for details explicitly.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<TradeCommission>> GetTradeCommissionsAsync(int? id, int companyId, bool details = false);
        [OperationContract]
        Task<ServiceMessage<TavRasState>> GetTvaRasStatesAsync(int exerciceId, ThirdPartyFamilyTypeEnum type, int? thirdId, DateTime? start, DateTime? end);
        [OperationContract]
        Task<ServiceMessage<Unit>> GetUnitsAsync();
        [OperationContract]
        Task<ServiceMessage<User>> GetUsersAsync();
        [OperationContract]
        Task<ServiceMessage<Warehouse>> GetWarehousesAsync(int companyId);
        /// <summary>
        /// Answers with products in a ServiceMessage, like GetProductsAsync, and selects them with
        /// the same criteria type.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<Data.Product>> RecalculateCmupAsync(ProductSearchCriteria criteria);
        /// <summary>
        /// Like BackupDatabase, it returns a bare bool. Any file named by the string is resolved by
        /// the process that runs the implementation.
        /// </summary>
        [OperationContract]
        Task<bool> RestoreDatabase(string filename);
        [OperationContract]
        Task<ServiceMessage<Audit>> SaveAuditAsync(Audit audit);
        [OperationContract]
        Task<ServiceMessage<Bank>> SaveBankAsync(Bank bank);
        [OperationContract]
        Task<ServiceMessage<Commercial>> SaveCommercialAsync(Commercial commercial);
        [OperationContract]
        Task<ServiceMessage<Company>> SaveCompanyAsync(Company company);
        [OperationContract]
        Task<ServiceMessage<CompanyExercice>> SaveCompanyExerciceAsync(CompanyExercice companyExercice);
        [OperationContract]
        Task<ServiceMessage<ContactTitle>> SaveContactTitleAsync(ContactTitle contactTitle);
        [OperationContract]
        Task<ServiceMessage<Counter>> SaveCounterAsync(Counter counter);
        [OperationContract]
        Task<ServiceMessage<Currency>> SaveCurrencyAsync(Currency currency);
        [OperationContract]
        Task<ServiceMessage<CustomerAdvance>> SaveCustomerAdvanceAsync(CustomerAdvance customerAdvance);
        [OperationContract]
        Task<ServiceMessage<Customer>> SaveCustomerAsync(Customer customer);
        [OperationContract]
        Task<ServiceMessage<CustomerHave>> SaveCustomerHaveAsync(CustomerHave customerHave);
        [OperationContract]
        Task<ServiceMessage<CustomerHaveItem>> SaveCustomerHaveItemAsync(CustomerHaveItem customerHaveItem);
        [OperationContract]
        Task<ServiceMessage<CustomerInvoice>> SaveCustomerInvoiceAsync(CustomerInvoice customerInvoice);
        [OperationContract]
        Task<ServiceMessage<CustomerInvoiceOtherTaxe>> SaveCustomerInvoiceOtherTaxeAsync(CustomerInvoiceOtherTaxe customerInvoiceOtherTaxe);
        [OperationContract]
        Task<ServiceMessage<CustomerOrder>> SaveCustomerOrderAsync(CustomerOrder customerOrder);
        [OperationContract]
        Task<ServiceMessage<CustomerOrderItem>> SaveCustomerOrderItemAsync(CustomerOrderItem customerOrderItem);
        [OperationContract]
        Task<ServiceMessage<CustomerPayment>> SaveCustomerPaymentAsync(CustomerPayment customerPayment);
        [OperationContract]
        Task<ServiceMessage<Feature>> SaveFeatureAsync(Feature feature);
        [OperationContract]
        Task<ServiceMessage<FeatureRight>> SaveFeatureRightAsync(FeatureRight featureRight);
        [OperationContract]
        Task<ServiceMessage<GoodDelivery>> SaveGoodDeliveryAsync(GoodDelivery goodDelivery);
        [OperationContract]
        Task<ServiceMessage<Data.GoodDeliveryItem>> SaveGoodDeliveryItemAsync(Data.GoodDeliveryItem goodDeliveryItem);
        [OperationContract]
        System.Threading.Tasks.Task<ServiceMessage<Data.GoodReceipt>> SaveGoodReceiptAsync(Data.GoodReceipt goodReceipt);
        [OperationContract]
        Task<ServiceMessage<GoodReceiptItem>> SaveGoodReceiptItemAsync(GoodReceiptItem goodReceiptItem);
        [OperationContract]
        Task<ServiceMessage<ItemAttach>> SaveItemAttachAsync(ItemAttach itemAttach);
        [OperationContract]
        Task<ServiceMessage<LegalStatus>> SaveLegalStatusAsync(LegalStatus status);
        [OperationContract]
        Task<ServiceMessage<OtherExpense>> SaveOtherExpenseAsync(OtherExpense otherExpense);
        [OperationContract]
        Task<ServiceMessage<OtherTaxe>> SaveOtherTaxeAsync(OtherTaxe otherTaxe);
        [OperationContract]
        Task<ServiceMessage<Packaging>> SavePackagingAsync(Packaging packaging);
        [OperationContract]
        Task<ServiceMessage<PaymentCondition>> SavePaymentConditionAsync(PaymentCondition paymentCondition);
        [OperationContract]
        Task<ServiceMessage<PaymentConditionItem>> SavePaymentConditionItemAsync(PaymentConditionItem paymentConditionItem);
        [OperationContract]
        Task<ServiceMessage<PaymentDeadline>> SavePaymentDeadlineAsync(PaymentDeadline paymentDeadline);
        [OperationContract]
        Task<ServiceMessage<PaymentItem>> SavePaymentItemAsync(PaymentItem paymentItem);
        [OperationContract]
        Task<ServiceMessage<PaymentMode>> SavePaymentModeAsync(PaymentMode paymentMode);
        [OperationContract]
        Task<ServiceMessage<Product>> SaveProductAsync(Product product);
        [OperationContract]
        Task<ServiceMessage<Data.ProductAttach>> SaveProductAttachAsync(Data.ProductAttach productAttach);
        [OperationContract]
        Task<ServiceMessage<Data.ProductFamily>> SaveProductFamilyAsync(Data.ProductFamily productFamily);
        [OperationContract]
        Task<ServiceMessage<Data.ProductPrice>> SaveProductPriceAsync(Data.ProductPrice productPrice);
        [OperationContract]
        Task<ServiceMessage<Data.ProductSupplier>> SaveProductSupplierAsync(Data.ProductSupplier productSupplier);
        [OperationContract]
        Task<ServiceMessage<Data.ProductWarehouse>> SaveProductWarehouseAsync(Data.ProductWarehouse productWarehouse);
        [OperationContract]
        Task<ServiceMessage<Project>> SaveProjetAsync(Project projet);
        [OperationContract]
        Task<ServiceMessage<Data.Quotation>> SaveQuotationAsync(Data.Quotation quotation);
        [OperationContract]
        Task<ServiceMessage<Data.QuotationItem>> SaveQuotationItemAsync(Data.QuotationItem quotationItem);
        [OperationContract]
        Task<ServiceMessage<ShippingMode>> SaveShippingModeAsync(ShippingMode shippingMode);
        [OperationContract]
        Task<ServiceMessage<StockMovement>> SaveStockMovementAsync(StockMovement stockMovement);
        [OperationContract]
        Task<ServiceMessage<SupplierAdvance>> SaveSupplierAdvanceAsync(SupplierAdvance supplierAdvance);
        [OperationContract]
        Task<ServiceMessage<Supplier>> SaveSupplierAsync(Supplier supplier);
        [OperationContract]
        Task<ServiceMessage<SupplierHave>> SaveSupplierHaveAsync(SupplierHave supplierHave);
        [OperationContract]
        Task<ServiceMessage<SupplierHaveItem>> SaveSupplierHaveItemAsync(SupplierHaveItem supplierHaveItem);
        [OperationContract]
        Task<ServiceMessage<Data.SupplierInvoice>> SaveSupplierInvoiceAsync(Data.SupplierInvoice supplierInvoice);
        [OperationContract]
        Task<ServiceMessage<SupplierInvoiceItem>> SaveSupplierInvoiceItemAsync(SupplierInvoiceItem supplierInvoiceItem);
        [OperationContract]
        Task<ServiceMessage<SupplierInvoiceOtherTaxe>> SaveSupplierInvoiceOtherTaxeAsync(SupplierInvoiceOtherTaxe supplierInvoiceOtherTaxe);
        [OperationContract]
        Task<ServiceMessage<SupplierOrder>> SaveSupplierOrderAsync(SupplierOrder supplierOrder);
        [OperationContract]
        Task<ServiceMessage<SupplierOrderItem>> SaveSupplierOrderItemAsync(SupplierOrderItem supplierOrderItem);
        [OperationContract]
        Task<ServiceMessage<SupplierPayment>> SaveSupplierPaymentAsync(SupplierPayment supplierPayment);
        [OperationContract]
        Task<ServiceMessage<TavTax>> SaveTavTaxAsync(TavTax tavTax);
        [OperationContract]
        Task<ServiceMessage<ThirdPartyFamily>> SaveThirdPartyFamilyAsync(ThirdPartyFamily thirdPartyFamily);
        [OperationContract]
        Task<ServiceMessage<TradeCommission>> SaveTradeCommissionAsync(TradeCommission tradeCommission);
        [OperationContract]
        Task<ServiceMessage<TradeCommissionItem>> SaveTradeCommissionItemAsync(TradeCommissionItem tradeCommissionItem);
        [OperationContract]
        Task<ServiceMessage<Unit>> SaveUnitAsync(Unit unit);
        [OperationContract]
        Task<ServiceMessage<User>> SaveUserAsync(User user);
        [OperationContract]
        Task<ServiceMessage<Warehouse>> SaveWarehouseAsync(Warehouse warehouse);
        /// <summary>
        /// Returns a ServiceMessage of string rather than the bare result GetFile gives, so
        /// failures of an upload come back as ErrorMessage. Failures of a download come back as
        /// faults.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<string>> SendFile(FileTransferRequest fileToPush);
        /// <summary>
        /// Takes the same ProductPrice type as SaveProductPriceAsync but is a separate operation.
        /// The method a caller picks decides which implementation runs.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<ProductPrice>> SetPriceAsync(ProductPrice productPrice);
        [OperationContract]
        Task<ServiceMessage<ProductSupplier>> SetSupplierAsync(ProductSupplier productSupplier);
        [OperationContract]
        Task<ServiceMessage<ProductWarehouse>> SetWarehouseAsync(ProductWarehouse productWarehouse);
        /// <summary>
        /// The only transfer that takes both a source and a target type. The specific transfers
        /// below fix the source by their name and take only the target.
        /// </summary>
        [OperationContract]
        Task<List<string>> Transfer(int id, ItemsEnum source, ItemsEnum target, int userId);
        /// <summary>
        /// Same parameter order as TransferQuotation: id, then target, then userId.
        /// </summary>
        [OperationContract]
        Task<List<string>> TransferCustomerInvoice(int id, ItemsEnum target, int userId);
        [OperationContract]
        Task<List<string>> TransferQuotation(int id, Data.Enum.ItemsEnum target, int userId);
        /// <summary>
        /// The parameters come in a different order from TransferQuotation: userId first, then id.
        /// Both are ints, so swapping them still compiles. Name keeps the suffix so that WCF does
        /// not map this method to the same operation name as TransferQuotation.
        /// </summary>
        [OperationContract(Name = "TransferQuotationAsync")]
        Task<List<string>> TransferQuotationAsync(int userId, int id, ItemsEnum target);
        /// <summary>
        /// Yet another order: id, then userId, then target. Callers moving between transfer members
        /// must check the order, because the two ints can be exchanged without any compile error.
        /// </summary>
        [OperationContract]
        Task<List<string>> TransfertOrderToSuppleirInvoice(int id, int userId, ItemsEnum target);
        /// <summary>
        /// Returns only a bool and takes no input. Through a channel it is a request-reply call, so
        /// the caller waits for the schema work to finish before getting an answer.
        /// </summary>
        [OperationContract]
        Task<bool> UpdateDatabaseSchema();
        /// <summary>
        /// Takes the whole product, the exercise to work in and an optional user, and returns no
        /// result. The product is serialized, so changes the implementation makes to it do not
        /// reach a remote caller.
        /// </summary>
        [OperationContract]
        Task UpdateProductMovement(Data.Product product, int exerciceId, int? userId);
    }
}
