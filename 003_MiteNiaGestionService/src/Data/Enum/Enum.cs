using System;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;

namespace MiteNia.Gestion.Service.Data.Enum
{
    /// <summary>
    /// Indiquer le type de l'action
    /// </summary>
    public enum ActionEnum
    {
        /// <summary>
        /// Add
        /// </summary>
        Add = 0,

        /// <summary>
        /// Sub
        /// </summary>
        Sub = 1
    }

    /// <summary>
    /// Indiquer le type de l'adresse
    /// </summary>
    [DataContract]
    public enum AddressTypeEnum
    {
        /// <summary>
        /// ALL
        /// </summary>
        [EnumMember]
        ALL = 0,

        /// <summary>
        /// BILLING
        /// </summary>
        [EnumMember]
        BILLING = 1,

        /// <summary>
        /// SHIPPING
        /// </summary>
        [EnumMember]
        SHIPPING = 2
    }

    /// <summary>
    /// Type de prix en ligne de facture
    /// </summary>
    [DataContract]
    public enum ItemPriceTypeEnum
    {
        /// <summary>
        /// WithoutTaxAmount
        /// </summary>
        [EnumMember]
        WithoutTaxAmount = 0,

        /// <summary>
        /// Amount
        /// </summary>
        [EnumMember]
        Amount = 1
    }

    /// <summary>
    /// Indiquer le type de l'item
    /// </summary>
    [DataContract]
    public enum ItemStatusEnum
    {
        /// <summary>
        /// Draft (Brouillon)
        /// </summary>
        [EnumMember]
        Draft = 0,

        /// <summary>
        /// Validated (Valider)
        /// </summary>
        [EnumMember]
        Validated = 1,

        /// <summary>
        /// Edited (Editer)
        /// </summary>
        [EnumMember]
        Edited = 2,

        /// <summary>
        /// Refused (Refuser)
        /// </summary>
        [EnumMember]
        Refused = 3,

        /// <summary>
        /// Accepted (Accepter)
        /// </summary>
        [EnumMember]
        Accepted = 4,

        /// <summary>
        /// Paid (Payer)
        /// </summary>
        [EnumMember]
        Paid = 5,

        /// <summary>
        /// Transferred (Transferer)
        /// </summary>
        [EnumMember]
        Transferred = 6,

        /// <summary>
        /// Refunded (Rembourser)
        /// </summary>
        [EnumMember]
        Refunded = 7,

        /// <summary>
        /// ValidatedOrPaid (Payer ou Valider)
        /// </summary>
        [EnumMember]
        ValidatedOrPaid = 8,

        /// <summary>
        /// Closed (Clôturer)
        /// </summary>
        [EnumMember]
        Closed = 9,

        /// <summary>
        /// Invoiced (Facturer)
        /// </summary>
        [EnumMember]
        Invoiced = 10
    }

    /// <summary>
    /// Indiquer le type de l'item
    /// </summary>
    [DataContract]
    public enum ItemsEnum
    {
        /// <summary>
        /// SUPPLIER_ORDER
        /// </summary>
        [EnumMember]
        SupplierOrder = 0,

        /// <summary>
        /// SUPPLIER_INVOICE
        /// </summary>
        [EnumMember]
        SupplierInvoice,

        /// <summary>
        /// GOOD_RECEIPT
        /// </summary>
        [EnumMember]
        GoodReceipt,

        /// <summary>
        /// SUPPLIER_HAVE
        /// </summary>
        [EnumMember]
        SupplierHave,

        /// <summary>
        /// SUPPLIER_DEPOSITE
        /// </summary>
        [EnumMember]
        SupplierDeposite,

        /// <summary>
        /// SUPPLIER_REGULATION
        /// </summary>
        [EnumMember]
        SupplierRegulation,

        /// <summary>
        /// QUOTATION
        /// </summary>
        [EnumMember]
        Quotation,

        /// <summary>
        /// CUSTOMER_ORDER
        /// </summary>
        [EnumMember]
        CustomerOrder,

        /// <summary>
        /// CUSTOMER_INVOICE
        /// </summary>
        [EnumMember]
        CustomerInvoice,

        /// <summary>
        /// GOOD_DELIVERY
        /// </summary>
        [EnumMember]
        GoodDelivery,

        /// <summary>
        /// CUSTOMER_HAVE
        /// </summary>
        [EnumMember]
        CustomerHave,

        /// <summary>
        /// CUSTOMER_DEPOSITE
        /// </summary>
        [EnumMember]
        CustomerDeposite,

        /// <summary>
        /// CUSTOMER_REGULATION
        /// </summary>
        [EnumMember]
        CustomerRegulation,

        /// <summary>
        /// CUSTOMER
        /// </summary>
        [EnumMember]
        Customer,

        /// <summary>
        /// SUPPLIER
        /// </summary>
        [EnumMember]
        Supplier,

        /// <summary>
        /// COMMERCIAL
        /// </summary>
        [EnumMember]
        Commercial,

