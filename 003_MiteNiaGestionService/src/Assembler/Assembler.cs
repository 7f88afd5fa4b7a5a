/*
 * Converts between the Dal's Dao records and the service's Data objects through extension methods,
 * and also builds timestamp-based document numbers. Single objects, other than User, are converted
 * in either direction by GenericAssembler.AssemblerToView. Lists only go from Dao to service
 * objects, through GenericAssembler.AssemblerToDBList followed by ToList. Where a list method
 * needs extra type pairs, it first builds a dictionary that pairs each Dao type with a service
 * type and passes it along with that one call. The class holds no state, so its methods can be
 * called in any order; User is the one entity mapped by hand, property by property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiteNia.Common.Assembler;
using MiteNia.Common.Communication;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Service.Data;
using CalculatedDetails = MiteNia.Gestion.Service.Data.CalculatedDetails;
using CompanyExercice = MiteNia.Gestion.Service.Data.CompanyExercice;
using StockMovement = MiteNia.Gestion.Service.Data.StockMovement;

namespace MiteNia.Gestion.Service.Assembler
{
    /// <summary>
    /// The class is static so its methods can be extension methods: callers write dao.ToX() or
    /// list.ToXList() without naming the class.
    /// </summary>
    public static class Assembler
    {
        /// <summary>
        /// Builds a document number as the prefix followed by twelve digits: year, month, day,
        /// hour (24-hour clock), minute and second. Nothing here checks whether the number has been
        /// used before. A null prefix is concatenated as empty, so only the twelve digits are
        /// returned.
        /// </summary>
        public static string GetNumber(this string prefix)
        {
            // Two calls within the same second return the same number. DateTime.Now is local
            // server time, so the result depends on the machine's time zone.
            return prefix + DateTime.Now.ToString("yyMMddHHmmss");
        }

        #region Company

        /// <summary>
        /// Takes the service Company and returns a CompanyDao. No rules are passed, so the two
        /// pairs used by the list method below do not apply here.
        /// </summary>
        public static CompanyDao ToCompanyDao(this Company company)
        {
            return GenericAssembler.AssemblerToView<CompanyDao>(company);
        }

        public static List<Company> ToCompanysList(this List<CompanyDao> companysDaoList)
        {
            // Each entry pairs a Dao type with the service type GenericAssembler is given for it.
            // The dictionary is rebuilt on every call. Listing the same key twice would make this
            // initializer throw ArgumentException when the method runs, not when it compiles.
            var assemblerRules = new Dictionary<Type, Type>
            {
                {typeof (CompanyExerciceDao), typeof (CompanyExercice)},
                {typeof (LegalStatusDao), typeof (LegalStatus)}
            };
            // ToList builds a new List<Company> from the assembler's result, which gives callers
            // the List type that the signature promises.
            return GenericAssembler.AssemblerToDBList<Company>(companysDaoList,
                assemblerRules).ToList();
        }
        #endregion Company

        #region Supplier
        /// <summary>
        /// Suppliers get only the LegalStatus pair, not the CompanyExercice pair used for
        /// companies.
        /// </summary>
        public static List<Supplier> ToSuppliersList(this List<SupplierDao> suppliersDaoList)
        {
            var assemblerRules = new Dictionary<Type, Type>
            {
                {typeof (LegalStatusDao), typeof (LegalStatus)}
            };
            return GenericAssembler.AssemblerToDBList<Supplier>(suppliersDaoList,
                assemblerRules).ToList();
        }

        /// <summary>
        /// No rules are passed on the way to the Dao, so the LegalStatus pair from the list method
        /// is absent here.
        /// </summary>
        public static SupplierDao ToSupplierDao(this Supplier supplier)
        {
            return GenericAssembler.AssemblerToView<SupplierDao>(supplier);
        }
        /// <summary>
        /// This reverses ToSupplierDao through the same AssemblerToView call; only the generic
        /// argument chooses the direction.
        /// </summary>
        public static Supplier ToSupplier(this SupplierDao supplierDao)
        {
            return GenericAssembler.AssemblerToView<Supplier>(supplierDao);
        }
        #endregion Supplier
        #region SupplierOrder
        /// <summary>
        /// This is one of the few single-object methods that passes rules to AssemblerToView. Its
        /// single pair is SupplierDao to Supplier, the same dictionary the list method below
        /// builds.
        /// </summary>
        public static SupplierOrderDao ToSupplierOrderDao(this SupplierOrder supplierOrder)
        {
            var assemblerRules = new Dictionary<Type, Type>
            {
                {typeof (SupplierDao), typeof (Supplier)}
            };
            return GenericAssembler.AssemblerToView<SupplierOrderDao>(supplierOrder, assemblerRules);
        }

        /// <summary>
        /// The single SupplierDao to Supplier pair is the only rule passed with supplier order
        /// lists.
        /// </summary>
        public static List<SupplierOrder> ToSupplierOrdersList(this List<SupplierOrderDao> supplierOrdersDaoList)
        {
            var assemblerRules = new Dictionary<Type, Type>
            {
                {typeof (SupplierDao), typeof (Supplier)}
            };
            return GenericAssembler.AssemblerToDBList<SupplierOrder>(supplierOrdersDaoList, assemblerRules).ToList();
        }
        #endregion SupplierOrder
        #region SupplierOrderItem
        /// <summary>
        /// Order items map without rules in both directions.
        /// </summary>
        public static SupplierOrderItemDao ToSupplierOrderItemDao(this SupplierOrderItem supplierOrderItem)
        {
            return GenericAssembler.AssemblerToView<SupplierOrderItemDao>(supplierOrderItem);
        }

        /// <summary>
        /// This calls the AssemblerToDBList overload that takes the list alone, with no rules
        /// dictionary.
        /// </summary>
        public static List<SupplierOrderItem> ToSupplierOrderItemsList(this List<SupplierOrderItemDao> supplierOrderItemsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<SupplierOrderItem>(
                supplierOrderItemsDaoList).ToList();
        }
        #endregion SupplierOrderItem

        #region PaymentMode
        /// <summary>
        /// Payment modes convert without rules here, although the PaymentModeDao to PaymentMode
        /// pair does appear in the advance and payment lists further down.
        /// </summary>
        public static PaymentModeDao ToPaymentModeDao(this PaymentMode paymentMode)
        {
            return GenericAssembler.AssemblerToView<PaymentModeDao>(paymentMode);
        }

        public static List<PaymentMode> ToPaymentModesList(this List<PaymentModeDao> paymentModesDaoList)
        {
            return GenericAssembler.AssemblerToDBList<PaymentMode>(paymentModesDaoList).ToList();
        }
        #endregion PaymentMode
        #region Bank
        /// <summary>
        /// Bank conversions, like payment modes, carry no rules in either direction.
        /// </summary>
        public static BankDao ToBankDao(this Bank bank)
        {
            return GenericAssembler.AssemblerToView<BankDao>(bank);
        }

        public static List<Bank> ToBanksList(this List<BankDao> banksDaoList)
        {
            return GenericAssembler.AssemblerToDBList<Bank>(banksDaoList).ToList();
        }
        #endregion Bank
        #region Navigation

        /// <summary>
        /// Navigation is converted only from Dao to service; no method in this class goes the other
        /// way.
        /// </summary>
        public static Navigation ToNavigation(this NavigationDao navigationDao)
        {
            return GenericAssembler.AssemblerToView<Navigation>(navigationDao);
        }
        #endregion Navigation

        #region Pagination
        /// <summary>
        /// Like navigation, pagination data only flows out of the Dal, through AssemblerToView with
        /// no rules.
        /// </summary>
        public static Pagination ToPagination(this PaginationDao paginationDao)
        {
            return GenericAssembler.AssemblerToView<Pagination>(paginationDao);
        }
        #endregion Pagination

        #region Customer
        /// <summary>
        /// Besides LegalStatus, the rules pair CustomerDao with Customer itself. Supplier lists
        /// carry no matching pair for SupplierDao.
        /// </summary>
        public static List<Customer> ToCustomersList(this List<CustomerDao> banksDaoList)
        {
            var assemblerRules = new Dictionary<Type, Type>
            {
                {typeof (LegalStatusDao), typeof (LegalStatus)},
                {typeof (CustomerDao), typeof (Customer)}
            };
            return GenericAssembler.AssemblerToDBList<Customer>(banksDaoList, assemblerRules).ToList();
        }

        /// <summary>
        /// The service-to-Dao direction passes no rules, so neither pair from the list method
        /// applies here.
        /// </summary>
        public static CustomerDao ToCustomerDao(this Customer customer)
        {
            return GenericAssembler.AssemblerToView<CustomerDao>(customer);
        }
        /// <summary>
        /// Single customers also come back without rules, unlike customer lists.
        /// </summary>
        public static Customer ToCustomer(this CustomerDao customerDao)
        {
            return GenericAssembler.AssemblerToView<Customer>(customerDao);
        }

        #endregion Customer

        #region LegalStatus
        /// <summary>
        /// Legal statuses are converted without rules, whether as a list or as single objects.
        /// </summary>
        public static List<LegalStatus> ToLegalStatusList(this List<LegalStatusDao> legalStatusDaoList)
        {
            return GenericAssembler.AssemblerToDBList<LegalStatus>(legalStatusDaoList).ToList();
        }

        public static LegalStatusDao ToLegalStatusDao(this LegalStatus status)
        {
            return GenericAssembler.AssemblerToView<LegalStatusDao>(status);
        }
        /// <summary>
        /// Both single directions use AssemblerToView; only the generic argument differs between
        /// this method and ToLegalStatusDao.
        /// </summary>
        public static LegalStatus ToLegalStatus(this LegalStatusDao statusDao)
        {
            return GenericAssembler.AssemblerToView<LegalStatus>(statusDao);
        }
        #endregion LegalStatus
        #region ThirdPartyFamily
        /// <summary>
        /// Third party families exist only in the to-Dao and list directions; there is no single
        /// Dao-to-service method.
        /// </summary>
        public static ThirdPartyFamilyDao ToThirdPartyFamilyDao(this ThirdPartyFamily third)
        {
            return GenericAssembler.AssemblerToView<ThirdPartyFamilyDao>(third);
        }

        public static List<ThirdPartyFamily> ToThirdPartyFamilyList(this List<ThirdPartyFamilyDao> thirdPartyFamilyDaoList)
        {
            return GenericAssembler.AssemblerToDBList<ThirdPartyFamily>(thirdPartyFamilyDaoList).ToList();
        }

        #endregion ThirdPartyFamily

        #region ContactTitle
        /// <summary>
        /// Contact titles convert without rules. This list method and the two single methods below
        /// cover every direction shown for them.
        /// </summary>
        public static List<ContactTitle> ToContactsTitlesList(this List<ContactTitleDao> contactTitleDaoList)
        {
            return GenericAssembler.AssemblerToDBList<ContactTitle>(contactTitleDaoList).ToList();
        }

        public static ContactTitleDao ToContactTitleDao(this ContactTitle title)
        {
            return GenericAssembler.AssemblerToView<ContactTitleDao>(title);
        }

        public static ContactTitle ToContactTitle(this ContactTitleDao titleDao)
        {
            return GenericAssembler.AssemblerToView<ContactTitle>(titleDao);
        }
        #endregion ContactTitle

        #region Contact
        /// <summary>
        /// No ContactTitleDao or AddressDao pair is passed, even though both types have their own
        /// methods in this class.
        /// </summary>
        public static ContactDao ToContactDao(this Contact contact)
        {
            return GenericAssembler.AssemblerToView<ContactDao>(contact);
        }

        public static List<Contact> ToContactsList(this List<ContactDao> contactsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<Contact>(contactsDaoList).ToList();
        }

        #endregion Contact

        #region Address
        /// <summary>
        /// Address is one of the entities with all three conversions: to Dao, to service, and Dao
        /// list to service list.
        /// </summary>
        public static AddressDao ToAddressDao(this Address address)
        {
            return GenericAssembler.AssemblerToView<AddressDao>(address);
        }

        public static Address ToAddress(this AddressDao addressDao)
        {
            return GenericAssembler.AssemblerToView<Address>(addressDao);
        }

        public static List<Address> ToAddressesList(this List<AddressDao> addressesDaoList)
        {
            return GenericAssembler.AssemblerToDBList<Address>(addressesDaoList).ToList();
        }

        #endregion Address
        #region ProductFamily
        /// <summary>
        /// This is the first of two ProductFamily list methods; ToProductFamilysList further down
        /// makes the same AssemblerToDBList call.
        /// </summary>
        public static List<ProductFamily> ToProductsFamilies(this List<ProductFamilyDao> productsFamiliesDaoList)
        {
            return GenericAssembler.AssemblerToDBList<ProductFamily>(productsFamiliesDaoList).ToList();
        }
        #endregion ProductFamily
        #region TavTax
        /// <summary>
        /// TavTax lists need no rules here; the TavTaxDao to TavTax pair is supplied only when
        /// products are listed.
        /// </summary>
        public static List<TavTax> ToTavsTaxesList(this List<TavTaxDao> tavsTaxesDaoList)
        {
            return GenericAssembler.AssemblerToDBList<TavTax>(tavsTaxesDaoList).ToList();
        }

        public static TavTaxDao ToTavTaxDao(this TavTax tavTax)
        {
            return GenericAssembler.AssemblerToView<TavTaxDao>(tavTax);
        }
        #endregion TavTax

        #region Packaging
        /// <summary>
        /// Packaging converts without rules in both directions.
        /// </summary>
        public static PackagingDao ToPackagingDao(this Packaging packaging)
        {
            return GenericAssembler.AssemblerToView<PackagingDao>(packaging);
        }

        public static List<Packaging> ToPackagingsList(this List<PackagingDao> packagingsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<Packaging>(packagingsDaoList).ToList();
        }
        #endregion Packaging

        #region Unit
        /// <summary>
        /// Units, like packaging, have only a to-Dao method and a list method.
        /// </summary>
        public static UnitDao ToUnitDao(this Unit unit)
        {
            return GenericAssembler.AssemblerToView<UnitDao>(unit);
        }

        public static List<Unit> ToUnitsList(this List<UnitDao> unitsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<Unit>(unitsDaoList).ToList();
        }
        #endregion
        #region Product
        /// <summary>
        /// Products going to the Dao get no rules, so the family and tax pairs used by
        /// ToProductsList are not passed here.
        /// </summary>
        public static ProductDao ToProductDao(this Product product)
        {
            return GenericAssembler.AssemblerToView<ProductDao>(product);
        }
        public static List<Product> ToProductsList(this List<ProductDao> productsDaoList)
        {
            // The two pairs cover ProductFamilyDao and TavTaxDao, both of which also have their
            // own list methods in this class.
            var assemblerRules = new Dictionary<Type, Type>
            {
                {typeof (ProductFamilyDao), typeof (ProductFamily)},
                {typeof (TavTaxDao), typeof (TavTax)}
            };
            return GenericAssembler.AssemblerToDBList<Product>(productsDaoList, assemblerRules).ToList();
        }

        /// <summary>
        /// SuggestionDao items become Suggestion objects with no rules.
        /// </summary>
        public static List<Suggestion> ToSuggestionsList(this List<SuggestionDao> productsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<Suggestion>(productsDaoList).ToList();
        }
        #endregion Product
        #region Statics
        /// <summary>
        /// Product statistics come from a single Dao and are mapped to the service object with no
        /// rules.
        /// </summary>
        public static ProductStatics ToProductStatics(this ProductStaticsDao statics)
        {
            return GenericAssembler.AssemblerToView<ProductStatics>(statics);
        }
        #endregion Statics
        #region Warehouse
        /// <summary>
        /// Warehouses have a to-Dao method and a list method, both without rules.
        /// </summary>
        public static WarehouseDao ToWarehouseDao(this Warehouse warehouse)
        {
            return GenericAssembler.AssemblerToView<WarehouseDao>(warehouse);
        }

        public static List<Warehouse> ToWarehousesList(this List<WarehouseDao> warehousesDaoList)
        {
            return GenericAssembler.AssemblerToDBList<Warehouse>(warehousesDaoList).ToList();
        }
        #endregion Warehouse
        #region ProductWarehouse
        /// <summary>
        /// Product-warehouse links carry no rules; no WarehouseDao or ProductDao pair is passed.
        /// </summary>
        public static ProductWarehouseDao ToProductWarehouseDao(this ProductWarehouse productWarehouse)
        {
            return GenericAssembler.AssemblerToView<ProductWarehouseDao>(productWarehouse);
        }

        public static List<ProductWarehouse> ToProductWarehousesList(this List<ProductWarehouseDao> productWarehousesDaoList)
        {
            return GenericAssembler.AssemblerToDBList<ProductWarehouse>(productWarehousesDaoList).ToList();
        }
        #endregion ProductWarehouse
        #region ProductSupplier
        /// <summary>
        /// No rules are passed on the way to the Dao; the Supplier pair is added only for the list
        /// below.
        /// </summary>
        public static ProductSupplierDao ToProductSupplierDao(this ProductSupplier productSupplier)
        {
            return GenericAssembler.AssemblerToView<ProductSupplierDao>(productSupplier);
        }

        public static List<ProductSupplier> ToProductSuppliersList(this List<ProductSupplierDao> productSuppliersDaoList)
        {
            // The single pair, SupplierDao to Supplier, is the same one used for supplier order,
            // invoice and receipt lists.
            var assemblerRules = new Dictionary<Type, Type>
            {
                {typeof (SupplierDao), typeof (Supplier)}
            };
            return GenericAssembler.AssemblerToDBList<ProductSupplier>(productSuppliersDaoList, assemblerRules).ToList();
        }
        #endregion ProductSupplier

        #region CustomerOrder
        /// <summary>
        /// Customer orders are written to the Dao without rules.
        /// </summary>
        public static CustomerOrderDao ToCustomerOrderDao(this CustomerOrder customerOrder)
        {
            return GenericAssembler.AssemblerToView<CustomerOrderDao>(customerOrder);
        }

        public static List<CustomerOrder> ToCustomerOrdersList(this List<CustomerOrderDao> customerOrdersDaoList)
        {
            // The CustomerDao to Customer pair is the only rule for each of the customer order,
            // invoice, delivery and quotation lists.
            var assemblerRules = new Dictionary<Type, Type>
            {
                {typeof (CustomerDao), typeof (Customer)}
            };
            return GenericAssembler.AssemblerToDBList<CustomerOrder>(customerOrdersDaoList, assemblerRules).ToList();
        }
        #endregion CustomerOrder
        #region CustomerOrderItem
        /// <summary>
        /// Order items, like the other item types here, map without rules in both directions.
        /// </summary>
        public static CustomerOrderItemDao ToCustomerOrderItemDao(this CustomerOrderItem customerOrderItem)
        {
            return GenericAssembler.AssemblerToView<CustomerOrderItemDao>(customerOrderItem);
        }

        public static List<CustomerOrderItem> ToCustomerOrderItemsList(
            this List<CustomerOrderItemDao> customerOrderItemsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<CustomerOrderItem>(customerOrderItemsDaoList).ToList();
        }
        #endregion CustomerOrderItem

        #region SupplierInvoice
        /// <summary>
        /// Supplier invoices go to the Dao without rules, like the other supplier documents.
        /// </summary>
        public static SupplierInvoiceDao ToSupplierInvoiceDao(this SupplierInvoice supplierInvoice)
        {
            return GenericAssembler.AssemblerToView<SupplierInvoiceDao>(supplierInvoice);
        }

        public static List<SupplierInvoice> ToSupplierInvoicesList(this List<SupplierInvoiceDao> supplierInvoicesDaoList)
        {
            // This uses the same single Supplier pair as supplier orders; invoice items get no
            // pair at all.
            var assemblerRules = new Dictionary<Type, Type>
            {
                {typeof (SupplierDao), typeof (Supplier)}
            };
            return GenericAssembler.AssemblerToDBList<SupplierInvoice>(supplierInvoicesDaoList, assemblerRules).ToList();
        }
        #endregion SupplierInvoice
        #region SupplierInvoiceItem
        /// <summary>
        /// Invoice items have only a to-Dao method and a list method.
        /// </summary>
        public static SupplierInvoiceItemDao ToSupplierInvoiceItemDao(this SupplierInvoiceItem supplierInvoiceItem)
        {
            return GenericAssembler.AssemblerToView<SupplierInvoiceItemDao>(supplierInvoiceItem);
        }

        public static List<SupplierInvoiceItem> ToSupplierInvoiceItemsList(
            this List<SupplierInvoiceItemDao> supplierInvoiceItemsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<SupplierInvoiceItem>(supplierInvoiceItemsDaoList).ToList();
        }
        #endregion SupplierInvoiceItem
        #region GoodReceipt
        /// <summary>
        /// Good receipts follow the supplier document pattern: no rules going to the Dao, and the
        /// Supplier pair when coming back as a list.
        /// </summary>
        public static GoodReceiptDao ToGoodReceiptDao(this GoodReceipt goodReceipt)
        {
            return GenericAssembler.AssemblerToView<GoodReceiptDao>(goodReceipt);
        }

        public static List<GoodReceipt> ToGoodReceiptsList(this List<GoodReceiptDao> goodReceiptsDaoList)
        {
            var assemblerRules = new Dictionary<Type, Type>
            {
                {typeof (SupplierDao), typeof (Supplier)}
            };
            return GenericAssembler.AssemblerToDBList<GoodReceipt>(goodReceiptsDaoList, assemblerRules).ToList();
        }
        #endregion GoodReceipt
        #region GoodReceiptItem
        public static GoodReceiptItemDao ToGoodReceiptItemDao(this GoodReceiptItem goodReceiptItem)
        {
            return GenericAssembler.AssemblerToView<GoodReceiptItemDao>(goodReceiptItem);
        }

        /// <summary>
        /// Receipt item lists pass no rules.
        /// </summary>
        public static List<GoodReceiptItem> ToGoodReceiptItemsList(this List<GoodReceiptItemDao> goodReceiptItemsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<GoodReceiptItem>(goodReceiptItemsDaoList).ToList();
        }
        #endregion GoodReceiptItem
        #region CompanyExercice
        /// <summary>
        /// CompanyExercice here is the Service.Data type, fixed by the using alias at the top of
        /// the file. The CompanyExerciceDao to CompanyExercice pair appears only in ToCompanysList,
        /// not here.
        /// </summary>
        public static CompanyExerciceDao ToCompanyExerciceDao(this CompanyExercice companyExercice)
        {
            return GenericAssembler.AssemblerToView<CompanyExerciceDao>(companyExercice);
        }

        public static List<CompanyExercice> ToCompanyExercicesList(this List<CompanyExerciceDao> companyExercicesDaoList)
        {
            return GenericAssembler.AssemblerToDBList<CompanyExercice>(companyExercicesDaoList).ToList();
        }
        #endregion CompanyExercice
        #region CustomerInvoice
        /// <summary>
        /// Customer invoices go to the Dao without rules.
        /// </summary>
        public static CustomerInvoiceDao ToCustomerInvoiceDao(this CustomerInvoice customerInvoice)
        {
            return GenericAssembler.AssemblerToView<CustomerInvoiceDao>(customerInvoice);
        }

        public static List<CustomerInvoice> ToCustomerInvoicesList(this List<CustomerInvoiceDao> customerInvoicesDaoList)
        {
            var assemblerRules = new Dictionary<Type, Type>
            {
                {typeof (CustomerDao), typeof (Customer)}
            };
            return GenericAssembler.AssemblerToDBList<CustomerInvoice>(customerInvoicesDaoList, assemblerRules).ToList();
        }
        #endregion CustomerInvoice
        #region CustomerInvoiceItem
        /// <summary>
        /// Customer invoice items carry no rules in either direction.
        /// </summary>
        public static CustomerInvoiceItemDao ToCustomerInvoiceItemDao(this CustomerInvoiceItem customerInvoiceItem)
        {
            return GenericAssembler.AssemblerToView<CustomerInvoiceItemDao>(customerInvoiceItem);
        }

        public static List<CustomerInvoiceItem> ToCustomerInvoiceItemsList(
            this List<CustomerInvoiceItemDao> customerInvoiceItemsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<CustomerInvoiceItem>(customerInvoiceItemsDaoList).ToList();
        }
        #endregion CustomerInvoiceItem
        #region GoodDelivery
        /// <summary>
        /// Deliveries are written to the Dao without rules; the Customer pair is added only for
        /// lists.
        /// </summary>
        public static GoodDeliveryDao ToGoodDeliveryDao(this GoodDelivery goodDelivery)
        {
            return GenericAssembler.AssemblerToView<GoodDeliveryDao>(goodDelivery);
        }

        public static List<GoodDelivery> ToGoodDeliverysList(this List<GoodDeliveryDao> goodDeliverysDaoList)
        {
            var assemblerRules = new Dictionary<Type, Type>
            {
                {typeof (CustomerDao), typeof (Customer)}
            };
            return GenericAssembler.AssemblerToDBList<GoodDelivery>(goodDeliverysDaoList, assemblerRules).ToList();
        }
        #endregion GoodDelivery
        #region GoodDeliveryItem
        public static GoodDeliveryItemDao ToGoodDeliveryItemDao(this GoodDeliveryItem goodDeliveryItem)
        {
            return GenericAssembler.AssemblerToView<GoodDeliveryItemDao>(goodDeliveryItem);
        }

        /// <summary>
        /// Unlike most item types, delivery items also have a single Dao-to-service method. Its
        /// name ends in View rather than the bare entity name.
        /// </summary>
        public static GoodDeliveryItem ToGoodDeliveryItemView(this GoodDeliveryItemDao goodDeliveryItemDao)
        {
            return GenericAssembler.AssemblerToView<GoodDeliveryItem>(goodDeliveryItemDao);
        }

        public static List<GoodDeliveryItem> ToGoodDeliveryItemsList(this List<GoodDeliveryItemDao> goodDeliveryItemsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<GoodDeliveryItem>(goodDeliveryItemsDaoList).ToList();
        }
        #endregion GoodDeliveryItem
        #region Quotation
        /// <summary>
        /// Quotations follow the customer document pattern, with the Customer pair on lists only.
        /// </summary>
        public static QuotationDao ToQuotationDao(this Quotation quotation)
        {
            return GenericAssembler.AssemblerToView<QuotationDao>(quotation);
        }

        public static List<Quotation> ToQuotationsList(this List<QuotationDao> quotationsDaoList)
        {
            var assemblerRules = new Dictionary<Type, Type>
            {
                {typeof (CustomerDao), typeof (Customer)}
            };
            return GenericAssembler.AssemblerToDBList<Quotation>(quotationsDaoList, assemblerRules).ToList();
        }
        #endregion Quotation
        #region QuotationItem
        /// <summary>
        /// Quotation items map with no rules.
        /// </summary>
        public static QuotationItemDao ToQuotationItemDao(this QuotationItem quotationItem)
        {
            return GenericAssembler.AssemblerToView<QuotationItemDao>(quotationItem);
        }

        public static List<QuotationItem> ToQuotationItemsList(this List<QuotationItemDao> quotationItemsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<QuotationItem>(quotationItemsDaoList).ToList();
        }
        #endregion
        #region ShippingMode
        /// <summary>
        /// Shipping modes are converted without rules in both directions.
        /// </summary>
        public static ShippingModeDao ToShippingModeDao(this ShippingMode shippingMode)
        {
            return GenericAssembler.AssemblerToView<ShippingModeDao>(shippingMode);
        }

        public static List<ShippingMode> ToShippingModesList(this List<ShippingModeDao> shippingModesDaoList)
        {
            return GenericAssembler.AssemblerToDBList<ShippingMode>(shippingModesDaoList).ToList();
        }
        #endregion ShippingMode
        #region CustomerAdvance
        /// <summary>
        /// Single advances go to the Dao without rules, while the list method below passes five
        /// pairs.
        /// </summary>
        public static CustomerAdvanceDao ToCustomerAdvanceDao(this CustomerAdvance customerAdvance)
        {
            return GenericAssembler.AssemblerToView<CustomerAdvanceDao>(customerAdvance);
        }

        public static List<CustomerAdvance> ToCustomerAdvancesList(this List<CustomerAdvanceDao> customerAdvancesDaoList)
        {
            // The five pairs are customer, order, delivery, invoice and payment mode; the supplier
            // advance list uses the same set with supplier-side types. Removing an entry leaves
            // that Dao type with no rule in this call.
            var assemblerRules = new Dictionary<Type, Type>
            {
                {typeof (CustomerDao), typeof (Customer)},
                {typeof (CustomerOrderDao), typeof (CustomerOrder)},
                {typeof (GoodDeliveryDao), typeof (GoodDelivery)},
                {typeof (CustomerInvoiceDao), typeof (CustomerInvoice)},
                {typeof (PaymentModeDao), typeof (PaymentMode)}
            };
            // The ToList call is only split across two lines; it behaves like the others.
            return GenericAssembler.AssemblerToDBList<CustomerAdvance>(customerAdvancesDaoList, assemblerRules).ToList
                ();
        }
        #endregion CustomerAdvance
        #region CustomerHave
        /// <summary>
        /// CustomerHave objects go to the Dao without rules.
        /// </summary>
        public static CustomerHaveDao ToCustomerHaveDao(this CustomerHave customerHave)
        {
            return GenericAssembler.AssemblerToView<CustomerHaveDao>(customerHave);
        }

        public static List<CustomerHave> ToCustomerHavesList(this List<CustomerHaveDao> customerHavesDaoList)
        {
            // Only two pairs are passed, customer and invoice; there is no order, delivery or
            // payment mode pair as in the advance list.
            var assemblerRules = new Dictionary<Type, Type>
            {
                {typeof (CustomerDao), typeof (Customer)},
                {typeof (CustomerInvoiceDao), typeof (CustomerInvoice)}
            };
            return GenericAssembler.AssemblerToDBList<CustomerHave>(customerHavesDaoList, assemblerRules).ToList();
        }
        #endregion CustomerHave
        #region CustomerHaveItem
        public static CustomerHaveItemDao ToCustomerHaveItemDao(this CustomerHaveItem customerHaveItem)
        {
            return GenericAssembler.AssemblerToView<CustomerHaveItemDao>(customerHaveItem);
        }

        /// <summary>
        /// Items under CustomerHave pass no rules.
        /// </summary>
        public static List<CustomerHaveItem> ToCustomerHaveItemsList(this List<CustomerHaveItemDao> customerHaveItemsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<CustomerHaveItem>(customerHaveItemsDaoList).ToList();
        }
        #endregion CustomerHaveItem
        #region CustomerPayment
        /// <summary>
        /// Customer payments are written to the Dao without rules.
        /// </summary>
        public static CustomerPaymentDao ToCustomerPaymentDao(this CustomerPayment customerPayment)
        {
            return GenericAssembler.AssemblerToView<CustomerPaymentDao>(customerPayment);
        }

        public static List<CustomerPayment> ToCustomerPaymentsList(this List<CustomerPaymentDao> customerPaymentsDaoList)
        {
            // The four pairs are customer, invoice, CustomerHave and payment mode; the supplier
            // payment list uses the same set type for type on the supplier side.
            var assemblerRules = new Dictionary<Type, Type>
            {
                {typeof (CustomerDao), typeof (Customer)},
                {typeof (CustomerInvoiceDao), typeof (CustomerInvoice)},
                {typeof (CustomerHaveDao), typeof (CustomerHave)},
                {typeof (PaymentModeDao), typeof (PaymentMode)}
            };
            return GenericAssembler.AssemblerToDBList<CustomerPayment>(customerPaymentsDaoList, assemblerRules).ToList();
        }
        #endregion CustomerPayment

        #region SupplierAdvance
        /// <summary>
        /// Single supplier advances take no rules.
        /// </summary>
        public static SupplierAdvanceDao ToSupplierAdvanceDao(this SupplierAdvance supplierAdvance)
        {
            return GenericAssembler.AssemblerToView<SupplierAdvanceDao>(supplierAdvance);
        }

        public static List<SupplierAdvance> ToSupplierAdvancesList(
            this List<SupplierAdvanceDao> supplierAdvancesDaoList)
        {
            // This is the supplier-side version of the customer advance rules: supplier, order,
            // receipt, invoice and payment mode.
            var assemblerRules = new Dictionary<Type, Type>
            {
                {typeof (SupplierDao), typeof (Supplier)},
                {typeof (SupplierOrderDao), typeof (SupplierOrder)},
                {typeof (GoodReceiptDao), typeof (GoodReceipt)},
                {typeof (SupplierInvoiceDao), typeof (SupplierInvoice)},
                {typeof (PaymentModeDao), typeof (PaymentMode)}
            };
            return GenericAssembler.AssemblerToDBList<SupplierAdvance>(supplierAdvancesDaoList, assemblerRules).ToList();
        }
        #endregion SupplierAdvance
        #region SupplierHave
        /// <summary>
        /// SupplierHave objects go to the Dao without rules.
        /// </summary>
        public static SupplierHaveDao ToSupplierHaveDao(this SupplierHave supplierHave)
        {
            return GenericAssembler.AssemblerToView<SupplierHaveDao>(supplierHave);
        }

        public static List<SupplierHave> ToSupplierHavesList(this List<SupplierHaveDao> supplierHavesDaoList)
        {
            // These are the same two kinds of pair as for CustomerHave, listed in the other order.
            // Entry order in the initializer does not change which pairs the dictionary holds.
            var assemblerRules = new Dictionary<Type, Type>
            {
                {typeof (SupplierInvoiceDao), typeof (SupplierInvoice)},
                {typeof (SupplierDao), typeof (Supplier)}
            };
            return GenericAssembler.AssemblerToDBList<SupplierHave>(supplierHavesDaoList, assemblerRules).ToList();
        }
        #endregion SupplierHave
        #region SupplierHaveItem
        /// <summary>
        /// SupplierHave items have both single directions, while CustomerHave items only go to the
        /// Dao.
        /// </summary>
        public static SupplierHaveItem ToSupplierHaveItem(this SupplierHaveItemDao supplierHaveItemDao)
        {
            return GenericAssembler.AssemblerToView<SupplierHaveItem>(supplierHaveItemDao);
        }

        public static SupplierHaveItemDao ToSupplierHaveItemDao(this SupplierHaveItem supplierHaveItem)
        {
            return GenericAssembler.AssemblerToView<SupplierHaveItemDao>(supplierHaveItem);
        }

        public static List<SupplierHaveItem> ToSupplierHaveItemsList(
            this List<SupplierHaveItemDao> supplierHaveItemsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<SupplierHaveItem>(supplierHaveItemsDaoList).ToList();
        }
        #endregion SupplierHaveItem
        #region SupplierPayment
        /// <summary>
        /// Supplier payments go to the Dao without rules.
        /// </summary>
        public static SupplierPaymentDao ToSupplierPaymentDao(this SupplierPayment supplierPayment)
        {
            return GenericAssembler.AssemblerToView<SupplierPaymentDao>(supplierPayment);
        }

        public static List<SupplierPayment> ToSupplierPaymentsList(this List<SupplierPaymentDao> supplierPaymentsDaoList)
        {
            // The four pairs are supplier, invoice, SupplierHave and payment mode.
            var assemblerRules = new Dictionary<Type, Type>
            {
                {typeof (SupplierDao), typeof (Supplier)},
                {typeof (SupplierInvoiceDao), typeof (SupplierInvoice)},
                {typeof (SupplierHaveDao), typeof (SupplierHave)},
                {typeof (PaymentModeDao), typeof (PaymentMode)}
            };
            return GenericAssembler.AssemblerToDBList<SupplierPayment>(supplierPaymentsDaoList, assemblerRules).ToList();
        }
        #endregion SupplierPayment

        #region PaymentCondition
        /// <summary>
        /// Payment conditions take no rules; their items have their own methods just below.
        /// </summary>
        public static PaymentConditionDao ToPaymentConditionDao(this PaymentCondition paymentCondition)
        {
            return GenericAssembler.AssemblerToView<PaymentConditionDao>(paymentCondition);
        }

        public static List<PaymentCondition> ToPaymentConditionsList(
            this List<PaymentConditionDao> paymentConditionsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<PaymentCondition>(paymentConditionsDaoList).ToList();
        }
        #endregion PaymentCondition
        #region PaymentConditionItem
        /// <summary>
        /// Condition items map without rules in both directions shown.
        /// </summary>
        public static PaymentConditionItemDao ToPaymentConditionItemDao(this PaymentConditionItem paymentConditionItem)
        {
            return GenericAssembler.AssemblerToView<PaymentConditionItemDao>(paymentConditionItem);
        }

        public static List<PaymentConditionItem> ToPaymentConditionItemsList(
            this List<PaymentConditionItemDao> paymentConditionItemsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<PaymentConditionItem>(paymentConditionItemsDaoList).ToList();
        }
        #endregion PaymentConditionItem
        #region Commercial
        /// <summary>
        /// Commercials convert with no rules.
        /// </summary>
        public static CommercialDao ToCommercialDao(this Commercial commercial)
        {
            return GenericAssembler.AssemblerToView<CommercialDao>(commercial);
        }

        public static List<Commercial> ToCommercialsList(this List<CommercialDao> commercialsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<Commercial>(commercialsDaoList).ToList();
        }
        #endregion Commercial

        #region ProductPrice
        /// <summary>
        /// Product prices convert with no rules, and no ProductDao pair is passed.
        /// </summary>
        public static ProductPriceDao ToProductPriceDao(this ProductPrice productPrice)
        {
            return GenericAssembler.AssemblerToView<ProductPriceDao>(productPrice);
        }

        public static List<ProductPrice> ToProductPricesList(this List<ProductPriceDao> productPricesDaoList)
        {
            return GenericAssembler.AssemblerToDBList<ProductPrice>(productPricesDaoList).ToList();
        }
        #endregion ProductPrice

        #region ProductFamily
        /// <summary>
        /// This second ProductFamily region adds the to-Dao direction.
        /// </summary>
        public static ProductFamilyDao ToProductFamilyDao(this ProductFamily productFamily)
        {
            return GenericAssembler.AssemblerToView<ProductFamilyDao>(productFamily);
        }

        /// <summary>
        /// This makes the same AssemblerToDBList call as ToProductsFamilies above.
        /// </summary>
        public static List<ProductFamily> ToProductFamilysList(this List<ProductFamilyDao> productFamilysDaoList)
        {
            return GenericAssembler.AssemblerToDBList<ProductFamily>(productFamilysDaoList).ToList();
        }
        #endregion ProductFamily

        #region Counter
        /// <summary>
        /// Counters convert with no rules.
        /// </summary>
        public static CounterDao ToCounterDao(this Counter counter)
        {
            return GenericAssembler.AssemblerToView<CounterDao>(counter);
        }

        public static List<Counter> ToCountersList(this List<CounterDao> countersDaoList)
        {
            return GenericAssembler.AssemblerToDBList<Counter>(countersDaoList).ToList();
        }
        #endregion

        #region StockMovement
        /// <summary>
        /// StockMovement here is the Service.Data type chosen by the using alias. Going to the Dao
        /// passes no rules.
        /// </summary>
        public static StockMovementDao ToStockMovementDao(this StockMovement stockMovement)
        {
            return GenericAssembler.AssemblerToView<StockMovementDao>(stockMovement);
        }

        public static List<StockMovement> ToStockMovementsList(this List<StockMovementDao> stockMovementsDaoList)
        {
            // This is the only ProductDao to Product pair in the class; product lists themselves
            // use the family and tax pairs instead.
            var assemblerRules = new Dictionary<Type, Type>
            {
                {typeof (ProductDao), typeof (Product)}
            };
            return GenericAssembler.AssemblerToDBList<StockMovement>(stockMovementsDaoList, assemblerRules).ToList();
        }
        #endregion StockMovement

        #region SalesState
        /// <summary>
        /// Sales state rows come only from the Dal; there is no to-Dao method.
        /// </summary>
        public static List<SalesState> ToSalesStateList(this List<SalesStateDao> salesstateDaoList)
        {
            return GenericAssembler.AssemblerToDBList<SalesState>(salesstateDaoList).ToList();
        }
        #endregion SalesState

        #region TavRasState
        /// <summary>
        /// Like sales states, this conversion runs one way only and passes no rules.
        /// </summary>
        public static List<TavRasState> ToTavRasStateList(this List<TavRasStateDao> tavRasStateDaoList)
        {
            return GenericAssembler.AssemblerToDBList<TavRasState>(tavRasStateDaoList).ToList();
        }
        #endregion TavRasState

        #region OrderState
        /// <summary>
        /// Order states also convert one way only.
        /// </summary>
        public static List<OrderState> ToOrderStateList(this List<OrderStateDao> orderStateDaoList)
        {
            return GenericAssembler.AssemblerToDBList<OrderState>(orderStateDaoList).ToList();
        }
        #endregion OrderState

        #region Feature
        /// <summary>
        /// Features convert with no rules.
        /// </summary>
        public static FeatureDao ToFeatureDao(this Feature feature)
        {
            return GenericAssembler.AssemblerToView<FeatureDao>(feature);
        }

        public static List<Feature> ToFeaturesList(this List<FeatureDao> featuresDaoList)
        {
            return GenericAssembler.AssemblerToDBList<Feature>(featuresDaoList).ToList();
        }
        #endregion Feature

        #region FeatureRight
        /// <summary>
        /// Feature rights convert with no rules, and no FeatureDao pair is passed with them.
        /// </summary>
        public static FeatureRightDao ToFeatureRightDao(this FeatureRight featureRight)
        {
            return GenericAssembler.AssemblerToView<FeatureRightDao>(featureRight);
        }

        public static List<FeatureRight> ToFeatureRightsList(this List<FeatureRightDao> featureRightsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<FeatureRight>(featureRightsDaoList).ToList();
        }
        #endregion FeatureRight

        #region User
        /// <summary>
        /// Unlike ToUser below, this direction still goes through GenericAssembler, so which
        /// properties reach UserDao is decided there rather than by a list in this file.
        /// </summary>
        public static UserDao ToUserDao(this User user)
        {
            return GenericAssembler.AssemblerToView<UserDao>(user);
        }

        /// <summary>
        /// Maps a user field by field instead of going through GenericAssembler. Only the
        /// properties listed here reach the service object, so a property added to UserDao stays
        /// unset until it is added below. Password and Salt are copied too, so anything that returns
        /// this object carries the stored password value, and saving it back keeps the login working.
        /// </summary>
        public static User ToUser(this UserDao user)
        {
            // Every value is read from the argument, so a null user throws NullReferenceException
            // before any User is built.
            return new User
            {
                Id = user.Id,
                Login = user.Login,
                Name = user.Name,
                Function = user.Function,
                Email = user.Email,
                Phone = user.Phone,
                IsAdmin = user.IsAdmin,
                IsBlocked = user.IsBlocked,
                CompanyIds = user.CompanyIds,
                Password = user.Password,
                Salt = user.Salt
            };
        }

        /// <summary>
        /// Select(ToUser) applies the hand mapping to each element in order. A null list makes
        /// Select throw ArgumentNullException, and a null element fails inside ToUser.
        /// </summary>
        public static List<User> ToUsersList(this List<UserDao> usersDaoList)
        {
            return usersDaoList.Select(ToUser).ToList();
        }
        #endregion User

        #region CustomerInvoiceOtherTaxe
        /// <summary>
        /// Other taxes on customer invoices convert with no rules; no OtherTaxeDao pair is passed.
        /// </summary>
        public static CustomerInvoiceOtherTaxeDao ToCustomerInvoiceOtherTaxeDao(this CustomerInvoiceOtherTaxe customerInvoiceOtherTaxe)
        {
            return GenericAssembler.AssemblerToView<CustomerInvoiceOtherTaxeDao>(customerInvoiceOtherTaxe);
        }

        public static List<CustomerInvoiceOtherTaxe> ToCustomerInvoiceOtherTaxesList(
            this List<CustomerInvoiceOtherTaxeDao> customerInvoiceOtherTaxesDaoList)
        {
            return GenericAssembler.AssemblerToDBList<CustomerInvoiceOtherTaxe>(customerInvoiceOtherTaxesDaoList).ToList();
        }
        #endregion CustomerInvoiceOtherTaxe
        #region OtherTaxe
        /// <summary>
        /// Other taxes themselves convert with no rules in both directions shown.
        /// </summary>
        public static OtherTaxeDao ToOtherTaxeDao(this OtherTaxe otherTaxe)
        {
            return GenericAssembler.AssemblerToView<OtherTaxeDao>(otherTaxe);
        }

        public static List<OtherTaxe> ToOtherTaxesList(this List<OtherTaxeDao> otherTaxesDaoList)
        {
            return GenericAssembler.AssemblerToDBList<OtherTaxe>(otherTaxesDaoList).ToList();
        }
        #endregion OtherTaxe
        #region SupplierInvoiceOtherTaxe
        /// <summary>
        /// Supplier invoice taxes mirror the customer invoice ones and also use no rules.
        /// </summary>
        public static SupplierInvoiceOtherTaxeDao ToSupplierInvoiceOtherTaxeDao(this SupplierInvoiceOtherTaxe supplierInvoiceOtherTaxe)
        {
            return GenericAssembler.AssemblerToView<SupplierInvoiceOtherTaxeDao>(supplierInvoiceOtherTaxe);
        }

        public static List<SupplierInvoiceOtherTaxe> ToSupplierInvoiceOtherTaxesList(
            this List<SupplierInvoiceOtherTaxeDao> supplierInvoiceOtherTaxesDaoList)
        {
            return GenericAssembler.AssemblerToDBList<SupplierInvoiceOtherTaxe>(supplierInvoiceOtherTaxesDaoList).ToList();
        }
        #endregion SupplierInvoiceOtherTaxe
        #region ProductAttach
        /// <summary>
        /// Product attachments convert with no rules.
        /// </summary>
        public static ProductAttachDao ToProductAttachDao(this ProductAttach productAttach)
        {
            return GenericAssembler.AssemblerToView<ProductAttachDao>(productAttach);
        }

        public static List<ProductAttach> ToProductAttachsList(this List<ProductAttachDao> productAttachsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<ProductAttach>(productAttachsDaoList).ToList();
        }
        #endregion ProductAttach

        #region Statics

        /// <summary>
        /// The three ToStatics overloads differ only in argument type, so the compiler picks one
        /// from the Dao passed in. Data. resolves to MiteNia.Gestion.Service.Data from this
        /// namespace.
        /// </summary>
        public static Data.Statics ToStatics(this StaticsDao statics)
        {

            return GenericAssembler.AssemblerToView<Data.Statics>(statics);
        }

        /// <summary>
        /// A QuotationStaticsDao argument selects this overload and yields a QuotationStatics.
        /// </summary>
        public static Data.QuotationStatics ToStatics(this QuotationStaticsDao statics)
        {

            return GenericAssembler.AssemblerToView<Data.QuotationStatics>(statics);
        }

        /// <summary>
        /// A StaticsResumeDao argument selects this overload and yields a StaticsResume.
        /// </summary>
        public static Data.StaticsResume ToStatics(this StaticsResumeDao statics)
        {

            return GenericAssembler.AssemblerToView<Data.StaticsResume>(statics);
        }

        /// <summary>
        /// Top products come back as a list, with no rules.
        /// </summary>
        public static List<TopProduct> ToTopProductList(this List<TopProductDao> topProductDaos)
        {
            return GenericAssembler.AssemblerToDBList<TopProduct>(topProductDaos).ToList();
        }

        /// <summary>
        /// Product history rows map with no rules.
        /// </summary>
        public static List<ProductHistory> ToProductHistoryList(this List<ProductHistoryDao> daos)
        {
            return GenericAssembler.AssemblerToDBList<ProductHistory>(daos).ToList();
        }
        /// <summary>
        /// Sales margin rows map with no rules.
        /// </summary>
        public static List<ProductSalesMargin> ToProductMarginList(this List<ProductSalesMarginDao> daos)
        {
            return GenericAssembler.AssemblerToDBList<ProductSalesMargin>(daos).ToList();
        }

        #endregion

        #region TradeCommission
        /// <summary>
        /// Trade commissions convert with no rules.
        /// </summary>
        public static TradeCommissionDao ToTradeCommissionDao(this TradeCommission tradeCommission)
        {
            return GenericAssembler.AssemblerToView<TradeCommissionDao>(tradeCommission);
        }

        public static List<TradeCommission> ToTradeCommissionsList(
            this List<TradeCommissionDao> tradeCommissionsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<TradeCommission>(tradeCommissionsDaoList).ToList();
        }

        /// <summary>
        /// The single pair covers CalculatedDetails, which the using alias fixes to the
        /// Service.Data type. This is the only statistics-style list in the class that passes a
        /// rule.
        /// </summary>
        public static List<CalculatedCommercialCommission> ToCalculatedList(this List<CalculatedCommercialCommissionDao> daoList)
        {
            var assemblerRules = new Dictionary<Type, Type>
            {
                {typeof (CalculatedDetailsDao), typeof (CalculatedDetails)}
            };

            return GenericAssembler.AssemblerToDBList<CalculatedCommercialCommission>(daoList, assemblerRules).ToList();
        }
        #endregion TradeCommission
        #region TradeCommissionItem
        /// <summary>
        /// Commission items convert with no rules.
        /// </summary>
        public static TradeCommissionItemDao ToTradeCommissionItemDao(this TradeCommissionItem tradeCommissionItem)
        {
            return GenericAssembler.AssemblerToView<TradeCommissionItemDao>(tradeCommissionItem);
        }

        public static List<TradeCommissionItem> ToTradeCommissionItemsList(
            this List<TradeCommissionItemDao> tradeCommissionItemsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<TradeCommissionItem>(tradeCommissionItemsDaoList).ToList();
        }
        #endregion TradeCommissionItem
        #region CompanyPreferences
        /// <summary>
        /// Company preferences convert with no rules.
        /// </summary>
        public static CompanyPreferencesDao ToCompanyPreferencesDao(this CompanyPreferences companyPreferences)
        {
            return GenericAssembler.AssemblerToView<CompanyPreferencesDao>(companyPreferences);
        }

        public static List<CompanyPreferences> ToCompanyPreferencessList(
            this List<CompanyPreferencesDao> companyPreferencessDaoList)
        {
            return GenericAssembler.AssemblerToDBList<CompanyPreferences>(companyPreferencessDaoList).ToList();
        }
        #endregion CompanyPreferences
        #region ItemAttach
        /// <summary>
        /// Item attachments convert with no rules, like product attachments.
        /// </summary>
        public static ItemAttachDao ToItemAttachDao(this ItemAttach itemAttach)
        {
            return GenericAssembler.AssemblerToView<ItemAttachDao>(itemAttach);
        }

        public static List<ItemAttach> ToItemAttachsList(this List<ItemAttachDao> itemAttachsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<ItemAttach>(itemAttachsDaoList).ToList();
        }
        #endregion ItemAttach
        #region Audit
        /// <summary>
        /// Audit entries convert with no rules in both directions shown.
        /// </summary>
        public static AuditDao ToAuditDao(this Audit audit)
        {
            return GenericAssembler.AssemblerToView<AuditDao>(audit);
        }

        public static List<Audit> ToAuditsList(this List<AuditDao> auditsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<Audit>(auditsDaoList).ToList();
        }
        #endregion Audit
        #region PaymentItem
        /// <summary>
        /// Payment items carry no rules, and no PaymentModeDao pair is passed with them.
        /// </summary>
        public static PaymentItemDao ToPaymentItemDao(this PaymentItem paymentItem)
        {
            return GenericAssembler.AssemblerToView<PaymentItemDao>(paymentItem);
        }

        public static List<PaymentItem> ToPaymentItemsList(this List<PaymentItemDao> paymentItemsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<PaymentItem>(paymentItemsDaoList).ToList();
        }
        #endregion PaymentItem
        #region CustomerInvoiceOtherExpense
        /// <summary>
        /// Other expenses on customer invoices convert with no rules.
        /// </summary>
        public static CustomerInvoiceOtherExpenseDao ToCustomerInvoiceOtherExpenseDao(this CustomerInvoiceOtherExpense customerInvoiceOtherExpense)
        {
            return GenericAssembler.AssemblerToView<CustomerInvoiceOtherExpenseDao>(customerInvoiceOtherExpense);
        }

        public static List<CustomerInvoiceOtherExpense> ToCustomerInvoiceOtherExpensesList(
            this List<CustomerInvoiceOtherExpenseDao> customerInvoiceOtherExpensesDaoList)
        {
            return GenericAssembler.AssemblerToDBList<CustomerInvoiceOtherExpense>(customerInvoiceOtherExpensesDaoList).ToList();
        }
        #endregion CustomerInvoiceOtherExpense
        #region OtherExpense
        /// <summary>
        /// Other expenses themselves convert with no rules.
        /// </summary>
        public static OtherExpenseDao ToOtherExpenseDao(this OtherExpense otherExpense)
        {
            return GenericAssembler.AssemblerToView<OtherExpenseDao>(otherExpense);
        }

        public static List<OtherExpense> ToOtherExpensesList(this List<OtherExpenseDao> otherExpensesDaoList)
        {
            return GenericAssembler.AssemblerToDBList<OtherExpense>(otherExpensesDaoList).ToList();
        }
        #endregion OtherExpense
        #region Currency
        /// <summary>
        /// Currencies convert with no rules.
        /// </summary>
        public static CurrencyDao ToCurrencyDao(this Currency currency)
        {
            return GenericAssembler.AssemblerToView<CurrencyDao>(currency);
        }

        public static List<Currency> ToCurrencysList(this List<CurrencyDao> currencysDaoList)
        {
            return GenericAssembler.AssemblerToDBList<Currency>(currencysDaoList).ToList();
        }
        #endregion Currency
        #region PaymentDeadline
        /// <summary>
        /// Payment deadlines convert with no rules.
        /// </summary>
        public static PaymentDeadlineDao ToPaymentDeadlineDao(this PaymentDeadline paymentDeadline)
        {
            return GenericAssembler.AssemblerToView<PaymentDeadlineDao>(paymentDeadline);
        }

        public static List<PaymentDeadline> ToPaymentDeadlinesList(this List<PaymentDeadlineDao> paymentDeadlinesDaoList)
        {
            return GenericAssembler.AssemblerToDBList<PaymentDeadline>(paymentDeadlinesDaoList).ToList();
        }
        #endregion PaymentDeadline
        #region Projet
        /// <summary>
        /// The types are Project and ProjectDao, but the method names use Projet, so callers must
        /// write ToProjetDao and ToProjetsList.
        /// </summary>
        public static ProjectDao ToProjetDao(this Project projet)
        {
            return GenericAssembler.AssemblerToView<ProjectDao>(projet);
        }

        public static List<Project> ToProjetsList(this List<ProjectDao> projetsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<Project>(projetsDaoList).ToList();
        }
        #endregion Projet
    }
}
