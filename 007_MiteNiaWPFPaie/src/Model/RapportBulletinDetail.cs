using System.Collections.Generic;
using MiteNia.Paie.Service.Data;

namespace MiteNia.WPF.Paie.Model
{
    /// <summary>
    /// What a printed payslip needs: the company, the payslip and its year-to-date totals,
    /// the employee, the payslip lines and the leave balance.
    /// </summary>
    public class RapportBulletinDetail
    {
        public Company Company { get; set; }
        public EmployeeBulletin Bulletin { get; set; }
        public EmployeeBulletin Annual { get; set; }
        public Employee Employee { get; set; }
        public List<BulletinDetailLine> Details { get; set; }
        public EmployeeExerciceHoliday Holidays { get; set; }
    }
}