        /// <summary>
        /// STOCK_MOUVMENT
        /// </summary>
        [EnumMember]
        StockMouvment,

        /// <summary>
        /// PRODUCT
        /// </summary>
        [EnumMember]
        Product,

        /// <summary>
        /// PROJECT
        /// </summary>
        [EnumMember]
        Project,

        [EnumMember]
        None,

        [EnumMember]
        InvoiceState,

        [EnumMember]
        BLDetail,

        [EnumMember]
        Bank,
    }

    /// <summary>
    /// MovementTypeEnum
    /// </summary>
    [DataContract]
    public enum MovementTypeEnum
    {
        /// <summary>
        /// Entry
        /// </summary>
        [EnumMember]
        In = 1,

        /// <summary>
        /// Expenses
        /// </summary>
        [EnumMember]
        Out = 2,

        /// <summary>
        /// Internale
        /// </summary>
        [EnumMember]
        Internal = 3
    }

    /// <summary>
    /// OrderModelEnum
    /// </summary>
    [DataContract]
    public enum OrderModelEnum
    {
        /// <summary>
        /// Prix unitaire h.t taux de remise
        /// </summary>
        [EnumMember]
        UP_WT_TAV = 0,

        /// <summary>
        /// Prix unitaire h.t taux de remise TTC
        /// </summary>
        [EnumMember]
        UP_WT_TAV_TTC = 1,

        /// <summary>
        /// Custom
        /// </summary>
        [EnumMember]
        CUSTOM = 2,

        /// <summary>
        /// Prix unitaire h.t taux de remise TTC avec remise fixe
        /// </summary>
        [EnumMember]
        UP_WT_TAV_TTC_W_D = 3
    }

    /// <summary>
    /// PaymentAmountTypeEnum
    /// </summary>
    public enum PaymentAmountTypeEnum
    {
        /// <summary>
        /// Auto
        /// </summary>
        Auto,

        /// <summary>
        /// Custom
        /// </summary>
        Custom
    }

    /// <summary>
    /// PrecisionTypeEnum
    /// </summary>
    [DataContract]
    public enum PrecisionTypeEnum
    {
        /// <summary>
        /// Two digit
        /// </summary>
        [EnumMember]
        Two = 0,

        /// <summary>
        /// Three digit
        /// </summary>
        [EnumMember]
        Three = 1
    }

    /// <summary>
    /// ProductCategoryEnum
    /// </summary>
    [DataContract]
    public enum ProductCategoryEnum
    {
        /// <summary>
        /// Standard
        /// </summary>
        [EnumMember]
        Standard = 0,

        /// <summary>
        /// Customized
        /// </summary>
        [EnumMember]
        Customized = 1
    }

    /// <summary>
    /// QuotationStatusEnum
    /// </summary>
    [DataContract]
    public enum QuotationStatusEnum
    {
        /// <summary>
        /// Edited
        /// </summary>
        [EnumMember]
        Edited = 0,

        /// <summary>
        /// Accepted
        /// </summary>
        [EnumMember]
        Accepted = 1,

        /// <summary>
        /// Rejected
        /// </summary>
        [EnumMember]
        Rejected = 2
    }

    /// <summary>
    /// TaxeTypeEnum
    /// </summary>
    [DataContract]
    public enum TaxeTypeEnum
    {
        /// <summary>
        /// Pourcentage
        /// </summary>
        [EnumMember]
        Rate = 0,

        /// <summary>
        /// Montant
        /// </summary>
        [EnumMember]
        Amount = 1
    }

    /// <summary>
    /// ThirdPartyFamilyTypeEnum
    /// </summary>
    [DataContract]
    public enum ThirdPartyFamilyTypeEnum
    {
        /// <summary>
        /// Customer
        /// </summary>
        [EnumMember]
        CUSTOMER = 1,

        /// <summary>
        /// Supplier
        /// </summary>
        [EnumMember]
        SUPPLIER = 2
    }

    /// <summary>
    /// ThirdTypeEnum
    /// </summary>
    [DataContract]
    public enum ThirdTypeEnum
    {
        /// <summary>
        /// Root
        /// </summary>
        [EnumMember]
        Root = 0,

        /// <summary>
        /// Sub
        /// </summary>
        [EnumMember]
        Sub = 1
    }

    /// <summary>
    /// TradeCommissionBaseEnum
    /// </summary>
    [DataContract]
    public enum TradeCommissionBaseEnum
    {
        /// <summary>
        /// HT
        /// </summary>
        [EnumMember]
        WithoutTaxeAmount = 0,

        /// <summary>
        /// Article
        /// </summary>
        [EnumMember]
        Article = 1
    }

    /// <summary>
    /// Période
    /// </summary>
    [DataContract]
    public enum TradeCommissionTypeEnum
    {
        /// <summary>
        /// Permanence
        /// </summary>
        [EnumMember]
        Permanence = 0,

        /// <summary>
        /// Period
        /// </summary>
        [EnumMember]
        Period = 1
    }
}
