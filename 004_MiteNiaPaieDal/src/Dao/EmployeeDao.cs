/*
 * Holds one employee record: identity, address, job, contract, family, pay, bank and status data,
 * all as settable properties with no logic. Lookups are stored twice, as a nullable Guid key and,
 * for four of them, as a nested object. Coded fields are nullable enums, so null means unset.
 */
using MiteNia.Common.Utilities;
using MiteNia.Paie.Dal.Dao.Enum;
using MiteNia.Paie.Dal.Interface;
using System;

namespace MiteNia.Paie.Dal.Dao
{
    public class EmployeeDao
    {
        public Guid Id { get; set; }

        public string Number { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string AdresseLine1 { get; set; }

        public string AdresseLine2 { get; set; }

        public Guid? MunicipalityId { get; set; }

        /// <summary>
        /// The four nested objects (municipality, function, department and payment method) carry
        /// IgnoreMapping, but their Guid keys do not. Any mapper that honours the attribute treats
        /// a key and its object differently.
        /// </summary>
        [IgnoreMapping]
        public MunicipalityDao Municipality { get; set; }

        public string Zip { get; set; }

        public string Phone { get; set; }

        public Guid? FunctionId { get; set; }

        [IgnoreMapping]
        public FunctionDao Function { get; set; }

        public DateTime? BirthDate { get; set; }

        public DateTime? EntryDate { get; set; }

        public DateTime? IssuedDate { get; set; }

        /// <summary>
        /// Five nullable enums are set here: contract type, sex, family situation, payment type and
        /// situation. Null keeps unset apart from real codes.
        /// </summary>
        public EmployeeContratTypeEnumDao? ContratTypeId { get; set; }

        public string Nationality { get; set; }

        public string CIN { get; set; }

        public string CNSS { get; set; }

        public string PoliceNumber { get; set; }

        public string CENumber { get; set; }
        public string PPRNumber { get; set; }

        public EmployeeSexeEnumDao? SexeId { get; set; }

        public FamilySituationEnumDao? FamilySituationId { get; set; }

        public int ChildrenNumber { get; set; }

        public int DeductionsNumber { get; set; }

        /// <summary>
        /// Nullable matters here because DAILY is 0. A non-nullable field would read a never-set
        /// value as DAILY, while null reads as unset.
        /// </summary>
        public PaymentTypeEnumDao? PaymentTypeId { get; set; }

        public bool IsTimetable { get; set; }

        public double Seniority { get; set; }

        public double Allowances { get; set; }

        public string Email { get; set; }

        public string Mobile { get; set; }

        public string Fax { get; set; }

        public double ProfessionalAbatementFee { get; set; }

        public Guid? DepartementId { get; set; }

        [IgnoreMapping]
        public DepartementDao Departement { get; set; }

        /// <summary>
        /// CompanyId and SettingProfileId are non-nullable Guids. An employee built without them
        /// holds Guid.Empty, not null.
        /// </summary>
        public Guid CompanyId { get; set; }

        public string TaxIdentifier { get; set; }

        public Guid SettingProfileId { get; set; }

        public double NetSalary { get; set; }

        public double GrossSalary { get; set; }

        public double BaseSalary { get; set; }

        public Guid? BankId { get; set; }

        public string Agency { get; set; }

        public string Account { get; set; }

        public string Domicile { get; set; }

        public Guid? PaymentMethodId { get; set; }

        [IgnoreMapping]
        public PaymentMethodDao PaymentMethod { get; set; }

        /// <summary>
        /// PaymentDay is an optional int; no day range is enforced in this class.
        /// </summary>
        public int? PaymentDay { get; set; }

        public EmployeeSituationEnumDao? SituationId { get; set; }

        public string PhotoUrl { get; set; }

        public DateTime? ReleaseDate { get; set; }

        public Guid Etag { get; set; }

        public double NumberOfHolidayPeerMounths { get; set; }

        public Guid? RegimeId { get; set; }

        /// <summary>
        /// Tags is a plain Guid array that starts null until assigned.
        /// </summary>
        public Guid[] Tags { get; set; }
    }
}
