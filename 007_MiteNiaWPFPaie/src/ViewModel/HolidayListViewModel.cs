/*
 * Lists employee holidays, filtered by the chosen employee and reason, and lets the user add, edit
 * or delete them through commands whose availability depends on the user's access right and the
 * selected row. Initialize builds the commands and starts LoadDataAsync, which fills the reason
 * list, the user right and the employee list, then sets _fullLoad and runs the first
 * RefreshHolidays. Changing either filter also calls RefreshHolidays, but that does nothing until
 * _fullLoad is true, so filter changes made during binding, before loading ends, never reach the
 * service. Edit stores the selected holiday in AppContext.Items and then runs the same dialog flow
 * as Add, after which the list is reloaded.
 */
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Helper;
using MiteNia.WPF.Paie.Views;
using System;
using System.Collections.Generic;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class HolidayListViewModel : ViewModelBase
    {
        #region Fields
        List<EmployeeHolidayViewModel> _holidaysList;
        List<DSelectItem> _raisonsList;
      
        EmployeeViewModel _selectedEmployee;
        DSelectItem _selectedRaison;
        List<EmployeeViewModel> _employeeList;
        /// <summary>
        /// Guards RefreshHolidays: stays false until LoadDataAsync has loaded the reasons, user
        /// right and employees.
        /// </summary>
        bool _fullLoad = false;
        #endregion

        #region Properties
        public RelayCommand AddCommand { get; set; }
        public RelayCommand EditCommand { get; set; }
        public RelayCommand DeleteCommand { get; set; }
        public RelayCommand RefreshCommand { get; set; }
        public EmployeeHolidayViewModel SelectedHoliday { get; set; }
        /// <summary>
        /// Each new reason immediately reloads the holidays with the new filter.
        /// </summary>
        public DSelectItem SelectedRaison
        {
            get => _selectedRaison;
            set
            {
                _selectedRaison = value;
                RaisePropertyChanged(nameof(SelectedRaison));
                RefreshHolidays();
            }
        }
        /// <summary>
        /// Holds the enum's default value until LoadDataAsync assigns it, so the Add and Delete
        /// commands stay tied to that default until loading ends.
        /// </summary>
        private AccessTypeEnum _userRight;
        public EmployeeViewModel SelectedEmployee
        {
            get => _selectedEmployee;
            set
            {
                _selectedEmployee = value;
                RaisePropertyChanged(nameof(HolidaysList));
                RefreshHolidays();
            }
        }

        public List<EmployeeViewModel> EmployeeList
        {
            get => _employeeList;
            set
            {
                _employeeList = value;
                RaisePropertyChanged(nameof(EmployeeList));
            }
        }

        public List<EmployeeHolidayViewModel> HolidaysList
        {
            get => _holidaysList;
            set
            {
                _holidaysList = value;
                RaisePropertyChanged(nameof(HolidaysList));
            }
        }

        public List<DSelectItem> RaisonsList
        {
            get => _raisonsList;
            set
            {
                _raisonsList = value;
                RaisePropertyChanged(nameof(RaisonsList));
            }
        }

        #endregion


        public override object Initialize(Dictionary<string, object> items)
        {
            // Add and Delete need full access; Edit only needs a selected row.
            AddCommand = new RelayCommand(AddHoliday, (op) => _userRight == AccessTypeEnum.Full);
            EditCommand = new RelayCommand(EditHoliday,(op)=>SelectedHoliday!=null);
            RefreshCommand = new RelayCommand((op) => RefreshHolidays());
            DeleteCommand = new RelayCommand(Delete, (op) => SelectedHoliday != null && _userRight == AccessTypeEnum.Full);

            // Not awaited: Initialize returns while loading continues, and load errors are logged
            // inside LoadDataAsync.
            LoadDataAsync();
            return base.Initialize(items);
        }



        private async void LoadDataAsync()
        {
            try
            {
                RaisonsList = AppHelper.HolidaysRaisonsList();
                _userRight = AppContext.Current.GetUserRight();
                var data = await AppContext.Current.GetEmployeesAsync();
                // A null employee result leaves EmployeeList null instead of empty.
                EmployeeList = data?.ConvertAll(a => new EmployeeViewModel(a));
                // Set before the refresh call, otherwise RefreshHolidays would skip the first
                // load.
                _fullLoad = true;
                RefreshHolidays();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
            }
        }

        private async void RefreshHolidays(object obj = null)
        {
            if (_fullLoad)
            {
                StartLoading();
                try
                {
                    // Empties the grid while the new query runs.
                    HolidaysList = new List<EmployeeHolidayViewModel>();
                    // No selected employee, or one whose Id is Guid.Empty, sends a null employee
                    // filter; likewise a reason whose Value is 0 sends a null reason filter.
                    Guid? employeeId = (SelectedEmployee != null && SelectedEmployee.Id != Guid.Empty) ? SelectedEmployee.Id : default(Guid?);
                    int? raisonId = (SelectedRaison != null && SelectedRaison.Value != 0) ? SelectedRaison.Value : default(int?);
                    var data = await AppContext.Current.GetEmployeeHolidaysAsync(employeeId: employeeId, raisonId: raisonId);
                    // A null result becomes an empty list, so the grid never binds to null after a
                    // successful call.
                    HolidaysList = data?.ConvertAll(a => new EmployeeHolidayViewModel(a)) ?? new List<EmployeeHolidayViewModel>();
                }
                catch (Exception ex)
                {
                    Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
                }
                finally
                {
                    // Runs on success and on a logged error, so every StartLoading has a matching
                    // EndLoading.
                    EndLoading();
                }
            }
        }

        private void EditHoliday(object obj)
        {
            if (SelectedHoliday != null)
            {
                // Puts the selected holiday in the shared AppContext.Items under the key
                // "SelectedHoliday", then opens the dialog through the Add flow.
                Utility.Set(AppContext.Items, "SelectedHoliday", SelectedHoliday.EmployeeHoliday);
                //open modal and refrech for update
                AddHoliday(obj);
            }
        }

        private void AddHoliday(object obj)
        {
            // ShowDialog blocks until the dialog closes, so the reload always runs after the edit
            // or add, between ShowModal and HideModal.
            ShowModal();
            HolidayDialog hd = new HolidayDialog();
            hd.ShowDialog();
            RefreshHolidays();
            HideModal();
        }

        private async void Delete(object obj)
        {
            try
            {
                // The server call only happens after the user confirms.
                if (Utility.AlerteQuestion("Êtes-vous sûr de vouloir supprimer cette ligne ?"))
                {
                    if (await AppContext.Current.DeleteEmployeeHolidayAsync(SelectedHoliday.Id))
                    {
                        // Removes the row and reassigns HolidaysList so the grid updates; only the
                        // server result decides whether it is removed.
                        HolidaysList.Remove(SelectedHoliday);
                        HolidaysList = new List<EmployeeHolidayViewModel>(HolidaysList);
                        // Notifies bindings that depend on SelectedHoliday after its row is gone.
                        RaisePropertyChanged(nameof(SelectedHoliday));
                    }
                }
            }
            catch(Exception em)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, em);
                // The failure is logged first, then reported to the user.
                Utility.AlerteError("⚠\uFE0F L'opération n'a pas réussi, contacter l'administrateur svp !!!");
            }
        }


    }
}
