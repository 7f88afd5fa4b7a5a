/*
 * Builds a payroll register for one exercise period and supports printing it. Loading the period
 * list selects a period, and each selection runs GeneratePayRoll. GeneratePayRoll fetches employee
 * bulletins, turns each into a PayRollItem, and merges bulletins that share an employee code by
 * summing their amounts. It then fills the Total row column by column and publishes Items and
 * Total for binding. Print hands the current Items to a report viewer model through
 * AppContext.Items before opening the viewer.
 */
using MiteNia.Common.Exception;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;

namespace MiteNia.WPF.Paie.ViewModel
{
    class PayRollViewModel : ViewModelBase
    {
        private ObservableCollection<PayRollItem> _items;
        /// <summary>
        /// Written only through SelectedExercicePeriod, which ignores null, so after the first
        /// selection it stays non-null; Print reads its Months directly.
        /// </summary>
        private CompanyExercicePeriodViewModel _selectedExercicePeriod;
        private List<CompanyExercicePeriodViewModel> _companyExercicePeriodList;
        private PayRollItem _total;

        public RelayCommand RefreshCommand { get; set; }
        public RelayCommand PrintCommand { get; set; }

        public ObservableCollection<PayRollItem> Items
        {
            // Created on first read, so bindings and Print get an empty collection rather than
            // null before any payroll is generated.
            get { return _items ?? (_items = new ObservableCollection<PayRollItem>()); }
            set
            {
                _items = value;
                RaisePropertyChanged(nameof(Items));
            }
        }

        public PayRollItem Total
        {
            // Created on first read; GeneratePayRoll writes each total into this same instance
            // before reassigning it.
            get { return _total ?? (_total = new PayRollItem()); }
            set
            {
                _total = value;
                RaisePropertyChanged(nameof(Total));
            }
        }

        public CompanyExercicePeriodViewModel SelectedExercicePeriod
        {
            get { return _selectedExercicePeriod; }
            set
            {
                // A null selection is ignored, so the last period stays selected and no
                // regeneration happens.
                if (value == null) return;

                _selectedExercicePeriod = value;
                RaisePropertyChanged(nameof(SelectedExercicePeriod));
                // This opens loading before GeneratePayRoll runs; the EndLoading at the end of
                // GeneratePayRoll closes it.
                StartLoading();
                GeneratePayRoll();
            }
        }

        public List<CompanyExercicePeriodViewModel> CompanyExercicePeriodList
        {
            get { return _companyExercicePeriodList; }
            set
            {
                _companyExercicePeriodList = value;
                RaisePropertyChanged(nameof(CompanyExercicePeriodList));
            }
        }

        public override object Initialize(Dictionary<string, object> items)
        {
            // Refresh regenerates for the period already selected without changing the selection.
            RefreshCommand = new RelayCommand(op => GeneratePayRoll());
            PrintCommand = new RelayCommand(Print);

            // Fired without awaiting, so Initialize returns before the period list arrives.
            LoadDataAsync();
            return base.Initialize(items);
        }

        private void Print(object obj)
        {
            if (Items == null || Items.Count == 0)
                return;

            // The viewer model is stored under this key before OpenCommand runs, so it is already
            // in place when the report viewer is opened.
            AppContext.Items[nameof(ReportViewerViewModel)] = new ReportViewerViewModel
            {
                Title = "Aperçu - Livre de paie",
                TypeId = Guid.Parse("e752799c-c7ad-42b2-84df-003782a0e841"),
                EmbeddedResourceName = "States.st_payroll_model_01.rdlc",
                ReportDataTableList = new List<DataTable>
                {
                    ReportHelper.GetPayRollData(Items.ToList(),_selectedExercicePeriod.Months)
                }
            };

            AppContext.AppViewModel?.OpenCommand?.Execute("ShowReportViewer");
        }

        /// <summary>
        /// async void so it can run from Initialize without awaiting; only MiteNiaNonLoadException
        /// is caught, other errors escape.
        /// </summary>
        private async void LoadDataAsync()
        {
            // Set to false once a fetch begins, because assigning SelectedExercicePeriod below
            // starts GeneratePayRoll, which ends loading itself; if the list was already loaded,
            // loading ends at the bottom of this method.
            bool endload = true;
            try
            {
                StartLoading();
                if (CompanyExercicePeriodList == null || CompanyExercicePeriodList.Count == 0)
                {
                    endload = false;
                    var plist = await AppContext.Current.GetCompanyExercicePeriodsAsync();
                    CompanyExercicePeriodList = plist?.ConvertAll(a => new CompanyExercicePeriodViewModel(a));
                    // Inserted after conversion, so the "Tout" entry is always first and the
                    // fetched periods follow in their returned order.
                    CompanyExercicePeriodList.Insert(0, new CompanyExercicePeriodViewModel { Title = "Tout" });
                    // Prefers the period matching the application's current period; otherwise the
                    // last entry is selected, which triggers GeneratePayRoll through the setter.
                    SelectedExercicePeriod = CompanyExercicePeriodList.FirstOrDefault(a => a.Id == AppContext.Current.Period.Id) ?? CompanyExercicePeriodList.LastOrDefault();
                }
            }
            catch (MiteNiaNonLoadException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
                // A failed fetch never starts GeneratePayRoll, so loading ends here.
                endload = true;
            }
            if (endload) EndLoading();
        }

