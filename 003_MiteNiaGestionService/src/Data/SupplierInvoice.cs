/*
 * A SupplierOrderBase invoice with its own item list, a nullable receipt date, nullable order and
 * receipt Ids, and an OtherTaxes total stored as a single double.
 */
namespace MiteNia.Gestion.Service.Data
{
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

    [DataContract]
    public class SupplierInvoice : SupplierOrderBase
    {
        [DataMember]
        public Nullable<System.DateTime> ReceiptDate { get; set; }
        [DataMember]
        public Nullable<int> OrderId { get; set; }
        [DataMember]
        public Nullable<int> ReceiptId { get; set; }
        [DataMember]
        public List<SupplierInvoiceItem> Items { get; set; }
        [DataMember]
        public double OtherTaxes { get; set; }
    }
}
