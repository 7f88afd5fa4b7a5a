/*
 * Exercise period carrying its payslips in backup form and the employees they belong to, nested
 * under ExerciceBackup.Periods. It derives from CompanyExercicePeriod rather than a Dao type, and
 * its two lists are marked as data members.
 */
using MiteNia.Paie.Dal;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Backuping.Entities.Data;
using MiteNia.Paie.Service.Data;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MiteNia.Paie.Service.Backuping.Entities
{
    public class PeriodBackup : CompanyExercicePeriod 
    {
        public PeriodBackup()
        {
            
        }


        [DataMember]
        public List<BulletinBackup> Bulletins { get; set; }

        /// <summary>
        /// The employees of the period's payslips, one per payslip.
        /// </summary>
        [DataMember]
        public IEnumerable<Employee> Employees { get; set; }

    }
}
