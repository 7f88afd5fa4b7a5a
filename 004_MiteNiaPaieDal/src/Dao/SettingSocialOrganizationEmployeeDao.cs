/*
 * Per-bulletin row for one social organization. It holds the salary and employer shares, an
 * activation flag, and the nested setting it refers to by SocialOrganizationId.
 */
using MiteNia.Paie.Dal.Interface;
using System;

namespace MiteNia.Paie.Dal.Dao
{
    public class SettingSocialOrganizationEmployeeDao
    {
        public Guid Id { get; set; }
        public Guid SocialOrganizationId { get; set; }
        public Guid BulletinId { get; set; }
        public double SalaryShare { get; set; }
        public double EmployerContribution { get; set; }
        public Boolean IsActivated { get; set; }
        public SettingSocialOrganizationDao SettingSocialOrganization { get; set; }
    }
}
