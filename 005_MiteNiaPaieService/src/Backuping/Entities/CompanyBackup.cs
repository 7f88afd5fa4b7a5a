/*
 * Company row extended with everything a backup nests under it: employees, exercises, functions,
 * departments, counters, work stoppages, the settings profile, company banks and the extra pays.
 * The copy constructor fills the inherited CompanyDao columns first, and the lists are attached to
 * the new object afterwards.
 */
using MiteNia.Paie.Dal.Dao;
using System.Collections.Generic;
using System.Linq;

namespace MiteNia.Paie.Service.Backuping.Entities
{
    public class CompanyBackup : CompanyDao
    {
        public CompanyBackup()
        {
        }

        /// <summary>
        /// Starts from the company's own columns.
        /// </summary>
        public CompanyBackup(CompanyDao company)
        {
            // Only CompanyDao's public properties that are both readable and writable are copied,
            // so the list properties added by this class stay null and read-only columns are
            // skipped.
            foreach (var property in typeof(CompanyDao).GetProperties().Where(a => a.CanRead && a.CanWrite))
            {
                // Reference-typed values are assigned, not cloned. A null company makes GetValue
                // throw.
                property.SetValue(this, property.GetValue(company));
            }
        }

        public List<EmployeeBackup> Employees { get; set; }
        public List<ExerciceBackup> Exercices { get; set; }
        public List<FunctionDao> Functions { get; set; }
        public List<DepartementDao> Departements { get; set; }
        public List<CounterDao> Counters { get; set; }
        public List<EmployeeWorkStopingDao> EmployeeWorkStopings { get; set; }
        public SettingProfileBackup SettingProfile { get; set; }
        public List<CompanyBankDao> CompanyBanks { get; set; }
        /// <summary>
        /// Allowances and bonuses of the company's default settings profile.
        /// </summary>
        public List<SettingIndemnityBonusDao> AdditionalPays { get; set; }
    }
}
