/*
 * Company exercise row extended with its periods and the holiday, stock-option and saving rows
 * tied to it. It sits one level below CompanyBackup.Exercices.
 */
using MiteNia.Paie.Dal.Dao;
using System.Collections.Generic;

namespace MiteNia.Paie.Service.Backuping.Entities
{
    public class ExerciceBackup : CompanyExerciceDao
    {
        public List<PeriodBackup> Periods { get; set; }
        public List<EmployeeExerciceHolidayDao> EmployeeExerciceHolidays { get; set; }
        public List<ExerciceStockOptionDao> ExerciceStockOptions { get; set; }
        public List<ExerciceSavingDao> ExerciceSavings { get; set; }
        public List<EmployeeHolidayDao> Holidays { get; set; }

    }
}
