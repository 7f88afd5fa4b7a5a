/*
 * Backs the user list screen. It loads all users into UserList as UserViewModel rows, keeps a
 * row-count label, and opens UserViewDialog to add or edit a user. Editing passes the chosen User
 * through AppContext.Items under "SelectedUser", which UserViewModel.Initialize reads and removes,
 * and the list is reloaded once the modal dialog closes. Removal asks for confirmation, calls the
 * delete service and drops the row locally on success. Commands that act on a row are enabled only
 * while SelectedUser is set.
 */
using MiteNia.WPF.Paie.Views;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace MiteNia.WPF.Paie.ViewModel
{
    /// <summary>
    /// Defines the <see cref="UserListViewModel" />.
    /// </summary>
    internal class UserListViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Defines the _userList.
        /// </summary>
        private ObservableCollection<UserViewModel> _userList;

        /// <summary>
        /// Defines the _linesSummary.
        /// </summary>
        private string _linesSummary;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the RemoveCommand.
        /// </summary>
        public RelayCommand RemoveCommand { get; set; }

        /// <summary>
        /// Gets or sets the EditCommand.
        /// </summary>
        public RelayCommand EditCommand { get; set; }

        /// <summary>
        /// Gets or sets the AddCommand.
        /// </summary>
        public RelayCommand AddCommand { get; set; }

        public RelayCommand RefreshCommand { get; set; }

        /// <summary>
        /// Plain auto-property without notification; the edit and remove commands check it in their
        /// can-execute conditions.
        /// </summary>
        public UserViewModel SelectedUser { get; set; }
        /// <summary>
        /// Gets or sets the UserList.
        /// </summary>
        public ObservableCollection<UserViewModel> UserList
        {
            get { return _userList; }
            set
            {
                _userList = value;
                RaisePropertyChanged(Reflect.GetPropertyName(this, p => UserList), true);
            }
        }

        /// <summary>
        /// Gets or sets the LinesSummary.
        /// </summary>
        public string LinesSummary
        {
            get { return _linesSummary; }
            set
            {
                _linesSummary = value;
                RaisePropertyChanged(Reflect.GetPropertyName(this, p => LinesSummary), true);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The Initialize.
        /// </summary>
        /// <param name="items">The items<see cref="Dictionary{string, object}"/>.</param>
        /// <returns>The <see cref="object"/>.</returns>
        public override object Initialize(Dictionary<string, object> items = null)
        {
            AddCommand = new RelayCommand(AddNew);
            EditCommand = new RelayCommand(Edit, op => SelectedUser != null);
            // Reloads on demand. LoadDataAsync is async void, so the command returns before the
            // data arrives.
            RefreshCommand = new RelayCommand(op => LoadDataAsync());
            RemoveCommand = new RelayCommand(Remove, op => SelectedUser != null);
			LoadDataAsync();
            // Reset after starting the load so the freshly opened screen reports no pending
            // changes.
            HasChanged = false;
            return this;
        }

        private async void Remove(object obj)
        {
            try
            {
                var res = Utility.AlerteQuestion("êtes-vous sûr pour supprimer cet utilisateur  ?");
                if (!res) return;

                // A true result counts as a completed deletion: the row is removed from the local
                // collection without a reload. A false result is reported as the user being linked
                // to other records.
                var isUsed = await AppContext.Current.DeleteUserAsync(SelectedUser.Id);
                if (isUsed)
                {
                    Utility.AlerteSuccess("✅ Votre operation a bien réussi");
					UserList.Remove(SelectedUser);
                    return;
                }

                else
                {
                    Utility.AlerteError("Cet utilisateur est déjà lié a des piéces, Impossible du supprimer !!!");
                    return;
                }

            }
            catch (Exception ex)
            {
                // Errors are only logged; no alert is shown.
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
            }
        }

        private void Edit(object obj)
        {
            // Hands the User to UserViewModel.Initialize through the shared item store, then
            // reuses the add path to open the same dialog.
            Utility.Set(AppContext.Items, "SelectedUser", SelectedUser.User);
            AddNew();
        }

        private void AddNew(object name = null)
        {
            try
            {
                // ShowDialog blocks until the dialog closes, so the reload below sees whatever it
                // saved. HideModal sits after the try/catch so it also runs when opening the
                // dialog fails.
                ShowModal();
                var win = new UserViewDialog();
                win.ShowDialog();
				LoadDataAsync();
			}
            catch (Exception ex)
            {
                Logger.TraceLog(Constant.Project, ex);
            }
            HideModal();
        }

        private async void LoadDataAsync()
        {
            StartLoading();
            try
            {
                var val = await AppContext.Current.GetUsersAsync();
                // A null service result yields an empty collection instead of keeping the previous
                // rows.
                UserList = val != null ? new ObservableCollection<UserViewModel>(val.ConvertAll(a => new UserViewModel(a))) :
                    new ObservableCollection<UserViewModel>();
                // Singular for exactly one row: 1 gives " 1 ligne", while 0 and 4 give " 0 lignes"
                // and " 4 lignes".
                LinesSummary = $" {UserList.Count} " + (UserList.Count == 1 ? "ligne" : "lignes");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(Constant.Project, ex);
            }
            finally
            {
                // In finally so the loading state ends even when the fetch throws.
                EndLoading();
            }
        }
        #endregion

        public UserListViewModel()
        {
            // Starts with an empty collection so bindings and the count have something to read
            // before the first load finishes.
            UserList = new ObservableCollection<UserViewModel>();
        }
    }
}
