/*
 * Lists the company's fiscal years and lets the user open, add or delete one. Opening saves the
 * chosen year as current, makes it the program's year and closes the open tabs that ask to close
 * after such a change. Adding and deleting are enabled only when the user right read during
 * LoadDataAsync is Full; until that load finishes the field holds its default value. Deleting is
 * refused while the year still has employee bulletins.
 */
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data.Enum;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace MiteNia.WPF.Paie.ViewModel
{
    internal class ExerciceListViewModel : ViewModelBase
    {
        #region Model
        private ObservableCollection<CompanyExerciceViewModel> _exerciceList;

        /// <summary>
        /// Refreshed on every load and read by the can-execute checks of the add and remove
        /// commands.
        /// </summary>
        AccessTypeEnum _userRight;
        public RelayCommand AddCommand { get; set; }
        public RelayCommand OpenCommand { get; set; }
        public RelayCommand RemoveCommand { get; set; }

        public CompanyExerciceViewModel SelectedExercice { get; set; }

        public ObservableCollection<CompanyExerciceViewModel> ExerciceList { get => _exerciceList; set { _exerciceList = value; RaisePropertyChanged("ExerciceList"); } }
        #endregion

        public override object Initialize(Dictionary<string, object> items)
        {
            OpenCommand = new RelayCommand(Open, op => SelectedExercice != null);
            CloseCommand = new RelayCommand(op => CloseAction());
            RemoveCommand = new RelayCommand(Remove, op => SelectedExercice != null && _userRight == AccessTypeEnum.Full);

            AddCommand = new RelayCommand(op =>
            {
                // The list is reloaded after the application-level command for a new year has run,
                // so the view shows the result; the modal overlay covers that whole sequence.
                ShowModal();
                AppContext.AppViewModel?.OpenCommand?.Execute("NewExercice");
                LoadDataAsync();
                HideModal();
            }, op => _userRight == AccessTypeEnum.Full);

            LoadDataAsync();

            return base.Initialize(items);

        }

        private async void Remove(object obj)
        {
            try
            {
                if (Utility.AlerteQuestion("Êtes-vous sûr de vouloir supprimer cet exercice ?"))
                {
                    // Any bulletin stored for this year blocks deletion; a null or empty result
                    // lets it go ahead.
                    var bulletins = await AppContext.Current.GetEmployeeBulletinsAsync(exerciceId: SelectedExercice.Id);
                    if (bulletins != null && bulletins.Any())
                    {
                        Utility.AlerteError("Vous ne pouvez pas supprimer cette exercice, parce que il contient des données !!");
                        return;
                    }
                    else if (await AppContext.Current.DeleteCompanyExerciceAsync(SelectedExercice.Id))
                        ExerciceList.Remove(SelectedExercice);
                }
            }
            catch (Exception em)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, em);
                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!");
            }
        }

        private async void Open(object obj)
        {
            try
            {
                // Choosing the year that is already current skips the save and the tab closing and
                // just closes this window.
                if (AppContext.Current.Exercice.Id != SelectedExercice.Id)
                {
                    // The chosen year is flagged current and saved before it becomes the program's
                    // year and the tabs are closed, so a refused save changes neither.
                    SelectedExercice.CompanyExercice.IsCurrent = true;
                    await AppContext.Current.SaveCompanyExerciceAsync(SelectedExercice.CompanyExercice);
                    AppContext.Current.Exercice = SelectedExercice.CompanyExercice;
                    AppContext.AppViewModel.UpdateInfos();

                    // ToList materialises the selection before any tab is closed, so the closings
                    // do not run against a live query over Tabs.
                    var changedTabs = AppContext.AppViewModel.Tabs.Where(a => a.CanCloseAfterChange).ToList();
                    if (changedTabs.Any())
                    {
                        foreach (var tab in changedTabs)
                        {
                            // Each close is awaited before the next one starts.
                            await tab.Close(true);
                        }
                    }
                }

                CloseAction();
            }
            catch (Exception em)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, em);
                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!");
            }
        }

        private async void LoadDataAsync()
        {
            StartLoading();
            try
            {
                var exerciceList = await AppContext.Current.GetCompanyExercicesAsync();
                // If the service returns null, the ?. passes null to the collection constructor,
                // which throws; the catch logs it, and the previous list and user right stay.
                ExerciceList = new ObservableCollection<CompanyExerciceViewModel>(exerciceList?.ConvertAll(a => new CompanyExerciceViewModel(a)));
                _userRight = AppContext.Current.GetUserRight();
            }
            catch (Exception em)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, em);
            }

            EndLoading();
        }
    }
}
