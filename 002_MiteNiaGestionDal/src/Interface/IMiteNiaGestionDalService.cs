/*
 * Declares the asynchronous data-access contract for the gestion domain. Each banner section
 * groups the calls for one kind of record, and most sections have a query, a create, an update and
 * a delete that exchange Dao objects from MiteNia.Gestion.Dal.Dao. Queries come in two shapes: a
 * plain List for smaller tables, and a PaginatedResult with page and size arguments for customers,
 * suppliers, products and the document and payment lists. A few calls return statistics, resumes
 * or state rows instead of stored records. Every member returns a Task, so callers await each
 * call, and the contract leaves state and call order to the implementing class.
 */
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Dal.Dao.Enum;
using System;
using System.Threading.Tasks;


namespace MiteNia.Gestion.Dal.Interface
{
    /// <summary>
    /// Every implementing class must supply each member declared here. Adding a member, or
    /// inserting a parameter before existing ones, breaks each implementation and each caller that
    /// passes arguments by position. Optional-argument defaults written here are the ones a caller
    /// gets when the static type at the call site is this interface. If a class declares different
    /// defaults, callers that hold the class type get the class's values.
    /// </summary>
    public interface IMiteNiaGestionDalService
    {
        /***************************************************************************/
        /*************************SUPPLIER SECTION**********************************/
        /***********************************************************************/

        Task<PaginatedResult<SupplierDao>> GetSuppliersAsync(int? id = null, string keyword = null, int? companyId = null, int page = 1, int size = 200);
        /// <summary>
        /// A SupplierDao goes in and a SupplierDao comes back. The contract does not say whether
        /// the argument object is changed, so read values produced during the call, such as a newly
        /// assigned key, from the returned object.
        /// </summary>
        Task<SupplierDao> CreateSupplierAsync(SupplierDao supplierDao);
        /// <summary>
        /// Takes the full SupplierDao rather than a key plus a set of changes, so the record to
        /// update has to be identified from the object itself. Which fields get written is decided
        /// by the implementation.
        /// </summary>
        Task<SupplierDao> UpdateSupplierAsync(SupplierDao supplierDao);
        /// <summary>
        /// Deletion is by integer key and yields only a bool. No entity comes back, so anything the
        /// caller still holds for that key must be dropped or refreshed separately.
        /// </summary>
        Task<bool> DeleteSupplierAsync(int id);

        /***************************************************************************/
        /*************************BANK SECTION**************************************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<BankDao>> GetBanksAsync();
        /// <summary>
        /// Banks follow the supplier pattern without paging: the query above takes no arguments and
        /// returns a plain List. Creation takes and returns a BankDao.
        /// </summary>
        Task<BankDao> CreateBankAsync(BankDao bankDao);
        /// <summary>
        /// The whole BankDao is passed, so the caller sends every field it wants kept along with
        /// the ones it changes.
        /// </summary>
        Task<BankDao> UpdateBankAsync(BankDao bankDao);
        /// <summary>
        /// Integer-keyed delete. The bool result is the only feedback the contract gives.
        /// </summary>
        Task<bool> DeleteBankAsync(int id);

        /***************************************************************************/
        /*************************CUSTOMERS SECTION*********************************/
        /***********************************************************************/

        Task<PaginatedResult<CustomerDao>> GetCustomersAsync(int? id = null, string keyword = null, int? companyId = null, bool? enabled = null, ThirdTypeEnumDao? type = null, int? parentId = null, int page = 1, int size = 200);
        /// <summary>
        /// The customer query above has eight parameters, including a ThirdTypeEnumDao type and a
        /// parentId, all defaulted. Creation takes only the CustomerDao and returns one, which is
        /// the object to keep afterwards.
        /// </summary>
        Task<CustomerDao> CreateCustomerAsync(CustomerDao customerDao);
        /// <summary>
        /// Same whole-object update shape as suppliers and banks.
        /// </summary>
        Task<CustomerDao> UpdateCustomerAsync(CustomerDao customerDao);
        /// <summary>
        /// Integer-keyed delete returning a bool.
        /// </summary>
        Task<bool> DeleteCustomerAsync(int id);

        /***************************************************************************/
        /*************************PRODUCT FAMILIES SECTION**************************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<ProductFamilyDao>> GetProductFamiliesAsync(int companyId);

        /// <summary>
        /// Product families are read per company through a required, non-nullable companyId.
        /// Create, update and delete take no company argument of their own.
        /// </summary>
        Task<ProductFamilyDao> CreateProductFamilyAsync(ProductFamilyDao productFamilyDao);
        /// <summary>
        /// Whole-object update of a ProductFamilyDao.
        /// </summary>
        Task<ProductFamilyDao> UpdateProductFamilyAsync(ProductFamilyDao productFamilyDao);
        /// <summary>
        /// Deletes a product family by integer key.
        /// </summary>
        Task<bool> DeleteProductFamilyAsync(int id);

        /***************************************************************************/
        /*************************LEGAL STATUS SECTION******************************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<LegalStatusDao>> GetLegalStatusesAsync();

        /// <summary>
        /// Legal statuses are listed with no arguments at all. This creates one from a
        /// LegalStatusDao.
        /// </summary>
        Task<LegalStatusDao> CreateLegalStatusAsync(LegalStatusDao legalStatusDao);
        /// <summary>
        /// Whole-object update of a LegalStatusDao.
        /// </summary>
        Task<LegalStatusDao> UpdateLegalStatusAsync(LegalStatusDao legalStatusDao);
        /// <summary>
        /// Deletes a legal status by integer key.
        /// </summary>
        Task<bool> DeleteLegalStatusAsync(int id);

        /***************************************************************************/
        /*************************THIRD PARTY FAMILIES SECTION**********************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<ThirdPartyFamilyDao>> GetThirdPartyFamiliesAsync(ThirdPartyFamilyTypeEnumDao? type);

        /// <summary>
        /// The family query above takes a nullable ThirdPartyFamilyTypeEnumDao with no default.
        /// Callers must therefore pass a value or an explicit null. Create takes no separate type
        /// argument beside the Dao.
        /// </summary>
        Task<ThirdPartyFamilyDao> CreateThirdPartyFamilyAsync(ThirdPartyFamilyDao thirdPartyFamilyDao);
        /// <summary>
        /// Whole-object update of a ThirdPartyFamilyDao.
        /// </summary>
        Task<ThirdPartyFamilyDao> UpdateThirdPartyFamilyAsync(ThirdPartyFamilyDao thirdPartyFamilyDao);
        /// <summary>
        /// Deletes a third-party family by integer key.
        /// </summary>
        Task<bool> DeleteThirdPartyFamilyAsync(int id);

        /***************************************************************************/
        /*************************CONTACT TITLE SECTION*****************************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<ContactTitleDao>> GetContactTitlesAsync();

        /// <summary>
        /// Contact titles are listed with no filter. This adds one from a ContactTitleDao.
        /// </summary>
        Task<ContactTitleDao> CreateContactTitleAsync(ContactTitleDao contactTitleDao);
        /// <summary>
        /// Whole-object update of a ContactTitleDao.
        /// </summary>
        Task<ContactTitleDao> UpdateContactTitleAsync(ContactTitleDao contactTitleDao);
        /// <summary>
        /// Deletes a contact title by integer key.
        /// </summary>
        Task<bool> DeleteContactTitleAsync(int id);

        /***************************************************************************/
        /*************************CONTACT SECTION***********************************/
        /***********************************************************************/

        Task<ContactDao> CreateContactAsync(ContactDao contactDao);

        /// <summary>
        /// Whole-object update for contacts. In this section create and update come before the two
        /// query overloads; the order of members has no effect on callers.
        /// </summary>
        Task<ContactDao> UpdateContactAsync(ContactDao contactDao);

        /// <summary>
        /// The three filters are nullable but have no defaults, so every call passes all three. For
        /// example, GetContactsAsync(null, 42, null) passes customer id 42 with no id or supplier
        /// value. Naming the arguments keeps the customerId and supplierId positions from being
        /// swapped, since both are int?.
        /// </summary>
        Task<System.Collections.Generic.List<ContactDao>> GetContactsAsync(int? id, int? customerId, int? supplierId);
        /// <summary>
        /// A call with no arguments binds to this overload. C# would still choose it even if
        /// defaults were later added to the three-argument form, because overload resolution
        /// prefers the candidate that needs no omitted optional parameters.
        /// </summary>
        Task<System.Collections.Generic.List<ContactDao>> GetContactsAsync();

