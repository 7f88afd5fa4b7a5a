/*
 * Serializable link between a product and a supplier, with the supplier's own reference and buying
 * price; it holds both SupplierId and a nested Supplier object, and the class does not keep the
 * two in step.
 */
namespace MiteNia.Gestion.Service.Data
{
using System;
using System.Runtime.Serialization;

    [DataContract]
    public class ProductSupplier
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public int ProductId { get; set; }
        [DataMember]
        public int SupplierId { get; set; }
        [DataMember]
        public string SupplierReference { get; set; }
        [DataMember]
        public double BuyingPrice { get; set; }
        [DataMember]
        public Nullable<int> UserId { get; set; }
        [DataMember]
        public Supplier Supplier { get; set; }
    }
}
