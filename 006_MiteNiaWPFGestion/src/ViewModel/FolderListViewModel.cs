/*
 * Drives the startup window that lists company folders. On initialization it wires the commands,
 * loads legal statuses, checks the license and then fills CompanyList from the service for the
 * logged-in user. The login dialog and the connection settings dialog both end by reloading that
 * list. Opening a folder copies the selected company, its first exercise, its number format and
 * its currency into the shared AppContext, then moves to the main window. Both loading methods are
 * async void, so callers never wait for them, and each catches and logs its own exceptions.
 */
using MiteNia.Common.WPF;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MiteNia.Common.Util;
using Log = MiteNia.Common.Log;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class FolderListViewModel : ViewModelBase
    {
        /// <summary>
        /// Created lazily by the CompanyList getter, so reading CompanyList never yields null, even
        /// after null was assigned.
        /// </summary>
        private ObservableCollection<CompanyViewModel> _companyList = null;


        #region COMMANDS

        public RelayCommand AddCommand { get; set; }

        public RelayCommand OpenCommand { get; set; }

        public RelayCommand DeleteCommand { get; set; }

        public RelayCommand ConnexionCommand { get; set; }

        public RelayCommand LoginCommand { get; set; }

        #endregion

        /// <summary>
        /// legalStatuslist
        /// </summary>

        #region PROPERTIES

        public List<DSelectItem> LegalStatusList { get; set; }

        public CompanyViewModel SelectedCompany { get; set; }

        public ObservableCollection<CompanyViewModel> CompanyList
        {
            get => _companyList ?? (_companyList = new ObservableCollection<CompanyViewModel>());
            set { this._companyList = value; RaisePropertyChanged(nameof(CompanyList)); }
        }

        #endregion

        #region METHODS

        public override object Initialize(Dictionary<string, object> items)
        {
            // Adding a folder needs a logged-in user, and opening or deleting one needs a selected
            // row. Login stays enabled until a user with a non-zero Id is present.
            AddCommand = new RelayCommand(New, op => AppContext.Current.User != null);
            OpenCommand = new RelayCommand(Open, op => SelectedCompany != null);
            DeleteCommand = new RelayCommand(Delete, op => SelectedCompany != null);
            CloseCommand = new RelayCommand(op => CloseAction());
            LoginCommand = new RelayCommand(Login,
                op => AppContext.Current.User == null || AppContext.Current.User.Id == 0);

            ConnexionCommand = new RelayCommand(Connexion);

            // Started without awaiting, so Initialize returns before the license check and the
            // company list have finished.
            LoadDataAsync();
            return base.Initialize(items);
        }

        private async void Login(object obj)
        {
            try
            {
                this.ShowModal();
                var dialog = new Views.LoginDialog();
                dialog.ShowDialog();

                // Features and then rights are fetched only if the dialog left a user in the
                // context; the folder list is reloaded either way.
                if (AppContext.Current.User != null)
                {
                    AppContext.Features = await AppContext.Current.GetFeaturesAsync();
                    AppContext.Current.UserRights = await AppContext.Current.GetFeatureRightsAsync();
                }

                this.LoadCompanyDataAsync();
            }
            catch (Exception ex)
            {
                Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
            }
            // Runs after a caught exception too. It also runs before the company reload completes,
            // because LoadCompanyDataAsync is not awaited.
            this.HideModal();
        }

        private void Connexion(object obj)
        {
            try
            {
                this.ShowModal();
                var view = new Views.ConnexionConfigView();
                view.ShowDialog();
                this.LoadCompanyDataAsync();
            }
            catch (Exception ex)
            {
                Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
            }
            this.HideModal();
        }

        private void New(object obj)
        {
            ShowModal();
            // Set before the modal wizard opens; the folder list is reloaded once the wizard
            // closes.
            AppContext.Items.Set("CreateNewCompnay", true);
            Views.CompanyWizardView view = new Views.CompanyWizardView();
            view.ShowDialog();
            this.LoadCompanyDataAsync();
            HideModal();
        }

        private async void Delete(object obj)
        {
            try
            {
                var check = Utility.AlerteQuestion("Êtes-vous sûr de vouloir supprimer ce dossier ?");
                if (check)
                {
                    // The service answers false when the folder cannot be removed. The row is
                    // dropped locally only on true, so the list keeps matching the server.
                    var result = await AppContext.Current.DeleteCompanyAsync(SelectedCompany.Id);
                    if (result)
                    {
                        CompanyList.Remove(SelectedCompany);
                        Utility.AlerteSuccess("L'opération a bien réussi");
                    }
                    else
                    {
                        Utility.AlerteError("Impossible de supprimer ce dossier, parce qu'il contient encore des données");
                    }
                }
            }
            catch (MiteNia.Common.Exception.MiteNiaNonSaveException)
            {
                // This exception gets the same message as a false result from the service; every
                // other exception is logged and shown as a generic failure.
                Utility.AlerteError("Impossible de supprimer ce dossier, parce qu'il contient encore des données");
            }
            catch (Exception ex)
            {

                Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
        }

        private async void Open(object obj)
        {
            try
            {
                AppContext.Current.Company = SelectedCompany.Company;
                // The first entry returned by GetCompanyExercicesAsync(true) becomes the current
                // exercise, or null when that list is empty.
                AppContext.Current.Exercice =
                    (await AppContext.Current.GetCompanyExercicesAsync(true)).FirstOrDefault();
                var po = (await AppContext.Current.GetCompanyPreferencessAsync()).FirstOrDefault()
                         ?? new MiteNia.Gestion.Service.Data.CompanyPreferences();
                // Precision Three gives three decimals, so 1234.5 formats as 1,234.500; any other
                // precision gives 1,234.50. The group separator depends on the culture.
                Constant.StringFormat = po.Precision == MiteNia.Gestion.Service.Data.Enum.PrecisionTypeEnum.Three ? "{0:N3}" : "{0:N2}";
                // With no preferred currency id, a fixed dirham currency is used instead of
                // calling the service.
                AppContext.Current.Currency = po.CurrencyId.HasValue
                    ? (await AppContext.Current.GetCurrencysAsync(po.CurrencyId)).FirstOrDefault()
                    : new MiteNia.Gestion.Service.Data.Currency() { Symbol = "DH", Code = "MAD", Name = "Dirham marocain" };
                // When this flag is set, the existing main window is reused: its closable tabs are
                // closed and its info refreshed. Otherwise a new MainWindow is shown. Either way,
                // this window then closes.
                if (Utility.Get<bool>(AppContext.Items, "OpenFolderOperationSource"))
                {
                    var tabs = AppContext.AppViewModel.Tabs.Where(a => a.CanCloseAfterChange).ToList();
                    if (tabs.Any())
                    {
                        foreach (var tab in tabs)
                        {
                            // Tabs are closed one at a time, each awaited before the next one
                            // starts.
                            await tab.Close(true);
                        }
                    }

                    AppContext.AppViewModel.UpdateInfos();
                }
                else
                {
                    var view = new MainWindow();
                    view.Show();
                }
                CloseAction();
            }
            catch (Exception ex)
            {
                Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
        }

        public async void LoadDataAsync()
        {
            try
            {
                var lst = await AppContext.Current.GetLegalStatusAsync();
                LegalStatusList = lst.ConvertAll(a => new MiteNia.Common.WPF.DSelectItem
                {
                    Text = a.Name,
                    Value = a.Id
                });

                // An UnValid result offers activation and re-checks once the dialog closes.
                // Expired and FromTime show a message. Any result other than None shuts the
                // application down, including an UnValid that remains after activation.
                var error = Helper.LicensingHelper.CheckLicenseValidation();
                if (error == LicenseError.UnValid)
                {
                    var response = Utility.AlerteQuestion("Voulez-vous activer votre copie de MiteNia Gestion commerciale?", true);
                    if (response)
                    {
                        var aview = new Views.ActivationDialog();
                        aview.ShowDialog();
                        error = Helper.LicensingHelper.CheckLicenseValidation();
                    }
                }
                if (error == LicenseError.Expired || error == LicenseError.FromTime)
                {
                    Utility.AlerteError(Helper.LicensingHelper.GetErrorMessage(error), true);
                }
                if (error != LicenseError.None)
                {
                    System.Windows.Application.Current.Shutdown();
                }

                LoadCompanyDataAsync();
            }
            catch (Exception ex)
            {
                Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
            }
            EndLoading();
        }

        private async void LoadCompanyDataAsync()
        {
            try
            {
                StartLoading();
                // Cleared first so that a stale list never shows while the reload runs.
                CompanyList?.Clear();
                await AppContext.Current.Bing();

                // With no logged-in user, the list stays empty.
                if (AppContext.Current.User != null)
                {
                    var lst = await AppContext.Current.GetCompanysAsync();
                    CompanyList = new ObservableCollection<CompanyViewModel>(lst?.ConvertAll(a => new CompanyViewModel(a)));

                    // When there are no folders at all, the company wizard opens non-modally and
                    // this window closes, so the user goes straight to creating one.
                    if (!CompanyList.Any())
                    {
                        Views.CompanyWizardView view = new Views.CompanyWizardView();
                        view.Show();
                        CloseAction();
                    }
                }
            }
            catch (MiteNia.Common.Exception.MiteNiaNonLoadException ex)
            {
                Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
                // Load failures of this type show their message to the user; other exceptions are
                // only logged.
                Utility.AlerteError(ex.Message);
            }
            catch (Exception ex)
            {
                Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
            }
            EndLoading();
        }
        #endregion
    }
}
