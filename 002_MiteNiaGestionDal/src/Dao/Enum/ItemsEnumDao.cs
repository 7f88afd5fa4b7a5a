/*
 * Lists supplier, customer and catalog item kinds, with explicit numbers so that integer casts map
 * to fixed members.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao.Enum
{
	public enum ItemsEnumDao
	{
        SupplierOrder = 0,
        SupplierInvoice = 1,
        GoodReceipt = 2,
        SupplierHave = 3,
        SupplierDeposite = 4,
        SupplierRegulation = 5,
        Quotation = 6,
        CustomerOrder = 7,
        CustomerInvoice = 8,
        GoodDelivery = 9,
        CustomerHave = 10,
        CustomerDeposite = 11,
        CustomerRegulation = 12,
        Customer = 13,
        Supplier = 14,
        Commercial = 15,
        StockMouvment = 16,
        Product = 17,
        /// <summary>
        /// No member uses 18, so casting 18 gives an unnamed value.
        /// </summary>
        PaymentMode = 19
	} 
}
