namespace MiteNia.WPF.Paie.Model
{
    /// <summary>
    /// One line of a payslip as shown on screen and printed: a rubric with its base, rate,
    /// earning or deduction, and the employee's and employer's parts.
    /// </summary>
    public class BulletinDetailLine
    {
        public string Code { get; set; }
        public string Designation { get; set; }
        public double Base { get; set; }
        public double Rate { get; set; }
        public double Earning { get; set; }
        public double Deduction { get; set; }
        public double EmployeeRate { get; set; }
        public double EmployeeAmount { get; set; }
        public double EmployerRate { get; set; }
        public double EmployerAmount { get; set; }
    }
}
