/*
 * Two view models for managing users. UserListViewModel loads users from AppContext.Current into
 * UserList, wrapping each one in a UserViewModel, and offers add, edit, refresh and remove
 * commands. Edit passes the selected User to the next dialog through AppContext.Items under
 * "SelectedUser". UserViewModel.Initialize takes that entry and removes the key, so each handoff
 * is used once. UserViewModel then loads features and existing rights, adds full-permission rights
 * for uncovered features whose module is enabled, and on Save stores the user followed by each
 * right.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.WPF.Gestion.Views;
using MiteNia.Common.Log;
using MiteNia.Common.Util;

namespace MiteNia.WPF.Gestion.ViewModel
{
    class UserListViewModel : ViewModelBase
    {
        #region Properties

        public RelayCommand RemoveCommand { get; set; }
        public RelayCommand EditCommand { get; set; }
        public RelayCommand AddCommand { get; set; }
        public RelayCommand RefreshCommand { get; set; }
        /// <summary>
        /// Edit and Remove can execute only while this is non-null.
        /// </summary>
        public UserViewModel SelectedUser { get; set; }

        private ObservableCollection<UserViewModel> _userList;
        /// <summary>
        /// LoadDataAsync replaces the whole collection rather than clearing it, so the setter's
        /// notification is what makes bindings pick up the new instance. Remove, by contrast, edits
        /// the current instance in place.
        /// </summary>
        public ObservableCollection<UserViewModel> UserList
        {
            get { return _userList; }
            set
            {
                _userList = value;
                RaisePropertyChanged("UserList", true);
            }
        }

        private string _linesSummary;
        public string LinesSummary
        {
            get { return _linesSummary; }
            set
            {
                _linesSummary = value;
                RaisePropertyChanged("LinesSummary", true);
            }
        }
        #endregion

        #region Initialization

        /// <summary>
        /// The empty collection gives bindings a non-null list before the asynchronous load started
        /// by Initialize has finished.
        /// </summary>
        public UserListViewModel()
        {
            UserList = new ObservableCollection<UserViewModel>();
        }

        /// <summary>
        /// The commands are created before the load starts. LoadDataAsync is async void and is not
        /// awaited, so Initialize returns, and HasChanged is reset, before UserList is filled.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items = null)
        {
            AddCommand = new RelayCommand(AddNew);
            EditCommand = new RelayCommand(Edit, op => SelectedUser != null);
            RefreshCommand = new RelayCommand(op => LoadDataAsync());
            RemoveCommand = new RelayCommand(Remove, op => SelectedUser != null);

            LoadDataAsync();

            HasChanged = false;
            return this;
        }

        #endregion

        #region Commands

        /// <summary>
        /// A false result from DeleteUserAsync leaves the list untouched and shows the "linked"
        /// error. On success only the local item is removed; nothing is reloaded. Exceptions are
        /// logged without an alert to the user.
        /// </summary>
        private async void Remove(object obj)
        {
            try
            {
                if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer cet utilisateur  ?"))
                {
                    if (await AppContext.Current.DeleteUserAsync(SelectedUser.Id))
                    {
                        Utility.AlerteSuccess("votre operation a bien réussi");
                        UserList.Remove(SelectedUser);
                    }
                    else
                    {
                        Utility.AlerteError("Cet utilisateur est déjà lié a des piéces, Impossible du supprimer !!!");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
        }

        /// <summary>
        /// The wrapped User model, not its view model, is placed under "SelectedUser".
        /// UserViewModel.Initialize consumes that key, which is the only difference between editing
        /// and adding here.
        /// </summary>
        private void Edit(object obj)
        {
            Utility.Set(AppContext.Items, "SelectedUser", SelectedUser.User);
            AddNew();
        }

        /// <summary>
        /// ShowDialog blocks until the dialog closes, and the list is then reloaded whether or not
        /// anything was saved. HideModal sits after the try/catch, so it still runs when an
        /// exception is caught.
        /// </summary>
        private void AddNew(object name = null)
        {
            try
            {
                ShowModal();
                var dialog = new UserViewDialog
                {
                };
                dialog.ShowDialog();
                LoadDataAsync();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
            HideModal();
        }

        private async void LoadDataAsync()
        {
            // EndLoading in the finally block pairs with this call even when the fetch or the
            // conversion throws.
            StartLoading();
            try
            {
                var list = await AppContext.Current.GetUsersAsync();
                // A null result from GetUsersAsync gives an empty list; any failure is logged.
                UserList = new ObservableCollection<UserViewModel>(list?.ConvertAll(a => new UserViewModel(a)) ?? new List<UserViewModel>());
                // For example, 1 user gives " 1 ligne", 3 give " 3 lignes" and 0 gives " 0
                // lignes".
                LinesSummary = $" {UserList.Count} " + (UserList.Count == 1 ? "ligne" : "lignes");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
            finally
            {
                EndLoading();
            }
        }
        #endregion
   
    }

    /// <summary>
    /// Every user property reads and writes straight through to the wrapped User. An Id of 0 marks
    /// a user that has not been saved yet.
    /// </summary>
    public class UserViewModel : ViewModelBase
    {
        #region Properties

        private User _user;
        public RelayCommand SaveCommand { get; set; }
        public RelayCommand ResetCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }

        public User User { get => _user; }

        /// <summary>
        /// True only when the user is neither admin nor blocked. The IsBlocked and IsAdmin setters
        /// raise this name too, so bound controls update.
        /// </summary>
        public bool IsRigthEnabled
        {
            get { return !IsAdmin && !IsBlocked; }
        }

        private ObservableCollection<Feature> _featureList;
        public ObservableCollection<Feature> FeatureList
        {
            get { return _featureList; }
            set
            {
                _featureList = value;
                RaisePropertyChanged("FeatureList", true);
            }
        }

        private ObservableCollection<FeatureRight> _rightList;
        public ObservableCollection<FeatureRight> RightList
        {
            // The getter creates an empty collection on first use, so a new user (Id 0), whose
            // rights are never fetched, can still be iterated and added to.
            get { return _rightList ?? (_rightList = new ObservableCollection<FeatureRight>()); }
            set
            {
                _rightList = value;
                RaisePropertyChanged("RightList", true);
            }
        }
        #region user

        public int Id
        {
            get { return _user.Id; }
            set
            {
                _user.Id = value;
                RaisePropertyChanged("Id");
            }
        }

        public string Name
        {
            get { return _user.Name; }
            set
            {
                _user.Name = value;
                RaisePropertyChanged("Name");
            }
        }

        public string Function
        {
            get { return _user.Function; }
            set
            {
                _user.Function = value;
                RaisePropertyChanged("Function");
            }
        }

        public string Phone
        {
            get { return _user.Phone; }
            set
            {
                _user.Phone = value;
                RaisePropertyChanged("Phone");
            }
        }

        public string Email
        {
            get { return _user.Email; }
            set
            {
                _user.Email = value;
                RaisePropertyChanged("Email");
            }
        }

        public string Login
        {
            get { return _user.Login; }
            set
            {
                _user.Login = value;
                RaisePropertyChanged("Login");
            }
        }

        public string Password
        {
            get { return _user.Password; }
            set
            {
                _user.Password = value;
                RaisePropertyChanged("Password");
            }
        }

        public string Salt
        {
            get { return _user.Salt; }
            set
            {
                _user.Salt = value;
                RaisePropertyChanged("Salt");
            }
        }

        public bool IsBlocked
        {
            get { return _user.IsBlocked; }
            set
            {
                _user.IsBlocked = value;
                RaisePropertyChanged("IsBlocked");
                RaisePropertyChanged("IsRigthEnabled");
            }
        }

        public bool IsAdmin
        {
            get { return _user.IsAdmin; }
            set
            {
                _user.IsAdmin = value;
                RaisePropertyChanged("IsAdmin");
                RaisePropertyChanged("IsRigthEnabled");
            }
        }
        #endregion

        #endregion

        #region Initialization

        /// <summary>
        /// Reset is enabled only for users with a non-zero Id. When "SelectedUser" exists, it
        /// replaces the user built by the constructor and the key is removed, so a later dialog
        /// starts empty. Loading runs after this choice, so rights are fetched for the chosen Id.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            SaveCommand = new RelayCommand(Save);
            ResetCommand = new RelayCommand(Reset, op => Id != 0);
            CancelCommand = new RelayCommand(op => CloseAction());

            if (Utility.Existe(AppContext.Items, "SelectedUser"))
            {
                _user = Utility.Get<User>(AppContext.Items, "SelectedUser");
                AppContext.Items.Remove("SelectedUser");
            }

            LaodDataAsync();

            return this;
        }

        #endregion

        #region Commands

        /// <summary>
        /// There is no confirmation step, and a failure is logged and reported to the user.
        /// </summary>
        private async void Reset(object obj)
        {
            // The reset password is stored at once. It is hashed with the existing salt, so the
            // salt stays unchanged.
            try
            {
                User.Password = MiteNia.Common.Cryptography.Hash.GenerateSHA256String("123456", User.Salt);
                await AppContext.Current.SaveUserAsync(_user);
                Utility.AlerteSuccess("votre operation a bien réussi");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError($"L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
        }

        /// <summary>
        /// For a new user, the salt is computed from Login plus Email, so both must be set first.
        /// The password hash uses that salt, so the salt has to be assigned before it. EndLoading
        /// sits after both catch blocks, so it also runs on a handled failure.
        /// </summary>
        public override async void Save(object obj = null)
        {
            try
            {
                StartLoading();
                if (Id == 0)
                {
                    User.Salt = MiteNia.Common.Cryptography.Hash.GenerateSHA256String(User.Login + User.Email);
                    User.Password = MiteNia.Common.Cryptography.Hash.GenerateSHA256String("123456", User.Salt);
                }

                // The returned user supplies the Id that is written into every right, which
                // matters for a new user whose own Id is still 0.
                var user = await AppContext.Current.SaveUserAsync(_user);

                foreach (var right in RightList)
                {
                    right.UserId = user.Id;
                    // Rights are saved one at a time. If one fails, the earlier ones stay stored
                    // and the catch shows an error. Each right takes back the Id of its saved
                    // copy.
                    right.Id = (await AppContext.Current.SaveFeatureRightAsync(right) ).Id;
                }

                // When the edited user is the logged-in one, the session's user and rights are
                // replaced, so the change takes effect without signing in again.
                if(user.Id == AppContext.Current.User.Id)
                {
                    AppContext.Current.User = user;
                    AppContext.Current.UserRights = RightList.ToList();
                }

                CloseAction();
                Utility.AlerteSuccess("vos informations sont bien enregistrés");
                
            }
            catch (MiteNia.Common.Exception.MiteNiaNonSaveException ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError($"L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError($"Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.");
            }
            EndLoading();
        }

        /// <summary>
        /// Rights are fetched only for an existing user. Each feature that still has no right and
        /// passes CanOpen then gets one with every permission set; UserId is filled in by Save. For
        /// example, with a sales feature while HasSales is false and a feature in no module list,
        /// only the second one gets a default right.
        /// </summary>
        private async void LaodDataAsync()
        {
            try
            {
                List<Feature> list = await AppContext.Current.GetFeaturesAsync() ?? new List<Feature>() { };
                FeatureList = new ObservableCollection<Feature>(list);
                if(Id > 0)
                {
                    List<FeatureRight> rights = await AppContext.Current.GetFeatureRightsAsync(Id) ?? new List<FeatureRight>();
                    RightList = new ObservableCollection<FeatureRight>(rights);
                }


                foreach(var feature in list)
                {
                    if (!RightList.Any(a=>a.FeatureId == feature.Id) && CanOpen(feature.Name))
                    {
                        RightList.Add(new FeatureRight
                        {
                            FeatureId = feature.Id,
                            Read = true,
                            Details = true,
                            Edit = true,
                            Delete = true,
                            Validate = true,
                            Print = true,
                        });
                    }
                }

                // This re-notifies bindings on RightList after the replacement and any additions.
                RaisePropertyChanged("RightList", true);

            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
        }

        /// <summary>
        /// The lists are checked in order: sales, purchases, then stock. The first list that
        /// contains the name decides by its module flag, and a name found in none of them is
        /// allowed. A non-string argument becomes null before the lookup.
        /// </summary>
        public Boolean CanOpen(object name)
        {
            if (AppContext.SalesModule.Contains(name as string))
            {
                return AppContext.Module.HasSales;
            }else if (AppContext.PurchasesModule.Contains(name as string))
            {
                return AppContext.Module.HasPurchases;
            }else if(AppContext.StockModule.Contains(name as string))
            {
                return AppContext.Module.HasStock;
            }
            else
                return true;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// A fresh User keeps the default Id of 0, which sends Save down the new-user branch and
        /// disables Reset.
        /// </summary>
        public UserViewModel()
        {
            _user = new User();
        }

        public UserViewModel(User user)
        {
            _user = user;
        }


        #endregion

       

    }
}
