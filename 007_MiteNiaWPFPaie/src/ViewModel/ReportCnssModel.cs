/*
 * A flat row of employer, employee and contribution figures for a social-security report, held in
 * settable string and double properties. Nothing is computed: Total and every amount are stored
 * exactly as assigned.
 */
namespace MiteNia.WPF.Paie.ViewModel
{
    class ReportCnssModel
    {
        public string EmployerName { get; set; }

        public string CnssNumber { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string CNSS { get; set; }

        public string CIN { get; set; }

        public string Matricule { get; set; }

        public double SalaryBenefit { get; set; }

        public double EmployeeBenefit { get; set; }

        public double FamilyAllowances { get; set; }

        public double ProfessionalTraining { get; set; }

        public double SalaryWithOutCeiling { get; set; }

        public double Ceiling { get; set; }

        public double JobLostSalaryTax { get; set; }

        public double JobLostEmployerTax { get; set; }

        public double AmoSolidarity { get; set; }

        public double AmoWage { get; set; }

        public double AmoEmployer { get; set; }

        public double NumberOfDays { get; set; }

        public double Total { get; set; }

        public string Period { get; set; }
    }
}
