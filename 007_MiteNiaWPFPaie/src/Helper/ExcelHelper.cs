/*
 * Turns the first sheet of an imported spreadsheet into payroll Employee records. GetEmployees
 * first loads functions, departments, municipalities, the first basis setting and the regimes from
 * AppContext, then reads each data row by fixed column position. Dates and numbers are set only
 * when they parse, and reference columns go through the name-matching helpers. Family situation,
 * contract and payment type columns map to enums through exact French label lookups, and rows that
 * IsValide rejects are dropped.
 */
using ExcelDataReader;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Resources;
using Employee = MiteNia.Paie.Service.Data.Employee;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.WPF.Paie.Helper
{
    static class ExcelHelper
    {
        /// <summary>
        /// Labels expected in the contract column; GetContract compares with ==, so case, accents
        /// and spacing must match exactly, and an unknown label gives null.
        /// </summary>
        private static readonly List<ContractDesc> Contracts = new List<ContractDesc>()
        {
            new ContractDesc(){ Id = EmployeeContratTypeEnum.PERMANENT, Name = "Permanent"},
            new ContractDesc(){ Id = EmployeeContratTypeEnum.TRAINEE, Name = "Stagiaire"},
            new ContractDesc(){ Id = EmployeeContratTypeEnum.OCCASIONAL, Name = "Occasionnel"},
            new ContractDesc(){ Id = EmployeeContratTypeEnum.EXEMPT, Name = "Exonéré"},
            new ContractDesc(){ Id = EmployeeContratTypeEnum.ANAPEC_I, Name = "ANAPEC I"},
            new ContractDesc(){ Id = EmployeeContratTypeEnum.ANAPEC_II, Name = "ANAPEC II"},
            new ContractDesc(){ Id = EmployeeContratTypeEnum.ANAPEC_III, Name = "ANAPEC III"},
            new ContractDesc(){ Id = EmployeeContratTypeEnum.IDMAJ, Name = "IDMAJ"},
            new ContractDesc(){ Id = EmployeeContratTypeEnum.IncomeTaxeExempt, Name = "Exonéré IR"},
            new ContractDesc(){ Id = EmployeeContratTypeEnum.TemporaryTeacher, Name = "Vacataire"},
            new ContractDesc(){ Id = EmployeeContratTypeEnum.PhdStudent, Name = Statuts.PhdStudent},
        };

        internal class SituationDesc
        {
            internal FamilySituationEnum? Id;
            internal string Name;
        }

        internal class ContractDesc
        {
            internal EmployeeContratTypeEnum? Id;
            internal string Name;
        }

        internal class PayeDesc
        {
            internal PaymentTypeEnum? Id;
            internal string Name;
        }

        /// <summary>
        /// Returns null for a null dataset, otherwise a list that may be empty. Only Tables[0] is
        /// read, and every index below is a fixed column position, so inserting a column in the
        /// template shifts all the mappings.
        /// </summary>
        internal static async Task<List<Employee>> GetEmployees(this DataSet dataset)
        {
            if (dataset == null)
                return null;

            var employees = new List<Employee>();

            var functions = await AppContext.Current.GetFunctionsAsync();
            var departements = await AppContext.Current.GetDepartementsAsync();
            var municipalities = await AppContext.Current.GetMunicipalitiesAsync();
            var setting = (await AppContext.Current.GetSettingBasissAsync()).FirstOrDefault();
            var regimes = await AppContext.Current.GetEmployeeRegimesAsync();


            DataTable dataTable = dataset.Tables[0];
            foreach (DataRow row in dataTable.Rows)
            {
                // Rows at indices 0 to 7 are treated as header rows; data starts at the ninth row.
                if (dataTable.Rows.IndexOf(row) < 8)
                    continue;



                // The sex column maps only the exact text Femme to female and anything else,
                // blanks included, to male; the holidays-per-month value comes from the first
                // basis setting, or 0 when there is none.
                var employee = new Employee()
                {
                    Number = row[2].ToString(),
                    LastName = row[3].ToString(),
                    FirstName = row[4].ToString(),

                    TaxIdentifier = row[17].ToString(),
                    CIN = row[18].ToString(),
                    CNSS = row[19].ToString(),

                    SexeId = row[5].ToString() == "Femme" ? EmployeeSexeEnum.FEMALE : EmployeeSexeEnum.MALE,

                    AdresseLine1 = row[20].ToString(),
                    AdresseLine2 = row[21].ToString(),
                    Zip = row[23].ToString(),

                    NumberOfHolidayPeerMounths = setting?.NumberOfHolidayPeerMounths ?? 0,
                    Account = row[24].ToString(),
                    Email = row[26]?.ToString(),


                };

                // A blank or whitespace-only email is stored as null rather than as an empty
                // string.
                employee.Email = string.IsNullOrWhiteSpace(employee.Email) ? null : employee.Email;

                // An empty or unparseable cell leaves the property at its default instead of
                // rejecting the row; parsing follows the current culture.
                if (DateTime.TryParse(row[6].ToString(), out DateTime birthDate))
                    employee.BirthDate = birthDate;

                if (DateTime.TryParse(row[12].ToString(), out DateTime entryDate))
                    employee.EntryDate = entryDate;

                if (Double.TryParse(row[14].ToString(), out double salary))
                    employee.BaseSalary = salary;

                // A positive rate is scaled by 100 (0.2 becomes 20) and stored as the professional
                // abatement fee with no regime; a zero, negative or unparseable rate assigns the
                // first loaded regime instead, or null when there is none.
                if (Double.TryParse(row[16].ToString(), out double rate) && rate > 0)
                {
                    employee.ProfessionalAbatementFee = rate * 100;
                    employee.RegimeId = null;
                }
                else
                {
                    employee.RegimeId = regimes.FirstOrDefault()?.Id;
                }

                if (Int32.TryParse(row[9].ToString(), out int deductions))
                    employee.DeductionsNumber = deductions;

                if (Int32.TryParse(row[8].ToString(), out int children))
                    employee.ChildrenNumber = children;

                if (Int32.TryParse(row[25].ToString(), out int holliDay))
                    employee.ImportHolidaysBalance = holliDay;

                // Functions, departments and municipalities resolve to the first entity whose
                // lowercased name contains the trimmed cell text; a blank cell or no match gives
                // null.
                employee.FunctionId = functions.GetFunctionId(row[10].ToString());
                employee.FunctionId = employee.FunctionId == null ? null : employee.FunctionId;

                employee.DepartementId = departements.GetDepartementId(row[11].ToString());
                employee.DepartementId = employee.DepartementId == null ? null : employee.DepartementId;

                employee.MunicipalityId = municipalities.GetMunicipalityId(row[22].ToString());

                employee.FamilySituationId = GetSituation(row[7].ToString());

                employee.ContratTypeId = GetContract(row[13].ToString());

                employee.PaymentTypeId = GetCategory(row[15].ToString());

                if (employee.IsValide())
                    employees.Add(employee);
            }

            return employees;
        }

        /// <summary>
        /// A row is rejected only when first name, last name and entry date are all missing, so any
        /// one of them is enough to import a partly filled row.
        /// </summary>
        internal static bool IsValide(this Employee employee)
        {
            if (string.IsNullOrEmpty(employee.FirstName) && string.IsNullOrEmpty(employee.LastName) && !employee.EntryDate.HasValue)
                return false;

            return true;
        }

        /// <summary>
        /// Containment, not equality: a cell reading Dev matches the first name that contains it,
        /// so the result depends on list order; every entity Name must be non-null for the lambda
        /// to run.
        /// </summary>
        internal static Guid? GetFunctionId(this List<Function> functions, string match)
        {
            return string.IsNullOrWhiteSpace(match) ? null : functions.Where(a => a.Name.ToLower().Contains(match.Trim().ToLower())).FirstOrDefault()?.Id;
        }

        internal static Guid? GetDepartementId(this List<Departement> functions, string match)
        {
            return string.IsNullOrWhiteSpace(match) ? null : functions.Where(a => a.Name.ToLower().Contains(match.Trim().ToLower())).FirstOrDefault()?.Id;
        }

        /// <summary>
        /// Same containment rule and null handling as GetFunctionId.
        /// </summary>
        internal static Guid? GetMunicipalityId(this List<Municipality> municipalities, string match)
        {
            return string.IsNullOrWhiteSpace(match) ? null : municipalities.Where(a => a.Name.ToLower().Contains(match.Trim().ToLower()))?.FirstOrDefault()?.Id;
        }

        /// <summary>
        /// The label table is rebuilt on each call; the cell must equal one of these four labels
        /// exactly, otherwise null is returned.
        /// </summary>
        internal static FamilySituationEnum? GetSituation(string match)
        {
            var data = new List<SituationDesc>()
            {
                new SituationDesc(){ Id = FamilySituationEnum.SINGLE, Name = "Célibataire"},
                new SituationDesc(){ Id = FamilySituationEnum.MARRIED, Name = "Marié"},
                new SituationDesc(){ Id = FamilySituationEnum.DIVORCED, Name = "Dévorcé"},
                new SituationDesc(){ Id = FamilySituationEnum.WIDOWER, Name = "Veuf"},
            };

            return data.FirstOrDefault(a => a.Name == match)?.Id;
        }

        internal static EmployeeContratTypeEnum? GetContract(string match)
        {
            return Contracts.FirstOrDefault(a => a.Name == match)?.Id;
        }

        /// <summary>
        /// Payment-type labels are matched exactly, as in GetSituation; unmatched text gives null.
        /// </summary>
        internal static PaymentTypeEnum? GetCategory(string match)
        {
            var data = new List<PayeDesc>()
            {
                new PayeDesc(){ Id = PaymentTypeEnum.DAILY, Name = "Journalier"},
                new PayeDesc(){ Id = PaymentTypeEnum.WEEK, Name = "Semaine"},
                new PayeDesc(){ Id = PaymentTypeEnum.FORTNIGHT, Name = "Qaunzaine"},
                new PayeDesc(){ Id = PaymentTypeEnum.MONTHLY, Name = "Mensuel"},
            };

            return data.FirstOrDefault(a => a.Name == match)?.Id;
        }
    }
}
