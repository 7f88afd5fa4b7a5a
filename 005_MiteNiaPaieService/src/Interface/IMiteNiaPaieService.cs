/*
 * Declares the operations a client can call on the service over WCF, grouped into regions by
 * entity. Most groups follow one shape: a Get that takes optional parent ids as filters, a Save
 * for one record (sometimes with a List variant), and a Delete by Guid id. Nearly every operation
 * returns Task<ServiceMessage<T>> typed by its entity, so results travel in one wrapper. A few
 * return a bool, a string, an EmptyServiceMessage or a FileTransferRequest instead. Filters chain
 * parent to child, such as company to exercice to period, and profile to its Setting* records.
 */
using MiteNia.Common.Communication;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;

namespace MiteNia.Paie.Service.Interface
{
    /// <summary>
    /// This is the one contract shared by desktop and remote clients. Under WCF only members marked
    /// OperationContract can be called through a channel.
    /// </summary>
    [ServiceContract]
    public interface IMiteNiaPaieService
    {
        #region DatabaseServices

        /// <summary>
        /// Takes no arguments and returns a ServiceMessage&lt;string&gt;, so it can be called
        /// before any company, exercice or profile id is known.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<string>> Bing();

        /// <summary>
        /// It is synchronous, unlike the rest of the contract, so callers block until it returns.
        /// </summary>
        [OperationContract]
        bool CreateDatabaseIfNotExiste();

        /// <summary>
        /// It returns a plain bool rather than a ServiceMessage, so a caller gets no message text
        /// on failure.
        /// </summary>
        [OperationContract]
        Task<bool> UpdateDatabaseSchema();

        /// <summary>
        /// The filename is passed through as given.
        /// </summary>
        [OperationContract]
        Task<bool> BackupDatabase(string filename);

        /// <summary>
        /// It is the counterpart to BackupDatabase and uses the same string-filename convention.
        /// </summary>
        [OperationContract]
        Task<bool> RestoreDatabase(string filename);

        /// <summary>
        /// The file goes in as one FileTransferRequest argument. The reply uses the
        /// ServiceMessage&lt;string&gt; wrapper rather than the plain bool of BackupDatabase and
        /// RestoreDatabase.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<string>> SendFile(FileTransferRequest fileToPush);

        /// <summary>
        /// Returns a FileTransferRequest directly, the same type SendFile takes, rather than
        /// wrapping it in a ServiceMessage; the file is named by two separate strings.
        /// </summary>
        [OperationContract]
        Task<FileTransferRequest> GetFile(string fileName, string folder);

        #endregion DatabaseServices

        #region Bank

        /// <summary>
        /// Obtient la liste de toutes les banques
        /// </summary>
        /// <returns>Liste des banques</returns>
        [OperationContract]
        Task<ServiceMessage<Bank>> GetBanksAsync();

        /// <summary>
        /// Sauvegarde d'une banque
        /// </summary>
        /// <param name="bank">La banque à sauvegarder</param>
        /// <returns>La banque sauvegardée</returns>
        [OperationContract]
        Task<ServiceMessage<Bank>> SaveBankAsync(Bank bank);

        /// <summary>
        /// Suppression d'une banque
        /// </summary>
        /// <param name="id">Id de la banque</param>
        /// <returns>La banque supprimée</returns>
        [OperationContract]
        Task<ServiceMessage<Bank>> DeleteBankAsync(Guid id);

        #endregion Bank

        #region City

        /// <summary>
        /// Takes no filter; municipalities are then read per city through GetMunicipalitiesAsync
        /// with a cityId.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<City>> GetCitysAsync();

        /// <summary>
        /// There is no list variant for cities, so saving several cities takes one call each.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<City>> SaveCityAsync(City city);

        /// <summary>
        /// Deletion is by Guid id alone, and the reply is typed ServiceMessage&lt;City&gt; like the
        /// read and save.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<City>> DeleteCityAsync(Guid id);

        #endregion City

        #region Company

        /// <summary>
        /// The id is a nullable Guid, so a caller may pass null as well as one company's id.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<Data.Company>> GetCompanysAsync(Guid? id);

        /// <summary>
        /// Single-record save; unlike departements and functions, companies have no list save.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<Data.Company>> SaveCompanyAsync(Data.Company company);

        [OperationContract]
        Task<ServiceMessage<Data.Company>> DeleteCompanyAsync(Guid id);

        #endregion Company

        #region Departement

        /// <summary>
        /// Departements are read per companyId, like functions and setting profiles.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<Departement>> GetDepartementsAsync(Guid? companyId);

        [OperationContract]
        Task<ServiceMessage<Departement>> SaveDepartementAsync(Departement departement);

        /// <summary>
        /// Saves a whole List&lt;Departement&gt; in one round trip; the reply is the same
        /// ServiceMessage&lt;Departement&gt; type the single save returns.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<Departement>> SaveDepartementListAsync(List<Departement> departementList);

