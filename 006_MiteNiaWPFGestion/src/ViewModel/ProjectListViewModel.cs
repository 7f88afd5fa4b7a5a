/*
 * Shows the company's projects as a list that can be refreshed, added to, edited and deleted from.
 * Initialize wires the four commands and starts a project load without waiting for it. Add and
 * Edit both open a view through the application's open command, and Edit first stores the current
 * Selected project in AppContext.Items under "SelectedProject". Remove deletes every checked
 * project one at a time and reloads the list only if every deletion succeeded.
 */
using MiteNia.Common.Events;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace MiteNia.WPF.Gestion.ViewModel
{
    internal class ProjectListViewModel : ListViewModelBase<ProjectViewModel>
    {
       
        public override object Initialize(Dictionary<string, object> items = null)
        {
            AddCommand = new RelayCommand(AddNew);
            EditCommand = new RelayCommand(Edit);
            RemoveCommand = new RelayCommand(DoRemove);
            RefreshCommand = new RelayCommand(o => LoadDataAsync());
            LoadDataAsync();
            return base.Initialize(items);
        }

        /// <summary>
        /// The loading indicator is switched on before the confirmation prompt, so it stays on
        /// while the user answers and is turned off at the end whatever the outcome.
        /// </summary>
        private async void DoRemove(object obj)
        {
            try
            {
                StartLoading();
                if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer ce(s) projet(s) ?"))
                {
                    var operationSuccess = true;
                    // When nothing is checked, the focused Selected row is deleted instead, so a
                    // single right-click style removal still works.
                    var selecteditems = Items.Where(a => a.IsSelected).ToList();
                    if (selecteditems != null && selecteditems.Count == 0 && Selected != null)
                        selecteditems.Add(Selected);
                    foreach (var item in selecteditems)
                    {
                        // A false result is reported by name and the loop goes on with the
                        // remaining projects, so one blocked project does not stop the others from
                        // being deleted.
                        if (await AppContext.Current.DeleteProjetAsync(item.Id))
                            Items.Remove(item);
                        else
                        {
                            operationSuccess = false;
                            Utility.AlerteError("le projet " + item.Designation + " est liée à des piéces, impossible du supprimer !!!");
                        }
                    }
                    // After a partial failure there is no reload, so Items keeps only the rows not
                    // removed locally.
                    if (operationSuccess)
                    {
                        LoadDataAsync();
                        Utility.AlerteSuccess("vos informations sont bien enregistrés");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex, null);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            // This runs after the catch too, so the indicator is cleared on success, on refusal
            // and on exception.
            EndLoading();
        }

        private void Edit(object name)
        {
            Utility.Set(AppContext.Items, "SelectedProject", Selected);
            AddNew(name);
        }

        private void AddNew(object name)
        {
            AppContext.AppViewModel.OpenCommand.Execute(name);
        }

        private async void LoadDataAsync()
        {
            try
            {
                // A null result from the service gives an empty list, and each Project is wrapped
                // in its own row view model.
                var list = (await AppContext.Current.GetProjectsAsync())?.ConvertAll(a => new ProjectViewModel(a)) ?? new List<ProjectViewModel>();
                // The whole collection is replaced rather than edited in place; if loading throws,
                // the error is only logged and the previous Items stay shown.
                Items = new ObservableCollection<ProjectViewModel>(list);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex, "Somthing went Wrong when loading projects");
            }
        }
    }
}
