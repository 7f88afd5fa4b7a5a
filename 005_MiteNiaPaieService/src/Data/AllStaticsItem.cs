/*
 * Data contract for one labelled value: a Type string, a Designation string and a double Value.
 */
namespace MiteNia.Paie.Service.Data
{
    using System.Runtime.Serialization;

    [DataContract]
    public class AllStaticsItem
    {
        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public string Designation { get; set; }

        [DataMember]
        public double Value { get; set; }
    }
}
