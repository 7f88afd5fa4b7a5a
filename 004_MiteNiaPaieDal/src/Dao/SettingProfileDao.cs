/*
 * Named settings profile of a company, with a date, a description and an IsDefault flag.
 */
using System;


namespace MiteNia.Paie.Dal.Dao
{
    public class SettingProfileDao
    {
        public Guid Id { get; set; }
        public Guid CompanyId { get; set; }
        public string Designation { get; set; }

        public string Description { get; set; }

        public DateTime Date { get; set; }

        public bool IsDefault { get; set; }
    }
}
