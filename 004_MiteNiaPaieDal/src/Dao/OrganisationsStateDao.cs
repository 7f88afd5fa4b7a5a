namespace MiteNia.Paie.Dal.Dao
{
    /// <summary>
    /// One line of the statement of a social organization: an employee's shares.
    /// </summary>
    public class OrganisationsStateDao
    {
        public string Designation { get; set; }

        public string Number { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string CIN { get; set; }

        public double SalaryShare { get; set; }

        public double EmployerContribution { get; set; }
    }
}
