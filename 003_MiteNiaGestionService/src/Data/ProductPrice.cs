/*
 * Serializable price tier tying a product and a third party to an int Quantity and a Price;
 * ProductId and ThirdPartyId are plain ints that default to 0 when unset, while UserId may be
 * null.
 */
namespace MiteNia.Gestion.Service.Data
{
using System;
using System.Runtime.Serialization;

    [DataContract]
    public class ProductPrice
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public int Quantity { get; set; }
        [DataMember]
        public double Price { get; set; }
        [DataMember]
        public int ProductId { get; set; }
        [DataMember]
        public int ThirdPartyId { get; set; }
        [DataMember]
        public Nullable<int> UserId { get; set; }
    }
}
