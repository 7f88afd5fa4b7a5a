/*
 * A payroll journal dialog that, depending on a flag fixed at construction, either previews a
 * payroll journal report or exports it to an Excel workbook. Initialize wires the commands and
 * starts an asynchronous load of the employee and period pick lists, each headed by a "Tout" entry
 * whose value is an empty Guid. PrintExport closes the dialog, asks for a target file in export
 * mode, fetches the bulletins for the chosen period and employee, and builds a period caption. It
 * then passes these to Export or Print. Export fills a resource template through GetHeaders and
 * WriteLines; Print hands a report model to the application shell.
 */
using OfficeOpenXml;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.WPF.Paie.Helper;
using static MiteNia.WPF.Paie.Reporting.Data.BulletinReport;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class PayrollJournalViewModel : ViewModelBase
    {
        private IList<GDSelectItem<Guid>> _employeeList;
        private GDSelectItem<Guid> _selectedEmployee;

        private IList<GDSelectItem<Guid>> _periodList;
        private GDSelectItem<Guid> _selectedPeriod;
        /// <summary>
        /// Periods as loaded, kept so that PrintExport can find the selected period's months for
        /// the caption.
        /// </summary>
        private List<CompanyExercicePeriod> _periods;
        /// <summary>
        /// Chooses export to Excel (true) or report preview (false); the parameterless constructor
        /// leaves it false.
        /// </summary>
        private readonly bool export;

        public RelayCommand PrintCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }
        public PayrollJournalViewModel(bool export)
        {
            this.export = export;
        }
        public PayrollJournalViewModel()
        {
        }
        public IList<GDSelectItem<Guid>> EmployeeList { get { return _employeeList; } set { _employeeList = value; RaisePropertyChanged("EmployeeList"); } }
        public GDSelectItem<Guid> SelectedEmployee { get { return _selectedEmployee; } set { _selectedEmployee = value; RaisePropertyChanged("SelectedEmployee"); } }
        public IList<GDSelectItem<Guid>> PeriodList { get { return _periodList; } set { _periodList = value; RaisePropertyChanged("PeriodList"); } }
        public GDSelectItem<Guid> SelectedPeriod { get { return _selectedPeriod; } set { _selectedPeriod = value; RaisePropertyChanged("SelectedPeriod"); } }
        /// <summary>
        /// In export mode no preview is produced, so the preview element is collapsed.
        /// </summary>
        public Visibility PreviewVisibility => export ? Visibility.Collapsed : Visibility.Visible;
        public string PrintExportBtnText => export ? "Exporter" : "Imprimer";

        /// <summary>
        /// Commands are created before loading starts; LoadDataAsync is not awaited, so this
        /// returns before the pick lists are filled.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items = null)
        {

            PrintCommand = new RelayCommand(PrintExport);
            CancelCommand = new RelayCommand((_) => CloseAction());
            LoadDataAsync();
            return base.Initialize(items);
        }
        /// <summary>
        /// Errors are logged, not rethrown, and EndLoading runs on both paths. If a service returns
        /// null, ConvertAll yields null, Insert throws, and the exception lands in the catch block.
        /// </summary>
        private async void LoadDataAsync()
        {
            try
            {
                StartLoading();
                var em_list = await AppContext.Current.GetEmployeesAsync();
                EmployeeList = em_list?.ConvertAll((a) => new GDSelectItem<Guid>() { Text = a.FirstName + " " + a.LastName, Value = a.Id });
                // The "Tout" entry carries an empty Guid and is selected by default, so a new
                // dialog starts on all employees.
                EmployeeList.Insert(0, new GDSelectItem<Guid>() { Text = "Tout", Value = new Guid() });
                SelectedEmployee = EmployeeList.FirstOrDefault();

                _periods = await AppContext.Current.GetCompanyExercicePeriodsAsync();
                PeriodList = _periods?.ConvertAll((a) => new GDSelectItem<Guid>() { Text = AppHelper.GetMonthsName(a.Months), Value = a.Id });
                PeriodList.Insert(0, new GDSelectItem<Guid>() { Text = "Tout", Value = new Guid() });
                SelectedPeriod = PeriodList.FirstOrDefault();

            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
            }
            EndLoading();
        }
        /// <summary>
        /// The loading indicator lives on the application view model because this dialog is closed
        /// before any work is done.
        /// </summary>
        private async void PrintExport(object obj)
        {
            try
            {
                AppContext.AppViewModel.StartLoading();
                CloseAction?.Invoke();
                var save = new System.Windows.Forms.SaveFileDialog()
                {
                    Filter = "Fichiers Excel (*.xlsx)|*.xlsx",
                    FileName = string.Format("Journal comptable {0:ddMMyyyy}.xlsx", DateTime.Now),
                };
                // Only export mode asks for a file; print mode builds the dialog but never shows
                // it.
                if (export)
                {
                    var result = save.ShowDialog();
                    // A cancelled or empty choice ends loading here, because the early return
                    // skips the final EndLoading.
                    if (string.IsNullOrEmpty(save.FileName) || result != System.Windows.Forms.DialogResult.OK)
                    {
                        AppContext.AppViewModel.EndLoading();
                        return;
                    }
                }
                // The selected period and employee values go to the service as they are, including
                // the empty Guid of a "Tout" entry.
                var items = await AppContext.Current.GetEmployeeBulletinsAsync(null, SelectedPeriod?.Value, SelectedEmployee?.Value, null, null, null, true);
                // With "Tout" selected, the empty Guid is searched for among the loaded periods;
                // when nothing matches, the caption's month part is empty.
                var selectedPeriod = _periods.FirstOrDefault((a) => a.Id == (SelectedPeriod?.Value ?? new Guid()));
                var exercice = AppContext.Current.Exercice;
                // Caption is the month names of the period, a space, then the exercise start year;
                // either part is empty when its source is null.
                String periodText = string.Format("{0} {1}", selectedPeriod != null ? AppHelper.GetMonthsName(selectedPeriod.Months) : string.Empty, exercice?.StartDate.Value.Year);
                if (export)
                    await Export(save.FileName, periodText, items);
                else
                    await Print(periodText, items);
            }
            catch (Exception ex)
            {
                Utility.AlerteError(ex.Message);
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
            }
            AppContext.AppViewModel.EndLoading();
        }
        /// <summary>
        /// The workbook is saved even when there are no bulletins, in which case it is the
        /// untouched template.
        /// </summary>
        async Task Export(string filename, string periodText, IList<EmployeeBulletin> items)
        {
            var fileName = "Gabarit.tl_payroll_export.xlsx";
            using (var package = new ExcelPackage(FileHelper.GetFileFormRessoureces(fileName)))
            {
                var headers = GetHeaders(items);
                ExcelWorksheet worksheet = package.Workbook.Worksheets.First();
                // Data rows start at row 9 of the template; row 8 holds the column headers and row
                // 6, column 2 holds the period caption.
                int start = 9;
                if (items != null && items.Any())
                {
                    worksheet.Cells[6, 2].Value = periodText;
                    await WriteLines(worksheet, headers, items, start);
                }
                var file = new System.IO.FileInfo(filename);
                package.SaveAs(file);
                Utility.AlerteSuccess("Le journal est bien exporté avec succès", false);
            }
        }

        /// <summary>
        /// Fixed columns 2 to 28 come from each bulletin and its employee; one extra column per
        /// indemnity or bonus header follows from column 29.
        /// </summary>
        private async Task WriteLines(ExcelWorksheet worksheet, Dictionary<string, Guid> headers, IList<EmployeeBulletin> items, int start)
        {
            // Each header takes the next index, so after the Select the counter is one past the
            // last dynamic column. With two headers they get 29 and 30 and the counter ends at 31.
            var dynamicIndex = 29;
            var allHeaders = headers.Select(a => new { Id = a.Value, Name = a.Key, Index = dynamicIndex++ }).ToList();
            foreach (var header in allHeaders)
            {
                worksheet.Cells[start - 1, header.Index].Value = header.Name;
            }
            // The table spans the header row plus one row per item. With 3 items and 2 headers
            // this is rows 8 to 11, columns 2 to 30; with no headers it stops at column 28.
            var range = worksheet.Cells[8, 2, 8 + items.Count(), dynamicIndex - 1];
            var table = worksheet.Tables.Add(range, "table2");
            table.TableStyle = OfficeOpenXml.Table.TableStyles.Light11;
            table.ShowFilter = true;
            foreach (var item in items)
            {
                // One service call per bulletin, used only for the notice amount; it reads
                // SelectedPeriod.Value directly.
                var balance = await AppContext.Current.GetJournalAccountAsync(null, SelectedPeriod.Value, item.EmployeeId);
                worksheet.Cells[start, 2].Value = item?.Employee?.Number;
                worksheet.Cells[start, 3].Value = item?.Employee?.LastName + " " + item?.Employee?.FirstName;
                worksheet.Cells[start, 4].Value = item?.Employee?.AdresseLine1 + " " + item?.Employee?.AdresseLine2;
                worksheet.Cells[start, 5].Value = item?.Employee?.BirthDate?.ToShortDateString();
                worksheet.Cells[start, 6].Value = AppHelper.GetFamilySituation(item?.Employee?.FamilySituationId ?? 0);
                worksheet.Cells[start, 7].Value = item?.Employee?.DeductionsNumber;
                worksheet.Cells[start, 8].Value = item?.Employee?.CIN;
                worksheet.Cells[start, 9].Value = item?.Employee?.CNSS;
                worksheet.Cells[start, 10].Value = item?.Employee?.EntryDate?.ToShortDateString();
                worksheet.Cells[start, 11].Value = item?.Employee?.FunctionName;
                worksheet.Cells[start, 12].Value = item?.Employee?.DepartementName;
                worksheet.Cells[start, 13].Value = AppHelper.GetPaymentType(item?.Employee?.PaymentTypeId ?? 0);
                worksheet.Cells[start, 14].Value = item?.NumberOfDays;
                worksheet.Cells[start, 15].Value = item?.SeniorityAmount;
                // The CNSS wage share is computed only when the bulletin has CNSS data; otherwise
                // the cell is left empty.
                worksheet.Cells[start, 16].Value = item?.Cnss == null ? (double?)null : CalculationHelper.WageShare(item.Cnss);
                worksheet.Cells[start, 17].Value = item?.NumberOfDays;
                worksheet.Cells[start, 18].Value = item?.GrossSalary;
                worksheet.Cells[start, 19].Value = item?.BaseSalary;
                worksheet.Cells[start, 20].Value = balance?.NoticeAmount;
                worksheet.Cells[start, 21].Value = item?.IncomeTax;
                worksheet.Cells[start, 22].Value = item?.Cnss?.AmoWage;
                worksheet.Cells[start, 23].Value = item?.AdditionalHoursAmount;
                worksheet.Cells[start, 24].Value = item?.TaxableGrossSalary;
                worksheet.Cells[start, 25].Value = item?.ProfessionalAbatementFee;
                worksheet.Cells[start, 26].Value = item?.TotalWageShare;
                worksheet.Cells[start, 27].Value = item?.TaxableNetSalary;
                worksheet.Cells[start, 28].Value = item?.NetSalary;
                worksheet.Cells[start, 14].Style.Numberformat.Format = "0.00";
                worksheet.Cells[start, 15].Style.Numberformat.Format = "0.00";
                worksheet.Cells[start, 16].Style.Numberformat.Format = "0.00";
                worksheet.Cells[start, 17].Style.Numberformat.Format = "0.00";
                worksheet.Cells[start, 18].Style.Numberformat.Format = "0.00";
                worksheet.Cells[start, 19].Style.Numberformat.Format = "0.00";
                worksheet.Cells[start, 20].Style.Numberformat.Format = "0.00";
                worksheet.Cells[start, 21].Style.Numberformat.Format = "0.00";
                worksheet.Cells[start, 22].Style.Numberformat.Format = "0.00";
                worksheet.Cells[start, 23].Style.Numberformat.Format = "0.00";
                worksheet.Cells[start, 24].Style.Numberformat.Format = "0.00";
                worksheet.Cells[start, 25].Style.Numberformat.Format = "0.00";
                worksheet.Cells[start, 26].Style.Numberformat.Format = "0.00";
                worksheet.Cells[start, 27].Style.Numberformat.Format = "0.00";
                worksheet.Cells[start, 28].Style.Numberformat.Format = "0.00";
                // Each dynamic cell is the sum of this bulletin's indemnity or bonus values whose
                // setting Id matches the header's Id; with no match it is 0. A "(-)" header shares
                // its Id with the plain one, so both columns receive the same sum.
                foreach (var header in allHeaders)
                {
                    var number = 1;
                    var items2 = item.IndemnityBonusList.Where(a => a.SettingIndemnityBonus.Id == header.Id);
                    worksheet.Cells[start, header.Index].Value = number * (items2?.Sum(a => a.Value) ?? 0);
                    worksheet.Cells[start, header.Index].Style.Numberformat.Format = "0.00";
                }
                start++;
            }
        }

        /// <summary>
        /// Maps each column title to an indemnity or bonus setting Id, built from every bulletin's
        /// IndemnityBonusList.
        /// </summary>
        Dictionary<string, Guid> GetHeaders(IList<EmployeeBulletin> items)
        {
            var allIndemnityBonus = items.SelectMany(a => a.IndemnityBonusList).Select(b => new { b.SettingIndemnityBonus.Id, b.SettingIndemnityBonus.Designation, b.SettingIndemnityBonus.IskindBenefit });
            // Duplicates are removed by setting Id, keeping the designation of the first
            // occurrence, and the result is ordered by Guid.
            var indemnityBonus = allIndemnityBonus.GroupBy(z => z.Id).Select(a => a.First()).OrderBy(a => a.Id);
            // Settings flagged as kind benefits get a second entry whose title ends in "(-)".
            var kindBenefits = allIndemnityBonus.Where(a => a.IskindBenefit).GroupBy(z => z.Id).Select(a => a.First()).OrderBy(a => a.Id);
            var kindBenefitsDeducts = kindBenefits.Select(a => new { a.Id, Designation = a.Designation + "(-)", a.IskindBenefit });
            // Union keeps both the plain entry and the "(-)" entry because their designations
            // differ. Two distinct settings with the same designation make ToDictionary throw,
            // which PrintExport reports as an error.
            return indemnityBonus.Union(kindBenefitsDeducts).ToDictionary(x => x.Designation, x => x.Id);
        }

        /// <summary>
        /// The report gets a single data table built from the same bulletins and caption that
        /// export mode would use.
        /// </summary>
        async Task Print(string periodText, IList<EmployeeBulletin> items)
        {
            var dictionary = AppContext.Items;
            var viewer = new ReportViewerViewModel
            {
                Title = "Aperçu - journal comp. " + periodText,
                TypeId = Guid.Parse("c7b86f56-5d5b-4491-afdd-ce562d2c6640"),
                EmbeddedResourceName = "States.st_payroll_journal_01.rdlc"
            };
            viewer.ReportDataTableList = new List<DataTable>()
            {
                await ReportHelper.GetPayrollJournalData( items,periodText, SelectedPeriod?.Value)
            };

            // The model must be stored under this key before the open command runs, since the
            // viewer is not passed to the command directly.
            Utility.Set(dictionary, "ReportViewerViewModel", viewer);
            AppContext.AppViewModel?.OpenCommand?.Execute("ShowReportViewer");
        }
    }
}
