/*
 * Serializable job function tied to a company by a required CompanyId; BackupId carries no
 * DataMember and is left out of the contract.
 */
using System;
using System.Runtime.Serialization;

namespace MiteNia.Paie.Service.Data
{
    [DataContract]
    public class Function
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public Guid CompanyId { get; set; }
        internal Guid BackupId { get; set; }
    }
}
