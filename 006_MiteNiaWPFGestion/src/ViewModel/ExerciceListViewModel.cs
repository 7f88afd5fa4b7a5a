/*
 * Lists the company's fiscal years and switches the current one. Initialize wires the commands and
 * starts an unawaited load that wraps each year in a CompanyExerciceViewModel. Open saves the old
 * current year as not current and the chosen one as current, and stores the chosen one in
 * AppContext.Current.Exercice. It then refreshes the app's information and closes the tabs flagged
 * CanCloseAfterChange before closing this window.
 */
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace MiteNia.WPF.Gestion.ViewModel
{
    /// <summary>
    /// Fiscal years of the folder, after the payroll program's ExerciceListViewModel: opening one
    /// makes it the current year and closes the tabs that depend on it.
    /// </summary>
    internal class ExerciceListViewModel : ViewModelBase
    {
        private ObservableCollection<CompanyExerciceViewModel> _exerciceList;

        public RelayCommand AddCommand { get; set; }
        public RelayCommand OpenCommand { get; set; }

        public CompanyExerciceViewModel SelectedExercice { get; set; }

        public ObservableCollection<CompanyExerciceViewModel> ExerciceList { get => _exerciceList; set { _exerciceList = value; RaisePropertyChanged("ExerciceList"); } }

        public override object Initialize(Dictionary<string, object> items)
        {
            OpenCommand = new RelayCommand(Open, op => SelectedExercice != null);
            CloseCommand = new RelayCommand(op => CloseAction());
            // Runs the NewExercice screen between ShowModal and HideModal and reloads the list
            // afterwards.
            AddCommand = new RelayCommand(op =>
            {
                ShowModal();
                AppContext.AppViewModel?.OpenCommand?.Execute("NewExercice");
                LoadDataAsync();
                HideModal();
            });

            LoadDataAsync();

            return base.Initialize(items);
        }

        private async void Open(object obj)
        {
            try
            {
                // Choosing the year that is already current just closes the window.
                if (AppContext.Current.Exercice?.Id != SelectedExercice.Id)
                {
                    // The previous current year is saved as no longer current, then the chosen one.
                    if (AppContext.Current.Exercice != null)
                    {
                        // The old year is saved as not current before the new one is marked, so a
                        // failure between the two saves leaves no year current rather than two.
                        AppContext.Current.Exercice.IsCurrent = false;
                        await AppContext.Current.SaveCompanyExerciceAsync(AppContext.Current.Exercice);
                    }
                    AppContext.Current.Exercice = SelectedExercice.CompanyExercice;
                    AppContext.Current.Exercice.IsCurrent = true;
                    await AppContext.Current.SaveCompanyExerciceAsync(AppContext.Current.Exercice);
                    AppContext.AppViewModel.UpdateInfos();

                    // Snapshot taken with ToList so that closing tabs, which may change Tabs, does
                    // not disturb the loop.
                    var changedTabs = AppContext.AppViewModel.Tabs.Where(a => a.CanCloseAfterChange).ToList();
                    foreach (var tab in changedTabs)
                    {
                        await tab.Close(true);
                    }
                }

                // Also reached when the chosen year was already current; an exception skips it, so
                // the window stays open after the error alert.
                CloseAction();
            }
            catch (Exception em)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, em);
                Utility.AlerteError("L'opération n'a pas réussi, contacter l'administrateur svp !!!");
            }
        }

        private async void LoadDataAsync()
        {
            StartLoading();
            try
            {
                var exerciceList = await AppContext.Current.GetCompanyExercicesAsync();
                // A null result gives an empty list; on an exception ExerciceList keeps its
                // previous value.
                ExerciceList = new ObservableCollection<CompanyExerciceViewModel>(exerciceList?.ConvertAll(a => new CompanyExerciceViewModel(a)) ?? new List<CompanyExerciceViewModel>());
            }
            catch (Exception em)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, em);
            }

            EndLoading();
        }
    }
}
