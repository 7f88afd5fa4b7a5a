/*
 * Data contract for a number of additional hours on a date, linked to a bulletin and to a type.
 */
namespace MiteNia.Paie.Service.Data
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class AdditionalHours
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid TypeId { get; set; }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public Guid BulletinId { get; set; }

        [DataMember]
        public double Number { get; set; }

        /// <summary>
        /// Type embeds the whole AdditionalHoursType next to TypeId; the class does not keep the
        /// two in step.
        /// </summary>
        [DataMember]
        public AdditionalHoursType Type { get; set; }
    }
}
