/*
 * Data-contract header of a settings profile: the owning CompanyId, a label, a description, a date
 * and an IsDefault flag. The other Setting types point back to it through their ProfileId.
 */
using System;
using System.Runtime.Serialization;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal;

namespace MiteNia.Paie.Service.Data
{
    [DataContract]
    public class SettingProfile
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid CompanyId { get; set; }

        [DataMember]
        public string Designation { get; set; }

        [DataMember]
        public string Description { get; set; }
        
        [DataMember]
        public DateTime Date { get; set; }
        
        [DataMember]
        public bool IsDefault { get; set; }

        
    }
}
