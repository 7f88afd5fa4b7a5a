/*
 * Data contract for a company's dated period: start and end dates, a Fenced flag and an IsCurrent
 * flag, tied to its company by CompanyId.
 */
using System;
using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
    [DataContract]
    public class CompanyExercice
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int CompanyId { get; set; }

        [DataMember]
        public DateTime StartDate { get; set; }

        [DataMember]
        public DateTime EndDate { get; set; }

        [DataMember]
        public bool Fenced { get; set; }

        [DataMember]
        public bool IsCurrent { get; set; }
    }
}
