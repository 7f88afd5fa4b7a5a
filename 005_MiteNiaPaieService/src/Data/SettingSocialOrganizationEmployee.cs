/*
 * Per-payslip row for one social organization. BulletinId and SocialOrganizationId pick the pair,
 * SalaryShare and EmployerContribution hold that payslip's figures and IsActivated switches it on
 * or off. The nested SettingSocialOrganization can carry the definition itself alongside its Id.
 */
using System;
using System.Runtime.Serialization;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal;

namespace MiteNia.Paie.Service.Data
{
    [DataContract]
    public class SettingSocialOrganizationEmployee
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid SocialOrganizationId { get; set; }

        [DataMember]
        public Guid BulletinId { get; set; }

        [DataMember]
        public double SalaryShare { get; set; }

        [DataMember]
        public double EmployerContribution { get; set; }

        [DataMember]
        public bool IsActivated { get; set; }

        [DataMember]
        public SettingSocialOrganization SettingSocialOrganization { get; set; }

    
        
    }
}