        /// <summary>
        /// Deletes a contact by integer key and returns a bool.
        /// </summary>
        Task<bool> DeleteContactAsync(int id);

        /***************************************************************************/
        /*************************ADDRESS SECTION***********************************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<AddressDao>> GetAddressesAsync(int? id, int? customerId, int? supplierId);

        /// <summary>
        /// The address query above uses the same three required nullable filters as contacts: id,
        /// customerId and supplierId. This creates one AddressDao per call.
        /// </summary>
        Task<AddressDao> CreateAddressAsync(AddressDao addressDao);

        /// <summary>
        /// Whole-object update of an AddressDao.
        /// </summary>
        Task<AddressDao> UpdateAddressAsync(AddressDao addressDao);

        /// <summary>
        /// Deletes an address by integer key.
        /// </summary>
        Task<bool> DeleteAddressAsync(int id);

        /***************************************************************************/
        /*************************TAVTAX SECTION***********************************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<TavTaxDao>> GetTavTaxesAsync(int? id = null);

        /// <summary>
        /// The tax query above takes only an optional id, so GetTavTaxesAsync() passes null.
        /// Creation takes and returns a TavTaxDao.
        /// </summary>
        Task<TavTaxDao> CreateTavTaxAsync(TavTaxDao tavTaxDao);

        /// <summary>
        /// Whole-object update of a TavTaxDao.
        /// </summary>
        Task<TavTaxDao> UpdateTavTaxAsync(TavTaxDao tavTaxDao);

        /// <summary>
        /// Deletes a tax entry by integer key.
        /// </summary>
        Task<bool> DeleteTavTaxAsync(int id);

        /***************************************************************************/
        /*************************PACKAGING SECTION*************************************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<PackagingDao>> GetPackagingsAsync();

        /// <summary>
        /// Packagings are listed with no arguments. This creates one from a PackagingDao.
        /// </summary>
        Task<PackagingDao> CreatePackagingAsync(PackagingDao packagingDao);

        /// <summary>
        /// Whole-object update of a PackagingDao.
        /// </summary>
        Task<PackagingDao> UpdatePackagingAsync(PackagingDao packagingDao);

        /// <summary>
        /// Deletes a packaging by integer key.
        /// </summary>
        Task<bool> DeletePackagingAsync(int id);

        /***************************************************************************/
        /*************************UNIT SECTION*************************************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<UnitDao>> GetUnitsAsync();

        /// <summary>
        /// Units are listed with no arguments. This creates one from a UnitDao.
        /// </summary>
        Task<UnitDao> CreateUnitAsync(UnitDao unitDao);

        /// <summary>
        /// Whole-object update of a UnitDao.
        /// </summary>
        Task<UnitDao> UpdateUnitAsync(UnitDao unitDao);

        /// <summary>
        /// Deletes a unit by integer key.
        /// </summary>
        Task<bool> DeleteUnitAsync(int id);

        /***************************************************************************/
        /*************************PRODUCT SECTION*************************************/
        /***********************************************************************/

        Task<PaginatedResult<ProductDao>> GetProductsAsync(int? id = null, string keyword = null, string barcode = null, int? categoryId = null, int? customerId = null, int? familyId = null,
            bool onlyCustomers = false, int? companyId = null, int? stockState = null, int page = 1, int size = 200);

        /// <summary>
        /// The product query above has eleven parameters, nine of them before page and size and all
        /// defaulted. Several are int? in a row (categoryId, customerId, familyId, then companyId
        /// and stockState), so named arguments are the way to set one without shifting the others.
        /// onlyCustomers is a plain bool defaulting to false.
        /// </summary>
        Task<ProductDao> CreateProductAsync(ProductDao productDao);

        /// <summary>
        /// Whole-object update of a ProductDao.
        /// </summary>
        Task<ProductDao> UpdateProductAsync(ProductDao productDao);

        /// <summary>
        /// Deletes a product by integer key.
        /// </summary>
        Task<bool> DeleteProductAsync(int id);

        /// <summary>
        /// Returns a Task although the name has no Async suffix, so it must be awaited like the
        /// other members. It takes one product id and yields a single NavigationDao rather than a
        /// list.
        /// </summary>
        Task<NavigationDao> GetProductNavigation(int productId);

        /// <summary>
        /// Keyed by customer id, not product, and also without the Async suffix. The result is a
        /// List of SuggestionDao.
        /// </summary>
        Task<System.Collections.Generic.List<SuggestionDao>> GetProductSuggestion(int customerId);

        /// <summary>
        /// from and to are non-nullable DateTime values, so a range is always supplied along with
        /// the exercice id. isActivated defaults to true, so GetProductStaticsAsync(p, e, a, b)
        /// passes true, and the other case needs an explicit false.
        /// </summary>
        Task<ProductStaticsDao> GetProductStaticsAsync(int productId, int exerciceId,
            DateTime from, DateTime to, bool isActivated = true);

        /***************************************************************************/
        /*************************WAREHOUSE SECTION*************************************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<WarehouseDao>> GetWarehousesAsync(int companyId);

        /// <summary>
        /// Warehouses are read per company through a required companyId. This creates one from a
        /// WarehouseDao.
        /// </summary>
        Task<WarehouseDao> CreateWarehouseAsync(WarehouseDao warehouseDao);
        /// <summary>
        /// Whole-object update of a WarehouseDao.
        /// </summary>
        Task<WarehouseDao> UpdateWarehouseAsync(WarehouseDao warehouseDao);
        /// <summary>
        /// Deletes a warehouse by integer key.
        /// </summary>
        Task<bool> DeleteWarehouseAsync(int id);

        /***************************************************************************/
        /*************************PRODUCT WAREHOUSE SECTION*************************************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<ProductWarehouseDao>> GetProductWarehousesAsync(int? id = null, int? productId = null, int? warehouseId = null);

        /// <summary>
        /// The query above can be narrowed by link id, product or warehouse, each defaulting to
        /// null. This creates one ProductWarehouseDao per call.
        /// </summary>
        Task<ProductWarehouseDao> CreateProductWarehouseAsync(ProductWarehouseDao productWarehouseDao);

        /// <summary>
        /// Whole-object update of a ProductWarehouseDao.
        /// </summary>
        Task<ProductWarehouseDao> UpdateProductWarehouseAsync(ProductWarehouseDao productWarehouseDao);

        /// <summary>
        /// Deletes a product-warehouse row by its own integer key, not by the product or warehouse
        /// id.
        /// </summary>
        Task<bool> DeleteProductWarehouseAsync(int id);


        /***************************************************************************/
        /*************************PRODUCT SUPPLIER SECTION*************************************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<ProductSupplierDao>> GetProductSuppliersAsync(int? id = null, int? productId = null);

        /// <summary>
        /// The product-supplier query above takes an optional id and productId. This creates one
        /// ProductSupplierDao.
        /// </summary>
        Task<ProductSupplierDao> CreateProductSupplierAsync(ProductSupplierDao productSupplierDao);

        /// <summary>
        /// Whole-object update of a ProductSupplierDao.
        /// </summary>
        Task<ProductSupplierDao> UpdateProductSupplierAsync(ProductSupplierDao productSupplierDao);

        /// <summary>
        /// Deletes a product-supplier row by its own integer key.
        /// </summary>
        Task<bool> DeleteProductSupplierAsync(int id);

        /***************************************************************************/
        /*************************CUSTOMER ORDER STATE SECTION**********************/
        /************************************************************************/

        Task<System.Collections.Generic.List<OrderStateDao>> GetCustomerOrderSatesAsync(int? commercialId, int? customerId = null, int? productId = null, DateTime? start = null, DateTime? end = null, int? exerciceId = null);


        /***************************************************************************/
        /*************************CUSTOMER ORDER SECTION****************************/
        /***********************************************************************/

        Task<PaginatedResult<CustomerOrderDao>> GetCustomerOrdersAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? customerId = null,
            int? commercialId = null, int? statusId = null, int? exerciceId = null, int? quotationId = null, int page = 1, int size = 200);

