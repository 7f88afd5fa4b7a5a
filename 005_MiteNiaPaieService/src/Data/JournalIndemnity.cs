/*
 * Serializable journal line that pairs an accounting account and designation with a double Value
 * and the IskindBenefit flag, all set by callers.
 */
using System;
using System.Runtime.Serialization;

namespace MiteNia.Paie.Service.Data
{
    [DataContract]
    public class JournalIndemnity
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string AccountingAccount { get; set; }

        [DataMember]
        public string Designation { get; set; }

        [DataMember]
        public double Value { get; set; }
        [DataMember]
        public bool IskindBenefit { get; set; }
    }
}
