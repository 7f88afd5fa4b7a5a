/*
 * Builds the CNSS and AMO contribution summary for a chosen company exercise period and opens the
 * matching reports. Initialize sets up the commands and starts loading the period list. Setting
 * SelectedExercicePeriod, either during that load or afterwards, runs Refreash_State.
 * Refreash_State fetches the bulletin lines, keeps those whose employee passes IsIntern(), merges
 * them into one line per employee, sums the columns and derives the summary rates and amounts.
 * Print reads the merged CnssLineList through GetReportCnssModelList, so the reports carry only
 * what the last completed refresh put there.
 */
using MiteNia.Common;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Helper;
using static MiteNia.WPF.Paie.Reporting.Data.BulletinReport;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.WPF.Paie.ViewModel
{
    /// <summary>
    /// Holds the selected period, the merged per-employee lines and the summary figures shown for
    /// them; rates are derived from the SettingCnss values through AppHelper.Percent, and amounts
    /// come from summing the lines.
    /// </summary>
    class CnssStatsViewModel : ViewModelBase
    {

        ObservableCollection<BulletinCnssViewModel> _cnssLineList;
        CompanyExercicePeriodViewModel _selectedExercicePeriod;
        List<CompanyExercicePeriodViewModel> _companyExercicePeriodList;
        /// <summary>
        /// Counts refresh calls. Each Refreash_State takes a new number before its awaited fetch
        /// and drops its result if another refresh has started since, so a slower, older response
        /// cannot overwrite the lines of a newer selection.
        /// </summary>
        int _refreshVersion;

        /// <summary>
        /// Contribution settings, loaded by the first refresh that finds them and kept afterwards;
        /// while it is null, every rate below shows 0.
        /// </summary>
        SettingCnss SettingCnss { get; set; }

        public RelayCommand PrintCommand { get; set; }
        public RelayCommand RefreshCommand { get; set; }

        double _familyAllowancesRate;
        public double FamilyAllowancesRate { get { return _familyAllowancesRate; } set { _familyAllowancesRate = value; RaisePropertyChanged(); } }

        double _socialbenefitsRate;
        public double SocialbenefitsRate { get { return _socialbenefitsRate; } set { _socialbenefitsRate = value; RaisePropertyChanged(); } }

        double _socialbenefitsAmount;
        public double SocialbenefitsAmount { get { return _socialbenefitsAmount; } set { _socialbenefitsAmount = value; RaisePropertyChanged(); } }

        double _socialbenefitsEmployeeAmount;
        public double SocialbenefitsEmployeeAmount { get { return _socialbenefitsEmployeeAmount; } set { _socialbenefitsEmployeeAmount = value; RaisePropertyChanged(); } }

        double _socialbenefitsEmployerAmount;
        public double SocialbenefitsEmployerAmount { get { return _socialbenefitsEmployerAmount; } set { _socialbenefitsEmployerAmount = value; RaisePropertyChanged(); } }

        double _lostJobRate;
        public double LostJobRate { get { return _lostJobRate; } set { _lostJobRate = value; RaisePropertyChanged(); } }

        double _lostJobAmount;
        public double LostJobAmount { get { return _lostJobAmount; } set { _lostJobAmount = value; RaisePropertyChanged(); } }

        double _totalPaidContributions;
        public double TotalPaidContributions { get { return _totalPaidContributions; } set { _totalPaidContributions = value; RaisePropertyChanged(); } }

        double _professionalTrainingRate;
        public double ProfessionalTrainingRate { get { return _professionalTrainingRate; } set { _professionalTrainingRate = value; RaisePropertyChanged(); } }

        double _totalBenefits;
        public double TotalBenefits { get { return _totalBenefits; } set { _totalBenefits = value; RaisePropertyChanged(); } }

        double _solidarityRate;
        public double SolidarityRate { get { return _solidarityRate; } set { _solidarityRate = value; RaisePropertyChanged(); } }

        double _solidarityAmount;
        public double SolidarityAmount { get { return _solidarityAmount; } set { _solidarityAmount = value; RaisePropertyChanged(); } }

        double _amoContributionRate;
        public double AmoContributionRate { get { return _amoContributionRate; } set { _amoContributionRate = value; RaisePropertyChanged(); } }

        double _amoContributionAmount;
        public double AmoContributionAmount { get { return _amoContributionAmount; } set { _amoContributionAmount = value; RaisePropertyChanged(); } }

        double _amoContributionEmployerAmount;
        public double AmoContributionEmployerAmount { get { return _amoContributionEmployerAmount; } set { _amoContributionEmployerAmount = value; RaisePropertyChanged(); } }

        double _totalContributionAmo;
        public double TotalContributionAmo { get { return _totalContributionAmo; } set { _totalContributionAmo = value; RaisePropertyChanged(); } }

        double _totalAmo;
        public double TotalAmo { get { return _totalAmo; } set { _totalAmo = value; RaisePropertyChanged(); } }

        public CompanyExercicePeriodViewModel SelectedExercicePeriod
        {
            get
            {
                return _selectedExercicePeriod;
            }
            set
            {
                // A null selection is ignored, so the previous period stays and no refresh runs;
                // this also covers LoadDataAsync finding no entry for the current period.
                if (value == null) return;
                _selectedExercicePeriod = value;
                RaisePropertyChanged();
                // Started without awaiting, so the setter returns before the data arrives;
                // overlapping calls are resolved by _refreshVersion.
                Refreash_State();
            }
        }

        public List<CompanyExercicePeriodViewModel> CompanyExercicePeriodList {
            get
            {
                return _companyExercicePeriodList;
            }
            set
            {
                _companyExercicePeriodList = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<BulletinCnssViewModel> CnssLineList
        {
            get
            {
                // Created on first read, so Refreash_State and GetReportCnssModelList can Clear,
                // Add or enumerate it without a null check.
                return _cnssLineList ?? (_cnssLineList = new ObservableCollection<BulletinCnssViewModel>());
            }
            set
            {
                _cnssLineList = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// These totals have no change notification of their own; the view sees their new values
        /// only through RaisePropertyChanged(string.Empty) at the end of Refreash_State.
        /// </summary>
        public double NumberOfDaysTotal { get; set; }
        public double SalaryWithOutCeilingTotal { get; set; }
        public double CeilingTotal { get; set; }
        public double SalaryBenefitTotal { get; set; }
        public double EmployeeBenefitTotal { get; set; }
        public double AmoWageTotal { get; set; }
        public double AmoEmployerTotal { get; set; }
        public double ProfessionalTrainingTotal { get; set; }
        public double FamilyAllowancesTotal { get; set; }
        public double JobLostSalaryTaxTotal { get; set; }
        public double JobLostEmployerTaxTotal { get; set; }
        public double AmoSolidarityTotal { get; set; }
        public double Total { get; set; }

        public override object Initialize(Dictionary<string, object> items)
        {
            // Refresh is enabled only while a period is selected, and that period can be the blank
            // entry added by LoadDataAsync.
            RefreshCommand = new RelayCommand((op) => Refreash_State(), (op) => SelectedExercicePeriod != null);
            PrintCommand = new RelayCommand(Print);
            // Not awaited: the period list loads in the background and reports its own errors, so
            // Initialize returns at once.
            LoadDataAsync();
            return base.Initialize(items);
        }

        async void Print(object obj)
        {
            // The command parameter picks the report; a key that matches no case below does
            // nothing.
            var t = obj.ToString();

            if (SelectedExercicePeriod == null)
                return;

            switch (t)
            {
                // Uses every merged line regardless of employee situation, and copies the period
                // title onto each row.
                case "state":
                    AppContext.Items[nameof(ReportViewerViewModel)] = new ReportViewerViewModel()
                    {
                        Title = "Aperçu - état CNSS",
                        EmbeddedResourceName = "States.state_cnss_slip.rdlc",
                        TypeId = System.Guid.Parse("9eb020ae-a1bd-478a-a116-d71a2c6d3754"),
                        ReportDataSourceList = new List<Microsoft.Reporting.WinForms.ReportDataSource>()
                        {
                          new Microsoft.Reporting.WinForms.ReportDataSource(){Name = "CnssdataSet", Value = GetReportCnssModelList(SelectedExercicePeriod?.Title)}
                        }
                    };
                    // The viewer model is stored in AppContext.Items under its type name before
                    // the open command runs; every case below follows the same order.
                    AppContext.AppViewModel?.OpenCommand?.Execute("ShowReportViewer");

                    break;
                case "cnss_payment_slip":
                    // Payment and declaration slips take only employees whose situation is WORKING
                    // and leave Period unset; ReportHelper turns these rows and the period months
                    // into a DataTable.
                    var listStats = GetReportCnssModelList(situationId: EmployeeSituationEnum.WORKING);
                    CnssPaymentSlipDataTable data = listStats != null ? await ReportHelper.GetCnssPaymentSlipData(listStats, SelectedExercicePeriod.Months) : null;
                    AppContext.Items[nameof(ReportViewerViewModel)] = new ReportViewerViewModel()
                    {
                        Title = "Aperçu - Bord.P CNSS",
                        TypeId = System.Guid.Parse("34ea5d56-c2df-48e6-9ac5-5a6e1ec9fffe"),
                        EmbeddedResourceName = "States.st_cnss_payment_slip_model_01.rdlc",
                        ReportDataTableList = new List<DataTable>() { data }
                    };
                    AppContext.AppViewModel?.OpenCommand?.Execute("ShowReportViewer");
                    break;
                case "amo_payment_slip":
                    listStats = GetReportCnssModelList(situationId: EmployeeSituationEnum.WORKING);
                    // Calls the same helper as the CNSS slip, passes the extra argument true, and
                    // shows the result with the AMO report layout.
                    var amo = listStats != null ? await ReportHelper.GetCnssPaymentSlipData(listStats, SelectedExercicePeriod.Months, true) : null;
                    AppContext.Items[nameof(ReportViewerViewModel)] = new ReportViewerViewModel()
                    {
                        Title = "Aperçu - Bord.P A.M.O",
                        TypeId = System.Guid.Parse("f51000be-5348-4c34-b638-62acaef2b677"),
                        EmbeddedResourceName = "States.st_amo_payment_slip_model_01.rdlc",
                        ReportDataTableList = new List<DataTable>() { amo }
                    };
                    AppContext.AppViewModel?.OpenCommand?.Execute("ShowReportViewer");
                    break;
                case "cnss_declaration_slip_commes":
                    listStats = GetReportCnssModelList(situationId: EmployeeSituationEnum.WORKING);
                    // Builds the declaration table from the same WORKING rows through a separate
                    // ReportHelper method.
                    var dclData = listStats != null ? await ReportHelper.GetCnssDeclarationsSlipData(listStats, SelectedExercicePeriod.Months) : null;
                    AppContext.Items[nameof(ReportViewerViewModel)] = new ReportViewerViewModel()
                    {
                        Title = "Aperçu - Bord.D CNSS",
                        TypeId = System.Guid.Parse("ea050f2f-33a3-43b4-b14e-af99102c6ca4"),
                        EmbeddedResourceName = "States.st_cnss_declaration_comes_slip_model_01.rdlc",
                        ReportDataTableList = new List<DataTable>() { dclData }
                    };
                    AppContext.AppViewModel?.OpenCommand?.Execute("ShowReportViewer");
                    break;
            }
        }

        async Task LoadDataAsync()
        {
            try
            {
                var plist = await AppContext.Current.GetCompanyExercicePeriodsAsync();
                // Wraps each period in a view model, then puts a blank entry with an empty Guid at
                // the top; Refreash_State turns that Guid into a null period id.
                CompanyExercicePeriodList = plist?.ConvertAll(a => new CompanyExercicePeriodViewModel(a));
                CompanyExercicePeriodList.Insert(0, new CompanyExercicePeriodViewModel() { Id = System.Guid.Empty, Title = string.Empty });
                // Preselects the application's current period, and this starts the first refresh
                // through the setter.
                SelectedExercicePeriod = CompanyExercicePeriodList.FirstOrDefault(a => a.Id == AppContext.Current.Period.Id);
            }
            catch (System.Exception ex)
            {
                // Errors are shown to the user and logged, not rethrown, since Initialize never
                // awaits this task.
                Utility.AlerteError(ex.Message);
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
            }
        }

        public async Task Refreash_State()
        {
            try
            {
                StartLoading();
                // Example: one refresh takes version 3, then the user picks another period and
                // that refresh takes 4; when the fetch for version 3 returns, 3 != 4, so it stops
                // and the lines come from version 4.
                var version = ++_refreshVersion;
                var periodId = SelectedExercicePeriod?.Id;
                // The blank entry's empty Guid is passed to the service as null rather than as an
                // id.
                periodId = periodId == System.Guid.Empty ? null : periodId;
                var cList = await AppContext.Current.GetBulletinCnsssAsync(periodId);
                if (version != _refreshVersion)
                    return;
                // Only lines whose employee passes IsIntern() are kept. The collection is cleared
                // after the fetch, so the old lines stay visible while the new ones load.
                cList = cList.Where(a => a.Employee.IsIntern()).ToList();
                CnssLineList.Clear();
                foreach (var item in cList)
                {
                    // Several bulletins for one employee in the period are merged into that
                    // employee's first view model by adding each amount into its BulletinCnss.
                    // Example: two bulletins of 13 days each give one line with NumberOfDays 26
                    // and the summed contributions.
                    var exist = CnssLineList.FirstOrDefault(a => a.Employee.Id == item.Employee.Id);
                    if (exist != null)
                    {
                        exist.BulletinCnss.ShortTermSalaryBenefit += item.ShortTermSalaryBenefit;
                        exist.BulletinCnss.LongTermSalaryBenefit += item.LongTermSalaryBenefit;
                        exist.BulletinCnss.ShortTermEmployeeBenefit += item.ShortTermEmployeeBenefit;
                        exist.BulletinCnss.LongTermEmployeeBenefit += item.LongTermEmployeeBenefit;
                        exist.BulletinCnss.FamilyAllowances += item.FamilyAllowances;
                        exist.BulletinCnss.ProfessionalTraining += item.ProfessionalTraining;
                        exist.BulletinCnss.SalaryWithOutCeiling += item.SalaryWithOutCeiling;
                        exist.BulletinCnss.Ceiling += item.Ceiling;
                        exist.BulletinCnss.JobLostSalaryTax += item.JobLostSalaryTax;
                        exist.BulletinCnss.JobLostEmployerTax += item.JobLostEmployerTax;
                        exist.BulletinCnss.AmoSolidarity += item.AmoSolidarity;
                        exist.BulletinCnss.AmoWage += item.AmoWage;
                        exist.BulletinCnss.AmoEmployer += item.AmoEmployer;
                        exist.BulletinCnss.NumberOfDays += item.NumberOfDays;
                    }
                    else
                    {
                        CnssLineList.Add(new BulletinCnssViewModel(item));
                    }
                }
                // Fetched once and then reused; if the service returns no settings, the value
                // stays null and is requested again on the next refresh.
                SettingCnss = SettingCnss ?? (await AppContext.Current.GetSettingCnsssAsync()).FirstOrDefault();

                // Column totals over the merged lines; the salary benefit, employee benefit and
                // AMO employer columns use the ForState values of each line.
                NumberOfDaysTotal = CnssLineList.Sum(a => a.NumberOfDays);
                SalaryWithOutCeilingTotal = CnssLineList.Sum(a => a.SalaryWithOutCeiling);
                CeilingTotal = CnssLineList.Sum(a => a.Ceiling);
                SalaryBenefitTotal = CnssLineList.Sum(a => a.SalaryBenefitForState);
                EmployeeBenefitTotal = CnssLineList.Sum(a => a.EmployeeBenefitForState);
                AmoWageTotal = CnssLineList.Sum(a => a.AmoWage);
                AmoEmployerTotal = CnssLineList.Sum(a => a.AmoEmployerForState);
                ProfessionalTrainingTotal = CnssLineList.Sum(a => a.ProfessionalTraining);
                FamilyAllowancesTotal = CnssLineList.Sum(a => a.FamilyAllowances);
                JobLostSalaryTaxTotal = CnssLineList.Sum(a => a.JobLostSalaryTax);
                JobLostEmployerTaxTotal = CnssLineList.Sum(a => a.JobLostEmployerTax);
                AmoSolidarityTotal = CnssLineList.Sum(a => a.AmoSolidarity);
                Total = CnssLineList.Sum(a => a.Total);

                #region Calculations
                FamilyAllowancesRate = SettingCnss != null ? AppHelper.Percent(SettingCnss.FamilyAllowances) : 0;
                // The social benefits rate combines four settings: short term and long term, for
                // both the employee and the salary benefit.
                SocialbenefitsRate = SettingCnss != null ? AppHelper.Percent(SettingCnss.ShortTermEmployeeBenefit + SettingCnss.ShortTermSalaryBenefit + SettingCnss.LongTermEmployeeBenefit + SettingCnss.LongTermSalaryBenefit) : 0;
                SocialbenefitsEmployeeAmount = SalaryBenefitTotal;
                SocialbenefitsEmployerAmount = EmployeeBenefitTotal;
                // Example: SalaryBenefitTotal 1000 and EmployeeBenefitTotal 500 give 1500. Adding
                // 50 and 100 of job loss tax and 300 of family allowances makes
                // TotalPaidContributions 1950, and adding 80 of professional training makes
                // TotalBenefits 2030.
                SocialbenefitsAmount = SocialbenefitsEmployeeAmount + SocialbenefitsEmployerAmount;

                LostJobRate = SettingCnss != null ? AppHelper.Percent(SettingCnss.JobLostEmployerTax + SettingCnss.JobLostSalaryTax) : 0;
                LostJobAmount = JobLostSalaryTaxTotal + JobLostEmployerTaxTotal;
                TotalPaidContributions = SocialbenefitsAmount + LostJobAmount + FamilyAllowancesTotal;

                ProfessionalTrainingRate = SettingCnss != null ? AppHelper.Percent(SettingCnss.ProfessionalTraining) : 0;

                TotalBenefits = TotalPaidContributions + ProfessionalTrainingTotal;

                SolidarityRate = SettingCnss != null ? AppHelper.Percent(SettingCnss.AmoSolidarity) : 0;
                AmoContributionRate = SettingCnss != null ? AppHelper.Percent(SettingCnss.AmoEmployer + SettingCnss.AmoWage) : 0;
                SolidarityAmount = CnssLineList.Sum(a => a.AmoSolidarity);
                // The solidarity part is taken out of the employer AMO total. Example:
                // AmoEmployerTotal 400 and solidarity 100 give 300, and adding 200 of AmoWageTotal
                // makes AmoContributionAmount 500. TotalAmo below keeps the solidarity part and
                // comes to 600.
                AmoContributionEmployerAmount = AmoEmployerTotal - SolidarityAmount;
                AmoContributionAmount = AmoContributionEmployerAmount + AmoWageTotal;

                TotalContributionAmo = TotalAmo = AmoEmployerTotal + AmoWageTotal;
                #endregion
                // An empty property name tells WPF bindings that every property changed, which is
                // how the plain total properties reach the view.
                RaisePropertyChanged(string.Empty);
            }
            catch (System.Exception ex)
            {
                Utility.AlerteError(ex.Message);
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
            }
            EndLoading();
        }


        /// <summary>
        /// Turns the merged lines into report rows. It skips employees whose contract type is Ordre
        /// and, when situationId is given, keeps only that situation; with no matching lines it
        /// returns an empty list, not null.
        /// </summary>
        List<ReportCnssModel> GetReportCnssModelList(string period = null, EmployeeSituationEnum? situationId = null)
        {
            var list = new List<ReportCnssModel>();
            foreach (var item in CnssLineList.Where(a => a.Employee.ContratTypeId != EmployeeContratTypeEnum.Ordre && (!situationId.HasValue || (a.Employee?.SituationId == situationId))))
            {
                list.Add(new ReportCnssModel()
                {
                    EmployerName = AppContext.Current.Company?.Name,
                    CnssNumber = AppContext.Current.Company?.CNSS,
                    AmoEmployer = item.AmoEmployer,
                    AmoSolidarity = item.AmoSolidarity,
                    AmoWage = item.AmoWage,
                    Ceiling = item.Ceiling,
                    CNSS = item.CNSS,
                    CIN = item?.Employee?.CIN,
                    EmployeeBenefit = item.EmployeeBenefitForState,
                    FamilyAllowances = item.FamilyAllowances,
                    FirstName = item.FirstName,
                    LastName = item.LastName,
                    JobLostEmployerTax = item.JobLostEmployerTax,
                    JobLostSalaryTax = item.JobLostSalaryTax,
                    Matricule = item.Employee.Number,
                    NumberOfDays = item.NumberOfDays,
                    ProfessionalTraining = item.ProfessionalTraining,
                    SalaryBenefit = item.SalaryBenefitForState,
                    SalaryWithOutCeiling = item.SalaryWithOutCeiling,
                    Total = item.Total,
                    Period = period
                });
            }
            return list;
        }
    }
}
