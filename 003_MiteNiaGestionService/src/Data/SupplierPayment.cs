/*
 * A PaymentBase payment tied to a supplier both by SupplierId and by a nested Supplier object.
 */
namespace MiteNia.Gestion.Service.Data
{
using System.Runtime.Serialization;

    [DataContract]
    public class SupplierPayment : PaymentBase
    {
        [DataMember]
        public int SupplierId { get; set; }
        [DataMember]
        public Supplier Supplier { get; set; }
    }
}
