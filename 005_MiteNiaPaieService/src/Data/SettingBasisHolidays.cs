/*
 * Serializable labelled period belonging to an exercice, with a required StartDate and a nullable
 * EndDate that may be absent.
 */
using System;
using System.Runtime.Serialization;

namespace MiteNia.Paie.Service.Data
{
    [DataContract]
    public class SettingBasisHolidays
    {
        [DataMember]
        public Guid Id { get; set; }
        [DataMember]
        public Guid ExerciceId { get; set; }
        [DataMember]
        public DateTime StartDate { get; set; }
        [DataMember]
        public DateTime? EndDate { get; set; }
        [DataMember]
        public string Label { get; set; }
    }
}
