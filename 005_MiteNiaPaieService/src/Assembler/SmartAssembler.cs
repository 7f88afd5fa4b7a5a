/*
 * Converts payroll data between the data-access types (the `Dao` classes), the service-layer
 * models, and the backup entities, as stateless extension methods. Most conversions are one-line
 * hand-offs to `GenericAssembler`: `AssemblerToView` for a single object and `AssemblerToDBList`
 * for a list. Some calls also pass a dictionary that pairs a nested source type with the type to
 * build for it. The remaining conversions are written out by hand, copying each property and
 * converting enums either by a numeric cast or by `EnumToEnum`. The hand-written `ToModel`
 * overloads call one another for nested objects: an employee reaches its department, function,
 * municipality (and through it the city) and payment method. An `includeObject` flag lets callers
 * skip those nested objects and keep only the ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiteNia.Common.Assembler;
using MiteNia.Common.Util;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Dao.Enum;
using MiteNia.Paie.Service.Backuping.Entities;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using BulletinBackup = MiteNia.Paie.Backuping.Entities.Data.BulletinBackup;
using Company = MiteNia.Paie.Service.Data.Company;
using CompanyRight = MiteNia.Paie.Service.Data.CompanyRight;
using Departement = MiteNia.Paie.Service.Data.Departement;
using Employee = MiteNia.Paie.Service.Data.Employee;
using EmployeeBulletin = MiteNia.Paie.Service.Data.EmployeeBulletin;
using Exempt = MiteNia.Paie.Service.Data.Exempt;
using Function = MiteNia.Paie.Service.Data.Function;
using Municipality = MiteNia.Paie.Service.Data.Municipality;
using PaymentMethod = MiteNia.Paie.Service.Data.PaymentMethod;
using SettingIndemnityBonus = MiteNia.Paie.Service.Data.SettingIndemnityBonus;
using SettingIndemnityBonusEmployee = MiteNia.Paie.Service.Data.SettingIndemnityBonusEmployee;
using SettingSocialOrganization = MiteNia.Paie.Service.Data.SettingSocialOrganization;
using SettingSocialOrganizationDao = MiteNia.Paie.Dal.Dao.SettingSocialOrganizationDao;
using SettingSocialOrganizationEmployee = MiteNia.Paie.Service.Data.SettingSocialOrganizationEmployee;
using User = MiteNia.Paie.Service.Data.User;
using ExerciceSaving = MiteNia.Paie.Service.Data.ExerciceSaving;
using ExerciceStockOption = MiteNia.Paie.Service.Data.ExerciceStockOption;
using Bank = MiteNia.Paie.Service.Data.Bank;

namespace MiteNia.Paie.Service.Assembler
{
    /// <summary>
    /// Holds only static extension methods and no fields, so no call needs setup and calls can run
    /// in any order or concurrently as far as this class is concerned. The many `ToModel` overloads
    /// are told apart only by the compile-time type of their receiver.
    /// </summary>
    public static class SmartAssembler
    {
        /// <summary>
        /// Hands the whole list to `GenericAssembler.AssemblerToDBList` with `Exempt` as the target
        /// type, then copies the returned sequence into a new `List` with `ToList`. No type map is
        /// passed, so nested values get only whatever handling the assembler applies on its own.
        /// </summary>
        public static List<Exempt> ToExemptsList(this List<ExemptDao> exemptDaoList)
        {
            return GenericAssembler.AssemblerToDBList<Exempt>(exemptDaoList).ToList();
        }

        /// <summary>
        /// Model-to-Dao direction. `AssemblerToView` is used here despite its name; its generic
        /// argument, `BankDao`, is the type returned.
        /// </summary>
        public static BankDao ToBankDao(this Bank bank)
        {
            return GenericAssembler.AssemblerToView<BankDao>(bank);
        }

        /// <summary>
        /// Dao list to `Bank` models through the generic list assembler. The same `Bank`/`BankDao`
        /// pairing appears in the type maps of the company and payment list conversions.
        /// </summary>
        public static List<Bank> ToBanksList(this List<BankDao> banksDaoList)
        {
            return GenericAssembler.AssemblerToDBList<Bank>(banksDaoList).ToList();
        }

        /// <summary>
        /// Builds a `CityDao` from the model through the generic single-object assembler.
        /// </summary>
        public static CityDao ToCityDao(this City city)
        {
            return GenericAssembler.AssemblerToView<CityDao>(city);
        }

        /// <summary>
        /// Hand-written path. A null list gives null through `?.`, and each element goes through
        /// `ToModel(CityDao)`, which copies only `Id` and `Name`.
        /// </summary>
        public static List<City> ToCitysList(this List<CityDao> citysDaoList)
        {
            return citysDaoList?.Select(a => ToModel(a)).ToList();
        }

        /// <summary>
        /// The single pair in the map links the model `Municipality` to `MunicipalityDao`, the
        /// pairing the assembler receives for a company's nested municipality. No other nested type
        /// is listed for this direction.
        /// </summary>
        public static CompanyDao ToCompanyDao(this Company company)
        {
            return GenericAssembler.AssemblerToView<CompanyDao>(company,
                new Dictionary<Type, Type> {{typeof (Municipality), typeof (MunicipalityDao)}});
        }

        /// <summary>
        /// The reverse direction of `ToCompanyDao`, with a wider map. It pairs municipality,
        /// company exercice, city and bank Dao types with their models, so a loaded company can
        /// carry all four kinds of nested objects through the generic assembler.
        /// </summary>
        public static List<Company> ToCompaniesList(this List<CompanyDao> companysDaoList)
        {
            return GenericAssembler.AssemblerToDBList<Company>(companysDaoList,
                new Dictionary<Type, Type>
                {
                    {typeof (MunicipalityDao), typeof (Municipality)},
                    {typeof (CompanyExerciceDao), typeof (CompanyExercice)},
                    {typeof (CityDao), typeof (City)},
                    {typeof(BankDao), typeof(Bank)}
                }).ToList();
        }

        /// <summary>
        /// Same source list as `ToCompaniesList`, but the target is the backup entity and no type
        /// map is passed.
        /// </summary>
        public static List<CompanyBackup> ToCompaniesBackupList(this List<CompanyDao> companysDaoList)
        {
            return GenericAssembler.AssemblerToDBList<CompanyBackup>(companysDaoList).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion of a department by the generic assembler; the reverse direction
        /// uses the hand-written `ToModel(DepartementDao)`.
        /// </summary>
        public static DepartementDao ToDepartementDao(this Departement departement)
        {
            return GenericAssembler.AssemblerToView<DepartementDao>(departement);
        }

        /// <summary>
        /// A null list yields null. Each element goes through `ToModel(DepartementDao)`, which
        /// copies `Id`, `CompanyId`, `Description` and `Name`, and turns a null element into null.
        /// </summary>
        public static List<Departement> ToDepartementsList(this List<DepartementDao> departementsDaoList)
        {
            return departementsDaoList?.Select(a => ToModel(a)).ToList();
        }

        /// <summary>
        /// `includeObject` is forwarded to `ToModel(EmployeeDao)` for every element. With false,
        /// each employee keeps `DepartementId`, `FunctionId`, `MunicipalityId` and
        /// `PaymentMethodId`, but the matching nested objects stay null.
        /// </summary>
        public static List<Employee> ToEmployeesList(this List<EmployeeDao> employeesDaoList, bool includeObject = true)
        {
            return employeesDaoList?.Select(a => ToModel(a, includeObject)).ToList();
        }

        /// <summary>
        /// Single-object Dao-to-model conversion; the type is qualified with `Data` to pick the
        /// service-layer `Navigation` class.
        /// </summary>
        public static Data.Navigation ToNavigation(this NavigationDao navigationDao)
        {
            return GenericAssembler.AssemblerToView<Data.Navigation>(navigationDao);
        }

        /// <summary>
        /// Model-to-Dao conversion by the generic assembler; the nested city is not named in any
        /// type map here.
        /// </summary>
        public static MunicipalityDao ToMunicipalityDao(this Municipality municipality)
        {
            return GenericAssembler.AssemblerToView<MunicipalityDao>(municipality);
        }

        /// <summary>
        /// A null list yields null. Each element goes through `ToModel(MunicipalityDao)`, which
        /// also converts the nested `City`.
        /// </summary>
        public static List<Municipality> ToMunicipalitysList(this List<MunicipalityDao> municipalitysDaoList)
        {
            return municipalitysDaoList?.Select(a => ToModel(a)).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion of a function by the generic assembler.
        /// </summary>
        public static FunctionDao ToFunctionDao(this Function function)
        {
            return GenericAssembler.AssemblerToView<FunctionDao>(function);
        }

        /// <summary>
        /// A null list yields null. Each element goes through `ToModel(FunctionDao)`, which copies
        /// the same four fields as the department conversion.
        /// </summary>
        public static List<Function> ToFunctionsList(this List<FunctionDao> functionsDaoList)
        {
            return functionsDaoList?.Select(a => ToModel(a)).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion by the generic assembler; the hand-written
        /// `ToModel(SettingIndemnityBonusDao)` covers the other direction.
        /// </summary>
        public static SettingIndemnityBonusDao ToSettingIndemnityBonusDao(this SettingIndemnityBonus settingIndemnityBonus)
        {
            return GenericAssembler.AssemblerToView<SettingIndemnityBonusDao>(settingIndemnityBonus);
        }

        /// <summary>
        /// A null list yields null. Each element goes through `ToModel(SettingIndemnityBonusDao)`,
        /// which casts the `Type` field to `IndemnityBonusTypeEnum`.
        /// </summary>
        public static List<SettingIndemnityBonus> ToSettingIndemnityBonussList(
            this List<SettingIndemnityBonusDao> daoList)
        {
            return daoList?.Select(a => ToModel(a)).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion of a setting profile, fully qualified to the `Data` namespace.
        /// </summary>
        public static SettingProfileDao ToSettingProfileDao(this Data.SettingProfile settingProfile)
        {
            return GenericAssembler.AssemblerToView<SettingProfileDao>(settingProfile);
        }

        /// <summary>
        /// Dao list to profile models through the generic list assembler, with no type map.
        /// </summary>
        public static List<Data.SettingProfile> ToSettingProfilesList(this List<SettingProfileDao> settingProfilesDaoList)
        {
            return GenericAssembler.AssemblerToDBList<Data.SettingProfile>(settingProfilesDaoList).ToList();
        }

        /// <summary>
        /// Same source list as `ToSettingProfilesList`, producing backup entities instead of
        /// service models.
        /// </summary>
        public static List<SettingProfileBackup> ToSettingProfileBackupsList(
            this List<SettingProfileDao> settingProfilesDaoList)
        {
            return GenericAssembler.AssemblerToDBList<SettingProfileBackup>(settingProfilesDaoList).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion by the generic assembler. The `SettingSocialOrganizationDao`
        /// alias at the top pins the Dao type to the `Dal.Dao` namespace.
        /// </summary>
        public static SettingSocialOrganizationDao ToSettingSocialOrganizationDao(
            this SettingSocialOrganization settingSocialOrganization)
        {
            return GenericAssembler.AssemblerToView<SettingSocialOrganizationDao>(settingSocialOrganization);
        }

        /// <summary>
        /// A null list yields null. Each element goes through the hand-written
        /// `ToModel(SettingSocialOrganizationDao)`.
        /// </summary>
        public static List<SettingSocialOrganization> ToSettingSocialOrganizationsList(
            this List<SettingSocialOrganizationDao> daoList)
        {
            return daoList?.Select(a => ToModel(a)).ToList();
        }

        /// <summary>
        /// Dao list to organisation-state models through the generic list assembler.
        /// </summary>
        public static List<OrganisationsState> ToOrganisationsStatesList(this List<OrganisationsStateDao> daoList)
        {
            return GenericAssembler.AssemblerToDBList<OrganisationsState>(daoList).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion of the CNSS setting by the generic assembler.
        /// </summary>
        public static SettingCnssDao ToSettingCnssDao(this SettingCnss settingCnss)
        {
            return GenericAssembler.AssemblerToView<SettingCnssDao>(settingCnss);
        }

        /// <summary>
        /// Dao list to CNSS setting models through the generic list assembler.
        /// </summary>
        public static List<SettingCnss> ToSettingCnsssList(this List<SettingCnssDao> settingCnsssDaoList)
        {
            return GenericAssembler.AssemblerToDBList<SettingCnss>(settingCnsssDaoList).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion by the generic assembler. The reverse direction below is written
        /// by hand so that the nested bonus definition is converted too.
        /// </summary>
        public static SettingIndemnityBonusEmployeeDao ToSettingIndemnityBonusEmployeeDao(
            this SettingIndemnityBonusEmployee settingIndemnityBonusEmployee)
        {
            return GenericAssembler.AssemblerToView<SettingIndemnityBonusEmployeeDao>(settingIndemnityBonusEmployee);
        }

        /// <summary>
        /// Builds each employee bonus entry by hand: five scalar fields are copied, and the nested
        /// `SettingIndemnityBonus` goes through `ToModel(SettingIndemnityBonusDao)`, which returns
        /// null when the Dao has no nested bonus loaded.
        /// </summary>
        public static List<SettingIndemnityBonusEmployee> ToSettingIndemnityBonusEmployeesList(
            this List<SettingIndemnityBonusEmployeeDao> daoList)
        {
            // A null input list gives a null result, not an empty list. An empty input gives an
            // empty list.
            if (daoList == null)
                return null;

            var list = new List<SettingIndemnityBonusEmployee>();

            foreach (var dao in daoList)
                list.Add(new SettingIndemnityBonusEmployee
                {
                    BulletinId = dao.BulletinId,
                    Id = dao.Id,
                    IndemnityBonusId = dao.IndemnityBonusId,
                    IsActivated = dao.IsActivated,
                    SettingIndemnityBonus = dao.SettingIndemnityBonus.ToModel(),
                    Value = dao.Value
                });

            return list;
        }

        /// <summary>
        /// Copies the bonus definition field by field and returns null for a null Dao, which lets
        /// callers convert an optional nested bonus without checking first.
        /// </summary>
        public static SettingIndemnityBonus ToModel(this SettingIndemnityBonusDao dao)
        {
            if (dao == null)
                return null;

            // `Type` is a plain numeric cast to `IndemnityBonusTypeEnum`, so the Dao value maps by
            // number. A number with no named member still casts without error.
            return new SettingIndemnityBonus
            {
                Id = dao.Id,
                AccountingAccount = dao.AccountingAccount,
                CodeEdi = dao.CodeEdi,
                Designation = dao.Designation,
                IsCnssExcluded = dao.IsCnssExcluded,
                IsCnssTaxable = dao.IsCnssTaxable,
                IsIrTaxable = dao.IsIrTaxable,
                IskindBenefit = dao.IskindBenefit,
                IsProportion = dao.IsProportion,
                IsSeniorityBase = dao.IsSeniorityBase,
                NotInProfessionalEexpenses = dao.NotInProfessionalEexpenses,
                PercentageBaseSalary = dao.PercentageBaseSalary,
                ProfileId = dao.ProfileId,
                TaxableStartAmout = dao.TaxableStartAmout,
                TaxableStartPercentage = dao.TaxableStartPercentage,
                Type = (IndemnityBonusTypeEnum) dao.Type
            };
        }

        /// <summary>
        /// Dao list to journal indemnity models through the generic list assembler.
        /// </summary>
        public static List<JournalIndemnity> ToIndemnitiesList(this List<JournalIndemnityDao> indemnitiesDaoList)
        {
            return GenericAssembler.AssemblerToDBList<JournalIndemnity>(indemnitiesDaoList).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion by the generic assembler; the reverse direction is projected by
        /// hand below.
        /// </summary>
        public static SettingSocialOrganizationEmployeeDao ToSettingSocialOrganizationEmployeeDao(
            this Data.SettingSocialOrganizationEmployee settingSocialOrganizationEmployee)
        {
            return GenericAssembler.AssemblerToView<SettingSocialOrganizationEmployeeDao>(
                settingSocialOrganizationEmployee);
        }

        /// <summary>
        /// Projects each Dao inline: the scalar shares and flags are copied, and the nested
        /// organization goes through `ToModel(SettingSocialOrganizationDao)`, so an entry without a
        /// loaded organization gets a null `SettingSocialOrganization`. A null list yields null.
        /// </summary>
        public static List<Data.SettingSocialOrganizationEmployee> ToSettingSocialOrganizationEmployeesList(
            this List<SettingSocialOrganizationEmployeeDao> daoList)
        {
            return daoList?.Select(dao => new Data.SettingSocialOrganizationEmployee
            {
                BulletinId = dao.BulletinId,
                EmployerContribution = dao.EmployerContribution,
                Id = dao.Id,
                IsActivated = dao.IsActivated,
                SalaryShare = dao.SalaryShare,
                SocialOrganizationId = dao.SocialOrganizationId,
                SettingSocialOrganization = dao.SettingSocialOrganization.ToModel()
            }).ToList();
        }

        /// <summary>
        /// Returns null for a null Dao. Otherwise it copies the organization's accounts, rates,
        /// amounts, limit and deduction flags one to one, with no enum conversion and no nested
        /// objects.
        /// </summary>
        public static SettingSocialOrganization ToModel(this SettingSocialOrganizationDao dao)
        {
            if (dao == null) return null;
            var result =  new SettingSocialOrganization
            {
                Id = dao.Id,
                CalculerFrom = dao.CalculerFrom,
                Designation = dao.Designation,
                EmployerAccount = dao.EmployerAccount,
                EmployerContribution = dao.EmployerContribution,
                IsBasedSalary = dao.IsBasedSalary,
                IsDeductNetSalary = dao.IsDeductNetSalary,
                IsDeductTaxable = dao.IsDeductTaxable,
                LoadAccount = dao.LoadAccount,
                ProfileId = dao.ProfileId,
                SalaryAccount = dao.SalaryAccount,
                WageShare = dao.WageShare,
                IsRetirement = dao.IsRetirement,
                Limit = dao.Limit,
                WageShareAmount = dao.WageShareAmount,
                EmployerContributionAmount = dao.EmployerContributionAmount
            };
            return result;
        }

        /// <summary>
        /// Dao list to social journal models through the generic list assembler.
        /// </summary>
        public static List<JournalSocial> ToJournalSocialsList(this List<JournalSocialDao> journalSocialDaos)
        {
            return GenericAssembler.AssemblerToDBList<JournalSocial>(journalSocialDaos).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion of the income-tax parameters by the generic assembler.
        /// </summary>
        public static SettingIncomeTaxParamsDao ToIncomeTaxParamsDao(this SettingIncomeTaxParams incomeTaxParams)
        {
            return GenericAssembler.AssemblerToView<SettingIncomeTaxParamsDao>(incomeTaxParams);
        }

        /// <summary>
        /// Dao list to income-tax parameter models through the generic list assembler.
        /// </summary>
        public static List<SettingIncomeTaxParams> ToIncomeTaxParamssList(
            this List<SettingIncomeTaxParamsDao> incomeTaxParamssDaoList)
        {
            return GenericAssembler.AssemblerToDBList<SettingIncomeTaxParams>(incomeTaxParamssDaoList).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion of a company exercice by the generic assembler.
        /// </summary>
        public static CompanyExerciceDao ToCompanyExerciceDao(this CompanyExercice companyExercice)
        {
            return GenericAssembler.AssemblerToView<CompanyExerciceDao>(companyExercice);
        }

        /// <summary>
        /// Dao list to exercice models through the generic list assembler, with no type map for its
        /// periods.
        /// </summary>
        public static List<CompanyExercice> ToCompanyExercicesList(this List<CompanyExerciceDao> companyExercicesDaoList)
        {
            return GenericAssembler.AssemblerToDBList<CompanyExercice>(companyExercicesDaoList).ToList();
        }

        /// <summary>
        /// Same source list as `ToCompanyExercicesList`, producing backup entities.
        /// </summary>
        public static List<ExerciceBackup> ToCompanyExercicesBackupList(
            this List<CompanyExerciceDao> companyExercicesDaoList)
        {
            return GenericAssembler.AssemblerToDBList<ExerciceBackup>(companyExercicesDaoList).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion of an exercice period by the generic assembler.
        /// </summary>
        public static CompanyExercicePeriodDao ToCompanyExercicePeriodDao(
            this CompanyExercicePeriod companyExercicePeriod)
        {
            return GenericAssembler.AssemblerToView<CompanyExercicePeriodDao>(companyExercicePeriod);
        }

        /// <summary>
        /// The explicit type arguments make each element go through
        /// `ToModel(CompanyExercicePeriodDao)`, which returns a `PeriodBackup`. The lambda only
        /// compiles because `PeriodBackup` converts implicitly to `CompanyExercicePeriod`. Each
        /// result therefore holds only the five fields that `ToModel` sets, and the other
        /// properties keep their defaults.
        /// </summary>
        public static List<CompanyExercicePeriod> ToCompanyExercicePeriodsList(
            this List<CompanyExercicePeriodDao> companyExercicePeriodsDaoList)
        {
            return companyExercicePeriodsDaoList?.Select<CompanyExercicePeriodDao, CompanyExercicePeriod>(a => ToModel(a)).ToList();
        }

        /// <summary>
        /// Same per-element conversion as `ToCompanyExercicePeriodsList`, but the results stay
        /// typed as `PeriodBackup`. A null list yields null.
        /// </summary>
        public static List<PeriodBackup> ToPeriodsBackupList(this List<CompanyExercicePeriodDao> companyExercicePeriodsDaoList)
        {
            return companyExercicePeriodsDaoList?.Select(a => ToModel(a)).ToList();
        }

        /// <summary>
        /// A null list yields null. Each employee goes through `ToBackupModel`, which copies ids
        /// and values but no nested objects.
        /// </summary>
        public static List<EmployeeBackup> ToEmployeesBackupList(this List<EmployeeDao> employeeDaos)
        {
            return employeeDaos?.Select(a => ToBackupModel(a)).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion of an income-tax rate band by the generic assembler.
        /// </summary>
        public static SettingIncomeTaxRateBandDao ToSettingIncomeTaxRateBandDao(
            this SettingIncomeTaxRateBand settingIncomeTaxRateBand)
        {
            return GenericAssembler.AssemblerToView<SettingIncomeTaxRateBandDao>(settingIncomeTaxRateBand);
        }

        /// <summary>
        /// Dao list to rate-band models through the generic list assembler.
        /// </summary>
        public static List<SettingIncomeTaxRateBand> ToSettingIncomeTaxRateBandsList(
            this List<SettingIncomeTaxRateBandDao> settingIncomeTaxRateBandsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<SettingIncomeTaxRateBand>(settingIncomeTaxRateBandsDaoList).ToList();
        }

        /// <summary>
        /// The map pairs six nested model types with their Dao types: employee, department,
        /// municipality, function, period and CNSS. The generic assembler can then rebuild a
        /// bulletin together with its related objects.
        /// </summary>
        public static EmployeeBulletinDao ToEmployeeBulletinDao(this EmployeeBulletin employeeBulletin)
        {
            return GenericAssembler.AssemblerToView<EmployeeBulletinDao>(employeeBulletin,
                new Dictionary<Type, Type>
                {
                    {typeof (Data.Employee), typeof (EmployeeDao)},
                    {typeof (Departement), typeof (DepartementDao)},
                    {typeof (Municipality), typeof (MunicipalityDao)},
                    {typeof (Function), typeof (FunctionDao)},
                    {typeof (Data.CompanyExercicePeriod), typeof (CompanyExercicePeriodDao)},
                    {typeof (BulletinCnss), typeof (BulletinCnssDao)}
                });
        }

        /// <summary>
        /// Each element goes through `ToModel(EmployeeBulletinDao)` with `includeObject` left at
        /// true, so `Period` and `Employee` are built. The lambda relies on `BulletinBackup`
        /// converting implicitly to `EmployeeBulletin`.
        /// </summary>
        public static List<EmployeeBulletin> ToEmployeeBulletinsList(
            this List<EmployeeBulletinDao> employeeBulletinsDaoList)
        {
            return employeeBulletinsDaoList?.Select<EmployeeBulletinDao, EmployeeBulletin>(a => ToModel(a)).ToList();
        }

        /// <summary>
        /// Dao list to income-tax state models through the generic list assembler.
        /// </summary>
        public static List<Data.IncomeTaxState> ToIcomeTaxStateList(this List<IncomeTaxStateDao> incomeTaxStateDaos)
        {
            return GenericAssembler.AssemblerToDBList<Data.IncomeTaxState>(incomeTaxStateDaos).ToList();
        }

        /// <summary>
        /// Passes false for `includeObject`, so each backup bulletin keeps `PeriodId` and
        /// `EmployeeId` but leaves `Period` and `Employee` null. `Cnss` is still converted, because
        /// that step ignores the flag.
        /// </summary>
        public static List<BulletinBackup> ToBulletinBackupsList(this List<EmployeeBulletinDao> employeeBulletinsDaoList)
        {
            return employeeBulletinsDaoList?.Select(a => ToModel(a, false)).ToList();
        }

        /// <summary>
        /// Copies the salary totals, counters and dates of a bulletin one to one. Two conversion
        /// styles sit side by side: `PaymentType` goes through `EnumToEnum` between the Dao and
        /// model enums, while `ContratTypeId` is a nullable numeric cast, so null stays null.
        /// `Period` and `Employee` are built only when `includeObject` is true; `Cnss` is always
        /// converted through `ToModel(BulletinCnssDao)`, which gives null when none is loaded.
        /// </summary>
        public static BulletinBackup ToModel(this EmployeeBulletinDao dao, bool includeObject = true)
        {
            var result = new BulletinBackup
            {
                Id = dao.Id,
                AdditionalHoursAmount = dao.AdditionalHoursAmount,
                AdditionalHoursNumber = dao.AdditionalHoursNumber,
                Advance = dao.Advance,
                BaseSalary = dao.BaseSalary,
                Bonus = dao.Bonus,
                Css = dao.Css,
                EmployeeId = dao.EmployeeId,
                EndDate = dao.EndDate,
                FixSalary = dao.FixSalary,
                GrossSalary = dao.GrossSalary,
                HomeLoan = dao.HomeLoan,
                IncomeTax = dao.IncomeTax,
                Indemnity = dao.Indemnity,
                IsEdited = dao.IsEdited,
                IsValidated = dao.IsValidated,
                NetSalary = dao.NetSalary,
                NumberOfDays = dao.NumberOfDays,
                NumberOfHolidayPeerMounths = dao.NumberOfHolidayPeerMounths,
                NumberOfHoursPerDay = dao.NumberOfHoursPerDay,
                Order = dao.Order,
                PaymentType = dao.PaymentType.EnumToEnum<PaymentTypeEnumDao, PaymentTypeEnum>(),
                PeriodId = (dao.PeriodId ),
                ProfessionalAbatementFee = dao.ProfessionalAbatementFee,
                Round = dao.Round,
                SeniorityAmount = dao.SeniorityAmount,
                SocialOrganization = dao.SocialOrganization,
                StartDate = dao.StartDate,
                TaxableGrossSalary = dao.TaxableGrossSalary,
                TaxableNetSalary = dao.TaxableNetSalary,
                TotalDeductions = dao.TotalDeductions,
                TotalEmployerContribution = dao.TotalEmployerContribution,
                TotalWageShare = dao.TotalWageShare,
                Period = includeObject ? dao.Period.ToModel() : null,
                Employee = includeObject ? dao.Employee.ToModel() : null,
                Cnss = dao.Cnss.ToModel(),
                Etag = dao.Etag,
                UnkownHolidays = dao.UnkownHolidays,
                UnknownAbsence = dao.UnknownAbsence,
                ContratTypeId = (EmployeeContratTypeEnum?) (dao.ContratTypeId ),
                CeilingFreshDeduction = dao.CeilingFreshDeduction,
                HolidaysNumber = dao.HolidaysNumber,
                WorkedHolidays = dao.WorkedHolidays,
                FamilyAllowanceDeduction =  dao.FamilyAllowanceDeduction
            };

            return result;
        }

        /// <summary>
        /// Returns null for a null Dao. Only the period's id, exercice id, bulletin number, current
        /// flag and month are copied, with the month converted through `EnumToEnum` from
        /// `MonthsEnumDao` to `MonthsEnum`.
        /// </summary>
        public static PeriodBackup ToModel(this CompanyExercicePeriodDao dao)
        {
            if (dao == null)
                return null;

            return new PeriodBackup
            {
                BulletinNumber = dao.BulletinNumber,
                ExerciceId = dao.ExerciceId,
                Id = dao.Id,
                IsCurrent = dao.IsCurrent,
                Months = dao.Months.EnumToEnum<MonthsEnumDao, MonthsEnum>()
            };
        }

        /// <summary>
        /// Returns null for a null Dao. The nested `Employee` goes through `ToModel(EmployeeDao)`
        /// with `includeObject` defaulting to true, so converting a CNSS record can also build that
        /// employee's department, function, municipality and payment method.
        /// </summary>
        public static BulletinCnss ToModel(this BulletinCnssDao dao)
        {
            if (dao == null)
                return null;

            return new BulletinCnss
            {
                Id = dao.Id,
                AmoEmployer = dao.AmoEmployer,
                AmoSolidarity = dao.AmoSolidarity,
                AmoWage = dao.AmoWage,
                BulletinId = dao.BulletinId,
                Ceiling = dao.Ceiling,
                Employee = dao.Employee.ToModel(),
                FamilyAllowances = dao.FamilyAllowances,
                IsValidated = dao.IsValidated,
                JobLostEmployerTax = dao.JobLostEmployerTax,
                JobLostSalaryTax = dao.JobLostSalaryTax,
                LongTermEmployeeBenefit = dao.LongTermEmployeeBenefit,
                LongTermSalaryBenefit = dao.LongTermSalaryBenefit,
                NumberOfDays = dao.NumberOfDays,
                ProfessionalTraining = dao.ProfessionalTraining,
                SalaryWithOutCeiling = dao.SalaryWithOutCeiling,
                ShortTermEmployeeBenefit = dao.ShortTermEmployeeBenefit,
                ShortTermSalaryBenefit = dao.ShortTermSalaryBenefit
            };
        }

        /// <summary>
        /// Returns null for a null Dao, which lets `ToModel(EmployeeDao)` pass an unloaded
        /// department straight through.
        /// </summary>
        public static Data.Departement ToModel(this DepartementDao dao)
        {
            if (dao == null)
                return null;

            return new Data.Departement
            {
                Id = dao.Id,
                CompanyId = dao.CompanyId,
                Description = dao.Description,
                Name = dao.Name
            };
        }

        /// <summary>
        /// Returns null for a null Dao; the fields copied match the department conversion.
        /// </summary>
        public static Data.Function ToModel(this FunctionDao dao)
        {
            if (dao == null)
                return null;

            return new Data.Function
            {
                Id = dao.Id,
                CompanyId = dao.CompanyId,
                Description = dao.Description,
                Name = dao.Name
            };
        }

        /// <summary>
        /// Returns null for a null Dao. The nested `City` goes through `ToModel(CityDao)`, so one
        /// call yields the municipality with its city, or with a null city when none is loaded.
        /// </summary>
        public static Data.Municipality ToModel(this MunicipalityDao dao)
        {
            if (dao == null)
                return null;

            return new Data.Municipality
            {
                Id = dao.Id,
                Name = dao.Name,
                Code = dao.Code,
                CityId = dao.CityId,
                City = dao.City.ToModel()
            };
        }

        /// <summary>
        /// Returns null for a null Dao; only `Id` and `Name` are carried over.
        /// </summary>
        public static City ToModel(this CityDao dao)
        {
            if (dao == null) return null;
            return new City {Id = dao.Id, Name = dao.Name};
        }

        /// <summary>
        /// Returns null for a null Dao; only `Id` and `Name` are carried over.
        /// </summary>
        public static PaymentMethod ToModel(this PaymentMethodDao dao)
        {
            if (dao == null)
                return null;

            return new PaymentMethod
            {
                Id = dao.Id,
                Name = dao.Name
            };
        }

        /// <summary>
        /// Returns null for a null Dao. The nullable ids for contract type, family situation,
        /// payment type, sex and situation are numeric casts into the model enums, so null stays
        /// null. Example: with `includeObject` false and a Dao whose `Departement` is loaded, the
        /// result has `DepartementId` set but `Departement` null. With true, the nested conversions
        /// run and each returns null if its Dao is missing.
        /// </summary>
        public static Employee ToModel(this EmployeeDao dao, bool includeObject = true)
        {
            if (dao == null)
                return null;

            var result =  new Employee
            {
                Id = dao.Id,
                Account = dao.Account,
                AdresseLine1 = dao.AdresseLine1,
                AdresseLine2 = dao.AdresseLine2,
                Agency = dao.Agency,
                Allowances = dao.Allowances,
                BankId = dao.BankId,
                BaseSalary = dao.BaseSalary,
                BirthDate = dao.BirthDate,
                CENumber = dao.CENumber,
                ChildrenNumber = dao.ChildrenNumber,
                CIN = dao.CIN,
                CNSS = dao.CNSS,
                CompanyId = dao.CompanyId,
                ContratTypeId = (EmployeeContratTypeEnum?) (dao.ContratTypeId ),
                DeductionsNumber = dao.DeductionsNumber,
                Departement = includeObject ? dao.Departement.ToModel() : null,
                DepartementId = dao.DepartementId,
                Domicile = dao.Domicile,
                Email = dao.Email,
                EntryDate = dao.EntryDate,
                FamilySituationId = (FamilySituationEnum?) (dao.FamilySituationId ),
                Fax = dao.Fax,
                FirstName = dao.FirstName,
                Function = includeObject ? dao.Function.ToModel() : null,
                FunctionId = dao.FunctionId,
                GrossSalary = dao.GrossSalary,
                IssuedDate = dao.IssuedDate,
                IsTimetable = dao.IsTimetable,
                LastName = dao.LastName,
                Mobile = dao.Mobile,
                Municipality = includeObject ? dao.Municipality.ToModel() : null,
                Nationality = dao.Nationality,
                MunicipalityId = dao.MunicipalityId,
                NetSalary = dao.NetSalary,
                Number = dao.Number,
                PaymentDay = dao.PaymentDay,
                PaymentMethod = includeObject ? dao.PaymentMethod.ToModel() : null,
                PaymentMethodId = dao.PaymentMethodId,
                PaymentTypeId = (PaymentTypeEnum?) (dao.PaymentTypeId ),
                Phone = dao.Phone,
                PhotoUrl = dao.PhotoUrl,
                PoliceNumber = dao.PoliceNumber,
                PPRNumber = dao.PPRNumber,
                ReleaseDate = dao.ReleaseDate,
                Seniority = dao.Seniority,
                ProfessionalAbatementFee = dao.ProfessionalAbatementFee,
                SettingProfileId = dao.SettingProfileId,
                SexeId = (EmployeeSexeEnum?) (dao.SexeId ),
                SituationId = (EmployeeSituationEnum?) (dao.SituationId ),
                TaxIdentifier = dao.TaxIdentifier,
                Zip = dao.Zip,
                Tags = dao.Tags,
                Etag = dao.Etag,
                NumberOfHolidayPeerMounths = dao.NumberOfHolidayPeerMounths,
                RegimeId = dao.RegimeId
            };
            return result;
        }

        /// <summary>
        /// Returns null for a null Dao. Unlike `ToModel`, the enum-typed ids are assigned without
        /// casts, so the backup's property types must accept the Dao values as they are. No nested
        /// department, function, municipality or payment method is copied, only their ids.
        /// </summary>
        public static EmployeeBackup ToBackupModel(this EmployeeDao dao)
        {
            if (dao == null)
                return null;

            return new EmployeeBackup
            {
                Id = dao.Id,
                Account = dao.Account,
                AdresseLine1 = dao.AdresseLine1,
                AdresseLine2 = dao.AdresseLine2,
                Agency = dao.Agency,
                Allowances = dao.Allowances,
                BankId = dao.BankId,
                BaseSalary = dao.BaseSalary,
                BirthDate = dao.BirthDate,
                CENumber = dao.CENumber,
                ChildrenNumber = dao.ChildrenNumber,
                CIN = dao.CIN,
                CNSS = dao.CNSS,
                CompanyId = dao.CompanyId,
                ContratTypeId = dao.ContratTypeId,
                DeductionsNumber = dao.DeductionsNumber,
                DepartementId = dao.DepartementId,
                Domicile = dao.Domicile,
                Email = dao.Email,
                EntryDate = dao.EntryDate,
                FamilySituationId = dao.FamilySituationId,
                Fax = dao.Fax,
                FirstName = dao.FirstName,
                FunctionId = dao.FunctionId,
                GrossSalary = dao.GrossSalary,
                IssuedDate = dao.IssuedDate,
                IsTimetable = dao.IsTimetable,
                LastName = dao.LastName,
                Mobile = dao.Mobile,
                Nationality = dao.Nationality,
                MunicipalityId = dao.MunicipalityId,
                NetSalary = dao.NetSalary,
                Number = dao.Number,
                PaymentDay = dao.PaymentDay,
                PaymentMethodId = dao.PaymentMethodId,
                PaymentTypeId = dao.PaymentTypeId,
                Phone = dao.Phone,
                PhotoUrl = dao.PhotoUrl,
                PoliceNumber = dao.PoliceNumber,
                PPRNumber = dao.PPRNumber,
                ReleaseDate = dao.ReleaseDate,
                Seniority = dao.Seniority,
                ProfessionalAbatementFee = dao.ProfessionalAbatementFee,
                SettingProfileId = dao.SettingProfileId,
                SexeId = dao.SexeId,
                SituationId = dao.SituationId,
                TaxIdentifier = dao.TaxIdentifier,
                Zip = dao.Zip,
                Tags = dao.Tags,
                Etag = dao.Etag,
                NumberOfHolidayPeerMounths = dao.NumberOfHolidayPeerMounths,
                RegimeId = dao.RegimeId
            };
        }

        /// <summary>
        /// The reverse of `ToModel(EmployeeDao)`: the parameter named `dao` holds the service
        /// model, and the result is the Dao. Enum ids are cast back to the `EnumDao` types, null
        /// staying null. Nested objects are not copied; only `DepartementId`, `FunctionId`,
        /// `MunicipalityId`, `PaymentMethodId` and `BankId` carry the links. A null model yields
        /// null.
        /// </summary>
        public static EmployeeDao ToEmployeeDao(this Employee dao)
        {
            if (dao == null)
                return null;

            var result =  new EmployeeDao
            {
                Id = dao.Id,
                Account = dao.Account,
                AdresseLine1 = dao.AdresseLine1,
                AdresseLine2 = dao.AdresseLine2,
                Agency = dao.Agency,
                Allowances = dao.Allowances,
                BankId = dao.BankId,
                BaseSalary = dao.BaseSalary,
                BirthDate = dao.BirthDate,
                CENumber = dao.CENumber,
                ChildrenNumber = dao.ChildrenNumber,
                CIN = dao.CIN,
                CNSS = dao.CNSS,
                CompanyId = dao.CompanyId,
                ContratTypeId = (EmployeeContratTypeEnumDao?) (dao.ContratTypeId ),
                DeductionsNumber = dao.DeductionsNumber,
                DepartementId = dao.DepartementId,
                Domicile = dao.Domicile,
                Email = dao.Email,
                EntryDate = dao.EntryDate,
                FamilySituationId = (FamilySituationEnumDao?) (dao.FamilySituationId ),
                Fax = dao.Fax,
                FirstName = dao.FirstName,
                FunctionId = dao.FunctionId,
                GrossSalary = dao.GrossSalary,
                IssuedDate = dao.IssuedDate,
                IsTimetable = dao.IsTimetable,
                LastName = dao.LastName,
                Mobile = dao.Mobile,
                Nationality = dao.Nationality,
                MunicipalityId = dao.MunicipalityId,
                NetSalary = dao.NetSalary,
                Number = dao.Number,
                PaymentDay = dao.PaymentDay,
                PaymentMethodId = dao.PaymentMethodId,
                PaymentTypeId = (PaymentTypeEnumDao?) (dao.PaymentTypeId ),
                Phone = dao.Phone,
                PhotoUrl = dao.PhotoUrl,
                PoliceNumber = dao.PoliceNumber,
                PPRNumber = dao.PPRNumber,
                ReleaseDate = dao.ReleaseDate,
                Seniority = dao.Seniority,
                ProfessionalAbatementFee = dao.ProfessionalAbatementFee,
                SettingProfileId = dao.SettingProfileId,
                SexeId = (EmployeeSexeEnumDao?) (dao.SexeId ),
                SituationId = (EmployeeSituationEnumDao?) (dao.SituationId ),
                TaxIdentifier = dao.TaxIdentifier,
                Zip = dao.Zip,
                Tags = dao.Tags,
                Etag = dao.Etag,
                NumberOfHolidayPeerMounths = dao.NumberOfHolidayPeerMounths,
                RegimeId = dao.RegimeId
            };

            return result;
        }

        /// <summary>
        /// Model-to-Dao conversion of an additional-hours type by the generic assembler.
        /// </summary>
        public static AdditionalHoursTypeDao ToAdditionalHoursTypeDao(this AdditionalHoursType additionalHoursType)
        {
            return GenericAssembler.AssemblerToView<AdditionalHoursTypeDao>(additionalHoursType);
        }

        /// <summary>
        /// Dao list to additional-hours type models through the generic list assembler.
        /// </summary>
        public static List<AdditionalHoursType> ToAdditionalHoursTypesList(
            this List<AdditionalHoursTypeDao> additionalHoursTypesDaoList)
        {
            return GenericAssembler.AssemblerToDBList<AdditionalHoursType>(additionalHoursTypesDaoList).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion of an additional-hours entry by the generic assembler.
        /// </summary>
        public static AdditionalHoursDao ToAdditionalHoursDao(this AdditionalHours additionalHours)
        {
            return GenericAssembler.AssemblerToView<AdditionalHoursDao>(additionalHours);
        }

        /// <summary>
        /// Hand-written so that only the bulletin id, date, id, number of hours and type id are
        /// copied; no nested objects are set. A null list yields null and an empty list yields an
        /// empty list.
        /// </summary>
        public static List<AdditionalHours> ToAdditionalHourssList(this List<AdditionalHoursDao> daoList)
        {
            if (daoList == null)
                return null;

            var list = new List<AdditionalHours>();

            foreach (var dao in daoList)
                list.Add(new AdditionalHours
                {
                    BulletinId = dao.BulletinId,
                    Date = dao.Date,
                    Id = dao.Id,
                    Number = dao.Number,
                    TypeId = dao.TypeId
                });

            return list;
        }

        /// <summary>
        /// Model-to-Dao conversion of a loan refund by the generic assembler.
        /// </summary>
        public static LoanRefundDao ToLoanRefundDao(this LoanRefund loanRefund)
        {
            return GenericAssembler.AssemblerToView<LoanRefundDao>(loanRefund);
        }

        /// <summary>
        /// Dao list to loan refund models through the generic list assembler.
        /// </summary>
        public static List<LoanRefund> ToLoanRefundsList(this List<LoanRefundDao> loanRefundsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<LoanRefund>(loanRefundsDaoList).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion of a loan by the generic assembler.
        /// </summary>
        public static LoanDao ToLoanDao(this Loan loan)
        {
            return GenericAssembler.AssemblerToView<LoanDao>(loan);
        }

        /// <summary>
        /// Dao list to loan models through the generic list assembler.
        /// </summary>
        public static List<Loan> ToLoansList(this List<LoanDao> loansDaoList)
        {
            return GenericAssembler.AssemblerToDBList<Loan>(loansDaoList).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion of a bulletin holiday by the generic assembler.
        /// </summary>
        public static EmployeeBulletinHolidayDao ToEmployeeBulletinHolidayDao(
            this EmployeeBulletinHoliday employeeBulletinHoliday)
        {
            return GenericAssembler.AssemblerToView<EmployeeBulletinHolidayDao>(employeeBulletinHoliday);
        }

        /// <summary>
        /// A null list yields null. Each holiday copies its dates and ids, and `RaisonId` and
        /// `TypeId` are nullable numeric casts into `HolidayRaisonEnum` and `HolidayTypeEnum`, so a
        /// missing reason or type stays null.
        /// </summary>
        public static List<EmployeeBulletinHoliday> ToEmployeeBulletinHolidaysList(
            this List<EmployeeBulletinHolidayDao> daoList)
        {
            if (daoList == null)
                return null;

            var list = new List<EmployeeBulletinHoliday>();

            foreach (var dao in daoList)
                list.Add(new EmployeeBulletinHoliday
                {
                    BulletinId = dao.BulletinId,
                    End = dao.End,
                    HolidayId = dao.HolidayId,
                    Id = dao.Id,
                    RaisonId = (HolidayRaisonEnum?) (dao.RaisonId ),
                    Start = dao.Start,
                    TypeId = (HolidayTypeEnum?) (dao.TypeId )
                });

            return list;
        }

        /// <summary>
        /// Model-to-Dao conversion of an exercice holiday by the generic assembler.
        /// </summary>
        public static EmployeeExerciceHolidayDao ToEmployeeExerciceHolidayDao(
            this EmployeeExerciceHoliday employeeExerciceHoliday)
        {
            return GenericAssembler.AssemblerToView<EmployeeExerciceHolidayDao>(employeeExerciceHoliday);
        }

        /// <summary>
        /// The map pairs `EmployeeDao` with `Employee`, the pairing the assembler gets for each
        /// record's nested employee.
        /// </summary>
        public static List<EmployeeExerciceHoliday> ToEmployeeExerciceHolidaysList(
            this List<EmployeeExerciceHolidayDao> employeeExerciceHolidaysDaoList)
        {
            return GenericAssembler.AssemblerToDBList<EmployeeExerciceHoliday>(employeeExerciceHolidaysDaoList,
                new Dictionary<Type, Type>
                {
                    {typeof (EmployeeDao), typeof (Employee)}
                }).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion of a home loan by the generic assembler.
        /// </summary>
        public static EmployeeHomeLoanDao ToEmployeeHomeLoanDao(this EmployeeHomeLoan employeeHomeLoan)
        {
            return GenericAssembler.AssemblerToView<EmployeeHomeLoanDao>(employeeHomeLoan);
        }

        /// <summary>
        /// Dao list to home loan models through the generic list assembler.
        /// </summary>
        public static List<EmployeeHomeLoan> ToEmployeeHomeLoansList(this List<EmployeeHomeLoanDao> employeeHomeLoansDaoList)
        {
            return GenericAssembler.AssemblerToDBList<EmployeeHomeLoan>(employeeHomeLoansDaoList).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion of a home loan item by the generic assembler.
        /// </summary>
        public static EmployeeHomeLoanItemDao ToEmployeeHomeLoanItemDao(this EmployeeHomeLoanItem employeeHomeLoanItem)
        {
            return GenericAssembler.AssemblerToView<EmployeeHomeLoanItemDao>(employeeHomeLoanItem);
        }

        /// <summary>
        /// Dao list to home loan item models through the generic list assembler.
        /// </summary>
        public static List<EmployeeHomeLoanItem> ToEmployeeHomeLoanItemsList(
            this List<EmployeeHomeLoanItemDao> employeeHomeLoanItemsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<EmployeeHomeLoanItem>(employeeHomeLoanItemsDaoList).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion of the settings options by the generic assembler.
        /// </summary>
        public static SettingOptionsDao ToSettingOptionsDao(this SettingOptions settingOptions)
        {
            return GenericAssembler.AssemblerToView<SettingOptionsDao>(settingOptions);
        }

        /// <summary>
        /// Dao list to settings option models through the generic list assembler.
        /// </summary>
        public static List<SettingOptions> ToSettingOptionssList(this List<SettingOptionsDao> settingOptionssDaoList)
        {
            return GenericAssembler.AssemblerToDBList<SettingOptions>(settingOptionssDaoList).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion of the basis settings by the generic assembler.
        /// </summary>
        public static SettingBasisDao ToSettingBasisDao(this SettingBasis settingBasis)
        {
            return GenericAssembler.AssemblerToView<SettingBasisDao>(settingBasis);
        }

        /// <summary>
        /// Dao list to basis setting models through the generic list assembler.
        /// </summary>
        public static List<SettingBasis> ToSettingBasissList(this List<SettingBasisDao> settingBasissDaoList)
        {
            return GenericAssembler.AssemblerToDBList<SettingBasis>(settingBasissDaoList).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion of a payment method by the generic assembler.
        /// </summary>
        public static PaymentMethodDao ToPaymentMethodDao(this PaymentMethod paymentMethod)
        {
            return GenericAssembler.AssemblerToView<PaymentMethodDao>(paymentMethod);
        }

        /// <summary>
        /// A null list yields null. Each element goes through `ToModel(PaymentMethodDao)`, keeping
        /// only `Id` and `Name`.
        /// </summary>
        public static List<PaymentMethod> ToPaymentMethodsList(this List<PaymentMethodDao> paymentMethodsDaoList)
        {
            return paymentMethodsDaoList?.Select(a => ToModel(a)).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion of an exercice receipt by the generic assembler.
        /// </summary>
        public static ExerciceReceiptDao ToExerciceReceiptDao(this ExerciceReceipt exerciceReceipt)
        {
            return GenericAssembler.AssemblerToView<ExerciceReceiptDao>(exerciceReceipt);
        }

        /// <summary>
        /// Dao list to exercice receipt models through the generic list assembler.
        /// </summary>
        public static List<ExerciceReceipt> ToExerciceReceiptsList(this List<ExerciceReceiptDao> exerciceReceiptsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<ExerciceReceipt>(exerciceReceiptsDaoList).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion of a bulletin CNSS record by the generic assembler.
        /// </summary>
        public static BulletinCnssDao ToBulletinCnssDao(this BulletinCnss bulletinCnss)
        {
            return GenericAssembler.AssemblerToView<BulletinCnssDao>(bulletinCnss);
        }

        /// <summary>
        /// Each element goes through `ToModel(BulletinCnssDao)`, which also builds that record's
        /// employee with its nested objects.
        /// </summary>
        public static List<BulletinCnss> ToBulletinCnsssList(this List<BulletinCnssDao> bulletinCnsssDaoList)
        {
            return bulletinCnsssDaoList.Select(a => ToModel(a)).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion of an exercice saving by the generic assembler.
        /// </summary>
        public static ExerciceSavingDao ToExerciceSavingDao(this ExerciceSaving exerciceSaving)
        {
            return GenericAssembler.AssemblerToView<ExerciceSavingDao>(exerciceSaving);
        }

        /// <summary>
        /// Dao list to exercice saving models through the generic list assembler.
        /// </summary>
        public static List<ExerciceSaving> ToExerciceSavingsList(this List<ExerciceSavingDao> exerciceSavingsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<ExerciceSaving>(exerciceSavingsDaoList).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion of an exercice stock option by the generic assembler.
        /// </summary>
        public static ExerciceStockOptionDao ToExerciceStockOptionDao(this ExerciceStockOption exerciceStockOption)
        {
            return GenericAssembler.AssemblerToView<ExerciceStockOptionDao>(exerciceStockOption);
        }

        /// <summary>
        /// Dao list to stock option models through the generic list assembler.
        /// </summary>
        public static List<ExerciceStockOption> ToExerciceStockOptionsList(
            this List<ExerciceStockOptionDao> exerciceStockOptionsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<ExerciceStockOption>(exerciceStockOptionsDaoList).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion of a work stoppage by the generic assembler.
        /// </summary>
        public static EmployeeWorkStopingDao ToEmployeeWorkStopingDao(this EmployeeWorkStoping employeeWorkStoping)
        {
            return GenericAssembler.AssemblerToView<EmployeeWorkStopingDao>(employeeWorkStoping);
        }

        /// <summary>
        /// The map pairs `EmployeeDao` with `Employee` for the employee nested in each work
        /// stoppage.
        /// </summary>
        public static List<EmployeeWorkStoping> ToEmployeeWorkStopingsList(
            this List<EmployeeWorkStopingDao> employeeWorkStopingsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<EmployeeWorkStoping>(employeeWorkStopingsDaoList,
                new Dictionary<Type, Type> {{typeof(EmployeeDao), typeof(Employee)}}).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion of an employee category by the generic assembler.
        /// </summary>
        public static EmployeeCategoryDao ToEmployeeCategoryDao(this EmployeeCategory employeeCategory)
        {
            return GenericAssembler.AssemblerToView<EmployeeCategoryDao>(employeeCategory);
        }

        /// <summary>
        /// Dao list to employee category models through the generic list assembler.
        /// </summary>
        public static List<EmployeeCategory> ToEmployeeCategorysList(
            this List<EmployeeCategoryDao> employeeCategorysDaoList)
        {
            return GenericAssembler.AssemblerToDBList<EmployeeCategory>(employeeCategorysDaoList).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion of a bulletin payment by the generic assembler.
        /// </summary>
        public static BulletinPaymentDao ToBulletinPaymentDao(this BulletinPayment bulletinPayment)
        {
            return GenericAssembler.AssemblerToView<BulletinPaymentDao>(bulletinPayment);
        }

        /// <summary>
        /// The map covers the three nested types a payment can carry: employee, bank and payment
        /// method.
        /// </summary>
        public static List<BulletinPayment> ToBulletinPaymentsList(this List<BulletinPaymentDao> bulletinPaymentsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<BulletinPayment>(bulletinPaymentsDaoList,
                new Dictionary<Type, Type>
                {
                    {typeof (EmployeeDao), typeof (Employee)},
                    {typeof(BankDao), typeof(Bank)},
                    {typeof(PaymentMethodDao), typeof (PaymentMethod)}
                }).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion of an employee holiday by the generic assembler.
        /// </summary>
        public static EmployeeHolidayDao ToEmployeeHolidayDao(this EmployeeHoliday employeeHoliday)
        {
            return GenericAssembler.AssemblerToView<EmployeeHolidayDao>(employeeHoliday);
        }

        /// <summary>
        /// The map pairs `EmployeeDao` with `Employee` for the employee nested in each holiday.
        /// </summary>
        public static List<EmployeeHoliday> ToEmployeeHolidaysList(this List<EmployeeHolidayDao> employeeHolidaysDaoList)
        {
            return GenericAssembler.AssemblerToDBList<EmployeeHoliday>(employeeHolidaysDaoList,
                new Dictionary<Type, Type> {{typeof(EmployeeDao), typeof(Employee)}}).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion of an account balance by the generic assembler.
        /// </summary>
        public static AccountBalanceDao ToAccountBalanceDao(this AccountBalance accountBalance)
        {
            return GenericAssembler.AssemblerToView<AccountBalanceDao>(accountBalance);
        }

        /// <summary>
        /// Dao list to account balance models through the generic list assembler.
        /// </summary>
        public static List<AccountBalance> ToAccountBalancesList(this List<AccountBalanceDao> accountBalancesDaoList)
        {
            return GenericAssembler.AssemblerToDBList<AccountBalance>(accountBalancesDaoList).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion of the holiday basis settings by the generic assembler.
        /// </summary>
        public static SettingBasisHolidaysDao ToSettingBasisHolidaysDao(this SettingBasisHolidays settingBasisHolidays)
        {
            return GenericAssembler.AssemblerToView<SettingBasisHolidaysDao>(settingBasisHolidays);
        }

        /// <summary>
        /// Dao list to holiday basis models through the generic list assembler.
        /// </summary>
        public static List<SettingBasisHolidays> ToSettingBasisHolidayssList(
            this List<SettingBasisHolidaysDao> settingBasisHolidayssDaoList)
        {
            return GenericAssembler.AssemblerToDBList<SettingBasisHolidays>(settingBasisHolidayssDaoList).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion of an employee tag by the generic assembler.
        /// </summary>
        public static EmployeeTagDao ToEmployeeTagDao(this EmployeeTag employeeTag)
        {
            return GenericAssembler.AssemblerToView<EmployeeTagDao>(employeeTag);
        }

        /// <summary>
        /// Dao list to employee tag models through the generic list assembler.
        /// </summary>
        public static List<EmployeeTag> ToEmployeeTagsList(this List<EmployeeTagDao> employeeTagsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<EmployeeTag>(employeeTagsDaoList).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion of a company right by the generic assembler; the reverse
        /// direction is hand-written below.
        /// </summary>
        public static CompanyRightDao ToCompanyRightDao(this CompanyRight companyRight)
        {
            return GenericAssembler.AssemblerToView<CompanyRightDao>(companyRight);
        }

        /// <summary>
        /// The method group `ToModel` binds to the `CompanyRightDao` overload because the list
        /// element type selects it. A null list yields null.
        /// </summary>
        public static List<CompanyRight> ToCompanyRightsList(this List<CompanyRightDao> companyRightsDaoList)
        {
            return companyRightsDaoList?.Select(ToModel).ToList();
        }

        /// <summary>
        /// Returns null for a null Dao. `Access` goes through `EnumToEnum` from `AccessTypeEnumDao`
        /// to `AccessTypeEnum`. The nested `Company` and `User` go through their own `ToModel`
        /// overloads, which hand the object to the generic assembler.
        /// </summary>
        public static CompanyRight ToModel(this CompanyRightDao dao)
        {
            if (dao == null)
                return null;

            return new CompanyRight
            {
                Id = dao.Id,
                CompanyId = dao.CompanyId,
                UserId = dao.UserId,
                Access = dao.Access.EnumToEnum<AccessTypeEnumDao, AccessTypeEnum>(),
                Company = dao.Company.ToModel(),
                User = dao.User.ToModel()
            };
        }

        /// <summary>
        /// Dao-to-model conversion of a user through `AssemblerToView`, with no type map.
        /// </summary>
        public static User ToModel(this UserDao dao)
        {
            return GenericAssembler.AssemblerToView<User>(dao);
        }

        /// <summary>
        /// Dao-to-model conversion of a company through `AssemblerToView` with no type map, unlike
        /// `ToCompaniesList`, which passes four nested type pairs.
        /// </summary>
        public static Company ToModel(this CompanyDao dao)
        {
            return GenericAssembler.AssemblerToView<Company>(dao);
        }

        /// <summary>
        /// Model-to-Dao conversion of a user by the generic assembler.
        /// </summary>
        public static UserDao ToUserDao(this User user)
        {
            return GenericAssembler.AssemblerToView<UserDao>(user);
        }

        /// <summary>
        /// Dao list to user models through the generic list assembler.
        /// </summary>
        public static List<User> ToUsersList(this List<UserDao> usersDaoList)
        {
            return GenericAssembler.AssemblerToDBList<User>(usersDaoList).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion of an employee regime by the generic assembler.
        /// </summary>
        public static EmployeeRegimeDao ToEmployeeRegimeDao(this EmployeeRegime employeeRegime)
        {
            return GenericAssembler.AssemblerToView<EmployeeRegimeDao>(employeeRegime);
        }

        /// <summary>
        /// Dao list to regime models through the generic list assembler.
        /// </summary>
        public static List<EmployeeRegime> ToEmployeeRegimesList(this List<EmployeeRegimeDao> employeeRegimesDaoList)
        {
            return GenericAssembler.AssemblerToDBList<EmployeeRegime>(employeeRegimesDaoList).ToList();
        }

        /// <summary>
        /// Model-to-Dao conversion of a pro-rate band by the generic assembler.
        /// </summary>
        public static SettingProRateBandDao ToSettingProRateBandDao(this SettingProRateBand settingProRateBand)
        {
            return GenericAssembler.AssemblerToView<SettingProRateBandDao>(settingProRateBand);
        }

        /// <summary>
        /// Dao list to pro-rate band models through the generic list assembler.
        /// </summary>
        public static List<SettingProRateBand> ToSettingProRateBandsList(
            this List<SettingProRateBandDao> settingProRateBandsDaoList)
        {
            return GenericAssembler.AssemblerToDBList<SettingProRateBand>(settingProRateBandsDaoList).ToList();
        }

        /// <summary>
        /// Accepts any sequence and yields null for null. Each statistics row keeps its amounts and
        /// day count, but its numeric `Month` becomes a display name through `GetMonthsName`, so
        /// the result depends on the current culture.
        /// </summary>
        public static List<Statics> ToStaticsList(this IEnumerable<StaticsDao> staticsDaos)
        {
            return staticsDaos?.Select(x => new Statics
            {
                Month = GetMonthsName(x.Month),
                GrossSalary = x.GrossSalary,
                SocialCharges = x.SocialCharges,
                IncomeTax = x.IncomeTax,
                NumberOfDays = x.NumberOfDays
            }).ToList();
        }

        /// <summary>
        /// Accepts any sequence and yields null for null. Each item's type, designation and value
        /// are copied as they are.
        /// </summary>
        public static List<AllStaticsItem> ToAllStaticsList(this IEnumerable<AllStaticsItemDao> staticsDaos)
        {
            return staticsDaos?.Select(x => new AllStaticsItem
            {
                Type = x.Type,
                Designation = x.Designation,
                Value = x.Value
            }).ToList();
        }

        /// <summary>
        /// Month 0 gives "N/A". Any other value is the current culture's month name, title-cased.
        /// Example: 3 gives "March" under an English culture and "Mars" under French, where
        /// `GetMonthName` returns lowercase "mars". Values outside the calendar's month range make
        /// `GetMonthName` throw.
        /// </summary>
        internal static string GetMonthsName(int months)
        {
            return months == 0
                ? "N/A"
                : System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(
                    System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(months));
        }

        /// <summary>
        /// Model-to-Dao conversion of a company bank by the generic assembler.
        /// </summary>
        public static CompanyBankDao ToCompanyBankDao(this CompanyBank companyBank)
        {
            return GenericAssembler.AssemblerToView<CompanyBankDao>(companyBank);
        }

        /// <summary>
        /// Dao list to company bank models through the generic list assembler, with no type map for
        /// a nested bank.
        /// </summary>
        public static List<CompanyBank> ToCompanyBanksList(this List<CompanyBankDao> companyBanksDaoList)
        {
            return GenericAssembler.AssemblerToDBList<CompanyBank>(companyBanksDaoList).ToList();
        }
    }
}
