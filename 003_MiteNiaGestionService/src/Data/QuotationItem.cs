/*
 * An OrderItemBase line that also records the Id of the quotation it belongs to.
 */
namespace MiteNia.Gestion.Service.Data
{
using System.Runtime.Serialization;
using global::MiteNia.Gestion.Service.Data;

    [DataContract]
    public class QuotationItem : OrderItemBase
    {
        [DataMember]
        public int QuotationId { get; set; }
    }
}
