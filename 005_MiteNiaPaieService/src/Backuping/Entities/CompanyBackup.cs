using MiteNia.Paie.Dal.Dao;
using System.Collections.Generic;

namespace MiteNia.Paie.Service.Backuping.Entities
{
    /// <summary>
    /// This extends the company DAO with its child collections, so a single object holds the whole
    /// company tree for backup and restore.
    /// </summary>
    public class CompanyBackup : CompanyDao
    {
        public List<EmployeeBackup> Employees { get; set; }
        public List<ExerciceBackup> Exercices { get; set; }
        public List<FunctionDao> Functions { get; set; }
        public List<DepartementDao> Departements { get; set; }
        public List<CounterDao> Counters { get; set; }
        public List<EmployeeWorkStopingDao> EmployeeWorkStopings { get; set; }
        /// <summary>
        /// One settings profile per backup, though a company may have several.
        /// </summary>
        public SettingProfileBackup SettingProfile { get; set; }
        public List<CompanyBankDao> CompanyBanks { get; set; }
    }
}
