/*
 * Supplier-side advance built on AdvanceBase, adding the supplier's Id, a nullable receipt Id and
 * nested order, receipt and invoice objects, all serialized, with nothing linking the Ids to the
 * objects.
 */
namespace MiteNia.Gestion.Service.Data
{
using System;
using System.Runtime.Serialization;
using global::MiteNia.Gestion.Service.Data;

    [DataContract]
    public class SupplierAdvance : AdvanceBase
    {
        [DataMember]
        public int SupplierId { get; set; }
        [DataMember]
        public Nullable<int> ReceiptId { get; set; }
        [DataMember]
        public SupplierOrder Order { get; set; }
        [DataMember]
        public GoodReceipt Receipt { get; set; }
        [DataMember]
        public SupplierInvoice Invoice { get; set; }
    }
}
