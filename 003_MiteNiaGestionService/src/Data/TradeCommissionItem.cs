using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
    /// <summary>
    /// One step of a commission scale: Value applies up to Until.
    /// </summary>
    [DataContract]
    public class TradeCommissionItem
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int CommissionId { get; set; }

        [DataMember]
        public double Until { get; set; }

        [DataMember]
        public double Value { get; set; }
    }
}
