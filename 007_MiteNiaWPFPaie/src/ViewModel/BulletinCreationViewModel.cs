/*
 * Collects the settings for creating pay slips for one period and builds the request object that
 * is finally sent to AppContext. Employees are either ticked by hand (manual mode) or read from an
 * Excel workbook (Excel mode). The workbook comes from Export and is read back by Import, and row
 * 8 of its first sheet carries the identifiers that Import checks. Setting the period, payment
 * type or order reloads the employees that still lack a pay slip and recomputes the period dates.
 * Initialize must run first because it creates the commands and starts the initial load.
 * CreateBulletinsList then submits the accumulated _bulletinCreation.
 */
using OfficeOpenXml;
using OfficeOpenXml.Table;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.WPF.Paie.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace MiteNia.WPF.Paie.ViewModel
{
    class BulletinCreationViewModel : ViewModelBase
    {
        public RelayCommand ConfirmCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }
        public RelayCommand ImportExportCommand { get; set; }
        public bool Canceled { get; set; }
        /// <summary>
        /// Shared request that the dialog fills piece by piece: manual selections, imported rows,
        /// dates, payment type and order all end up here.
        /// </summary>
        private readonly MiteNia.Paie.Service.Data.BulletinCreation _bulletinCreation;
        private List<CompanyExercicePeriodViewModel> _companyExercicePeriodList;
        private List<DSelectItem> _paymentTypeList;
        private List<DSelectItem> _orderList;
        private CompanyExercicePeriodViewModel _selectedExercicePeriod;
        private System.Collections.ObjectModel.ObservableCollection<EmployeeViewModel> _employeesList;
        private bool _enableMultiple;
        private bool _enableOrder;
        public bool EnableMultiple
        {
            get { return _enableMultiple; }
            set 
            {
                _enableMultiple = value;
                // Ticking or unticking this selects or clears every employee in the current list.
                // ToList is used because ObservableCollection has no ForEach.
                EmployeesList?.ToList().ForEach(a => a.IsSelected = value);
                RaisePropertyChanged(nameof(EnableMultiple));
            }
        }
        public bool EnableOrder
        {
            get { return _enableOrder; }
            set
            {
                _enableOrder = value;
                RaisePropertyChanged(nameof(EnableOrder));
            }
        }


        public object BulletinBaseCreation
        {
            get
            {
                // Any base other than Void is shown as "Last".
                return _bulletinCreation.BulletinBaseCreation == MiteNia.Paie.Service.Data.Enum.BulletinBaseCreationEnum.Void ? "Void" : "Last";
            }
            set 
            {
                if (value != null)
                {
                    // A null value is ignored. "Void" maps to Void and any other value, including
                    // a non-string, maps to Last.
                    _bulletinCreation.BulletinBaseCreation = value as string == "Void" ? MiteNia.Paie.Service.Data.Enum.BulletinBaseCreationEnum.Void : MiteNia.Paie.Service.Data.Enum.BulletinBaseCreationEnum.Last;
                    RaisePropertyChanged(nameof(BulletinBaseCreation));
                }
            }
        }

        public object BulletinModeCreation
        {
            get
            {
                return _bulletinCreation.BulletinModeCreation.ToString();
            }
            set
            {
                if (value != null)
                { 
                    // Text that is not a mode name falls back to Manual. Both visibilities
                    // depend on the mode and are raised with it.
                    _bulletinCreation.BulletinModeCreation = System.Enum.TryParse(value.ToString(), out MiteNia.Paie.Service.Data.Enum.BulletinModeCreationEnum mode) ? mode : MiteNia.Paie.Service.Data.Enum.BulletinModeCreationEnum.Manual;
                    RaisePropertyChanged(nameof(BulletinModeCreation), !HasChanged);
                    RaisePropertyChanged(nameof(ManualModeVisibility), !HasChanged);
                    RaisePropertyChanged(nameof(ExcelModeVisibility), !HasChanged);
                }
            }
        }
        /// <summary>
        /// Exactly one of the two visibilities below is Visible at any time.
        /// </summary>
        private bool IsManualMode => _bulletinCreation.BulletinModeCreation == MiteNia.Paie.Service.Data.Enum.BulletinModeCreationEnum.Manual;
        public Visibility ManualModeVisibility => IsManualMode ? Visibility.Visible : Visibility.Collapsed;
        public Visibility ExcelModeVisibility => !IsManualMode ? Visibility.Visible : Visibility.Collapsed;
        public System.Collections.ObjectModel.ObservableCollection<EmployeeViewModel> EmployeesList
        {
            get { return _employeesList; }
            set 
            {
                // Null is ignored, so the list can be replaced but never cleared to null through
                // this setter.
                if (value != null)
                {
                    _employeesList = value;
                    RaisePropertyChanged(nameof(EmployeesList));
                }
            }
        }
        public CompanyExercicePeriodViewModel SelectedExercicePeriod
        {
            get { return _selectedExercicePeriod; }
            set 
            {
                // Null is ignored. A new period starts a fire-and-forget employee reload, then
                // recomputes the start and end dates synchronously.
                if (value != null)
                {
                    _selectedExercicePeriod = value;
                    RaisePropertyChanged(nameof(SelectedExercicePeriod));
                    LoadEmployeesAsync();
                    LoadPeriodDates();
                }
            }
        }

        public List<CompanyExercicePeriodViewModel> CompanyExercicePeriodList
        {
            get { return _companyExercicePeriodList; }
            set { _companyExercicePeriodList = value; RaisePropertyChanged(nameof(CompanyExercicePeriodList)); }
        }
        public List<DSelectItem> PaymentTypeList
        {
            get { return _paymentTypeList; }
            set { _paymentTypeList = value; RaisePropertyChanged(nameof(PaymentTypeList)); }
        }

        public List<DSelectItem> OrderList
        {
            get { return _orderList; }
            set { _orderList = value; RaisePropertyChanged(nameof(OrderList)); }
        }
        public Guid PeriodId 
        {
            get { return _bulletinCreation.PeriodId; }
            set { _bulletinCreation.PeriodId = value; RaisePropertyChanged(nameof(PeriodId)); }
        }
        public int? Order
        {
            get { return _bulletinCreation.Order; }
            set {
                // The order is stored first so that the date recalculation and the employee query
                // both see the new half-month.
                _bulletinCreation.Order = value;
                LoadPeriodDates();
                LoadEmployeesAsync();
                RaisePropertyChanged(nameof(Order));
            }
        }
        public int PaymentType
        {
            get { return (int)_bulletinCreation.PaymentType; }
            set {
                _bulletinCreation.PaymentType = (MiteNia.Paie.Service.Data.Enum.PaymentTypeEnum)value;
                // Fortnight turns on the order choice and resets Order to the first half. Any
                // other type clears Order to null. The Order setter reloads dates and employees
                // itself, so a change here starts two employee requests, and whichever completes
                // last sets EmployeesList.
                EnableOrder = _bulletinCreation.PaymentType == MiteNia.Paie.Service.Data.Enum.PaymentTypeEnum.FORTNIGHT;
                Order = EnableOrder ? 1 : (int?)null;
                LoadEmployeesAsync();
                RaisePropertyChanged(nameof(PaymentType));
                RaisePropertyChanged(nameof(EmployeesList));
            }
        }
        public DateTime StartDate
        {
            get { return _bulletinCreation.StartDate; }
            set
            {
                _bulletinCreation.StartDate = value;
                RaisePropertyChanged(nameof(StartDate));
            }
        }

        public DateTime EndDate
        {
            get { return _bulletinCreation.EndDate; }
            set
            {
                _bulletinCreation.EndDate = value;
                RaisePropertyChanged(nameof(EndDate));
            }
        }


        /// <summary>
        /// PaymentType, Order and the dates keep their defaults until the view sets them. The base
        /// starts as Void.
        /// </summary>
        public BulletinCreationViewModel()
        {
            _bulletinCreation = new MiteNia.Paie.Service.Data.BulletinCreation()
            {
                BulletinBaseCreation = MiteNia.Paie.Service.Data.Enum.BulletinBaseCreationEnum.Void,
                CompanyId = AppContext.Current.Company.Id,
            };
        }
        public override object Initialize(Dictionary<string, object> items)
        {
            // Confirm just closes the dialog and leaves Canceled false. Cancel sets Canceled
            // before closing so the caller can tell the two apart.
            ConfirmCommand = new RelayCommand((op) => CloseAction(), CanConfirm);
            CancelCommand = new RelayCommand((op) =>
            {
                Canceled = true;
                CloseAction();
            });
            ImportExportCommand = new RelayCommand(ImportExport, CanImportExport);
            // Not awaited: Initialize returns before the periods are loaded.
            LoadDataAsync();
            return this;
        }

        private bool CanImportExport(object action)
        {
            // Only "Export" needs a non-empty employee list. Any other parameter, including
            // "Import", is always allowed.
            return (action as string != "Export") || (EmployeesList != null && EmployeesList.Any());
        }

        private bool CanConfirm(object obj)
        {
            // Manual mode needs at least one ticked employee. Excel mode needs at least one row
            // already imported into CreationEmployees.
            return ((EmployeesList != null && EmployeesList.Any(a => a.IsSelected) && IsManualMode) ||
                (_bulletinCreation.CreationEmployees != null && _bulletinCreation.CreationEmployees.Any() && !IsManualMode));
        }

        private void ImportExport(object action)
        {
            if(action as string == "Import")
            {
                Import();
            }
            else
            {
                // Any parameter other than "Import" exports. The returned task is not awaited, so
                // errors are handled by Export's own catch.
                Export();
            }
        }

        private void Import()
        {
            try
            {
                var ofd = new System.Windows.Forms.OpenFileDialog { Filter = "Fichiers Excel (*.xlsx)|*.xlsx" };
                ofd.ShowDialog();

                // Loading starts before the file name is checked. The finally block ends it on
                // every path, including the early returns below.
                StartLoading();
                if (!string.IsNullOrEmpty(ofd.FileName))
                {
                    var file = new FileInfo(ofd.FileName);
                    using (var package = new ExcelPackage(file))
                    {
                        var worksheet = package.Workbook.Worksheets.First();
                        // Row 8 holds the identifiers written by WriteLines, compared as text:
                        // column 1 company, column 2 period, column 5 format marker, column 4
                        // order. Column 3 (payment type) is not compared.
                        if (worksheet.Cells[8, 1]?.Value?.ToString() != AppContext.Current.Company.Id.ToString())
                        {
                            Utility.AlerteError($"Ce fichier ne correspond pas à la société {AppContext.Current.Company.Name}");
                            return;
                        }
                        if (worksheet.Cells[8, 2]?.Value?.ToString() != SelectedExercicePeriod?.Id.ToString())
                        {
                            Utility.AlerteError("La periode de ce fichier ne correspond à celle selectionnée");
                            return;
                        }
                        if(worksheet.Cells[8, 5]?.Value?.ToString() != "3.0.1")
                        {
                            Utility.AlerteError("La version de ce fichier ne correspond pas à la version actuelle");
                            return;
                        }
                        // A monthly file was written with order 0, and a null Order here also
                        // gives "0", so monthly files match.
                        if (worksheet.Cells[8, 4]?.Value?.ToString() != Order.GetValueOrDefault().ToString())
                        {
                            Utility.AlerteError("Le order ce fichier ne correspond à celui selectionné");
                            return;
                        }

                        Dictionary<Guid, int> inxmIndexs = GetIndemnitesIndexs(worksheet);
                        // Replaces any earlier import entirely rather than merging rows.
                        _bulletinCreation.CreationEmployees = ReadLines(worksheet, inxmIndexs);
                    }
                    Utility.AlerteSuccess("Les données ont été importées avec succès.");
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(Constant.Project, ex);
                Utility.AlerteError("🧑🏻\u200D💻 Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.");
            }
            finally
            {
                EndLoading();
            }
        }
        private List<MiteNia.Paie.Service.Data.BulletinCreationEmployee> ReadLines(ExcelWorksheet worksheet, Dictionary<Guid, int> indmIndexs)
        {
            var result = new List<MiteNia.Paie.Service.Data.BulletinCreationEmployee>();
            // Dimension.End.Row is the last used row, so trailing formatted but empty rows are
            // still visited and then skipped by the check below.
            int rowCount = worksheet.Dimension.End.Row;
            // Default day count when column 4 does not parse as an int: 13 for fortnight, 26
            // otherwise. For example, an empty day cell on a monthly sheet gives 26, and so does
            // "12.5", because int.TryParse rejects decimals.
            double maxDaysInMonth = PaymentType == (int)MiteNia.Paie.Service.Data.Enum.PaymentTypeEnum.FORTNIGHT ? 13 : 26;
            for (int row = 10; row <= rowCount; row++)
            {
                // Only rows whose column 2 holds a non-empty string are kept. An employee number
                // stored as a numeric cell is not a string and the row is dropped.
                if (!string.IsNullOrEmpty(worksheet.Cells[row, 2].Value as string))
                {
                    var line = new MiteNia.Paie.Service.Data.BulletinCreationEmployee
                    {
                        EmployeeNumber = worksheet.Cells[row, 2].Value as string,
                        NumberOfDays = int.TryParse(worksheet.Cells[row, 4].Value?.ToString(), out int d) ? d : maxDaysInMonth,
                        UnknownHolidays = int.TryParse(worksheet.Cells[row, 5].Value?.ToString(), out int h) ? h : 0,
                        UnknownAbsences = int.TryParse(worksheet.Cells[row, 6].Value?.ToString(), out int a) ? a : 0,
                        Indemnites = new Dictionary<Guid, double> { },
                        AdditionalHours25 = double.TryParse(worksheet.Cells[row, 7].Value?.ToString(), out double asupp25) ? asupp25 : 0,
                        AdditionalHours50 = double.TryParse(worksheet.Cells[row, 8].Value?.ToString(), out double asupp50) ? asupp50 : 0,
                        AdditionalHours100 = double.TryParse(worksheet.Cells[row, 9].Value?.ToString(), out double asupp100) ? asupp100 : 0,
                        WorkedHolidays = double.TryParse(worksheet.Cells[row, 10].Value?.ToString(), out double whd) ? whd : 0,
                    };

                    if (indmIndexs?.Any() == true)
                    {
                        foreach (var col in indmIndexs)
                        {
                            // Only strictly positive amounts are stored. Blank, zero, negative or
                            // non-numeric allowance cells add nothing for that employee.
                            if (double.TryParse(worksheet.Cells[row, col.Value]?.Value?.ToString(), out double id) && id > 0)
                                line.Indemnites.Add(col.Key, id);
                        }
                    }
                    result.Add(line);
                }
            }
            return result;
        }
        private Dictionary<Guid, int> GetIndemnitesIndexs(ExcelWorksheet worksheet)
        {
            var result = new Dictionary<Guid, int>();
            // Allowance columns start at 11 and run to the table's column count plus one. The loop only
            // lines up with sheet columns because the table added in WriteLines starts at column 2
            // and holds no allowance columns before 11.
            var colCount = worksheet.Tables.First().Columns.Count();
            // Example: with 3 allowances, WriteLines builds a table over columns 2 to 13, which is
            // 12 columns, so this loop reads columns 11 to 13. Row 8 cells that are not Guids are
            // skipped.
            for (int col = 11; col <= colCount + 1; col++)
            {
                if (Guid.TryParse(worksheet.Cells[8, col].Value.ToString(), out Guid id))
                {
                    result.Add(id, col);
                }
            }
            return result;
        }

        async Task Export()
        {
            try
            {
                var saveFileDialog = new System.Windows.Forms.SaveFileDialog { Filter = "Fichiers Excel (*.xlsx)|*.xlsx" };
                var result = saveFileDialog.ShowDialog();

                // Both a non-empty name and an OK result are required, so cancelling the dialog
                // writes nothing.
                if (!string.IsNullOrEmpty(saveFileDialog.FileName) && result == System.Windows.Forms.DialogResult.OK)
                {
                    StartLoading();
                    var fileName = "Gabarit.tl_bulletin_export_import.xlsx";
                    // The workbook starts from an embedded template, is filled in memory and saved
                    // under the chosen name. The template itself is left unchanged.
                    using (ExcelPackage package = new ExcelPackage(FileHelper.GetFileFormRessoureces(fileName)))
                    {
                        var worksheet = package.Workbook.Worksheets.First();

                        var employes = await GetEmployeesWithoutBulletinsAsync();
                        var indemnities = await AppContext.Current.GetSettingIndemnityBonussAsync();

                        // With no employees, WriteLines is skipped. The template is saved without
                        // row 8 identifiers, allowance columns or table.
                        if (employes?.Any() == true)
                        {
                            await WriteLines(worksheet, employes, indemnities);
                        }

                        var file = new FileInfo(saveFileDialog.FileName);
                        package.SaveAs(file);
                        Utility.AlerteSuccess("Les données ont été exportées avec succès.");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(Constant.Project, ex);
                Utility.AlerteError("🧑🏻\u200D💻 Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.");
            }
            // Runs after the catch as well, so loading ends whether the export failed or
            // succeeded.
            EndLoading();
        }

        Task WriteLines(ExcelWorksheet worksheet, List<MiteNia.Paie.Service.Data.Employee> employes, List<MiteNia.Paie.Service.Data.SettingIndemnityBonus> indemnities)
        {

            // These header cells are the values Import checks before reading any line.
            worksheet.Cells[8, 1].Value = AppContext.Current.Company.Id;
            worksheet.Cells[8, 2].Value = SelectedExercicePeriod.Id;
            worksheet.Cells[8, 3].Value = PaymentType;
            worksheet.Cells[8, 4].Value = Order.GetValueOrDefault();
            worksheet.Cells[8, 5].Value = "3.0.1";
            // Employee data starts at row 10. Each allowance gets its Id in row 8 and its name in
            // row 9, which becomes the table header, from column 11 onward.
            int row1 = 10;
            int col = 11;
            if (indemnities?.Any() == true)
            {
                foreach (var item in indemnities)
                {
                    worksheet.Cells[row1 - 2, col].Value = item.Id;
                    worksheet.Cells[row1 - 1, col++].Value = item.Designation;
                }
            }

            if (employes?.Any() == true)
            {
                foreach (var item in employes.OrderBy(a => a.Number))
                {
                    worksheet.Cells[row1, 2].Value = item.Number;
                    // row1 is advanced after each employee, so after the loop it is one past the
                    // last employee row.
                    worksheet.Cells[row1++, 3].Value = $"{item.LastName} {item.FirstName}";
                }
            }

            // The table spans rows 9 to row1, one row past the last employee, and columns 2 to the
            // last allowance column. Example: 5 employees and 2 allowances give rows 9 to 15 and
            // columns 2 to 12.
            var addressTable1 = worksheet.Cells[9, 2, row1, col - 1];
            var tbl2 = worksheet.Tables.Add(addressTable1, "table2");
            tbl2.TableStyle = TableStyles.Light11;
            tbl2.ShowFilter = true;

            // The sheet is protected but still allows filtering, sorting and column resizing. The
            // columns unlocked next are the only editable ones.
            worksheet.Protection.IsProtected = true;
            worksheet.Protection.AllowAutoFilter = true;
            worksheet.Protection.AllowFormatColumns = true;
            worksheet.Protection.AllowSort = true;

            // Range(4, col) yields col numbers starting at 4. With col = 13 that is columns 4 to
            // 16. Columns 2 and 3 (number and name) stay locked.
            Enumerable.Range(4, col)
                ?.ToList()?.ForEach(x =>
                {
                    worksheet.Column(x).Style.Locked = false;
                    worksheet.Column(x).AutoFit();
                });

            if (employes?.Any() == true)
            {
                // Two-decimal format from the first data cell in column D to the last table cell.
                worksheet.Cells["D10:" + worksheet.Cells[row1, col - 1].Address].Style.Numberformat.Format = "0.00";
            }
            // All work here is synchronous, and a completed task is returned.
            return Task.FromResult(0);
        }

        public async Task CreateBulletinsList()
        {
            try
            {
                _bulletinCreation.ExerciceId = AppContext.Current.Exercice.Id;
                // Ticked employees are sent for manual mode. Imported rows already sit in
                // CreationEmployees for Excel mode, and both are sent together.
                _bulletinCreation.EmployeeIdsList = EmployeesList?.Where(a => a.IsSelected)?.Select(a => a.Id)?.ToList();
                if (_bulletinCreation.EmployeeIdsList.Any() || _bulletinCreation.CreationEmployees.Any())
                {
                    // The chosen period is made the current one in AppContext before the slips are
                    // created, then the period is saved.
                    SelectedExercicePeriod.IsCurrent = true;
                    AppContext.Current.Period = SelectedExercicePeriod.CompanyExercicePeriod;

                    await AppContext.Current.CreateEmployeeBulletinListAsync(_bulletinCreation);
                    await AppContext.Current.SaveCompanyExercicePeriodAsync(SelectedExercicePeriod.CompanyExercicePeriod);
                }
            }
            catch (MiteNia.Common.Exception.MiteNiaNonLoadException ex)
            {
                Logger.TraceLog(Constant.Project, ex);
                Utility.AlerteError(ex.Message);
            }
        }

        async void LoadDataAsync()
        {
            // Assigning SelectedExercicePeriod below triggers the employee load and date
            // calculation. PeriodId is set only when the current period is found in the list.
            var plist = await AppContext.Current.GetCompanyExercicePeriodsAsync();
            CompanyExercicePeriodList = plist?.ConvertAll(a => new CompanyExercicePeriodViewModel(a));
            SelectedExercicePeriod = CompanyExercicePeriodList?.FirstOrDefault(a => a.Id == AppContext.Current.Period.Id);
            if (SelectedExercicePeriod != null)
                PeriodId = SelectedExercicePeriod.Id;

            PaymentTypeList = new List<DSelectItem>
            {
                new DSelectItem{ Text = "Mensuel", Value =(int)MiteNia.Paie.Service.Data.Enum.PaymentTypeEnum.MONTHLY },
                new DSelectItem{ Text = "Quinzaine", Value= (int)MiteNia.Paie.Service.Data.Enum.PaymentTypeEnum.FORTNIGHT }
            };
            OrderList = new List<DSelectItem>
            {
                new DSelectItem{ Text = "1ére quinzaine", Value = 1 },
                new DSelectItem{ Text = "2éme quinzaine", Value = 2 },
            };
        }

        async void LoadEmployeesAsync()
        {
            // Without a period there is nothing to query, so the list is left as it is.
            if (SelectedExercicePeriod == null)
                return;
            var list = await GetEmployeesWithoutBulletinsAsync();
            EmployeesList = new System.Collections.ObjectModel.ObservableCollection<EmployeeViewModel>(list.ConvertAll(a => new EmployeeViewModel(a))) ?? 
                new System.Collections.ObjectModel.ObservableCollection<EmployeeViewModel>();
        }

        async Task<List<MiteNia.Paie.Service.Data.Employee>> GetEmployeesWithoutBulletinsAsync()
        {
            // Uses the current period, payment type and order, so SelectedExercicePeriod must be
            // set before this is called.
            return await AppContext.Current.GetEmployeesWithOutBulletinAsync(SelectedExercicePeriod.Id, (MiteNia.Paie.Service.Data.Enum.PaymentTypeEnum)PaymentType, Order);

        }

        void LoadPeriodDates()
        {
            // The year always comes from the exercise start date and the month from the selected
            // period. Nothing changes if the exercise, its start date or the period is missing.
            if(AppContext.Current.Exercice != null && AppContext.Current.Exercice.StartDate.HasValue && _selectedExercicePeriod != null)
            {
                var sd = AppContext.Current.Exercice.StartDate.Value;
                // Example with month 3: start on the 1st and end on the last day of the month (the
                // 31st).
                StartDate = new DateTime(sd.Year, (int)_selectedExercicePeriod.Months, 1);
                EndDate = StartDate.AddMonths(1).AddDays(-1);
                if (_bulletinCreation.PaymentType == MiteNia.Paie.Service.Data.Enum.PaymentTypeEnum.FORTNIGHT)
                {
                    // First half: the end moves to the 15th. Second half: the start moves to the
                    // 16th and the end stays on the last day. Other order values keep the whole
                    // month.
                    if (Order.GetValueOrDefault() == 1)
                    {
                        EndDate = new DateTime(StartDate.Year, StartDate.Month, 15);
                    }
                    else if (Order.GetValueOrDefault() == 2)
                    {
                        StartDate = StartDate.AddDays(15);
                    }
                }
            }
        }
    }
}