        /// <summary>
        /// The customer order query above orders its filters as id, keyword, startDate, endDate,
        /// customerId, commercialId, statusId, exerciceId, quotationId. The order-state query
        /// before it makes commercialId required while defaulting the rest. Sibling document
        /// queries place the same names differently, so named arguments avoid binding an id to the
        /// wrong filter.
        /// </summary>
        Task<CustomerOrderDao> CreateCustomerOrderAsync(CustomerOrderDao customerOrderDao);

        /// <summary>
        /// Whole-object update of a CustomerOrderDao.
        /// </summary>
        Task<CustomerOrderDao> UpdateCustomerOrderAsync(CustomerOrderDao customerOrderDao);

        /// <summary>
        /// Deletes a customer order by integer key. The contract says nothing about its items,
        /// which have their own delete.
        /// </summary>
        Task<bool> DeleteCustomerOrderAsync(int id);

        /***************************************************************************/
        /*************************CUSTOMER ORDER ITEM SECTION***********************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<CustomerOrderItemDao>> GetCustomerOrderItemsAsync(int? id = null, int? orderId = null);

        /// <summary>
        /// Order items are queried by item id or order id, both optional. This creates a single
        /// CustomerOrderItemDao, so several lines take several calls.
        /// </summary>
        Task<CustomerOrderItemDao> CreateCustomerOrderItemAsync(CustomerOrderItemDao customerOrderItemDao);

        /// <summary>
        /// Whole-object update of one order item.
        /// </summary>
        Task<CustomerOrderItemDao> UpdateCustomerOrderItemAsync(CustomerOrderItemDao customerOrderItemDao);

        /// <summary>
        /// Deletes one order item by its own integer key.
        /// </summary>
        Task<bool> DeleteCustomerOrderItemAsync(int id);

        /***************************************************************************/
        /*************************SUPPLIER ORDER STATE SECTION**********************/
        /************************************************************************/

        Task<System.Collections.Generic.List<OrderStateDao>> GetSupplierOrderSatesAsync(int? supplierId = default(int?), int? productId = default(int?), DateTime? start = default(DateTime?), DateTime? end = default(DateTime?), int? exerciceId = default(int?));


        /***************************************************************************/
        /*************************SUPPLIER ORDER SECTION************************/
        /***********************************************************************/

        Task<PaginatedResult<SupplierOrderDao>> GetSupplierOrdersAsync(int? id, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? supplierId = null,
            int? statusId = null, int? exerciceId = null, int page = 1, int size = 200);

        /// <summary>
        /// GetSupplierOrdersAsync above leaves id without a default while every later parameter has
        /// one, so a caller that wants no id filter still passes it first, as in
        /// GetSupplierOrdersAsync(null, supplierId: 7). The supplier order-state query writes its
        /// defaults as default(int?) and default(DateTime?), which are null.
        /// </summary>
        Task<SupplierOrderDao> CreateSupplierOrderAsync(SupplierOrderDao supplierOrderDao);

        /// <summary>
        /// Whole-object update of a SupplierOrderDao.
        /// </summary>
        Task<SupplierOrderDao> UpdateSupplierOrderAsync(SupplierOrderDao supplierOrderDao);

        /// <summary>
        /// Deletes a supplier order by integer key.
        /// </summary>
        Task<bool> DeleteSupplierOrderAsync(int id);


        /***************************************************************************/
        /*************************SUPPLIER ORDER ITEM SECTION***********************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<SupplierOrderItemDao>> GetSupplierOrderItemsAsync(int? id = null, int? orderId = null);

        /// <summary>
        /// Supplier order items are queried by optional item id or order id. This creates one
        /// SupplierOrderItemDao per call.
        /// </summary>
        Task<SupplierOrderItemDao> CreateSupplierOrderItemAsync(SupplierOrderItemDao supplierOrderItemDao);

        /// <summary>
        /// Whole-object update of one supplier order item.
        /// </summary>
        Task<SupplierOrderItemDao> UpdateSupplierOrderItemAsync(SupplierOrderItemDao supplierOrderItemDao);

        /// <summary>
        /// Deletes one supplier order item by integer key.
        /// </summary>
        Task<bool> DeleteSupplierOrderItemAsync(int id);


        /***************************************************************************/
        /*************************PAYMENT MODE SECTION*************************************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<PaymentModeDao>> GetPaymentModesAsync();

        /// <summary>
        /// Payment modes are listed with no arguments. This creates one from a PaymentModeDao.
        /// </summary>
        Task<PaymentModeDao> CreatePaymentModeAsync(PaymentModeDao paymentModeDao);

        /// <summary>
        /// Whole-object update of a PaymentModeDao.
        /// </summary>
        Task<PaymentModeDao> UpdatePaymentModeAsync(PaymentModeDao paymentModeDao);

        /// <summary>
        /// Deletes a payment mode by integer key.
        /// </summary>
        Task<bool> DeletePaymentModeAsync(int id);

        /***************************************************************************/
        /*************************SUPPLIER INVOICE SECTION************************/
        /***********************************************************************/