        [OperationContract]
        Task<ServiceMessage<Departement>> DeleteDepartementAsync(Guid id);

        #endregion Departement

        #region Employee

        /// <summary>
        /// Every filter has a default of null, and details defaults to false. The C# compiler fills
        /// these in at the call site, so a caller compiled against this interface names only the
        /// filters it needs; the values still go in the message. contractId is an int? while the
        /// other ids are Guid?.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<Data.Employee>> GetEmployeesAsync(string keyWords = null,
            Guid? companyId = null,
            Guid? employeeId = null,
            int? contractId = null,
            Guid? departementId = null,
            Guid? functionId = null,
            Data.Enum.EmployeeSituationEnum? situationId = null, bool details = false);

        /// <summary>
        /// Takes the period, PaymentTypeEnum and order filters that GetEmployeeBulletinsAsync also
        /// takes, plus companyId. None has a default, so all four must be passed, even if as null.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<Data.Employee>> GetEmployeesWithOutBulletinAsync(Guid? periodId,
            PaymentTypeEnum? type, int? order, Guid? companyId);

        [OperationContract]
        Task<ServiceMessage<Data.Employee>> SaveEmployeeAsync(Data.Employee employee);

        /// <summary>
        /// Unlike the other list saves, it also takes an optional exerciceId that defaults to null.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<Data.Employee>> SaveEmployeeListAsync(List<Data.Employee> employeeList, Guid? exerciceId = null);

        [OperationContract]
        Task<ServiceMessage<Data.Employee>> DeleteEmployeeAsync(Guid id);

        /// <summary>
        /// Returns one Navigation in a ServiceMessage for a required employeeId; like
        /// GetEmployeeBulletinNavigation it lacks the Async suffix though it returns a Task.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<Navigation>> GetEmployeeNavigation(Guid employeeId);

        #endregion Employee

        #region Municipality

        /// <summary>
        /// Narrowed by a nullable cityId taken from the City operations above.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<Municipality>> GetMunicipalitiesAsync(Guid? cityId);

        [OperationContract]
        Task<ServiceMessage<Municipality>> SaveMunicipalityAsync(Municipality municipality);

        [OperationContract]
        Task<ServiceMessage<Municipality>> DeleteMunicipalityAsync(Guid id);

        #endregion Municipality

        #region Function

        /// <summary>
        /// Functions are read per companyId, like departements, and also have a list save.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<Function>> GetFunctionsAsync(Guid? companyId);

        [OperationContract]
        Task<ServiceMessage<Function>> SaveFunctionAsync(Function function);

        [OperationContract]
        Task<ServiceMessage<Function>> SaveFunctionListAsync(List<Function> functionList);

        [OperationContract]
        Task<ServiceMessage<Function>> DeleteFunctionAsync(Guid id);

        #endregion Function

        #region SettingProfile

        /// <summary>
        /// Profiles are read per company. Most Setting* reads below take the profileId of one of
        /// these profiles.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<SettingProfile>> GetSettingProfilesAsync(Guid? companyId);

        /// <summary>
        /// withDetails defaults to true here, while the details flags on the Get operations default
        /// to false.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<SettingProfile>> SaveSettingProfileAsync(SettingProfile settingProfile, bool withDetails = true);

        [OperationContract]
        Task<ServiceMessage<SettingProfile>> DeleteSettingProfileAsync(Guid id);

        #endregion SettingProfile

        #region SettingIndemnityBonus

        /// <summary>
        /// Indemnity bonus settings hang off a profile and are read by its profileId.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<SettingIndemnityBonus>> GetSettingIndemnityBonussAsync(Guid? profileId);

        [OperationContract]
        Task<ServiceMessage<SettingIndemnityBonus>> SaveSettingIndemnityBonusAsync(SettingIndemnityBonus settingIndemnityBonus);

        /// <summary>
        /// Saves many settings in one round trip; a matching list delete by ids follows.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<SettingIndemnityBonus>> SaveSettingIndemnityBonusListAsync(List<SettingIndemnityBonus> settingIndemnityBonusList);

        [OperationContract]
        Task<ServiceMessage<SettingIndemnityBonus>> DeleteSettingIndemnityBonusAsync(Guid id);

        /// <summary>
        /// Batch delete by a List&lt;Guid&gt;; the reply uses the same entity wrapper as the single
        /// delete.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<SettingIndemnityBonus>> DeleteSettingIndemnityBonusListAsync(List<Guid> ids);

        #endregion SettingIndemnityBonus

        #region SettingSocialOrganization

        [OperationContract]
        Task<ServiceMessage<SettingSocialOrganization>> GetSettingSocialOrganizationsAsync(Guid? profileId);

        /// <summary>
        /// Unlike the other reads in this region, it requires a companyId and a from/to DateTime
        /// range. organizmeIdd and employeeId are optional filters defaulting to null. It returns
        /// OrganisationsState, not SettingSocialOrganization.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<OrganisationsState>> GetOrganisationsStatesAsync(Guid companyId, DateTime from, DateTime to, Guid? organizmeIdd = null, Guid? employeeId = null);

        [OperationContract]
        Task<ServiceMessage<SettingSocialOrganization>> SaveSettingSocialOrganizationAsync(SettingSocialOrganization settingSocialOrganization);

        [OperationContract]
        Task<ServiceMessage<SettingSocialOrganization>> SaveSettingSocialOrganizationListAsync(List<SettingSocialOrganization> settingSocialOrganization);

        [OperationContract]
        Task<ServiceMessage<SettingSocialOrganization>> DeleteSettingSocialOrganizationAsync(Guid id);

        [OperationContract]
        Task<ServiceMessage<SettingSocialOrganization>> DeleteSettingSocialOrganizationListAsync(List<Guid> ids);

        #endregion SettingSocialOrganization

        /// <summary>
        /// These three Cnss setting operations sit outside any region, yet follow the same
        /// profileId read, single save and id delete shape.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<SettingCnss>> GetSettingCnsssAsync(Guid? profileId);

        [OperationContract]
        Task<ServiceMessage<SettingCnss>> SaveSettingCnssAsync(SettingCnss settingCnss);

        [OperationContract]
        Task<ServiceMessage<SettingCnss>> DeleteSettingCnssAsync(Guid id);

        #region SettingIndemnityBonusEmployee

        /// <summary>
        /// The employee-level counterpart of the profile-level indemnity bonus settings, read by
        /// employeeId instead of profileId.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<SettingIndemnityBonusEmployee>> GetSettingIndemnityBonusEmployeesAsync(Guid? employeeId);

        [OperationContract]
        Task<ServiceMessage<SettingIndemnityBonusEmployee>> SaveSettingIndemnityBonusEmployeeAsync(SettingIndemnityBonusEmployee settingIndemnityBonusEmployee);

        [OperationContract]
        Task<ServiceMessage<SettingIndemnityBonusEmployee>> SaveSettingIndemnityBonusEmployeeListAsync(List<SettingIndemnityBonusEmployee> settingIndemnityBonusEmployeeList);

        [OperationContract]
        Task<ServiceMessage<SettingIndemnityBonusEmployee>> DeleteSettingIndemnityBonusEmployeeAsync(Guid id);

        #endregion SettingIndemnityBonusEmployee

        #region SettingSocialOrganizationEmployee

        /// <summary>
        /// Though its type names an employee, this read is filtered by bulletinId, not by
        /// employeeId.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<SettingSocialOrganizationEmployee>> GetSettingSocialOrganizationEmployeesAsync(Guid? bulletinId);

        [OperationContract]
        Task<ServiceMessage<SettingSocialOrganizationEmployee>> SaveSettingSocialOrganizationEmployeeAsync(SettingSocialOrganizationEmployee settingSocialOrganizationEmployee);

        [OperationContract]
        Task<ServiceMessage<SettingSocialOrganizationEmployee>> SaveSettingSocialOrganizationEmployeeListAsync(List<SettingSocialOrganizationEmployee> settingSocialOrganizationEmployeeList);

        [OperationContract]
        Task<ServiceMessage<SettingSocialOrganizationEmployee>> DeleteSettingSocialOrganizationEmployeeAsync(Guid id);

        #endregion SettingSocialOrganizationEmployee

        #region JournalSocial

        /// <summary>
        /// Read-only: the contract has no save or delete for JournalSocial. All four filters
        /// default to null; tagId also appears on the bulletin, indemnity journal and account
        /// journal reads.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<JournalSocial>> GetJournalSocialsAsync(Guid? exerciceId = null,
            Guid? periodId = null, Guid? bulletinId = null, Guid? tagId = null);

        #endregion JournalSocial

        #region SettingIncomeTaxRateBand

        /// <summary>
        /// Rate bands hang off a profile and are read by its profileId; list save and list delete
        /// follow.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<SettingIncomeTaxRateBand>> GetSettingIncomeTaxRateBandsAsync(Guid? profileId);

        [OperationContract]
        Task<ServiceMessage<SettingIncomeTaxRateBand>> SaveSettingIncomeTaxRateBandAsync(SettingIncomeTaxRateBand settingIncomeTaxRateBand);

        [OperationContract]
        Task<ServiceMessage<SettingIncomeTaxRateBand>> SaveSettingIncomeTaxRateBandListAsync(List<SettingIncomeTaxRateBand> settingIncomeTaxRateBandList);

        [OperationContract]
        Task<ServiceMessage<SettingIncomeTaxRateBand>> DeleteSettingIncomeTaxRateBandAsync(Guid id);

        /// <summary>
        /// Batch delete by a List&lt;Guid&gt;, with the same reply type as the single delete.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<SettingIncomeTaxRateBand>> DeleteSettingIncomeTaxRateBandListAsync(List<Guid> idss);

        #endregion SettingIncomeTaxRateBand

        #region SettingIncomeTaxParam

        /// <summary>
        /// Income tax parameters are read per profileId and have only single-record save and
        /// delete.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<SettingIncomeTaxParams>> GetSettingIncomeTaxParamsAsync(Guid? profileId);

        [OperationContract]
        Task<ServiceMessage<SettingIncomeTaxParams>> SaveSettingIncomeTaxParamsAsync(SettingIncomeTaxParams incomeTaxParams);

        [OperationContract]
        Task<ServiceMessage<SettingIncomeTaxParams>> DeleteSettingIncomeTaxParamsAsync(Guid id);

        #endregion SettingIncomeTaxParam

        #region CompanyExercice

        /// <summary>
        /// current is a bool? defaulting to null, so a caller can send true, false or null.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<CompanyExercice>> GetCompanyExercicesAsync(Guid? companyId, bool? current = null);

        [OperationContract]
        Task<ServiceMessage<CompanyExercice>> SaveCompanyExerciceAsync(CompanyExercice companyExercice);

        [OperationContract]
        Task<ServiceMessage<CompanyExercice>> DeleteCompanyExerciceAsync(Guid id);

        /// <summary>
        /// Sits in the exercice region but returns SettingBasisHolidays, the type
        /// GetSettingBasisHolidayssAsync reads by exerciceId; this one requires a companyId
        /// instead.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<SettingBasisHolidays>> GetDefaultHolidaysListAsync(Guid companyId);

        /// <summary>
        /// Periods are read per exerciceId with the same optional current flag as exercices, giving
        /// the chain company, then exercice, then period.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<CompanyExercicePeriod>> GetCompanyExercicePeriodsAsync(Guid? exerciceId, bool? current = null);

        [OperationContract]
        Task<ServiceMessage<CompanyExercicePeriod>> SaveCompanyExercicePeriodAsync(CompanyExercicePeriod companyExercicePeriod);

        [OperationContract]
        Task<ServiceMessage<CompanyExercicePeriod>> DeleteCompanyExercicePeriodAsync(Guid id);

        /// <summary>
        /// Takes both employeeId and contractId as filters, as GetAnnualEmployeeBulletinAsync does;
        /// only details has a default.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<IncomeTaxState>> GetIncomeTaxStateAsync(Guid? employeeId, int? contractId, Guid? exerciceId, Guid? periodId, bool details = false);

        #endregion CompanyExercice

        #region EmployeeBulletin

        /// <summary>
        /// Nine filters, all defaulting to null except details, which defaults to false. A caller
        /// passing only tagId names it, or else supplies the eight before it.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<EmployeeBulletin>> GetEmployeeBulletinsAsync(Guid? bulletinId = null,
            Guid? exerciceId = null, Guid? periodId = null, Guid? employeeId = null,
            PaymentTypeEnum? type = null, int? order = null, bool? validation = null, bool details = false, Guid? tagId = null);

        /// <summary>
        /// employeeId is the only parameter without a default, so it must appear in every call, if
        /// only as null. months is an int? beside the Guid? filters.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<EmployeeBulletin>> GetAnnualEmployeeBulletinAsync(Guid? employeeId, int? contractId = null, Guid? departementId = null, int? months = null,
            Guid? exerciceId = null, Guid? periodId = null, bool details = false, Guid? tagId = null);

        [OperationContract]
        Task<ServiceMessage<EmployeeBulletin>> SaveEmployeeBulletinAsync(EmployeeBulletin employeeBulletin);

        /// <summary>
        /// Takes one BulletinCreation object rather than a list of bulletins, so that type sets the
        /// request shape for creating several bulletins at once.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<EmployeeBulletin>> CreateEmployeeBulletinListAsync(BulletinCreation bulletinCreation);

        [OperationContract]
        Task<ServiceMessage<EmployeeBulletin>> DeleteEmployeeBulletinAsync(Guid id);

        /// <summary>
        /// Returns EmptyServiceMessage, since no entity comes back. validate is a plain bool, so
        /// each call states the target value outright.
        /// </summary>
        [OperationContract]
        Task<EmptyServiceMessage> ValidateEmployeeBulletinAsync(Guid bulletinId, bool validate);

        /// <summary>
        /// Takes an array of ids rather than the List&lt;Guid&gt; the list deletes use. edit is a
        /// bool? defaulting to true, so null is a third value a caller can send.
        /// </summary>
        [OperationContract]
        Task<EmptyServiceMessage> EditBulletinsAsync(Guid[] bulletinIds, bool? edit = true);

        /// <summary>
        /// Returns one Navigation for a required bulletinId, mirroring GetEmployeeNavigation for
        /// employees.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<Navigation>> GetEmployeeBulletinNavigation(Guid bulletinId);

        #endregion EmployeeBulletin

        #region AdditionalHoursType

        /// <summary>
        /// Takes no filter; the additional hours below are read by bulletin, exercice or employee.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<AdditionalHoursType>> GetAdditionalHoursTypesAsync();

        [OperationContract]
        Task<ServiceMessage<AdditionalHoursType>> SaveAdditionalHoursTypeAsync(AdditionalHoursType additionalHoursType);

        [OperationContract]
        Task<ServiceMessage<AdditionalHoursType>> DeleteAdditionalHoursTypeAsync(Guid id);

        #endregion AdditionalHoursType

        #region AdditionalHours

        /// <summary>
        /// All three filters are nullable but have no defaults, so each must be passed on every
        /// call.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<AdditionalHours>> GetAdditionalHourssAsync(Guid? bulletinId, Guid? exerciceId, Guid? employeeId);

        [OperationContract]
        Task<ServiceMessage<AdditionalHours>> SaveAdditionalHoursAsync(AdditionalHours additionalHours);

        [OperationContract]
        Task<ServiceMessage<AdditionalHours>> SaveAdditionalHoursListAsync(List<AdditionalHours> additionalHoursList);

        [OperationContract]
        Task<ServiceMessage<AdditionalHours>> DeleteAdditionalHoursAsync(Guid id);

        /// <summary>
        /// Batch delete by a List&lt;Guid&gt;, with the same reply type as the single delete.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<AdditionalHours>> DeleteAdditionalHoursListAsync(List<Guid> idss);

        #endregion AdditionalHours

        #region LoanRefund

        /// <summary>
        /// Both filters default to null; loanId links refunds to a Loan, and bulletinId links them
        /// to a bulletin.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<LoanRefund>> GetLoanRefundsAsync(Guid? loanId = null, Guid? bulletinId = null);

        [OperationContract]
        Task<ServiceMessage<LoanRefund>> SaveLoanRefundAsync(LoanRefund loanRefund);

        [OperationContract]
        Task<ServiceMessage<LoanRefund>> SaveLoanRefundListAsync(List<LoanRefund> loanRefundList);

        [OperationContract]
        Task<ServiceMessage<LoanRefund>> DeleteLoanRefundAsync(Guid id);

        [OperationContract]
        Task<ServiceMessage<LoanRefund>> DeleteLoanRefundListAsync(List<Guid> idss);

        #endregion LoanRefund

        #region Loan

        /// <summary>
        /// notRefunded is a bool? and, like id, employeeId and bulletinId, has no default, so all
        /// four are passed on every call.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<Loan>> GetLoansAsync(Guid? id, Guid? employeeId, bool? notRefunded, Guid? bulletinId);

        [OperationContract]
        Task<ServiceMessage<Loan>> SaveLoanAsync(Loan loan);

        [OperationContract]
        Task<ServiceMessage<Loan>> SaveLoanListAsync(List<Loan> loanList);

        [OperationContract]
        Task<ServiceMessage<Loan>> DeleteLoanAsync(Guid id);

        #endregion Loan

        #region EmployeeBulletinHoliday

        /// <summary>
        /// All three filters default to null; a list save and a list delete follow.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<EmployeeBulletinHoliday>> GetEmployeeBulletinHolidaysAsync(Guid? employeeId = null, Guid? bulletinId = null, Guid? exerciceId = null);

        [OperationContract]
        Task<ServiceMessage<EmployeeBulletinHoliday>> SaveEmployeeBulletinHolidayAsync(EmployeeBulletinHoliday employeeBulletinHoliday);

        [OperationContract]
        Task<ServiceMessage<EmployeeBulletinHoliday>> SaveEmployeeBulletinHolidayListAsync(List<EmployeeBulletinHoliday> employeeBulletinHolidayList);

        [OperationContract]
        Task<ServiceMessage<EmployeeBulletinHoliday>> DeleteEmployeeBulletinHolidayAsync(Guid id);

        [OperationContract]
        Task<ServiceMessage<EmployeeBulletinHoliday>> DeleteEmployeeBulletinHolidayListAsync(List<Guid> idss);

        #endregion EmployeeBulletinHoliday

        #region EmployeeExerciceHoliday

        /// <summary>
        /// Holidays per exercice and employee; neither filter has a default.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<EmployeeExerciceHoliday>> GetEmployeeExerciceHolidaysAsync(Guid? exerciceId, Guid? employeeId);

        [OperationContract]
        Task<ServiceMessage<EmployeeExerciceHoliday>> SaveEmployeeExerciceHolidayAsync(EmployeeExerciceHoliday employeeExerciceHoliday);

        [OperationContract]
        Task<ServiceMessage<EmployeeExerciceHoliday>> DeleteEmployeeExerciceHolidayAsync(Guid id);

        #endregion EmployeeExerciceHoliday

        #region EmployeeHomeLoan

        /// <summary>
        /// employeeId is a non-nullable Guid, so a value is always sent; an unset one arrives as
        /// Guid.Empty rather than null.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<EmployeeHomeLoan>> GetEmployeeHomeLoansAsync(Guid employeeId);

        [OperationContract]
        Task<ServiceMessage<EmployeeHomeLoan>> SaveEmployeeHomeLoanAsync(EmployeeHomeLoan employeeHomeLoan);

        [OperationContract]
        Task<ServiceMessage<EmployeeHomeLoan>> DeleteEmployeeHomeLoanAsync(Guid id);

        #endregion EmployeeHomeLoan

        #region EmployeeHomeLoanItem

        /// <summary>
        /// startDate and endDate are nullable DateTimes with null defaults, so either end of the
        /// range can be left unset.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<EmployeeHomeLoanItem>> GetEmployeeHomeLoanItemsAsync(Guid? loanId = null, Guid? employeeId = null, DateTime? startDate = null,
            DateTime? endDate = null);

        [OperationContract]
        Task<ServiceMessage<EmployeeHomeLoanItem>> SaveEmployeeHomeLoanItemAsync(EmployeeHomeLoanItem employeeHomeLoanItem);

        [OperationContract]
        Task<ServiceMessage<EmployeeHomeLoanItem>> DeleteEmployeeHomeLoanItemAsync(Guid id);

        #endregion EmployeeHomeLoanItem

        #region SettingOptions

        /// <summary>
        /// Options are read per profileId, with single-record save and delete only.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<SettingOptions>> GetSettingOptionssAsync(Guid? profileId);

        [OperationContract]
        Task<ServiceMessage<SettingOptions>> SaveSettingOptionsAsync(SettingOptions settingOptions);

        [OperationContract]
        Task<ServiceMessage<SettingOptions>> DeleteSettingOptionsAsync(Guid id);

        #endregion SettingOptions

        #region SettingBasis

        /// <summary>
        /// Basis settings are read per profileId, with single-record save and delete only.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<SettingBasis>> GetSettingBasissAsync(Guid? profileId);

        [OperationContract]
        Task<ServiceMessage<SettingBasis>> SaveSettingBasisAsync(SettingBasis settingBasis);

        [OperationContract]
        Task<ServiceMessage<SettingBasis>> DeleteSettingBasisAsync(Guid id);

        #endregion SettingBasis

        #region SettingPaymentMethod

        /// <summary>
        /// Takes no filter; GetBulletinPaymentsAsync below narrows by a methodId.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<PaymentMethod>> GetPaymentMethodsAsync();

        [OperationContract]
        Task<ServiceMessage<PaymentMethod>> SavePaymentMethodAsync(PaymentMethod paymentMethod);

        [OperationContract]
        Task<ServiceMessage<PaymentMethod>> DeletePaymentMethodAsync(Guid id);

        #endregion SettingPaymentMethod

        #region ExerciceReceipt

        /// <summary>
        /// exerciceId defaults to null; a list save follows the single save.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<ExerciceReceipt>> GetExerciceReceiptsAsync(Guid? exerciceId = null);

        [OperationContract]
        Task<ServiceMessage<ExerciceReceipt>> SaveExerciceReceiptAsync(ExerciceReceipt exerciceReceipt);

        [OperationContract]
        Task<ServiceMessage<ExerciceReceipt>> SaveExerciceReceiptListAsync(List<ExerciceReceipt> exerciceReceiptList);

        [OperationContract]
        Task<ServiceMessage<ExerciceReceipt>> DeleteExerciceReceiptAsync(Guid id);

        #endregion ExerciceReceipt

        #region BulletinCnss

        /// <summary>
        /// periodId has no default while exerciceId does, so periodId must appear in every call.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<BulletinCnss>> GetBulletinCnsssAsync(Guid? periodId, Guid? exerciceId = null);

        [OperationContract]
        Task<ServiceMessage<BulletinCnss>> SaveBulletinCnssAsync(BulletinCnss bulletinCnss);

        [OperationContract]
        Task<ServiceMessage<BulletinCnss>> DeleteBulletinCnssAsync(Guid id);

        #endregion BulletinCnss

        #region ExerciceStockOption

        /// <summary>
        /// Stock options are read per exerciceId and have a list save.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<ExerciceStockOption>> GetExerciceStockOptionsAsync(Guid? exerciceId);

        [OperationContract]
        Task<ServiceMessage<ExerciceStockOption>> SaveExerciceStockOptionAsync(ExerciceStockOption exerciceStockOption);

        [OperationContract]
        Task<ServiceMessage<ExerciceStockOption>> SaveExerciceStockOptionListAsync(List<ExerciceStockOption> exerciceStockOptionList);

        [OperationContract]
        Task<ServiceMessage<ExerciceStockOption>> DeleteExerciceStockOptionAsync(Guid id);

        #endregion ExerciceStockOption

        #region ExerciceSaving

        /// <summary>
        /// Savings are read per exerciceId and have a list save, like stock options.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<ExerciceSaving>> GetExerciceSavingsAsync(Guid? exerciceId);

        [OperationContract]
        Task<ServiceMessage<ExerciceSaving>> SaveExerciceSavingAsync(ExerciceSaving exerciceSaving);

        [OperationContract]
        Task<ServiceMessage<ExerciceSaving>> SaveExerciceSavingListAsync(List<ExerciceSaving> exerciceSavingList);

        [OperationContract]
        Task<ServiceMessage<ExerciceSaving>> DeleteExerciceSavingAsync(Guid id);

        #endregion ExerciceSaving

        #region EmployeeWorkStoping

        /// <summary>
        /// companyId is a required Guid. situationId is a plain int?, not the
        /// EmployeeSituationEnum? that GetEmployeesAsync takes.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<EmployeeWorkStoping>> GetEmployeeWorkStopingsAsync(Guid companyId, Guid? employeeId = null, Guid? bulletinId = null, int? situationId = null);

        [OperationContract]
        Task<ServiceMessage<EmployeeWorkStoping>> SaveEmployeeWorkStopingAsync(EmployeeWorkStoping employeeWorkStoping);

        [OperationContract]
        Task<ServiceMessage<EmployeeWorkStoping>> DeleteEmployeeWorkStopingAsync(Guid id);

        #endregion EmployeeWorkStoping

        #region EmployeeCategory

        /// <summary>
        /// Takes no filter, like the other lookup lists such as regimes and payment methods.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<EmployeeCategory>> GetEmployeeCategorysAsync();

        [OperationContract]
        Task<ServiceMessage<EmployeeCategory>> SaveEmployeeCategoryAsync(EmployeeCategory employeeCategory);

        [OperationContract]
        Task<ServiceMessage<EmployeeCategory>> DeleteEmployeeCategoryAsync(Guid id);

        #endregion EmployeeCategory

        #region BulletinPayment

        /// <summary>
        /// paymentTypeId and order are int?, so the payment type goes as an integer here rather
        /// than as the PaymentTypeEnum the bulletin reads take.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<BulletinPayment>> GetBulletinPaymentsAsync(Guid? periodId, Guid? methodId, int? paymentTypeId, int? order);

        [OperationContract]
        Task<ServiceMessage<BulletinPayment>> SaveBulletinPaymentAsync(BulletinPayment bulletinPayment);

        [OperationContract]
        Task<ServiceMessage<BulletinPayment>> DeleteBulletinPaymentAsync(Guid id);

        #endregion BulletinPayment

        #region EmployeeHoliday

        /// <summary>
        /// All filters default to null; raisonId is an int? while the other two are Guid?.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<EmployeeHoliday>> GetEmployeeHolidaysAsync(Guid? exerciceId = null, Guid? employeeId = null, int? raisonId = null);

        [OperationContract]
        Task<ServiceMessage<EmployeeHoliday>> SaveEmployeeHolidayAsync(EmployeeHoliday employeeHoliday);

        [OperationContract]
        Task<ServiceMessage<EmployeeHoliday>> DeleteEmployeeHolidayAsync(Guid id);

        #endregion EmployeeHoliday

        #region Bulletin

        /// <summary>
        /// Read-only and without the Async suffix; it returns Exempt records for an employee and
        /// exercice.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<Exempt>> GetIndmnityBonusExempts(Guid? employeeId, Guid? exerciceId);

        #endregion Bulletin

        #region JournalIndemnity

        /// <summary>
        /// Read-only, with the same four optional filters as GetJournalSocialsAsync.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<Data.JournalIndemnity>> GetJournalIndemnitiesAsync(Guid? exerciceId = null, Guid? periodId = null, Guid? bulletinId = null, Guid? tagId = null);

        #endregion JournalIndemnity

        #region AccountBalance

        /// <summary>
        /// Account balances are read per bulletinId, with single-record save and delete.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<AccountBalance>> GetAccountBalancesAsync(Guid? bulletinId);

        [OperationContract]
        Task<ServiceMessage<AccountBalance>> SaveAccountBalanceAsync(AccountBalance accountBalance);

        [OperationContract]
        Task<ServiceMessage<AccountBalance>> DeleteAccountBalanceAsync(Guid id);

        /// <summary>
        /// Returns AccountBalance records like GetAccountBalancesAsync, but filters by exercice,
        /// period, employee and tag instead of bulletin; all default to null.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<AccountBalance>> GetJournalAccountAsync(Guid? exerciceId = null, Guid? periodId = null, Guid? employeeId = null, Guid? tagId = null);

        #endregion AccountBalance

        #region SettingBasisHolidays

        /// <summary>
        /// exerciceId is a required Guid here, unlike most reads, whose filters are nullable.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<SettingBasisHolidays>> GetSettingBasisHolidayssAsync(Guid exerciceId);

        [OperationContract]
        Task<ServiceMessage<SettingBasisHolidays>> SaveSettingBasisHolidaysAsync(SettingBasisHolidays settingBasisHolidays);

        [OperationContract]
        Task<ServiceMessage<SettingBasisHolidays>> DeleteSettingBasisHolidaysAsync(Guid id);

        #endregion SettingBasisHolidays

        #region EmployeeTag

        /// <summary>
        /// Takes no filter; several journal and bulletin reads above accept a tagId.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<EmployeeTag>> GetEmployeeTagsAsync();

        [OperationContract]
        Task<ServiceMessage<EmployeeTag>> SaveEmployeeTagAsync(EmployeeTag employeeTag);

        [OperationContract]
        Task<ServiceMessage<EmployeeTag>> DeleteEmployeeTagAsync(Guid id);

        #endregion EmployeeTag

        #region CompanyRight

        /// <summary>
        /// Both filters default to null, so rights can be read by company, by user, or both.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<CompanyRight>> GetCompanyRightsAsync(Guid? companyId = null, Guid? userId = null);

        [OperationContract]
        Task<ServiceMessage<CompanyRight>> SaveCompanyRightAsync(CompanyRight companyRight);

        [OperationContract]
        Task<ServiceMessage<CompanyRight>> DeleteCompanyRightAsync(Guid id);

        #endregion CompanyRight

        #region User

        [OperationContract]
        Task<ServiceMessage<User>> GetUsersAsync();

        [OperationContract]
        Task<ServiceMessage<User>> SaveUserAsync(User user);

        [OperationContract]
        Task<ServiceMessage<User>> DeleteUserAsync(Guid id);

        /// <summary>
        /// Takes login and password as two strings and replies with a ServiceMessage&lt;User&gt;;
        /// it lacks the Async suffix though it returns a Task.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<User>> CheckLogin(string login, string password);

        #endregion User

        #region EmployeeRegime

        /// <summary>
        /// Takes no filter, like the other lookup lists.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<EmployeeRegime>> GetEmployeeRegimesAsync();

        [OperationContract]
        Task<ServiceMessage<EmployeeRegime>> SaveEmployeeRegimeAsync(EmployeeRegime employeeRegime);

        [OperationContract]
        Task<ServiceMessage<EmployeeRegime>> DeleteEmployeeRegimeAsync(Guid id);

        #endregion EmployeeRegime

        #region SettingProRateBand

        /// <summary>
        /// profileId is a required Guid, unlike the nullable profileId of the other Setting* reads.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<SettingProRateBand>> GetSettingProRateBandsAsync(Guid profileId);

        [OperationContract]
        Task<ServiceMessage<SettingProRateBand>> SaveSettingProRateBandAsync(SettingProRateBand settingProRateBand);

        [OperationContract]
        Task<ServiceMessage<SettingProRateBand>> DeleteSettingProRateBandAsync(Guid id);

        #endregion SettingProRateBand

        #region Statics

        /// <summary>
        /// exerciceId is required, and isValidated defaults to true.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<Statics>> GetStaticsAsync(Guid exerciceId, bool isValidated = true);

        /// <summary>
        /// Returns AllStaticsItem rather than Statics; both filters default to null.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<AllStaticsItem>> GetAllStaticsAsync(Guid? periodId = null, Guid? exerciceId = null);

        #endregion Statics

        #region BackupAndRestore

        /// <summary>
        /// Returns the backup for one company as a string. encode defaults to true, as
        /// RestoreFromBackupAsync's encoded does, so the two match when both are left at their
        /// defaults.
        /// </summary>
        [OperationContract]
        Task<string> GenerateBackupAsync(Guid companyId, bool encode = true);

        /// <summary>
        /// The dispatchProgress callback receives a double and a string; a delegate cannot travel
        /// in a message, so over WCF it is null. It is invoked only by the implementation and may
        /// be null. encoded must match the encode flag used when the content was generated.
        /// </summary>
        [OperationContract]
        Task RestoreFromBackupAsync(string content, Action<double, string> dispatchProgress = null, bool encoded = true);

        #endregion BackupAndRestore

        #region CompanyBank

        /// <summary>
        /// Unlike GetBanksAsync, which takes no filter, this read requires a companyId.
        /// </summary>
        [OperationContract]
        Task<ServiceMessage<CompanyBank>> GetCompanyBanksAsync(Guid companyId);

        [OperationContract]
        Task<ServiceMessage<CompanyBank>> SaveCompanyBankAsync(CompanyBank companyBank);

        [OperationContract]
        Task<ServiceMessage<CompanyBank>> DeleteCompanyBankAsync(Guid id);

        #endregion CompanyBank
    }
}
