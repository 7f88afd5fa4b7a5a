/*
 * Drives the company (folder) picker. Initialize wires commands whose can-execute checks read the
 * current user from AppContext.Current, then starts LoadDataAsync. LoadDataAsync checks the
 * licence and then calls LoadCompanyDataAsync to fill the list. Dialogs for login, connection
 * settings, the creation wizard and access rights each open between ShowModal and HideModal, and
 * the list is reloaded after most of them. Opening a company stores it, together with its first
 * exercise, setting profile and period, in AppContext.Current. The "OpenFolderOperationSource"
 * flag in AppContext.Items then decides between refreshing the existing main window's tabs or
 * showing a new MainWindow, and this window closes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System;
using WC = System.Collections.ObjectModel;
using VM = MiteNia.WPF.Paie.ViewModel;
using SC = System.Collections.Generic;
using SPD = MiteNia.Paie.Service.Data;
using System.Threading.Tasks;
using MiteNia.Common.WPF;
using MiteNia.Common.Util;
using System.Windows;
using MiteNia.WPF.Paie.Views;
using MiteNia.Common.Log;

namespace MiteNia.WPF.Paie.ViewModel
{
    class FolderListViewModel : ViewModelBase
    {
        ObservableCollection<CompanyViewModel> _companyList;
        /// <summary>
        /// Holds the default enum value until Login fills it from the user's rights. DeleteCommand
        /// reads it.
        /// </summary>
        private SPD.Enum.AccessTypeEnum _userRight;
        private string _searchText;
        public RelayCommand AddCommand { get; set; }
        public RelayCommand OpenCommand { get; set; }
        public RelayCommand DeleteCommand { get; set; }
        public RelayCommand ConnexionCommand { get; set; }
        public RelayCommand LoginCommand { get; set; }
        public RelayCommand AccessCommand { get; set; }
        public List<DSelectItem> LegalStatusList { get; set; }
        /// <summary>
        /// The setter also raises CompanyList, because that getter filters on this text.
        /// </summary>
        public string SearchText
        {
            get => _searchText;
            set
            {
                _searchText = value;
                RaisePropertyChanged("SearchText");
                RaisePropertyChanged("CompanyList");
            }
        }

        public CompanyViewModel SelectedCompany { get; set; }

        /// <summary>
        /// Bindings see a filtered copy. Removals must go through _companyList and then raise
        /// CompanyList, as Delete does.
        /// </summary>
        public ObservableCollection<CompanyViewModel> CompanyList
        {
            // Builds a new collection on every read. An empty or null search keeps all companies;
            // otherwise a company stays if its Name or Number matches through
            // Utility.CaseInsensitiveContains with a current-culture ignore-case comparison. A
            // null backing list yields an empty collection.
            get => new ObservableCollection<CompanyViewModel>(_companyList?.Where(a => string.IsNullOrEmpty(_searchText)
                || MiteNia.Common.Util.Utility.CaseInsensitiveContains(a.Name, _searchText, System.StringComparison.CurrentCultureIgnoreCase)
                || MiteNia.Common.Util.Utility.CaseInsensitiveContains(a.Number, _searchText, System.StringComparison.CurrentCultureIgnoreCase)) ?? Enumerable.Empty<CompanyViewModel>());
            set
            {
                _companyList = value;
                RaisePropertyChanged("CompanyList");
            }
        }

        /// <summary>
        /// CloseCommand is inherited. The command predicates read AppContext.Current.User each time
        /// they run, so enabled states follow later logins.
        /// </summary>
        public override object Initialize(SC.Dictionary<string, object> items)
        {
            // Initialize commands
            AddCommand = new RelayCommand((op) => New(op), (op) => AppContext.Current.User != null && AppContext.Current.User.IsAdmin);
            OpenCommand = new RelayCommand((op) => Open(op), (op) => SelectedCompany != null);
            // Delete needs a selected company and either Full rights or an admin user.
            DeleteCommand = new RelayCommand((op) => Delete(op), (op) => SelectedCompany != null && (this._userRight == SPD.Enum.AccessTypeEnum.Full || AppContext.Current.User.IsAdmin));
            CloseCommand = new RelayCommand((op) => CloseAction.Invoke());
            ConnexionCommand = new RelayCommand((op) => Connexion(op));
            // Login stays enabled while there is no user or the user's Id is Guid.Empty.
            LoginCommand = new RelayCommand((op) => Login(op), (op) => AppContext.Current.User == null || AppContext.Current.User.Id == System.Guid.Empty);
            AccessCommand = new RelayCommand((op) => Access(op), (op) => AppContext.Current.User != null && AppContext.Current.User.IsAdmin && SelectedCompany != null);

            // Not awaited: Initialize returns before the licence check and the company load
            // finish. Errors are caught inside LoadDataAsync.
            LoadDataAsync();

            return base.Initialize(items);
        }

        private void Access(object obj)
        {
            // Puts the selected company in the shared AppContext.Items under the key
            // "CompnayAcess" before the access dialog opens.
            MiteNia.Common.Util.Utility.Set(AppContext.Items, "CompnayAcess", this.SelectedCompany.Company);
            this.ShowModal();
            FolderAccessDialog view = new FolderAccessDialog();
            view.ShowDialog();
            this.HideModal();
        }

        /// <summary>
        /// After the login dialog closes, rights are fetched only if a user is set. Passing null,
        /// null asks for rights without a company filter, and _userRight is then derived from them.
        /// The list reloads in either case. The load is not awaited, so HideModal runs as soon as
        /// it starts.
        /// </summary>
        private async void Login(object obj)
        {
            // Open connexion UI
            this.ShowModal();
            LoginDialog loginDialog = new LoginDialog();
            loginDialog.ShowDialog();
            if (AppContext.Current.User != null)
            {
                AppContext.Current.UserRights = await AppContext.Current.GetCompanyRightsAsync(null, null);
                _userRight = AppContext.Current.GetUserRight();
            }

            this.LoadCompanyDataAsync();
            this.HideModal();
        }

        private void Connexion(object obj)
        {
            // Open connexion UI
            try
            {
                this.ShowModal();
                ConnexionConfigView configView = new ConnexionConfigView();
                configView.ShowDialog();
                this.LoadCompanyDataAsync();
                this.HideModal();
            }
            catch (System.Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
            }
        }

        private void New(object obj)
        {
            this.ShowModal();
            // Sets the "CreateNewCompnay" flag in AppContext.Items before the wizard opens;
            // HomeViewModel sets the same flag for its NewFolder entry.
            MiteNia.Common.Util.Utility.Set(AppContext.Items, "CreateNewCompnay", true);

            CompanyWizardView wizardView = new CompanyWizardView();
            wizardView.ShowDialog();
            this.LoadCompanyDataAsync();
            this.HideModal();
        }

        /// <summary>
        /// Asks for confirmation first. If DeleteCompanyAsync returns true, the company leaves the
        /// backing list. If it returns false, the message says the folder still holds data. An
        /// exception is logged and a generic error is shown.
        /// </summary>
        private async void Delete(object obj)
        {
            try
            {
                if (!(MiteNia.Common.Util.Utility.AlerteQuestion("Êtes-vous sûr de vouloir supprimer ce dossier ?")))
                {
                    return;
                }

                if (await AppContext.Current.DeleteCompanyAsync(this.SelectedCompany.Id))
                {
                    this._companyList.Remove(this.SelectedCompany);
                    RaisePropertyChanged("CompanyList");

                    MiteNia.Common.Util.Utility.AlerteSuccess("L'opération a bien réussi");
                }
                else
                {
                    MiteNia.Common.Util.Utility.AlerteError("Impossible de supprimer ce dossier, contient encore des données");
                }
            }
            catch (System.Exception em)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, em);
                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!");
            }
        }

        private async void Open(object obj)
        {
            // Company is set before the three lookups below, which take no company argument. Each
            // lookup keeps only its first result, or null when it returns no items.
            AppContext.Current.Company = this.SelectedCompany.Company;

            // Load exercice
            AppContext.Current.Exercice = (await AppContext.Current.GetCompanyExercicesAsync()).FirstOrDefault();
            AppContext.Current.SettingProfile = (await AppContext.Current.GetSettingProfilesAsync()).FirstOrDefault();
            AppContext.Current.Period = (await AppContext.Current.GetCompanyExercicePeriodsAsync()).FirstOrDefault();

            // HomeViewModel sets this flag when it opens the folder list from an open main window.
            // In that case the tabs flagged CanCloseAfterChange are closed and the header info is
            // refreshed, instead of opening a second MainWindow.
            if (Utility.Get<bool>(AppContext.Items, "OpenFolderOperationSource"))
            {
                // ToList takes a snapshot, so the loop does not enumerate Tabs while Close runs.
                // This matters if Close removes the tab.
                var tabs = AppContext.AppViewModel.Tabs.Where(a => a.CanCloseAfterChange).ToList();
                if (tabs.Any())
                {
                    foreach (var tab in tabs)
                    {
                        await tab.Close(true);
                    }
                }

                AppContext.AppViewModel.UpdateInfos();
            }
            else
            {
                MainWindow view = new MainWindow();
                view.Show();
            }

            this.CloseAction.Invoke();
        }

        /// <summary>
        /// Licence flow: results Expired or None both lead to the activation prompt. Accepting it
        /// shows ActivationDialog and checks again. UnValid shows its message. Any result other
        /// than default(LicenseError) calls Shutdown, and execution still continues to the company
        /// load below.
        /// </summary>
        private async void LoadDataAsync()
        {
            try
            {
                this.StartLoading();

                var error = Helper.LicensingHelper.CheckLicenseValidation();
                if (error == LicenseError.Expired || error == LicenseError.None)
                {
                    if (Utility.AlerteQuestion("Voulez-vous activer votre copie de MiteNia gestion de paie?", true))
                    {
                        ActivationDialog view = new ActivationDialog();
                        view.ShowDialog();
                        error = Helper.LicensingHelper.CheckLicenseValidation();
                    }
                }

                if (error == LicenseError.UnValid)
                {
                    Utility.AlerteError(Helper.LicensingHelper.GetErrorMessage(error), true);
                }

                if (error != default(LicenseError))
                {
                    Application.Current.Shutdown();
                }

                await this.LoadCompanyDataAsync();
            }
            catch (System.Exception em)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, em);
            }
            // Placed after the catch, so loading ends whether or not an exception was thrown.
            this.EndLoading();
        }

        /// <summary>
        /// Clears the current list and calls Bing, then loads companies only when a user is logged
        /// in. Admins see every company. Other users see only companies where their right is above
        /// None. A MiteNiaNonLoadException is logged and its message shown to the user. Any other
        /// exception is only logged.
        /// </summary>
        private async Task LoadCompanyDataAsync()
        {
            this.StartLoading();
            try
            {
                _companyList?.Clear();

                await AppContext.Current.Bing();

                // Load company
                if (AppContext.Current.User != null)
                {
                    // Legal statuses are fetched once and then reused on later reloads.
                    this.LegalStatusList = this.LegalStatusList ?? Helper.AppHelper.GetListStatusJuridique();

                    if (AppContext.Current.User.IsAdmin)
                    {
                        var companys = await AppContext.Current.GetCompanysAsync();

                        this.CompanyList = new ObservableCollection<CompanyViewModel>
                            (companys?.ConvertAll(a => new VM.CompanyViewModel(a)));
                    }
                    else
                    {
                        // Keeps the ids of rights whose Access is greater than None; for example,
                        // a right set to None is left out. The query is deferred, so it runs again
                        // inside each Contains call. Null rights give an empty list, so no company
                        // is shown.
                        var companyIds = AppContext.Current.UserRights?
                            .Where(a => (int)a.Access > (int)SPD.Enum.AccessTypeEnum.None)?
                            .Select(a => a.CompanyId)
                            ?? new List<Guid>();

                        var companies = (await AppContext.Current.GetCompanysAsync())?
                            .Where(a => companyIds.Contains(a.Id))
                            .ToList()?.ConvertAll(a => new VM.CompanyViewModel(a));

                        this.CompanyList = new ObservableCollection<CompanyViewModel>(companies ?? new List<CompanyViewModel>());
                    }



                    // Both branches above have just assigned CompanyList, so _companyList is set
                    // here. An admin with no companies is sent straight to the creation wizard.
                    if (!_companyList.Any() && AppContext.Current.User.IsAdmin)
                    {
                        // Show rather than ShowDialog, because this window closes on the next
                        // line.
                        CompanyWizardView view = new CompanyWizardView();
                        view.Show();
                        this.CloseAction.Invoke();
                    }
                }
            }
            catch (Common.Exception.MiteNiaNonLoadException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
                Utility.AlerteError(ex.Message);
            }
            catch (System.Exception em)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, em);
            }

            this.EndLoading();
        }
    }
}