        Task<PaginatedResult<SupplierInvoiceDao>> GetSupplierInvoicesAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? supplierId = null,
            int? statusId = null, int? exerciceId = null, int? orderId = null, int? receiptId = null, int? companyId = null, int page = 1, int size = 200);

        /// <summary>
        /// The supplier invoice query above takes orderId, receiptId and companyId after
        /// exerciceId, all int?. A positional call that skips one of them binds every later value
        /// one slot off without a compile error.
        /// </summary>
        Task<SupplierInvoiceDao> CreateSupplierInvoiceAsync(SupplierInvoiceDao supplierInvoiceDao);

        /// <summary>
        /// Whole-object update of a SupplierInvoiceDao.
        /// </summary>
        Task<SupplierInvoiceDao> UpdateSupplierInvoiceAsync(SupplierInvoiceDao supplierInvoiceDao);

        /// <summary>
        /// Deletes a supplier invoice by integer key.
        /// </summary>
        Task<bool> DeleteSupplierInvoiceAsync(int id);


        /***************************************************************************/
        /*************************SUPPLIER INVOICE ITEM SECTION***********************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<SupplierInvoiceItemDao>> GetSupplierInvoiceItemsAsync(int? id = null, int? invoiceId = null);

        /// <summary>
        /// Supplier invoice items are queried by optional item id or invoice id. This creates one
        /// SupplierInvoiceItemDao.
        /// </summary>
        Task<SupplierInvoiceItemDao> CreateSupplierInvoiceItemAsync(SupplierInvoiceItemDao supplierInvoiceItemDao);


        /// <summary>
        /// Whole-object update of one supplier invoice item.
        /// </summary>
        Task<SupplierInvoiceItemDao> UpdateSupplierInvoiceItemAsync(SupplierInvoiceItemDao supplierInvoiceItemDao);


        /// <summary>
        /// Deletes one supplier invoice item by integer key.
        /// </summary>
        Task<bool> DeleteSupplierInvoiceItemAsync(int id);

        /***************************************************************************/
        /*************************GOOD RECEIPT SECTION************************/
        /***********************************************************************/

        Task<PaginatedResult<GoodReceiptDao>> GetGoodReceiptsAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? supplierId = null,
            int? statusId = null, int? exerciceId = null, int? orderId = null, int page = 1, int size = 200);

        /// <summary>
        /// The goods receipt query above filters by supplier, status, exercice and order, with no
        /// company argument, unlike the supplier invoice query. This creates one GoodReceiptDao.
        /// </summary>
        Task<GoodReceiptDao> CreateGoodReceiptAsync(GoodReceiptDao goodReceiptDao);

        /// <summary>
        /// Whole-object update of a GoodReceiptDao.
        /// </summary>
        Task<GoodReceiptDao> UpdateGoodReceiptAsync(GoodReceiptDao goodReceiptDao);

        /// <summary>
        /// Deletes a goods receipt by integer key.
        /// </summary>
        Task<bool> DeleteGoodReceiptAsync(int id);

        /***************************************************************************/
        /*************************GOOD RECEIPT ITEM SECTION***********************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<GoodReceiptItemDao>> GetGoodReceiptItemsAsync(int? id = null, int? receiptId = null);

        /// <summary>
        /// Receipt items are queried by optional item id or receiptId. This creates one
        /// GoodReceiptItemDao.
        /// </summary>
        Task<GoodReceiptItemDao> CreateGoodReceiptItemAsync(GoodReceiptItemDao goodReceiptItemDao);

        /// <summary>
        /// Whole-object update of one receipt item.
        /// </summary>
        Task<GoodReceiptItemDao> UpdateGoodReceiptItemAsync(GoodReceiptItemDao goodReceiptItemDao);

        /// <summary>
        /// Deletes one receipt item by integer key.
        /// </summary>
        Task<bool> DeleteGoodReceiptItemAsync(int id);

        /***************************************************************************/
        /*************************COMPANY EXERCICE SECTION*************************************/
        /***********************************************************************/

        Task<CompanyExerciceDao> GetCompanyExerciceById(int id);

        /// <summary>
        /// Both filters are nullable with no defaults, so each call passes two values. current is a
        /// bool?, so true, false and null are three distinct arguments. GetCompanyExerciceById
        /// above returns one CompanyExerciceDao by key and, despite its name, is awaited like the
        /// rest.
        /// </summary>
        Task<System.Collections.Generic.List<CompanyExerciceDao>> GetCompanyExercicesAsync(int? companyId, bool? current);

        /// <summary>
        /// Creates an exercice from a CompanyExerciceDao. Other sections take an exerciceId as a
        /// filter, so the key returned here is what those calls expect.
        /// </summary>
        Task<CompanyExerciceDao> CreateCompanyExerciceAsync(CompanyExerciceDao companyExerciceDao);

        /// <summary>
        /// Whole-object update of a CompanyExerciceDao.
        /// </summary>
        Task<CompanyExerciceDao> UpdateCompanyExerciceAsync(CompanyExerciceDao companyExerciceDao);

        /// <summary>
        /// Deletes an exercice by integer key.
        /// </summary>
        Task<bool> DeleteCompanyExerciceAsync(int id);

        /***************************************************************************/
        /*************************CUSTOMER INVOICE SECTION************************/
        /***********************************************************************/

        Task<PaginatedResult<CustomerInvoiceDao>> GetCustomerInvoicesAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? customerId = null,
            int? commercialId = null, int? statusId = null, int? exerciceId = null, int? quotationId = null, int? orderId = null, int? deliveryId = null, int? companyId = null,
            int page = 1, int size = 200);

        /// <summary>
        /// The customer invoice query above has fourteen parameters, ending its filters with
        /// quotationId, orderId, deliveryId, companyId. The delivery query orders these as
        /// companyId, quotationId, orderId, so positional calls copied between the two bind the
        /// wrong ids.
        /// </summary>
        Task<CustomerInvoiceDao> CreateCustomerInvoiceAsync(CustomerInvoiceDao customerInvoiceDao);

        /// <summary>
        /// Whole-object update of a CustomerInvoiceDao.
        /// </summary>
        Task<CustomerInvoiceDao> UpdateCustomerInvoiceAsync(CustomerInvoiceDao customerInvoiceDao);

        /// <summary>
        /// Deletes a customer invoice by integer key. Its items, other taxes, other expenses and
        /// payment deadlines each have their own delete.
        /// </summary>
        Task<bool> DeleteCustomerInvoiceAsync(int id);


        /***************************************************************************/
        /*************************CUSTOMER INVOICE ITEM SECTION***********************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<CustomerInvoiceItemDao>> GetCustomerInvoiceItemsAsync(int? id = null, int? invoiceId = null);

        /// <summary>
        /// Invoice items are queried by optional item id or invoiceId. This creates one
        /// CustomerInvoiceItemDao.
        /// </summary>
        Task<CustomerInvoiceItemDao> CreateCustomerInvoiceItemAsync(CustomerInvoiceItemDao customerInvoiceItemDao);

        /// <summary>
        /// Whole-object update of one invoice item.
        /// </summary>
        Task<CustomerInvoiceItemDao> UpdateCustomerInvoiceItemAsync(CustomerInvoiceItemDao customerInvoiceItemDao);

        /// <summary>
        /// Deletes one invoice item by integer key.
        /// </summary>
        Task<bool> DeleteCustomerInvoiceItemAsync(int id);

        /***************************************************************************/
        /*************************GOOD DELIVERY SECTION************************/
        /***********************************************************************/

        Task<PaginatedResult<GoodDeliveryDao>> GetGoodDeliverysAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? customerId = null,
            int? commercialId = null, int? statusId = null, int? exerciceId = null, int? companyId = null, int? quotationId = null, int? orderId = null, int page = 1, int size = 200);

        /// <summary>
        /// Creates one GoodDeliveryDao. The query above filters by customer, commercial, status,
        /// exercice, company, quotation and order, and keeps the usual page 1 and size 200
        /// defaults.
        /// </summary>
        Task<GoodDeliveryDao> CreateGoodDeliveryAsync(GoodDeliveryDao goodDeliveryDao);

        /// <summary>
        /// Whole-object update of a GoodDeliveryDao.
        /// </summary>
        Task<GoodDeliveryDao> UpdateGoodDeliveryAsync(GoodDeliveryDao goodDeliveryDao);

        /// <summary>
        /// Deletes a delivery by integer key.
        /// </summary>
        Task<bool> DeleteGoodDeliveryAsync(int id);

        /***************************************************************************/
        /*************************GOOD DELIVERY ITEM SECTION***********************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<GoodDeliveryItemDao>> GetGoodDeliveryItemsAsync(int? id = null, int? deliveryId = null);

        /// <summary>
        /// Delivery items are queried by optional item id or deliveryId. This creates one
        /// GoodDeliveryItemDao.
        /// </summary>
        Task<GoodDeliveryItemDao> CreateGoodDeliveryItemAsync(GoodDeliveryItemDao goodDeliveryItemDao);

        /// <summary>
        /// Whole-object update of one delivery item.
        /// </summary>
        Task<GoodDeliveryItemDao> UpdateGoodDeliveryItemAsync(GoodDeliveryItemDao goodDeliveryItemDao);

        /// <summary>
        /// Deletes one delivery item by integer key.
        /// </summary>
        Task<bool> DeleteGoodDeliveryItemAsync(int id);

        /***************************************************************************/
        /*************************QUOTATION SECTION*********************************/
        /***********************************************************************/

        Task<PaginatedResult<QuotationDao>> GetQuotationsAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? customerId = null,
            int? commercialId = null, int? statusId = null, int? exerciceId = null, int page = 1, int size = 200);

        /// <summary>
        /// The quotation query above has no company or order filter. This creates one QuotationDao.
        /// </summary>
        Task<QuotationDao> CreateQuotationAsync(QuotationDao quotationDao);

        /// <summary>
        /// Whole-object update of a QuotationDao.
        /// </summary>
        Task<QuotationDao> UpdateQuotationAsync(QuotationDao quotationDao);

        /// <summary>
        /// Deletes a quotation by integer key.
        /// </summary>
        Task<bool> DeleteQuotationAsync(int id);

        /// <summary>
        /// from and to are required, isValidated defaults to true, and commercialId defaults to
        /// default(int?), which is null. GetQuotationStaticsAsync(e, a, b) therefore passes true
        /// and null for the last two.
        /// </summary>
        Task<QuotationStaticsDao> GetQuotationStaticsAsync(int exerciceId,
            DateTime from, DateTime to, bool isValidated = true, int? commercialId = default(int?));

        /***************************************************************************/
        /*************************QUOTATION ITEM SECTION****************************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<QuotationItemDao>> GetQuotationItemsAsync(int? id = null, int? quotationId = null);

        /// <summary>
        /// Quotation items are queried by optional item id or quotationId. This creates one
        /// QuotationItemDao.
        /// </summary>
        Task<QuotationItemDao> CreateQuotationItemAsync(QuotationItemDao quotationItemDao);

        /// <summary>
        /// Whole-object update of one quotation item.
        /// </summary>
        Task<QuotationItemDao> UpdateQuotationItemAsync(QuotationItemDao quotationItemDao);

        /// <summary>
        /// Deletes one quotation item by integer key.
        /// </summary>
        Task<bool> DeleteQuotationItemAsync(int id);

        /***************************************************************************/
        /*************************SHIPPING MODE SECTION*************************************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<ShippingModeDao>> GetShippingModesAsync();

        /// <summary>
        /// Shipping modes are listed with no arguments. This creates one from a ShippingModeDao.
        /// </summary>
        Task<ShippingModeDao> CreateShippingModeAsync(ShippingModeDao shippingModeDao);

        /// <summary>
        /// Whole-object update of a ShippingModeDao.
        /// </summary>
        Task<ShippingModeDao> UpdateShippingModeAsync(ShippingModeDao shippingModeDao);

        /// <summary>
        /// Deletes a shipping mode by integer key.
        /// </summary>
        Task<bool> DeleteShippingModeAsync(int id);

        /***************************************************************************/
        /*************************COMPANY SECTION*************************************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<CompanyDao>> GetCompanysAsync(int? id = null);

        /// <summary>
        /// Companies are read through a List query with only an optional id, no paging. This
        /// creates one CompanyDao.
        /// </summary>
        Task<CompanyDao> CreateCompanyAsync(CompanyDao companyDao);

        /// <summary>
        /// Whole-object update of a CompanyDao.
        /// </summary>
        Task<CompanyDao> UpdateCompanyAsync(CompanyDao companyDao);

        /// <summary>
        /// Deletes a company by integer key.
        /// </summary>
        Task<bool> DeleteCompanyAsync(int id);

        /***************************************************************************/
        /*************************CUSTOMER ADVANCE SECTION**************************/
        /***********************************************************************/

        Task<PaginatedResult<CustomerAdvanceDao>> GetCustomerAdvancesAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? exerciceId = null,
            int? orderId = null, int? deliveryId = null, int? invoiceId = null, int? paymentId = null, int? customerId = null, int page = 1, int size = 200);

        /// <summary>
        /// The advance query above has separate int? filters for order, delivery, invoice and
        /// payment, and puts customerId last before paging. This creates one CustomerAdvanceDao.
        /// </summary>
        Task<CustomerAdvanceDao> CreateCustomerAdvanceAsync(CustomerAdvanceDao customerAdvanceDao);

        /// <summary>
        /// Whole-object update of a CustomerAdvanceDao.
        /// </summary>
        Task<CustomerAdvanceDao> UpdateCustomerAdvanceAsync(CustomerAdvanceDao customerAdvanceDao);

        /// <summary>
        /// Deletes a customer advance by integer key.
        /// </summary>
        Task<bool> DeleteCustomerAdvanceAsync(int id);

        /***************************************************************************/
        /*************************CUSTOMER HAVE SECTION**************************/
        /***********************************************************************/

        Task<PaginatedResult<CustomerHaveDao>> GetCustomerHavesAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? customerId = null,
            int? statusId = null, int? exerciceId = null, int? invoiceId = null, int? companyId = null, int page = 1, int size = 200);

        /// <summary>
        /// The customer have query above filters by invoice and company among others. This creates
        /// one CustomerHaveDao.
        /// </summary>
        Task<CustomerHaveDao> CreateCustomerHaveAsync(CustomerHaveDao customerHaveDao);

        /// <summary>
        /// Whole-object update of a CustomerHaveDao.
        /// </summary>
        Task<CustomerHaveDao> UpdateCustomerHaveAsync(CustomerHaveDao customerHaveDao);

        /// <summary>
        /// Deletes a customer have by integer key.
        /// </summary>
        Task<bool> DeleteCustomerHaveAsync(int id);

        /***************************************************************************/
        /*************************CUSTOMER HAVE ITEM SECTION****************************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<CustomerHaveItemDao>> GetCustomerHaveItemsAsync(int? id = null, int? haveId = null);

        /// <summary>
        /// Have items are queried by optional item id or haveId. This creates one
        /// CustomerHaveItemDao.
        /// </summary>
        Task<CustomerHaveItemDao> CreateCustomerHaveItemAsync(CustomerHaveItemDao customerHaveItemDao);

        /// <summary>
        /// Whole-object update of one have item.
        /// </summary>
        Task<CustomerHaveItemDao> UpdateCustomerHaveItemAsync(CustomerHaveItemDao customerHaveItemDao);

        /// <summary>
        /// Deletes one have item by integer key.
        /// </summary>
        Task<bool> DeleteCustomerHaveItemAsync(int id);

        /***************************************************************************/
        /*************************CUSTOMER PAYMENT SECTION*************************/
        /***********************************************************************/

        Task<PaginatedResult<CustomerPaymentDao>> GetCustomerPaymentsAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null,
            DateTime? deadLineStartDate = null, DateTime? deadLineEndDate = null, int? paymentModeId = null, int? exerciceId = null, int? invoiceId = null, int? customerId = null, int page = 1, int size = 200);

        /// <summary>
        /// The payment query above carries two date ranges, startDate/endDate and
        /// deadLineStartDate/deadLineEndDate, all DateTime?. Naming them at the call site keeps the
        /// two pairs apart.
        /// </summary>
        Task<CustomerPaymentDao> CreateCustomerPaymentAsync(CustomerPaymentDao customerPaymentDao);

        /// <summary>
        /// Whole-object update of a CustomerPaymentDao.
        /// </summary>
        Task<CustomerPaymentDao> UpdateCustomerPaymentAsync(CustomerPaymentDao customerPaymentDao);

        /// <summary>
        /// Deletes a customer payment by integer key. Payment items have their own composite-key
        /// delete further down.
        /// </summary>
        Task<bool> DeleteCustomerPaymentAsync(int id);

        /***************************************************************************/
        /*************************SUPPLIER ADVANCE SECTION**********************/
        /***********************************************************************/

        Task<PaginatedResult<SupplierAdvanceDao>> GetSupplierAdvancesAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null,
           int? supplierId = null, int? exerciceId = null, int? invoiceId = null, int? receiptId = null, int? paymentId = null, int page = 1, int size = 200);

        /// <summary>
        /// The supplier advance query above filters by invoice, receipt and payment ids. This
        /// creates one SupplierAdvanceDao.
        /// </summary>
        Task<SupplierAdvanceDao> CreateSupplierAdvanceAsync(SupplierAdvanceDao supplierAdvanceDao);

        /// <summary>
        /// Whole-object update of a SupplierAdvanceDao.
        /// </summary>
        Task<SupplierAdvanceDao> UpdateSupplierAdvanceAsync(SupplierAdvanceDao supplierAdvanceDao);

        /// <summary>
        /// Deletes a supplier advance by integer key.
        /// </summary>
        Task<bool> DeleteSupplierAdvanceAsync(int id);


        /***************************************************************************/
        /*************************SUPPLIER HAVE ITEM SECTION****************************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<SupplierHaveItemDao>> GetSupplierHaveItemsAsync(int? id = null, int? haveId = null);

        /// <summary>
        /// Supplier have items are queried by optional item id or haveId. This section sits before
        /// the supplier have section itself; that placement has no effect on callers.
        /// </summary>
        Task<SupplierHaveItemDao> CreateSupplierHaveItemAsync(SupplierHaveItemDao supplierHaveItemDao);

        /// <summary>
        /// Whole-object update of one supplier have item.
        /// </summary>
        Task<SupplierHaveItemDao> UpdateSupplierHaveItemAsync(SupplierHaveItemDao supplierHaveItemDao);

        /// <summary>
        /// Deletes one supplier have item by integer key.
        /// </summary>
        Task<bool> DeleteSupplierHaveItemAsync(int id);

        /***************************************************************************/
        /*************************SUPPLIER PAYMENT SECTION****************************/
        /***********************************************************************/

        Task<PaginatedResult<SupplierPaymentDao>> GetSupplierPaymentsAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null,
            DateTime? deadLineStartDate = null, DateTime? deadLineEndDate = null, int? paymentModeId = null, int? supplierId = null, int? exerciceId = null, int? invoiceId = null, int page = 1, int size = 200);

        /// <summary>
        /// In the query above, supplierId comes before exerciceId and invoiceId, while the customer
        /// payment query puts customerId after them. A positional call copied from one to the other
        /// binds the wrong ids.
        /// </summary>
        Task<SupplierPaymentDao> CreateSupplierPaymentAsync(SupplierPaymentDao supplierPaymentDao);

        /// <summary>
        /// Whole-object update of a SupplierPaymentDao.
        /// </summary>
        Task<SupplierPaymentDao> UpdateSupplierPaymentAsync(SupplierPaymentDao supplierPaymentDao);

        /// <summary>
        /// Deletes a supplier payment by integer key.
        /// </summary>
        Task<bool> DeleteSupplierPaymentAsync(int id);

        /***************************************************************************/
        /*************************SUPPLIER HAVE SECTION***********************/
        /***********************************************************************/
        Task<PaginatedResult<SupplierHaveDao>> GetSupplierHavesAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? supplierId = null,
            int? statusId = null, int? exerciceId = null,
            int? invoiceId = null, int? companyId = null, int page = 1, int size = 200);

        /// <summary>
        /// The supplier have query above mirrors the customer have query, with supplierId in place
        /// of customerId. This creates one SupplierHaveDao.
        /// </summary>
        Task<SupplierHaveDao> CreateSupplierHaveAsync(SupplierHaveDao supplierHaveDao);

        /// <summary>
        /// Whole-object update of a SupplierHaveDao.
        /// </summary>
        Task<SupplierHaveDao> UpdateSupplierHaveAsync(SupplierHaveDao supplierHaveDao);

        /// <summary>
        /// Deletes a supplier have by integer key.
        /// </summary>
        Task<bool> DeleteSupplierHaveAsync(int id);

        /***************************************************************************/
        /*************************PAYMENT CONDITION SECTION*************************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<PaymentConditionDao>> GetPaymentConditionsAsync(int? id = null);

        /// <summary>
        /// The condition query above takes an optional id. This creates one PaymentConditionDao;
        /// its items are added through the separate item calls below.
        /// </summary>
        Task<PaymentConditionDao> CreatePaymentConditionAsync(PaymentConditionDao paymentConditionDao);

        /// <summary>
        /// Whole-object update of a PaymentConditionDao.
        /// </summary>
        Task<PaymentConditionDao> UpdatePaymentConditionAsync(PaymentConditionDao paymentConditionDao);

        /// <summary>
        /// Deletes a payment condition by integer key.
        /// </summary>
        Task<bool> DeletePaymentConditionAsync(int id);

        /// <summary>
        /// Items are read by a required, non-nullable condition id. This contract has no call that
        /// lists the items of every condition at once.
        /// </summary>
        Task<System.Collections.Generic.List<PaymentConditionItemDao>> GetPaymentConditionItemsAsync(int conditionId);

        /// <summary>
        /// Creates one PaymentConditionItemDao per call.
        /// </summary>
        Task<PaymentConditionItemDao> CreatePaymentConditionItemAsync(PaymentConditionItemDao paymentConditionItemDao);

        /// <summary>
        /// Whole-object update of one condition item.
        /// </summary>
        Task<PaymentConditionItemDao> UpdatePaymentConditionItemAsync(PaymentConditionItemDao paymentConditionItemDao);

        /// <summary>
        /// Deletes one condition item by its own integer key, not by condition id.
        /// </summary>
        Task<bool> DeletePaymentConditionItemAsync(int id);

        /***************************************************************************/
        /*************************COMMERCIAL SECTION*************************************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<CommercialDao>> GetCommercialsAsync(int? id = null, int? companyId = null);

        /// <summary>
        /// Commercials are queried by optional id and companyId. That key is the commercialId that
        /// order, invoice, delivery, quotation, statistics and commission calls accept.
        /// </summary>
        Task<CommercialDao> CreateCommercialAsync(CommercialDao commercialDao);

        /// <summary>
        /// Whole-object update of a CommercialDao.
        /// </summary>
        Task<CommercialDao> UpdateCommercialAsync(CommercialDao commercialDao);

        /// <summary>
        /// Deletes a commercial by integer key.
        /// </summary>
        Task<bool> DeleteCommercialAsync(int id);

        /***************************************************************************/
        /*************************PRODUCT PRICE SECTION*************************************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<ProductPriceDao>> GetProductPricesAsync(int? id = null, int? productId = null);

        /// <summary>
        /// Product prices are queried by optional id or productId. This creates one
        /// ProductPriceDao.
        /// </summary>
        Task<ProductPriceDao> CreateProductPriceAsync(ProductPriceDao productPriceDao);

        /// <summary>
        /// Whole-object update of a ProductPriceDao.
        /// </summary>
        Task<ProductPriceDao> UpdateProductPriceAsync(ProductPriceDao productPriceDao);

        /// <summary>
        /// Deletes a product price by integer key.
        /// </summary>
        Task<bool> DeleteProductPriceAsync(int id);

        /***************************************************************************/
        /*************************Counters SECTION*************************************/
        /***********************************************************************/
        Task<System.Collections.Generic.List<CounterDao>> GetCountersAsync(ItemsEnumDao? typeId, int? exerciceId = null, int? companyId = null);

        /// <summary>
        /// Takes nullable exercice and company ids with no defaults plus a number string, and
        /// answers with a bool. Each call passes all three, using null where an id is not wanted.
        /// </summary>
        Task<bool> CheckNumberAsync(int? exerciceId, int? companyId, string number);

        /// <summary>
        /// The counter query above needs an ItemsEnumDao? typeId with no default, while exerciceId
        /// and companyId default to null. This creates one CounterDao.
        /// </summary>
        Task<CounterDao> CreateCounterAsync(CounterDao counterDao);

        /// <summary>
        /// Whole-object update of a CounterDao.
        /// </summary>
        Task<CounterDao> UpdateCounterAsync(CounterDao counterDao);

        /// <summary>
        /// Deletes a counter by integer key.
        /// </summary>
        Task<bool> DeleteCounterAsync(int id);

        /***************************************************************************/
        /*************************STOCK MOVEMENT SECTION*************************/
        /***********************************************************************/

        Task<PaginatedResult<StockMovementDao>> GetStockMovementsAsync(int? id = null, int? productId = null, int? exerciceId = null, int? invoiceId = null, int? deliveryId = null, int? receiptId = null, int? haveId = null,
            int? typeId = null, int? warehouseId = null, DateTime? from = null, DateTime? to = null, int page = 1, int size = 200);

        /// <summary>
        /// The movement query above takes int? links to invoice, delivery, receipt and have
        /// documents, plus typeId, warehouseId and a nullable from/to range, with paging. This
        /// creates one StockMovementDao.
        /// </summary>
        Task<StockMovementDao> CreateStockMovementAsync(StockMovementDao stockMovementDao);

        /// <summary>
        /// Whole-object update of a StockMovementDao.
        /// </summary>
        Task<StockMovementDao> UpdateStockMovementAsync(StockMovementDao stockMovementDao);

        /// <summary>
        /// Deletes a stock movement by integer key. Its items have a separate delete at the end of
        /// the contract.
        /// </summary>
        Task<bool> DeleteStockMovementAsync(int id);
        /// <summary>
        /// Placed in the stock movement section, but it takes a required companyId and non-nullable
        /// start and end dates and returns a plain List of SalesStateDao with no paging.
        /// </summary>
        Task<System.Collections.Generic.List<SalesStateDao>> GetSalesStatesAsync(int companyId, DateTime start, DateTime end);

        /***************************************************************************/
        /*************************FEATURE SECTION*************************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<FeatureDao>> GetFeaturesAsync();

        /// <summary>
        /// Features are listed with no arguments. This creates one FeatureDao.
        /// </summary>
        Task<FeatureDao> CreateFeatureAsync(FeatureDao featureDao);

        /// <summary>
        /// Whole-object update of a FeatureDao.
        /// </summary>
        Task<FeatureDao> UpdateFeatureAsync(FeatureDao featureDao);

        /// <summary>
        /// Deletes a feature by integer key.
        /// </summary>
        Task<bool> DeleteFeatureAsync(int id);

        /********************************************/
        /************FEATURE RIGHT SECTION*********/
        /*********************************************/

        Task<System.Collections.Generic.List<FeatureRightDao>> GetFeatureRightsAsync(int userId);

        /// <summary>
        /// Feature rights are read per user through a required userId. This creates one
        /// FeatureRightDao.
        /// </summary>
        Task<FeatureRightDao> CreateFeatureRightAsync(FeatureRightDao featureRightDao);

        /// <summary>
        /// Whole-object update of a FeatureRightDao.
        /// </summary>
        Task<FeatureRightDao> UpdateFeatureRightAsync(FeatureRightDao featureRightDao);

        /// <summary>
        /// Deletes a feature right by its own integer key, not by user id.
        /// </summary>
        Task<bool> DeleteFeatureRightAsync(int id);

        // User section
        Task<System.Collections.Generic.List<UserDao>> GetUsersAsync(string login = null);

        /// <summary>
        /// Users are queried by an optional login string rather than by id. This creates one
        /// UserDao.
        /// </summary>
        Task<UserDao> CreateUserAsync(UserDao userDao);

        /// <summary>
        /// Whole-object update of a UserDao.
        /// </summary>
        Task<UserDao> UpdateUserAsync(UserDao userDao);

        /// <summary>
        /// Deletes a user by integer key. The userId-keyed feature rights are removed through their
        /// own delete.
        /// </summary>
        Task<bool> DeleteUserAsync(int id);

        /***************************************************************************/
        /*************************CUSTOMER INVOICE OTHER TAXE*************************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<CustomerInvoiceOtherTaxeDao>> GetCustomerInvoiceOtherTaxesAsync(int? id = null, int? invoiceId = null);

        /// <summary>
        /// Invoice other-tax rows are queried by optional id or invoiceId. This creates one
        /// CustomerInvoiceOtherTaxeDao.
        /// </summary>
        Task<CustomerInvoiceOtherTaxeDao> CreateCustomerInvoiceOtherTaxeAsync(CustomerInvoiceOtherTaxeDao customerInvoiceOtherTaxeDao);

        /// <summary>
        /// Whole-object update of one invoice other-tax row.
        /// </summary>
        Task<CustomerInvoiceOtherTaxeDao> UpdateCustomerInvoiceOtherTaxeAsync(CustomerInvoiceOtherTaxeDao customerInvoiceOtherTaxeDao);

        /// <summary>
        /// Deletes one invoice other-tax row by integer key.
        /// </summary>
        Task<bool> DeleteCustomerInvoiceOtherTaxeAsync(int id);

        /***************************************************************************/
        /*************************OTHER TAXE*************************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<OtherTaxeDao>> GetOtherTaxesAsync();

        /// <summary>
        /// Other taxes are listed with no arguments. This creates one OtherTaxeDao.
        /// </summary>
        Task<OtherTaxeDao> CreateOtherTaxeAsync(OtherTaxeDao otherTaxeDao);

        /// <summary>
        /// Whole-object update of an OtherTaxeDao.
        /// </summary>
        Task<OtherTaxeDao> UpdateOtherTaxeAsync(OtherTaxeDao otherTaxeDao);

        /// <summary>
        /// Deletes an other-tax entry by integer key.
        /// </summary>
        Task<bool> DeleteOtherTaxeAsync(int id);

        /***************************************************************************/
        /*************************SUPPLIER INVOICE OTHER TAXE*************************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<SupplierInvoiceOtherTaxeDao>> GetSupplierInvoiceOtherTaxesAsync(int? id = null, int? invoiceId = null);

        /// <summary>
        /// The supplier-side counterpart of the customer other-tax rows, queried by optional id or
        /// invoiceId.
        /// </summary>
        Task<SupplierInvoiceOtherTaxeDao> CreateSupplierInvoiceOtherTaxeAsync(SupplierInvoiceOtherTaxeDao supplierInvoiceOtherTaxeDao);

        /// <summary>
        /// Whole-object update of one supplier invoice other-tax row.
        /// </summary>
        Task<SupplierInvoiceOtherTaxeDao> UpdateSupplierInvoiceOtherTaxeAsync(SupplierInvoiceOtherTaxeDao supplierInvoiceOtherTaxeDao);

        /// <summary>
        /// Deletes one supplier invoice other-tax row by integer key.
        /// </summary>
        Task<bool> DeleteSupplierInvoiceOtherTaxeAsync(int id);

        /***************************************************************************/
        /*************************PRODUCT ATTACH SECTION*************************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<ProductAttachDao>> GetProductAttachsAsync(int? productId);

        /// <summary>
        /// The attach query above takes a nullable productId with no default, so callers pass null
        /// explicitly to omit it. This creates one ProductAttachDao.
        /// </summary>
        Task<ProductAttachDao> CreateProductAttachAsync(ProductAttachDao productAttachDao);

        /// <summary>
        /// Whole-object update of a ProductAttachDao.
        /// </summary>
        Task<ProductAttachDao> UpdateProductAttachAsync(ProductAttachDao productAttachDao);

        /// <summary>
        /// Deletes by Guid, not int, so an integer key from other sections of this contract cannot
        /// be passed here.
        /// </summary>
        Task<bool> DeleteProductAttachAsync(Guid id);

        /***************************************************************************/
        /*************************STATICS SECTION*************************/
        /***********************************************************************/
        Task<StaticsDao> GetStaticsAsync(int exerciceId,
           DateTime from, DateTime to, bool isActivated = true, int? commercialId = default(int?));

        /// <summary>
        /// Needs an exercice id and optionally a commercial id, which defaults to null. The
        /// purchases counterpart below takes no commercial argument.
        /// </summary>
        Task<StaticsResumeDao> GetSalesResumeAsync(int exerciceId, int? commercialId = default(int?));

        /// <summary>
        /// Takes only the exercice id and returns the same StaticsResumeDao type as the sales
        /// resume.
        /// </summary>
        Task<StaticsResumeDao> GetPurchasesResumeAsync(int exerciceId);

        /// <summary>
        /// Returns a Task despite the missing Async suffix. GetTopProduct(e) passes top = 5 and
        /// commercialId = null; GetTopProduct(e, 10) asks for ten.
        /// </summary>
        Task<System.Collections.Generic.List<TopProductDao>> GetTopProduct(int exerciceId, int top = 5, int? commercialId = default(int?));

        /// <summary>
        /// limit defaults to 10, so GetProductSalesHistoryAsync(p) passes 10. The product id is
        /// required and non-nullable.
        /// </summary>
        Task<System.Collections.Generic.List<ProductHistoryDao>> GetProductSalesHistoryAsync(int productId, int limit = 10);

        /// <summary>
        /// All four parameters must be passed. from, to and productId are nullable, so null is a
        /// valid argument for each, but none can be omitted.
        /// </summary>
        Task<System.Collections.Generic.List<ProductSalesMarginDao>> GetProductSalesMarginAsync(int exerciceId, DateTime? from, DateTime? to, int? productId);

        /***************************************************************************/
        /*************************TRADE COMMISSIONS SECTION*************************/
        /***********************************************************************/
        Task<System.Collections.Generic.List<TradeCommissionDao>> GetTradeCommissionsAsync(int? id, int companyId);

        /// <summary>
        /// payment is a required bool with no default, while details defaults to false.
        /// GetCalculatedCommissionAsync(5, null, null, true) passes commercial 5, both dates null,
        /// payment true and details false.
        /// </summary>
        Task<System.Collections.Generic.List<CalculatedCommercialCommissionDao>> GetCalculatedCommissionAsync(int commercialId, DateTime? startDate, DateTime? endDate, bool payment, bool details = false);
        /// <summary>
        /// The commission query above takes a nullable id and a required companyId, neither with a
        /// default. This creates one TradeCommissionDao.
        /// </summary>
        Task<TradeCommissionDao> CreateTradeCommissionAsync(TradeCommissionDao tradeCommissionDao);

        /// <summary>
        /// Whole-object update of a TradeCommissionDao.
        /// </summary>
        Task<TradeCommissionDao> UpdateTradeCommissionAsync(TradeCommissionDao tradeCommissionDao);

        /// <summary>
        /// Deletes a trade commission by integer key.
        /// </summary>
        Task<bool> DeleteTradeCommissionAsync(int id);

        /***************************************************************************/
        /*************************TRADE COMMISSION ITEMS SECTION***********************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<TradeCommissionItemDao>> GetTradeCommissionItemsAsync(int commissionId);

        /// <summary>
        /// Commission items are read by a required commissionId. This creates one
        /// TradeCommissionItemDao.
        /// </summary>
        Task<TradeCommissionItemDao> CreateTradeCommissionItemAsync(TradeCommissionItemDao tradeCommissionItemDao);

        /// <summary>
        /// Whole-object update of one commission item.
        /// </summary>
        Task<TradeCommissionItemDao> UpdateTradeCommissionItemAsync(TradeCommissionItemDao tradeCommissionItemDao);

        /// <summary>
        /// Deletes one commission item by its own integer key.
        /// </summary>
        Task<bool> DeleteTradeCommissionItemAsync(int id);

        /***************************************************************************/
        /*************************COMPANY PREFENCE SECTION*************************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<CompanyPreferencesDao>> GetCompanyPreferencessAsync(int companyId);

        /// <summary>
        /// Preferences are read per company through a required companyId and come back as a List.
        /// This creates one CompanyPreferencesDao.
        /// </summary>
        Task<CompanyPreferencesDao> CreateCompanyPreferencesAsync(CompanyPreferencesDao companyPreferencesDao);

        /// <summary>
        /// Whole-object update of a CompanyPreferencesDao.
        /// </summary>
        Task<CompanyPreferencesDao> UpdateCompanyPreferencesAsync(CompanyPreferencesDao companyPreferencesDao);

        /// <summary>
        /// Deletes a preferences row by integer key.
        /// </summary>
        Task<bool> DeleteCompanyPreferencesAsync(int id);
        
        /***************************************************************************/
        /*************************ITEM ATTACH SECTION****************************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<ItemAttachDao>> GetItemAttachsAsync(int itemId, ItemsEnumDao type);

        /// <summary>
        /// The query above needs both an item id and an ItemsEnumDao, the same enum type used by
        /// counters and payment items. This creates one ItemAttachDao.
        /// </summary>
        Task<ItemAttachDao> CreateItemAttachAsync(ItemAttachDao itemAttachDao);

        /// <summary>
        /// Whole-object update of an ItemAttachDao.
        /// </summary>
        Task<ItemAttachDao> UpdateItemAttachAsync(ItemAttachDao itemAttachDao);

        /// <summary>
        /// Like product attachments, item attachments are deleted by Guid rather than by int.
        /// </summary>
        Task<bool> DeleteItemAttachAsync(Guid id);

        /***************************************************************************/
        /*************************Audit SECTION*************************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<AuditDao>> GetAuditsAsync(string type, int typeId);

        /// <summary>
        /// Audits are queried by a string type plus an int typeId, not by the ItemsEnumDao used for
        /// attachments. This creates one AuditDao.
        /// </summary>
        Task<AuditDao> CreateAuditAsync(AuditDao auditDao);

        /// <summary>
        /// Whole-object update of an AuditDao.
        /// </summary>
        Task<AuditDao> UpdateAuditAsync(AuditDao auditDao);

        /// <summary>
        /// Deletes an audit row by integer key.
        /// </summary>
        Task<bool> DeleteAuditAsync(int id);

        /***************************************************************************/
        /*************************PAYMENT ITEMS SECTION***********************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<PaymentItemDao>> GetPaymentItemsAsync(int paymentId, ItemsEnumDao itemType);

        /// <summary>
        /// Payment items are read by a required paymentId together with an ItemsEnumDao item type.
        /// This creates one PaymentItemDao.
        /// </summary>
        Task<PaymentItemDao> CreatePaymentItemAsync(PaymentItemDao paymentItemDao);

        /// <summary>
        /// Whole-object update of a PaymentItemDao.
        /// </summary>
        Task<PaymentItemDao> UpdatePaymentItemAsync(PaymentItemDao paymentItemDao);

        /// <summary>
        /// Uses a three-part key instead of a single row id: payment id, item type and the typed
        /// id. The caller needs all three values to remove one row.
        /// </summary>
        Task<bool> DeletePaymentItemAsync(int paymentId, ItemsEnumDao type, int typeId);
        
        /***************************************************************************/
        /*************************CUSTOMER INVOICE OTHER EXPENSE*************************/
        /***********************************************************************/
        Task<System.Collections.Generic.List<CustomerInvoiceOtherExpenseDao>> GetCustomerInvoiceOtherExpensesAsync(int? id = null, int? invoiceId = null);

        /// <summary>
        /// Invoice other-expense rows are queried by optional id or invoiceId. This creates one
        /// CustomerInvoiceOtherExpenseDao.
        /// </summary>
        Task<CustomerInvoiceOtherExpenseDao> CreateCustomerInvoiceOtherExpenseAsync(CustomerInvoiceOtherExpenseDao customerInvoiceOtherExpenseDao);

        /// <summary>
        /// Whole-object update of one invoice other-expense row.
        /// </summary>
        Task<CustomerInvoiceOtherExpenseDao> UpdateCustomerInvoiceOtherExpenseAsync(CustomerInvoiceOtherExpenseDao customerInvoiceOtherExpenseDao);

        /// <summary>
        /// Deletes one invoice other-expense row by integer key.
        /// </summary>
        Task<bool> DeleteCustomerInvoiceOtherExpenseAsync(int id);

        /***************************************************************************/
        /*************************OTHER EXPENSE*************************/
        /***********************************************************************/

        Task<System.Collections.Generic.List<OtherExpenseDao>> GetOtherExpensesAsync();

        /// <summary>
        /// Other expenses are listed with no arguments. This creates one OtherExpenseDao.
        /// </summary>
        Task<OtherExpenseDao> CreateOtherExpenseAsync(OtherExpenseDao otherExpenseDao);

        /// <summary>
        /// Whole-object update of an OtherExpenseDao.
        /// </summary>
        Task<OtherExpenseDao> UpdateOtherExpenseAsync(OtherExpenseDao otherExpenseDao);

        /// <summary>
        /// Deletes an other-expense entry by integer key.
        /// </summary>
        Task<bool> DeleteOtherExpenseAsync(int id);

        /***************************************************************************/
        /*************************Currency SECTION*************************/
        /***********************************************************************/
        Task<System.Collections.Generic.List<CurrencyDao>> GetCurrencysAsync(int? id = null);

        /// <summary>
        /// Currencies are queried by an optional id through a List with no paging. This creates one
        /// CurrencyDao.
        /// </summary>
        Task<CurrencyDao> CreateCurrencyAsync(CurrencyDao currencyDao);

        /// <summary>
        /// Whole-object update of a CurrencyDao.
        /// </summary>
        Task<CurrencyDao> UpdateCurrencyAsync(CurrencyDao currencyDao);

        /// <summary>
        /// Deletes a currency by integer key.
        /// </summary>
        Task<bool> DeleteCurrencyAsync(int id);

        /***************************************************************************/
        /*************************Payment Deadline SECTION*************************/
        /***********************************************************************/
        Task<System.Collections.Generic.List<PaymentDeadlineDao>> GetPaymentDeadlinesAsync(int invoiceId);

        /// <summary>
        /// Deadlines are read per invoice through a required invoiceId. This creates one
        /// PaymentDeadlineDao.
        /// </summary>
        Task<PaymentDeadlineDao> CreatePaymentDeadlineAsync(PaymentDeadlineDao paymentDeadlineDao);

        /// <summary>
        /// Whole-object update of a PaymentDeadlineDao.
        /// </summary>
        Task<PaymentDeadlineDao> UpdatePaymentDeadlineAsync(PaymentDeadlineDao paymentDeadlineDao);

        /// <summary>
        /// Deletes one deadline by its own integer key, not by invoice id.
        /// </summary>
        Task<bool> DeletePaymentDeadlineAsync(int id); 

        /// <summary>
        /// Requires an exercice id and a ThirdPartyFamilyTypeEnumDao, the same enum as the
        /// third-party family query. thirdId, start and end are nullable without defaults, so all
        /// five arguments are passed on each call.
        /// </summary>
        Task<System.Collections.Generic.List<TavRasStateDao>> GetTvaRasStatesAsync(int exerciceId, ThirdPartyFamilyTypeEnumDao type, int? thirdId, DateTime? start, DateTime? end);
        /// <summary>
        /// The serial-number query takes an optional number string. For serial numbers this
        /// contract offers only this query and the create below.
        /// </summary>
        Task<System.Collections.Generic.List<ProductSerialNumberDao>> GetProductSerialNumbersAsync(string number = null);
        /// <summary>
        /// Creates one ProductSerialNumberDao and returns it.
        /// </summary>
        Task<ProductSerialNumberDao> CreateProductSerialNumberAsync(ProductSerialNumberDao productSerialNumberDao);
        /// <summary>
        /// Stock movement items are read by nullable item id and movementId, neither with a
        /// default, so both are passed on each call.
        /// </summary>
        Task<System.Collections.Generic.List<StockMovementItemDao>> GetStockMovementItemsAsync(int? id, int? movementId);
        /// <summary>
        /// Deletes one stock movement item by integer key. The contract has get and delete for
        /// these items but no create or update.
        /// </summary>
        Task<bool> DeleteStockMovementItemAsync(int id);
    }
}
