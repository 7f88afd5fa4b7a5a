/*
 * Edits one project through a view model whose properties write straight into the wrapped Project
 * and raise change notifications. The parameterless constructor starts a new project for the
 * current company dated today, while the other wraps an existing one. Initialize binds the Save
 * command and, for a project that already has an Id, starts loading its attachments. Save sends
 * the Project to the service and copies the returned Id and Number back. It then broadcasts the
 * change, retitles the tab and saves attachments against that Id. DoRemove deletes the project,
 * closes its view and broadcasts the deletion.
 */
using MiteNia.Common.Events;
using MiteNia.Common.Exception;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.WPF.Gestion.ViewModel.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class ProjectViewModel : AttachmentsViewModelBase
    {
        /// <summary>
        /// The same instance is edited by the setters, sent to SaveProjetAsync and passed to the
        /// event dispatcher, so all three always see the current values.
        /// </summary>
        private readonly Project _project;
        public Project Projet => _project;

        public ProjectViewModel()
        {
            _project = new Project
            {
                CompanyId = AppContext.Current.Company.Id,
                From = DateTime.Today
            };
        }

        /// <summary>
        /// The given Project is kept by reference, so edits here also change the object held by
        /// whoever supplied it, such as the list row.
        /// </summary>
        public ProjectViewModel(Project projet)
        {
            _project = projet;
        }

        public int Id
        {
            get { return _project.Id; }
            set
            {
                _project.Id = value;
                RaisePropertyChanged("Id");
            }
        }
        public string Number
        {
            get { return _project.Number; }
            set
            {
                _project.Number = value;
                RaisePropertyChanged("Number");
            }
        }
        public string Designation
        {
            get { return _project.Designation; }
            set
            {
                _project.Designation = value;
                RaisePropertyChanged("Designation");
            }
        }
        public string Description
        {
            get { return _project.Description; }
            set
            {
                _project.Description = value;
                RaisePropertyChanged("Description");
            }
        }
        public DateTime From
        {
            get { return _project.From; }
            set
            {
                _project.From = value;
                RaisePropertyChanged("From");
            }
        }
        public DateTime? To
        {
            get { return _project.To; }
            set
            {
                _project.To = value;
                RaisePropertyChanged("To");
            }
        }
        public int CompanyId
        {
            get { return _project.CompanyId; }
            set
            {
                _project.CompanyId = value;
                RaisePropertyChanged("CompanyId");
            }
        }
        /// <summary>
        /// Returns itself rather than calling the base Initialize; the attachment load runs in the
        /// background and is not awaited.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            SaveCommand = new RelayCommand(Save);
            LoadDataAsync();
            return this;
        }

        private async void LoadDataAsync()
        {
            try
            {
                // An Id of 0 marks an unsaved project, which has no attachments to load yet.
                if (Id != 0)
                    await LoadAttachementsAsync(Id, ItemsEnum.Project);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex, null);
            }
        }

        /// <summary>
        /// The command-bound overload just awaits the Task version, which handles its own
        /// exceptions.
        /// </summary>
        public override async void Save(object obj = null)
        {
            await Save();
        }

        public override async Task Save()
        {
            try
            {
                StartLoading();
                // This must be decided before saving because the save assigns the Id: a new
                // project with Id 0 yields Added, and after the service returns, say, Id 12, a
                // second save yields Updated.
                var action = Id == 0 ? EventAction.Added : EventAction.Updated;
                var projet = await AppContext.Current.SaveProjetAsync(_project);
                Id = projet.Id;
                Number = projet.Number;
                // Dispatch comes after Id and Number are copied back, so listeners receive the
                // project with its saved identity.
                SPropertyInstanceManager<EventDispatcher<Project>>.Instance.Dispatch(_project, action);
                Utility.AlerteSuccess("vos informations sont bien enregistrés");
                AppContext.AppViewModel.ChangeCurrentTabTitle("Projet - " + Number);
                // Attachments are saved only after the project's Id is known, so a new project's
                // attachments are stored under the Id just assigned.
                await SaveAttachementsAsync(Id, ItemsEnum.Project);
                // Reached only when every step above succeeded; after any exception HasChanged
                // keeps its previous value.
                HasChanged = false;
            }
            catch (MiteNiaNonSaveException ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex, null);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex, null);
                Utility.AlerteError("Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.");
            }
            EndLoading();
        }

        internal override async void DoRemove(object obj)
        {
            try
            {
                StartLoading();
                if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer ce projet ?"))
                {
                    // When the service refuses, the view stays open and no Deleted event is sent.
                    if (await AppContext.Current.DeleteProjetAsync(Id))
                    {
                        // The view is closed before the deletion is broadcast to other listeners.
                        CloseCommand.Execute(null);
                        SPropertyInstanceManager<EventDispatcher<Project>>.Instance.Dispatch(_project, EventAction.Deleted);
                        Utility.AlerteSuccess("vos informations sont bien enregistrés");
                    }
                    else
                        Utility.AlerteError("Ce projet est déjà lié a des piéces, Impossible du supprimer !!!");
                }
            }
            catch (Exception ex)
            {
                // Failures here are only logged, with no error alert shown to the user.
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex, null);
            }
            EndLoading();
        }
    }
}
