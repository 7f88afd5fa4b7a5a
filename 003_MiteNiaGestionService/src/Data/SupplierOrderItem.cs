/*
 * An OrderItemBase line linked to its supplier order by OrderId.
 */
namespace MiteNia.Gestion.Service.Data
{
using System.Runtime.Serialization;

    [DataContract]
    public class SupplierOrderItem : OrderItemBase
    {
        [DataMember]
        public int OrderId { get; set; }
    }
}
