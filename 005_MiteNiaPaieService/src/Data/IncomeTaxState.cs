/*
 * Serializable, flattened row for an income-tax statement that copies employee identity fields and
 * one period's amounts into a single object. It holds plain values instead of embedded entities
 * (MunicipalityCode and FunctionName are strings), so it can be sent without loading related
 * records. The two lists at the end have internal setters, so only code in this assembly assigns
 * them, while the serializer can still fill them.
 */
using MiteNia.Paie.Service.Data.Enum;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MiteNia.Paie.Service.Data
{
    [DataContract]
    public class IncomeTaxState
    {
        [DataMember]
        public string Number { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public DateTime? EntryDate { get; set; }

        [DataMember]
        public DateTime? BirthDate { get; set; }

        [DataMember]
        public string AdresseLine1 { get; set; }

        [DataMember]
        public string AdresseLine2 { get; set; }

        [DataMember]
        public Guid? MunicipalityId { get; set; }

        [DataMember]
        public EmployeeContratTypeEnum? ContratTypeId { get; set; }

        [DataMember]
        public string CIN { get; set; }

        [DataMember]
        public string CNSS { get; set; }

        [DataMember]
        public string CENumber { get; set; }

        [DataMember]
        public string PPRNumber { get; set; }

        [DataMember]
        public string TaxIdentifier { get; set; }

        [DataMember]
        public FamilySituationEnum? FamilySituationId { get; set; }

        /// <summary>
        /// The abatement fee is kept both as a rate and as an amount; nothing here derives one from
        /// the other.
        /// </summary>
        [DataMember]
        public double ProfessionalAbatementFeeRate { get; set; }

        [DataMember]
        public double ProfessionalAbatementFee { get; set; }

        [DataMember]
        public int DeductionsNumber { get; set; }

        [DataMember]
        public double Seniority { get; set; }

        [DataMember]
        public DateTime? ReleaseDate { get; set; }

        [DataMember]
        public Guid? RegimeId { get; set; }
        [DataMember]
        public string MunicipalityCode { get; set; }
        /// <summary>
        /// BulletinId is nullable while EmployeeId is not, so a row always carries an employee key
        /// but may lack a bulletin.
        /// </summary>
        [DataMember]
        public Guid? BulletinId { get; set; }
        [DataMember]
        public Guid EmployeeId { get; set; }
        /// <summary>
        /// All amounts and counts are doubles, so fractional days and hours are allowed and an
        /// unset amount reads 0.
        /// </summary>
        [DataMember]
        public double NetSalary { get; set; }


        [DataMember]
        public double GrossSalary { get; set; }

        [DataMember]
        public double IncomeTax { get; set; }

        [DataMember]
        public double TaxableNetSalary { get; set; }
        [DataMember]
        public double TotalWageShare { get; set; }

        [DataMember]
        public double Indemnity { get; set; }

        [DataMember]
        public double Bonus { get; set; }

        [DataMember]
        public double NumberOfDays { get; set; }

        [DataMember]
        public double HomeLoan { get; set; }

        [DataMember]
        public double SocialOrganization { get; set; }

        [DataMember]
        public double AdditionalHoursNumber { get; set; }

        [DataMember]
        public double AdditionalHoursAmount { get; set; }
        [DataMember]
        public double BaseSalary { get; set; }

        [DataMember]
        public double NumberOfHoursPerDay { get; set; }

        [DataMember]
        public double TaxableGrossSalary { get; set; }

        [DataMember]
        public double Round { get; set; }

        [DataMember]
        public double Css { get; set; }
        [DataMember]
        public double CnssNumberOfDays { get; set; }
        /// <summary>
        /// FunctionName is a plain settable string here, unlike Employee.FunctionName, so whatever
        /// is assigned is serialized and kept on deserialization.
        /// </summary>
        [DataMember]
        public string FunctionName { get; set; }
        /// <summary>
        /// Null until code in this assembly assigns it; callers outside the assembly can read the
        /// list but not replace it.
        /// </summary>
        [DataMember]
        public List<Exempt> ExemptIndemnityBonusList { get; internal set; }
        [DataMember]
        public List<SettingSocialOrganizationEmployee> SocialOrganizationsList { get; internal set; }

    }
}
