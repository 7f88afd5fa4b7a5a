/*
 * Plain row of a designation, a number, names, CIN and two amounts; unlike its neighbours it
 * carries no DataContract or DataMember attributes.
 */
namespace MiteNia.Paie.Service.Data
{
    public class OrganisationsState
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