        public async void GeneratePayRoll()
        {
            StartLoading();
            try
            {
                if (SelectedExercicePeriod == null)
                    return;

                // Only the first settings record is used; its DaysPerMonths is the divisor for
                // every holiday value below.
                var setting = (await AppContext.Current.GetSettingBasissAsync()).FirstOrDefault();
                var id = SelectedExercicePeriod.Id;

                List<EmployeeBulletin> bulletinList;

                // An empty id takes the annual branch. There, bulletins come from the annual query
                // and holidays from the employee's exercise holiday record.
                if (id == Guid.Empty)
                {
                    var plist = await AppContext.Current.GetAnnualEmployeeBulletinAsync();
                    bulletinList = plist;
                }
                else
                {
                    // For a specific period, bulletins are requested by period id, with null
                    // passed as the first filter.
                    var plist = await AppContext.Current.GetEmployeeBulletinsAsync(null, id);
                    bulletinList = plist;
                }

                var list = bulletinList.ConvertAll(a => new EmployeeBulletinViewModel(a));

                var PayRollItemList = new List<PayRollItem>();

                foreach (var v in list)
                {
                    // Must finish before the item is built, since AdditionalHoursAmount and
                    // AdditionalHoursList are read from the loaded hours.
                    await v.LoadAdditionalsHours();
                    // TaxableBonus adds the seniority amount to the bulletin's taxable bonus, and
                    // Seniority is a rate from the entry date to the bulletin's end date. Identity
                    // fields such as name and family situation are kept only from the first
                    // bulletin of each employee code.
                    var item = new {
                        item = new PayRollItem
                        {
                            Code = v?.Employee?.Number,
                            FullName = $"{v?.Employee?.LastName} {v?.Employee?.FirstName}",
                            BirthDate = v?.Employee?.BirthDate,
                            EntryDate = v?.Employee?.EntryDate,
                            CnssNumber = v?.Employee?.CNSS,
                            ChildrensNumber = v.Employee.ChildrenNumber,
                            DeductionsNumber = v.Employee.DeductionsNumber,
                            Function = v?.Employee?.Function?.Name,
                            GrossSalary = v.GrossSalary,
                            NetSalary = v.NetSalary,
                            TaxableNetSalary = v.TaxableNetSalary,
                            TaxableGrossSalary = v.TaxableGrossSalary,
                            IncomeTax = v.IncomeTax,
                            SocialOrganization = v.SocialOrganization,
                            TaxableBonus = v.TaxableBonus + v.SeniorityAmount,
                            NonTaxableBonus = v.NonTaxableBonus,
                            Seniority = IRHelper.GetEmployeeSeniorityRate(v.Employee.EntryDate, v.EndDate),
                            Loan = v?.LoanAmount,
                            BaseSalary = v.BaseSalary,
                            Advance = v.Advance,
                            FamilySituation = v?.Employee != null ? AppHelper.GetShortName(v.Employee.FamilySituationId) : null,
                            WorkingDays = v.NumberOfDays,
                            TotalHours = v.NormaleHoursNumber,
                            TaxableIndemnity = v.TaxableIndemnity,
                            NonTaxableIndemnity = v.NonTaxableIndemnity,
                            AdditionalHoursAmount = v.AdditionalHoursAmount,
                            Css = v.Css,
                        }
                    };

                    // Cnss holds only the wage share and is left at its default when the bulletin
                    // has no Cnss data.
                    if (v.Cnss != null)
                        item.item.Cnss = v.Cnss.WageShare();

                    // Each overtime column sums Number for one hours type; if the list is null the
                    // column is null, and with no matching entries it is zero.
                    item.item.HS25 = v?.AdditionalHoursList?.Where(a => a.TypeId == Constant.AdditionalHours25TypeId).Sum(a => a.Number);
                    item.item.HS50 = v?.AdditionalHoursList?.Where(a => a.TypeId == Constant.AdditionalHours50TypeId).Sum(a => a.Number);
                    item.item.HS100 = v?.AdditionalHoursList?.Where(a => a.TypeId == Constant.AdditionalHours100TypeId).Sum(a => a.Number);

                    // Annual holidays use Taken from the first exercise holiday record, or 0 when
                    // there is none; a single period adds declared and unknown holidays.
                    if (id == Guid.Empty)
                    {
                        var paieHoliday = (await AppContext.Current.GetEmployeeExerciceHolidaysAsync(v.EmployeeId))?.FirstOrDefault();
                        item.item.Holiday = paieHoliday?.Taken ?? 0;
                    }
                    else
                        item.item.Holiday = (v.HolidaysNumber + v.UnkownHolidays);

                    // Holiday days are valued at the daily fixed salary, e.g. 2 days with
                    // FixSalary 3000 and DaysPerMonths 30 gives 2 × 3000 / 30 = 200.
                    item.item.HolidayValue = (item.item.Holiday * v.FixSalary) / (setting.DaysPerMonths);

                    // Bulletins with the same Code are folded into the first item for that code,
                    // so the annual view shows one row per employee with summed amounts.
                    var exist = PayRollItemList.FirstOrDefault(a => a.Code == item.item.Code);
                    if (exist != null)
                    {
                        exist.GrossSalary += item.item.GrossSalary;
                        exist.NetSalary += item.item.NetSalary;
                        exist.TaxableNetSalary += item.item.TaxableNetSalary;
                        exist.TaxableGrossSalary += item.item.TaxableGrossSalary;
                        exist.IncomeTax += item.item.IncomeTax;
                        exist.SocialOrganization += item.item.SocialOrganization;
                        exist.TaxableBonus += item.item.TaxableBonus;
                        exist.NonTaxableBonus += item.item.NonTaxableBonus;
                        // Written as a plain addition on nullable values, so a null on either side
                        // makes the merged Loan null; HS25, HS50 and HS100 below behave the same
                        // way.
                        exist.Loan = exist.Loan + item.item?.Loan;
                        exist.BaseSalary += item.item.BaseSalary;
                        exist.Advance += item.item.Advance;
                        exist.WorkingDays += item.item.WorkingDays;
                        exist.TotalHours += item.item.TotalHours;
                        exist.TaxableIndemnity += item.item.TaxableIndemnity;
                        exist.NonTaxableIndemnity += item.item.NonTaxableIndemnity;
                        exist.AdditionalHoursAmount += item.item.AdditionalHoursAmount;
                        exist.Cnss += item.item.Cnss;
                        exist.HS25 = exist.HS25 + item.item.HS25;
                        exist.HS50 = exist.HS50 + item.item.HS50;
                        exist.HS100 = exist.HS100 + item.item.HS100;
                        exist.Holiday += item.item.Holiday;
                        exist.HolidayValue += item.item.HolidayValue;
                        exist.Css += item.item.Css;
                    }
                    else
                    {
                        PayRollItemList.Add(item.item);
                    }
                }

                // Totals are column sums over the merged rows. For nullable columns, Sum skips
                // nulls, so one employee with no overtime list does not blank the total.
                Total.GrossSalary = PayRollItemList.Sum(a => a.GrossSalary);
                Total.NetSalary = PayRollItemList.Sum(a => a.NetSalary);
                Total.TaxableNetSalary = PayRollItemList.Sum(a => a.TaxableNetSalary);
                Total.TaxableGrossSalary = PayRollItemList.Sum(a => a.TaxableGrossSalary);
                Total.IncomeTax = PayRollItemList.Sum(a => a.IncomeTax);
                Total.SocialOrganization = PayRollItemList.Sum(a => a.SocialOrganization);
                Total.TaxableBonus = PayRollItemList.Sum(a => a.TaxableBonus);
                Total.NonTaxableBonus = PayRollItemList.Sum(a => a.NonTaxableBonus);
                Total.Loan = PayRollItemList.Sum(a => a.Loan);
                Total.BaseSalary = PayRollItemList.Sum(a => a.BaseSalary);
                Total.Advance = PayRollItemList.Sum(a => a.Advance);
                Total.WorkingDays = PayRollItemList.Sum(a => a.WorkingDays);
                Total.TotalHours = PayRollItemList.Sum(a => a.TotalHours);
                Total.TaxableIndemnity = PayRollItemList.Sum(a => a.TaxableIndemnity);
                Total.NonTaxableIndemnity = PayRollItemList.Sum(a => a.NonTaxableIndemnity);
                Total.Cnss = PayRollItemList.Sum(a => a.Cnss);
                Total.HS25 = PayRollItemList.Sum(a => a.HS25);
                Total.HS50 = PayRollItemList.Sum(a => a.HS50);
                Total.HS100 = PayRollItemList.Sum(a => a.HS100);
                Total.Css = PayRollItemList.Sum(a => a.Css);
                Total.HolidayValue = PayRollItemList.Sum(a => a.HolidayValue);
                Total.Holiday = PayRollItemList.Sum(a => a.Holiday);
                Total.AdditionalHoursAmount = PayRollItemList.Sum(a => a.AdditionalHoursAmount);

                // Reassigning the same instance raises PropertyChanged for Total, so bindings
                // refresh after the in-place writes above.
                Total = Total;
                // A new collection replaces the old one, so the view gets a single Items change
                // instead of one per row.
                Items = new ObservableCollection<PayRollItem>(PayRollItemList);

            }
            catch (Exception e)
            {
                // Any failure in fetching or building, such as a missing settings record, is
                // logged and shown as a general alert, and the grid keeps its previous rows.
                Logger.TraceLog(LProjectEnum.PAIE_WPF, e);
                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!");
            }
            // Reached after success or after a caught error, closing the loading state opened at
            // the top and by the selection setter.
            EndLoading();
        }
    }
}
