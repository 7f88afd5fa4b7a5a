/*
 * Serializable paging state sent with lists: page size, page number, total count and aggregate
 * amounts.
 */
using System.Runtime.Serialization;

namespace MiteNia.Common.Communication
{
    [DataContract]
    public class Pagination
    {
        /// <summary>
        /// The 200 default applies to instances built with new; DataContractSerializer does not run
        /// initializers when deserializing.
        /// </summary>
        [DataMember]
        public int Size { get; set; } = 200;
        [DataMember]
        public int Page { get; set; }
        [DataMember]
        public int Total { get; set; }

        [DataMember]
        public double TotalWithoutTaxAmount { get; set; }
        [DataMember]
        public double TotalTavAmount { get; set; }
        [DataMember]
        public double TotalTTC { get; set; }

        [DataMember]
        public double TotalAdvancePayment { get; set; }

        [DataMember]
        public double TotalDiscount { get; set; }
    }
}
