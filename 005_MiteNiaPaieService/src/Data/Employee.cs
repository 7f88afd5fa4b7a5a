/*
 * Serializable employee record combining personal data, contract and family details, salary
 * figures and payment settings. Related entities travel both as nullable keys and as embedded
 * objects. DepartementName, FunctionName and PaymentMethodName are read from those embedded
 * objects when serialized, so they are null when the matching object was not loaded. Their setters
 * discard whatever a client sends back.
 */
using MiteNia.Paie.Service.Data.Enum;
using System;
using System.Runtime.Serialization;

namespace MiteNia.Paie.Service.Data
{
    [DataContract]
    public class Employee
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string Number { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string AdresseLine1 { get; set; }

        [DataMember]
        public string AdresseLine2 { get; set; }

        [DataMember]
        public Guid? MunicipalityId { get; set; }

        [DataMember]
        public Municipality Municipality { get; set; }

        [DataMember]
        public string Zip { get; set; }

        [DataMember]
        public string Phone { get; set; }

        [DataMember]
        public Guid? FunctionId { get; set; }

        [DataMember]
        public Function Function { get; set; }

        [DataMember]
        public DateTime? BirthDate { get; set; }


        [DataMember]
        public DateTime? EntryDate { get; set; }

        [DataMember]
        public DateTime? IssuedDate { get; set; }

        /// <summary>
        /// The enum-typed Id members (contract type, sex, family situation, payment type,
        /// situation) are nullable enums, not keys to other records.
        /// </summary>
        [DataMember]
        public EmployeeContratTypeEnum? ContratTypeId { get; set; }

        [DataMember]
        public string Nationality { get; set; }

        [DataMember]
        public string CIN { get; set; }

        [DataMember]
        public string CNSS { get; set; }

        [DataMember]
        public string PoliceNumber { get; set; }

        [DataMember]
        public string CENumber { get; set; }

        [DataMember]
        public string PPRNumber { get; set; }
        [DataMember]
        public EmployeeSexeEnum? SexeId { get; set; }

        [DataMember]
        public FamilySituationEnum? FamilySituationId { get; set; }

        /// <summary>
        /// ChildrenNumber and DeductionsNumber are plain ints, so an employee with no data for them
        /// reports 0 rather than null.
        /// </summary>
        [DataMember]
        public int ChildrenNumber { get; set; }

        [DataMember]
        public int DeductionsNumber { get; set; }

        [DataMember]
        public PaymentTypeEnum? PaymentTypeId { get; set; }

        [DataMember]
        public bool IsTimetable { get; set; }

        [DataMember]
        public double Seniority { get; set; }

        [DataMember]
        public double Allowances { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string Mobile { get; set; }

        [DataMember]
        public string Fax { get; set; }

        [DataMember]
        public double ProfessionalAbatementFee { get; set; }

        [DataMember]
        public Guid? DepartementId { get; set; }

        [DataMember]
        public Departement Departement { get; set; }

        /// <summary>
        /// Unlike DepartementId and FunctionId, CompanyId and SettingProfileId are non-nullable, so
        /// every serialized employee carries a value for both.
        /// </summary>
        [DataMember]
        public Guid CompanyId { get; set; }

        [DataMember]
        public string TaxIdentifier { get; set; }

        [DataMember]
        public Guid SettingProfileId { get; set; }


        /// <summary>
        /// Net, gross and base salary are stored values; this class does not compute one from
        /// another.
        /// </summary>
        [DataMember]
        public double NetSalary { get; set; }

        [DataMember]
        public double GrossSalary { get; set; }

        [DataMember]
        public double BaseSalary { get; set; }

        [DataMember]
        public bool? Eligible { get; set; }

        /// <summary>
        /// BankId has no matching embedded Bank object here, unlike Company.
        /// </summary>
        [DataMember]
        public Guid? BankId { get; set; }

        [DataMember]
        public string Agency { get; set; }

        [DataMember]
        public string Account { get; set; }

        [DataMember]
        public string Domicile { get; set; }

        [DataMember]
        public Guid? PaymentMethodId { get; set; }

        [DataMember]
        public PaymentMethod PaymentMethod { get; set; }

        /// <summary>
        /// PaymentDay is a nullable int with no range check here, so any value, including none, is
        /// accepted.
        /// </summary>
        [DataMember]
        public int? PaymentDay { get; set; }

        /// <summary>
        /// The empty setter gives the serializer the set accessor a data member needs while
        /// dropping incoming values; for example, an employee sent with only DepartementId and no
        /// Departement object yields DepartementName null.
        /// </summary>
        [DataMember]
        public string DepartementName { 
            get {
                return this.Departement != null ? this.Departement.Name : default(string);
            }
            set { }
        }

        /// <summary>
        /// Same pattern as DepartementName, reading Function.Name.
        /// </summary>
        [DataMember]
        public string FunctionName
        {
            get
            {
                return this.Function != null ? this.Function.Name : default(string);
            }
            set { }
        }

        /// <summary>
        /// Same pattern again, reading PaymentMethod.Name; assigning this property in code has no
        /// effect.
        /// </summary>
        [DataMember]
        public string PaymentMethodName
        {
            get
            {
                return this.PaymentMethod != null ? this.PaymentMethod.Name : default(string);
            }
            set { }
        }

        [DataMember]
        public EmployeeSituationEnum? SituationId { get; set; }

        [DataMember]
        public string PhotoUrl { get; set; }

        [DataMember]
        public DateTime? ReleaseDate { get; set; }

        /// <summary>
        /// Tags is an array that stays null until assigned.
        /// </summary>
        [DataMember]
        public Guid[] Tags { get; set; }
        [DataMember]
        public Guid Etag { get; set; }
        [DataMember]
        public double NumberOfHolidayPeerMounths { get; set; }
        [DataMember]
        public double ImportHolidaysBalance { get; set; }
        [DataMember]
        public Guid? RegimeId { get; set; }


    }
}
