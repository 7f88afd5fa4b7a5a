/*
 * A serializable row of a top-product list: product id, designation and a whole-number quantity.
 */
using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
    /// <summary>
    /// Product ranked by quantity sold.
    /// </summary>
    [DataContract]
    public class TopProduct
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Designation { get; set; }

        [DataMember]
        public int Quantity { get; set; }
    }
}
