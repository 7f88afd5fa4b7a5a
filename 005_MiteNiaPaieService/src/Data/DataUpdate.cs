/*
 * Declares the data contracts the service exchanges about payroll bulletins, company exercises and
 * periods, rights, employee holidays, loans and work stoppages, yearly declarations and file
 * transfers. Every class is marked [DataContract] and each property [DataMember], so
 * DataContractSerializer carries exactly these properties. It uses their own names as wire names,
 * since no Name is given, so renaming a property changes the message format. The classes hold no
 * logic. They refer to one another through Guid fields such as CompanyId, ExerciceId, PeriodId,
 * EmployeeId and BulletinId, and several also carry the referenced object itself.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MiteNia.Paie.Service.Data.Enum;

namespace MiteNia.Paie.Service.Data
{
    /// <summary>
    /// Request holding the inputs for creating bulletins in one period. Employees can be given as
    /// bare ids in EmployeeIdsList or with their own figures in CreationEmployees. This class
    /// requires neither list, so a caller may send both, one or none, and a list that is not sent
    /// arrives as null.
    /// </summary>
    [DataContract]
    public class BulletinCreation
    {
        [DataMember]
        public Guid ExerciceId { get; set; }

        [DataMember]
        public Guid CompanyId { get; set; }

        [DataMember]
        public Guid PeriodId { get; set; }

        [DataMember]
        public BulletinBaseCreationEnum BulletinBaseCreation { get; set; }

        [DataMember]
        public PaymentTypeEnum PaymentType { get; set; }

        /// <summary>
        /// Nullable, so an absent order stays null rather than becoming 0, and readers have to tell
        /// the two apart.
        /// </summary>
        [DataMember]
        public int? Order { get; set; }

        /// <summary>
        /// StartDate and EndDate are not nullable, so a message without them yields
        /// DateTime.MinValue. Nothing here keeps StartDate at or before EndDate.
        /// </summary>
        [DataMember]
        public DateTime StartDate { get; set; }

        [DataMember]
        public DateTime EndDate { get; set; }

        [DataMember]
        public List<Guid> EmployeeIdsList { get; set; }

        [DataMember]
        public List<BulletinCreationEmployee> CreationEmployees { get; set; }

        [DataMember]
        public BulletinModeCreationEnum BulletinModeCreation { get; set; }
    }

    /// <summary>
    /// Per-employee figures for a bulletin run, naming the employee by the string EmployeeNumber
    /// rather than by a Guid as EmployeeIdsList does.
    /// </summary>
    [DataContract]
    public class BulletinCreationEmployee
    {
        [DataMember]
        public string EmployeeNumber { get; set; }

        [DataMember]
        public double NumberOfDays { get; set; }

        /// <summary>
        /// DataContractSerializer writes this dictionary as a list of key/value entries. Each Guid
        /// key holds a single amount, so two amounts for one key cannot both be kept.
        /// </summary>
        [DataMember]

        public Dictionary<Guid, double> Indemnites { get; set; }

        /// <summary>
        /// UnknownHolidays and UnknownAbsences are ints here, while EmployeeBulletin holds
        /// UnkownHolidays and UnknownAbsence as doubles. Copying from here to there loses nothing,
        /// but copying back truncates fractions, for example 1.5 becomes 1.
        /// </summary>
        [DataMember]
        public int UnknownHolidays { get; set; }

        [DataMember]
        public int UnknownAbsences { get; set; }

        [DataMember]
        public Double WorkedHolidays { get; set; }

        /// <summary>
        /// The overtime counts are three fixed members, one per suffix 25, 50 and 100. Another tier
        /// would need another member, since there is no list.
        /// </summary>
        [DataMember]
        public double AdditionalHours25 { get; set; }

        [DataMember]
        public double AdditionalHours50 { get; set; }

        [DataMember]
        public double AdditionalHours100 { get; set; }
    }

    /// <summary>
    /// One payment against a bulletin. BankId and Bank, and PaymentMethodId and PaymentMethod, are
    /// serialized separately, and setting one does not update the other, so senders keep each pair
    /// in step themselves.
    /// </summary>
    [DataContract]
    public class BulletinPayment
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid BulletinId { get; set; }

        [DataMember]
        public Guid BankId { get; set; }

        [DataMember]
        public Bank Bank { get; set; }

        [DataMember]
        public Guid PaymentMethodId { get; set; }

        [DataMember]
        public PaymentMethod PaymentMethod { get; set; }

        /// <summary>
        /// Agency and Account are free strings; this class checks no format.
        /// </summary>
        [DataMember]
        public string Agency { get; set; }

        [DataMember]
        public string Account { get; set; }

        [DataMember]
        public double Amount { get; set; }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public Employee Employee { get; set; }
    }

    /// <summary>
    /// Links a company to a bank by their ids and stores the account number and agency as plain
    /// strings.
    /// </summary>
    [DataContract]
    public class CompanyBank
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid CompanyId { get; set; }

        [DataMember]
        public Guid BankId { get; set; }

        [DataMember]
        public string AccountNumber { get; set; }

        [DataMember]
        public string Agency { get; set; }
    }

    /// <summary>
    /// StartDate and EndDate are nullable here, so an exercise can travel without bounds. Fenced
    /// and IsCurrent are independent flags, and nothing in this class stops two exercises of one
    /// company from both having IsCurrent set.
    /// </summary>
    [DataContract]
    public class CompanyExercice
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid CompanyId { get; set; }

        [DataMember]
        public DateTime? StartDate { get; set; }

        [DataMember]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// The initializer applies only when the object is built with new. DataContractSerializer
        /// runs no constructors or initializers when it reads a message, so an incoming message
        /// without this member leaves the enum's default value.
        /// </summary>
        [DataMember]
        public MonthsEnum CurrentPeriod { get; set; } = MonthsEnum.January;

        [DataMember]
        public bool Fenced { get; set; }

        [DataMember]
        public bool IsCurrent { get; set; }
    }

    /// <summary>
    /// One month of an exercise, tied to it by ExerciceId. BulletinNumber is an int that starts at
    /// 0 unless set.
    /// </summary>
    [DataContract]
    public class CompanyExercicePeriod
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid ExerciceId { get; set; }

        [DataMember]
        public int BulletinNumber { get; set; }

        [DataMember]
        public MonthsEnum Months { get; set; }

        [DataMember]
        public bool IsCurrent { get; set; }
    }

    /// <summary>
    /// Access level of one user on one company, carried both as CompanyId and UserId and as the
    /// Company and User objects, with no check that each pair matches.
    /// </summary>
    [DataContract]
    public class CompanyRight
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid CompanyId { get; set; }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public AccessTypeEnum Access { get; set; }

        [DataMember]
        public User User { get; set; }

        [DataMember]
        public Company Company { get; set; }
    }

    /// <summary>
    /// Declared with no access modifier, so the class is internal. Other assemblies cannot name it
    /// even though it is a data contract.
    /// </summary>
    [DataContract]
    class Dashboard
    {
        [DataMember]
        public List<Statics> SalaryEvolutionList { get; set; }
    }

    /// <summary>
    /// One employee's bulletin for a period. All salary totals, deductions, contributions and
    /// counters are stored doubles. The class does no arithmetic, so values such as NetSalary or
    /// TotalDeductions are whatever the sender set, and nothing ties them to GrossSalary or to the
    /// lists below.
    /// </summary>
    [DataContract]
    public class EmployeeBulletin
    {
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// PeriodId and Period are both serialized; the object is not filled from the id.
        /// </summary>
        [DataMember]
        public Guid PeriodId { get; set; }

        [DataMember]
        public CompanyExercicePeriod Period { get; set; }

        [DataMember]
        public Guid EmployeeId { get; set; }

        [DataMember]
        public DateTime StartDate { get; set; }

        [DataMember]
        public DateTime EndDate { get; set; }

        [DataMember]
        public bool IsValidated { get; set; }

        [DataMember]
        public bool IsEdited { get; set; }

        [DataMember]
        public double GrossSalary { get; set; }

        [DataMember]
        public double TaxableGrossSalary { get; set; }

        [DataMember]
        public double NetSalary { get; set; }

        [DataMember]
        public double IncomeTax { get; set; }

        [DataMember]
        public double TaxableNetSalary { get; set; }

        [DataMember]
        public double FixSalary { get; set; }

        [DataMember]
        public double BaseSalary { get; set; }

        [DataMember]
        public double TotalDeductions { get; set; }

        [DataMember]
        public double SeniorityAmount { get; set; }

        [DataMember]
        public double TotalWageShare { get; set; }

        [DataMember]
        public double TotalEmployerContribution { get; set; }

        [DataMember]
        public double NumberOfDays { get; set; }

        [DataMember]
        public double ProfessionalAbatementFee { get; set; }

        [DataMember]
        public double Bonus { get; set; }

        [DataMember]
        public double Indemnity { get; set; }

        [DataMember]
        public double SocialOrganization { get; set; }

        [DataMember]
        public double HomeLoan { get; set; }

        [DataMember]
        public double Advance { get; set; }

        [DataMember]
        public double NumberOfHoursPerDay { get; set; }

        [DataMember]
        public double AdditionalHoursAmount { get; set; }

        [DataMember]
        public double AdditionalHoursNumber { get; set; }

        /// <summary>
        /// PaymentType and Order have the same types as the members of the same names in
        /// BulletinCreation, so they can be copied across directly.
        /// </summary>
        [DataMember]
        public PaymentTypeEnum PaymentType { get; set; }

        [DataMember]
        public int? Order { get; set; }

        /// <summary>
        /// These lists are null unless set, and DataContractSerializer writes a null list as nil,
        /// so readers should not assume an empty list.
        /// </summary>
        [DataMember]
        public List<EmployeeBulletinHoliday> HolidaysList { get; set; }

        [DataMember]
        public List<AdditionalHours> AdditionalHoursList { get; set; }

        [DataMember]
        public List<SettingIndemnityBonusEmployee> IndemnityBonusList { get; set; }

        [DataMember]
        public List<SettingSocialOrganizationEmployee> SocialOrganizationsList { get; set; }

        [DataMember]
        public Employee Employee { get; set; }

        [DataMember]
        public BulletinCnss Cnss { get; set; }

        [DataMember]
        public double Round { get; set; }

        [DataMember]
        public double NumberOfHolidayPeerMounths { get; set; }

        [DataMember]
        public double Css { get; set; }

        /// <summary>
        /// Etag is carried like any other member; this class neither creates nor compares it.
        /// </summary>
        [DataMember]
        public Guid Etag { get; set; }

        [DataMember]
        public double UnkownHolidays { get; set; }

        [DataMember]
        public double UnknownAbsence { get; set; }

        /// <summary>
        /// Nullable, so a bulletin can travel without a contract type.
        /// </summary>
        [DataMember]
        public EmployeeContratTypeEnum? ContratTypeId { get; set; }

        [DataMember]
        public double CeilingFreshDeduction { get; set; }
		 
        [DataMember]
        public double HolidaysNumber { get; set; }

        [DataMember]
        public double WorkedHolidays { get; set; }
        
        [DataMember]
        public double FamilyAllowanceDeduction { get; set; }
    }

    /// <summary>
    /// A dated span attached to a bulletin by BulletinId. TypeId, HolidayId and RaisonId are all
    /// nullable, so a span can be sent without any of them.
    /// </summary>
    [DataContract]
    public class EmployeeBulletinHoliday
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid BulletinId { get; set; }

        [DataMember]
        public DateTime Start { get; set; }

        [DataMember]
        public DateTime End { get; set; }

        [DataMember]
        public HolidayTypeEnum? TypeId { get; set; }

        [DataMember]
        public Guid? HolidayId { get; set; }

        [DataMember]
        public HolidayRaisonEnum? RaisonId { get; set; }
    }

    /// <summary>
    /// A named category with a TaxValue double; no range is enforced here.
    /// </summary>
    [DataContract]
    public class EmployeeCategory
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public double TaxValue { get; set; }
    }

    /// <summary>
    /// Holiday counts for one employee in one exercise. LastYearHave, Taken and Acquired are stored
    /// as given, and nothing here computes a remaining balance from them.
    /// </summary>
    [DataContract]
    public class EmployeeExerciceHoliday
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid ExerciceId { get; set; }

        [DataMember]
        public Guid EmployeeId { get; set; }

        [DataMember]
        public double LastYearHave { get; set; }

        [DataMember]
        public double Taken { get; set; }

        [DataMember]
        public double Acquired { get; set; }

        /// <summary>
        /// Nullable, so a record can exist without a link to an earlier one.
        /// </summary>
        [DataMember]
        public Guid? LastExerciceHolidayId { get; set; }

        [DataMember]
        public Employee Employee { get; set; }
    }

    /// <summary>
    /// Unlike EmployeeWorkStoping, the dates here are not nullable, so a missing date arrives as
    /// DateTime.MinValue. Observation is free text.
    /// </summary>
    [DataContract]
    public class EmployeeHoliday
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid EmployeeId { get; set; }

        [DataMember]
        public DateTime StartDate { get; set; }

        [DataMember]
        public DateTime EndDate { get; set; }

        [DataMember]
        public HolidayRaisonEnum? RaisonId { get; set; }

        [DataMember]
        public HolidayTypeEnum? TypeId { get; set; }

        [DataMember]
        public Guid ExerciceId { get; set; }

        [DataMember]
        public string Observation { get; set; }

        [DataMember]
        public Employee Employee { get; set; }
    }

    /// <summary>
    /// Amount, Monthly and Rate are stored doubles. Nothing here derives the monthly figure from
    /// the amount and rate.
    /// </summary>
    [DataContract]
    public class EmployeeHomeLoan
    {   
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid EmployeeId { get; set; }

        [DataMember]
        public HomeLoanEnum TypeId { get; set; }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public double Amount { get; set; }

        [DataMember]
        public double Monthly { get; set; }

        [DataMember]
        public double Rate { get; set; }

        [DataMember]
        public DateTime? AutorisationDate { get; set; }

        [DataMember]
        public DateTime? ResidenceDate { get; set; }
    }

    /// <summary>
    /// One row of a loan, linked by HomeLoanId and placed by the int Order. Benefit, Principal and
    /// Balance are stored as given, with no check that Balance follows from the previous row.
    /// </summary>
    [DataContract]
    public class EmployeeHomeLoanItem
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public int Order { get; set; }

        [DataMember]
        public Guid HomeLoanId { get; set; }

        [DataMember]
        public DateTime Date { get; set; }
        
        [DataMember]
        public double Benefit { get; set; }

        [DataMember]
        public double Principal { get; set; }

        [DataMember]
        public double Balance { get; set; }
    }

    /// <summary>
    /// EmployeeRegime and EmployeeTag have the same shape but stay separate contracts, so their
    /// serialized type names differ.
    /// </summary>
    [DataContract]
    public class EmployeeRegime
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    [DataContract]
    public class EmployeeTag
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// Each of the four dates is nullable, as is BulletinId, so a stoppage can be recorded without
    /// an end or a bulletin. SituationId is a plain int while OldSituationId is the nullable enum,
    /// so converting between them is left to the readers.
    /// </summary>
    [DataContract]
    public class EmployeeWorkStoping
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid EmployeeId { get; set; }

        [DataMember]
        public DateTime? StartDate { get; set; }

        [DataMember]
        public DateTime? DeclarationDate { get; set; }

        [DataMember]
        public DateTime? EndDate { get; set; }

        [DataMember]
        public DateTime? ExpectedDate { get; set; }

        [DataMember]
        public int SituationId { get; set; }

        [DataMember]
        public EmployeeSituationEnum? OldSituationId { get; set; }

        [DataMember]
        public String Observation { get; set; }

        [DataMember]
        public Employee Employee { get; set; }

        [DataMember]
        public Guid? BulletinId { get; set; }
    }

    /// <summary>
    /// Carries no Id of its own; the shown members identify a record only by the EmployeeId and
    /// IndemnityBonusId pair.
    /// </summary>
    [DataContract]
    public class Exempt
    {
        [DataMember]
        public Guid EmployeeId { get; set; }

        [DataMember]
        public Guid IndemnityBonusId { get; set; }

        [DataMember]
        public string CodeEdi { get; set; }

        [DataMember]
        public double Amount { get; set; }
    }

    /// <summary>
    /// Main, Penalty, Surcharge and TotalMonths are independent stored doubles; TotalMonths is not
    /// computed from the others here. MonthsId and Date are nullable.
    /// </summary>
    [DataContract]
    public class ExerciceReceipt
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid ExerciceId { get; set; }

        [DataMember]
        public MonthsEnum? MonthsId { get; set; }

        [DataMember]
        public DateTime? Date { get; set; }

        [DataMember]
        public double Main { get; set; }

        [DataMember]
        public double Penalty { get; set; }

        [DataMember]
        public double Surcharge { get; set; }

        [DataMember]
        public double TotalMonths { get; set; }

        [DataMember]
        public Guid? PaymentMethodId { get; set; }

        [DataMember]
        public string Number { get; set; }
    }

    /// <summary>
    /// Identity fields, including Duration, are plain strings. Only the two amounts are numeric.
    /// </summary>
    [DataContract]
    public class ExerciceSaving
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid ExerciceId { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string Adresse { get; set; }

        [DataMember]
        public string City { get; set; }

        [DataMember]
        public string CIN { get; set; }

        [DataMember]
        public string ResidenceCardNumber { get; set; }

        [DataMember]
        public string PlanNumber { get; set; }

        [DataMember]
        public string Duration { get; set; }

        [DataMember]
        public DateTime? OpeningDate { get; set; }

        [DataMember]
        public double PaidContributionAmount { get; set; }

        [DataMember]
        public double IncomeTax { get; set; }
    }

    /// <summary>
    /// Share counts are ints, and prices, values and amounts are doubles. No member is derived from
    /// another, so SalarySupplement is whatever the sender put in.
    /// </summary>
    [DataContract]
    public class ExerciceStockOption
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid ExerciceId { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string Adresse { get; set; }

        [DataMember]
        public string CIN { get; set; }
        
        [DataMember]
        public string CNSS { get; set; }

        [DataMember]
        public string ResidenceCardNumber { get; set; }

        [DataMember]
        public string TaxIdentifier { get; set; }

        [DataMember]
        public string Organisme { get; set; }

        [DataMember]
        public int AcquiredSharesNumber { get; set; }

        [DataMember]
        public int DistributedSharesNumber { get; set; }

        [DataMember]
        public double BuyingPrice { get; set; }

        [DataMember]
        public DateTime? GrantDate { get; set; }

        [DataMember]
        public double GrantedSharesValue { get; set; }

        [DataMember]
        public DateTime? ExerciseOptionDate { get; set; }

        [DataMember]
        public double ExercisedOptionValue { get; set; }

        [DataMember]
        public double ContributionAmount { get; set; }

        [DataMember]
        public DateTime? TransferDate { get; set; }

        [DataMember]
        public int SoldedSharesNumber { get; set; }

        [DataMember]
        public double SalarySupplement { get; set; }
    }

    /// <summary>
    /// The whole file travels in Content. DataContractSerializer writes a byte[] as base64 in XML,
    /// so the message is about a third larger than the file, and all of it is held in memory.
    /// </summary>
    [DataContract]
    public class FileTransferRequest
    {
        [DataMember]
        public string Folder { get; set; }

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public byte[] Content { get; set; }
    }

    /// <summary>
    /// CreateAt is not nullable. ResponseStatus is a string rather than an enum, so callers compare
    /// its text.
    /// </summary>
    [DataContract]
    public class FileTransferResponse
    {
        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public DateTime CreateAt { get; set; }


        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string ResponseStatus { get; set; }
    }
}
