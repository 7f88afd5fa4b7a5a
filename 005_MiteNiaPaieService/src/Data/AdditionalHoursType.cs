/*
 * Data contract for a kind of additional hours, giving a Designation and a numeric Rate.
 */
namespace MiteNia.Paie.Service.Data
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class AdditionalHoursType
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Designation { get; set; }

        [DataMember]
        public double Rate { get; set; }
    }
}
