/*
 * Main window view model: it keeps the collection of open tabs and turns command names into either
 * a new tab or a modal dialog. Initialize must run before anything else, because it creates
 * OpenCommand and Tabs, hands Tabs to DTabItem.Tabs, reads the user's access right and opens the
 * home tab. OpenCommand asks CanOpen whether a name is allowed, and OpenWindow sends the same
 * string on to a Show method. Tab methods pass Tabs, a new view, a title, a type id, a flag and an
 * icon pack URI to DTabHelper.AddItem, and store the result in SelectedTab, which is kept in
 * AppContext._currentTab. Dialog methods wrap ShowDialog between ShowModal and HideModal, while
 * backup and restore run asynchronously and report any failure through the logger and an alert.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Reflection;
using System.Threading.Tasks;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Common.WPF.Helper;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Helper;
using MiteNia.WPF.Paie.Resources;
using Employee = MiteNia.Paie.Service.Data.Employee;
using MiteNia.WPF.Paie.Views;
using MiteNia.WPF.Paie.Views.Setting;
using MiteNia.WPF.Paie.Views.Utils;
using System.Linq;
using System.Windows;
using Forms = System.Windows.Forms;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class AppViewModel : ViewModelBase
    {
        /// <summary>
        /// Read once in Initialize, and CanOpen checks it against Full, so a change of right made
        /// afterwards is not seen until Initialize runs again.
        /// </summary>
        private AccessTypeEnum _userRight;

        /// <summary>
        /// Created in Initialize and also assigned to the static DTabItem.Tabs, so both refer to
        /// the same collection; assigning a new collection through this setter later leaves
        /// DTabItem.Tabs pointing at the old one.
        /// </summary>
        public ObservableCollection<DTabItem> Tabs { get; set; }

        public RelayCommand RemoveItem { get; set; }

        /// <summary>
        /// The command parameter is a page name string; CanOpen and OpenWindow both switch on it,
        /// so a new page needs a case in OpenWindow and, if it must be restricted, in CanOpen too.
        /// </summary>
        public RelayCommand OpenCommand { get; set; }

        public string Message
        {
            get
            {
                // Built on each read with no change notification raised here. For example, with
                // user login "admin" on a network setup the result is "Utilisateur : admin -
                // Serveur : " plus the network address, and without a user the login prefix is
                // left out.
                var message = "";
                if (AppContext.Current.User != null)
                {
                    message = @"Utilisateur : " + AppContext.Current.User.Login + @" - ";
                }

                if (AppHelper.IsNetwork())
                {
                    message += @"Serveur : " + AppHelper.GetNetworkAddress();
                }
                else
                {
                    message += @"Serveur : Local";
                }

                return message;
            }
        }

        /// <summary>
        /// Used to build pack URIs such as "/Name;component/Icons/Home_Icon.png", which resolve the
        /// tab icons from the executing assembly's resources.
        /// </summary>
        private string AssmblyName => Assembly.GetExecutingAssembly().GetName().Name;

        public string Title => @"MiteNia gestion de la paie " + Version;

        public string Version => Constant.GestionPaieVersion;

        /// <summary>
        /// Backed by the static AppContext._currentTab, so code reading the current tab through
        /// AppContext sees whatever was last set here; each Show method that opens a tab assigns
        /// it.
        /// </summary>
        public DTabItem SelectedTab
        {
            get
            {
                return AppContext._currentTab;
            }

            set
            {
                AppContext._currentTab = value;
                RaisePropertyChanged(nameof(SelectedTab));
            }
        }

        public string ExerciceSummary
        {
            get
            {
                // Only StartDate is tested: with no start date the summary is empty, otherwise it
                // reads company name, start date and EndDate.Value in short date format.
                return AppContext.Current.Exercice.StartDate != null
                    ? AppContext.Current.Company.Name + " - Exercice de " + AppContext.Current.Exercice.StartDate.Value.ToShortDateString() + " à " + AppContext.Current.Exercice.EndDate.Value.ToShortDateString()
                    : string.Empty;
            }
        }

        /// <summary>
        /// The order matters: Tabs has to exist, and be shared with DTabItem, before ShowHomePage
        /// adds the first tab. The view model registers itself under its type name only when that
        /// key is absent, so an earlier registration is kept.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            OpenCommand = new RelayCommand(OpenWindow, CanOpen);
            if (items != null && !items.ContainsKey(nameof(AppViewModel)))
            {
                items.Add(nameof(AppViewModel), this);
            }

            Tabs = new ObservableCollection<DTabItem>();
            DTabItem.Tabs = Tabs;

            _userRight = AppContext.Current.GetUserRight();
            ShowHomePage();

            return base.Initialize(items);
        }

        /// <summary>
        /// Returns false for "UserList" unless a user is logged in and is an admin; the names
        /// listed below need Full access; any other name, including one OpenWindow does not know,
        /// is allowed. For example, a non-admin user with Full right gets false for "UserList" from
        /// the first check, before the switch is reached.
        /// </summary>
        private bool CanOpen(object name)
        {
            if ((AppContext.Current.User == null || !AppContext.Current.User.IsAdmin) && name as string == "UserList")
            {
                return false;
            }

            switch (name as string)
            {
                case "Employee":
                case "GlobalSetting":
                case "NewFolder":
                case "NewExercice":
                case "BackUp":
                case "Restore":
                case "BulletinListWithNew":
                case "Tags":
                    return _userRight == AccessTypeEnum.Full;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Calls ToString on the parameter, so a null name throws; an unknown name matches no case
        /// and does nothing. Some names share a method with a flag: "SingleBackUp" and
        /// "SingleRestore" pass true, and "PayRollJournalExport" opens the journal dialog in export
        /// mode.
        /// </summary>
        private void OpenWindow(object name)
        {
            switch (name.ToString())
            {
                case "BulletinList":
                    ShowBulletinList();
                    break;
                case "Bulletin":
                    ShowBulletin();
                    break;
                case "EmployeeList":
                    ShowEmployeeList();
                    break;
                case "Employee":
                    ShowPersonalCard();
                    break;
                case "CompanyCard":
                    ShowCompanyCard();
                    break;
                case "GlobalSetting":
                    ShowGlobalSettings();
                    break;
                case "ShowReportViewer":
                    ShowReportViewer();
                    break;
                case "Damancom":
                    ShowDamancom();
                    break;
                case "SimplIR":
                    ShowSimplIR();
                    break;
                case "Receipt":
                    ShowReceipt();
                    break;
                case "CnssState":
                    ShowCnssState();
                    break;
                case "IRState":
                    ShowIRState();
                    break;
                case "PayRoll":
                    ShowPayRollState();
                    break;
                case "PayeState":
                    ShowPayeState();
                    break;
                case "NewExercice":
                    ShowNewExerciceDialog();
                    break;
                case "OpenExercice":
                    ShowOpenExerciceDialog();
                    break;
                case "NewFolder":
                    ShowNewFolderDialog();
                    break;
                case "OpenFolder":
                    ShowOpenFolderDialog();
                    break;
                case "Payment":
                    ShowPaymentView();
                    break;
                case "HolidayState":
                    ShowHolidayStateView();
                    break;
                case "AccountBalance":
                    ShowAccountBalanceView();
                    break;
                case "Exit":
                    Exit();
                    break;
                case "About":
                    About();
                    break;
                case "Holidays":
                    Holidays();
                    break;
                case "BackUp":
                    BackUp();
                    break;
                case "SingleBackUp":
                    BackUp(true);
                    break;
                case "Restore":
                    Restore();
                    break;
                case "SingleRestore":
                    Restore(true);
                    break;
                case "StopWorking":
                    StopWorking();
                    break;
                case "AccountingJournal":
                    ShowAccountingJournal();
                    break;
                case "PayRollJournal":
                    ShowPayRollJournal();
                    break;
                case "Tags":
                    ShowTagsList();
                    break;
                case "UserList":
                    ShowUserList();
                    break;
                case "User":
                    ShowUser();
                    break;
                case "Password":
                    ShowPasswordDialog();
                    break;
                case "PayRollJournalExport":
                    ShowPayRollJournal(true);
                    break;
                case "Simulation":
                    ShowSimulationDialog();
                    break;
                case "OrgnizaionsState":
                    ShowOrganizationsStateDialog();
                    break;
            }
        }

        /// <summary>
        /// ShowDialog blocks until the window is closed, so HideModal runs only after the user
        /// dismisses the dialog; every dialog method below follows the same ShowModal, ShowDialog,
        /// HideModal order.
        /// </summary>
        private void ShowOrganizationsStateDialog()
        {
            ShowModal();
            var view = new OrganizationsStateDialog();
            view.ShowDialog();
            HideModal();
        }

        private void ShowSimulationDialog()
        {
            ShowModal();
            var view = new SimulationDialog();
            view.ShowDialog();
            HideModal();
        }

        private void ShowPasswordDialog()
        {
            ShowModal();
            var view = new PasswordDialog();
            view.ShowDialog();
            HideModal();
        }

        private void ShowUser()
        {
            ShowModal();
            var view = new UserViewDialog();
            view.ShowDialog();
            HideModal();
        }

        internal void ShowUserList(object obj = null)
        {
            // The obj parameter is not read; the optional argument lets the method be called with
            // or without a command parameter.
            SelectedTab = DTabHelper.AddItem(Tabs, new UserListView(),
                "Utilisateurs", Constant.Default_Page_Id, true, "/" + AssmblyName + ";component/Icons/Customer_Icon.png");
        }

        private void ShowTagsList()
        {
            ShowModal();
            var view = new EmployeeTagsDialog();
            view.ShowDialog();
            HideModal();
        }

        /// <summary>
        /// The export flag goes to the dialog's constructor: OpenWindow passes false for
        /// "PayRollJournal" and true for "PayRollJournalExport".
        /// </summary>
        private void ShowPayRollJournal(bool export = false)
        {
            ShowModal();
            var view = new PayrollJournalDialog(export);
            view.ShowDialog();
            HideModal();
        }

        private void StopWorking()
        {
            SelectedTab = DTabHelper.AddItem(Tabs, new StopWorkingListView(),
                "Les arêtes de travail", Constant.Default_Page_Id, true, "/" + AssmblyName + ";component/Icons/EmployeeStoped_Icon.png");
        }

        private void ShowAccountingJournal()
        {
            SelectedTab = DTabHelper.AddItem(Tabs, new AccountingJournalView(),
                "Journal comptable", Constant.Default_Page_Id, true, "/" + AssmblyName + ";component/Icons/Bulletin_Icon.png");
        }

        private void ShowAccountBalanceView()
        {
            ShowModal();
            var view = new AccountBalanceDialog();
            view.ShowDialog();
            HideModal();
        }

        private void ShowHolidayStateView()
        {
            SelectedTab = DTabHelper.AddItem(Tabs, new HolidaysStateView(),
                "Etat des congès", Constant.Default_Page_Id, true, "/" + AssmblyName + ";component/Icons/Etat_Icon.png");
        }

        /// <summary>
        /// async void, so no caller can observe a failure; the try block turns every exception into
        /// a log entry and an error alert instead.
        /// </summary>
        private async void Restore(bool currentOnly = false)
        {
            try
            {
                // With currentOnly the restore is left entirely to RestoreCompanyDialog and
                // nothing else happens here.
                if (currentOnly)
                {
                    ShowModal();
                    var dialog = new RestoreCompanyDialog();
                    dialog.ShowDialog();
                    HideModal();
                }
                else
                {
                    // This branch runs only when currentOnly is false, so the filter always ends
                    // up as the *.bak one.
                    var openFileDialog = new Forms.OpenFileDialog
                    {
                        Filter = currentOnly ? "Fichiers Sauvegarde mitenia (*.smlb)|*.smlb" : "Fichiers Sauvegarde (*.bak)|*.bak"
                    };

                    openFileDialog.ShowDialog();
                    // An empty file name means the dialog was cancelled, and the method leaves
                    // before any tab is closed.
                    if (string.IsNullOrEmpty(openFileDialog.FileName))
                    {
                        return;
                    }

                    // Only tabs whose CanCloseAfterChange is set are closed, one at a time and
                    // each awaited, before the database restore begins.
                    var tabs = AppContext.AppViewModel.Tabs.Where(a => a.CanCloseAfterChange).ToList();
                    if (tabs.Any())
                    {
                        foreach (var tab in tabs)
                        {
                            await tab.Close(true);
                        }
                    }
                    await AppContext.Current.RestoreDatabaseAsync(openFileDialog.FileName);
                    Utility.AlerteSuccess("💾 Vos informations ont été enregistrées avec succès.");

                    // After a successful restore the application starts a new copy of its own
                    // executable and shuts the current one down.
                    Process.Start(Application.ResourceAssembly.Location);
                    Application.Current.Shutdown();
                }
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, e);
                Utility.AlerteError(e.Message);
            }
        }

        /// <summary>
        /// currentOnly picks both the file type and the call: true writes a *.smlb file through
        /// GenerateBackupAsync, false writes a *.bak file through BackupDatabaseAsync. A cancelled
        /// dialog returns without a message; any exception is logged and shown.
        /// </summary>
        private async void BackUp(bool currentOnly = false)
        {
            try
            {
                var saveFileDialog = new Forms.SaveFileDialog
                {
                    Filter = currentOnly ? "Fichiers Sauvegarde mitenia (*.smlb)|*.smlb" : "Fichiers Sauvegarde (*.bak)|*.bak"
                };

                saveFileDialog.ShowDialog();
                if (string.IsNullOrEmpty(saveFileDialog.FileName))
                {
                    return;
                }

                if (currentOnly)
                {
                    await AppContext.Current.GenerateBackupAsync(saveFileDialog.FileName);
                }
                else
                {
                    await AppContext.Current.BackupDatabaseAsync(saveFileDialog.FileName);
                }
                Utility.AlerteSuccess("Votre Sauvegarde est bien enregistrée");
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, e);
                Utility.AlerteError(e.Message);
            }
        }

        private void Holidays()
        {
            SelectedTab = DTabHelper.AddItem(Tabs, new HolidayListView(),
                "Gestion des congès", Constant.Default_Page_Id, true, "/" + AssmblyName + ";component/Icons/Etat_Icon.png");
        }

        private void About()
        {
            ShowModal();
            var view = new AboutDialog();
            view.ShowDialog();
            HideModal();
        }

        private void Exit()
        {
          CloseAction();
        }

        private void ShowPaymentView()
        {
            SelectedTab = DTabHelper.AddItem(Tabs, new PaymentStateView(),
                "État de paiement", Constant.Default_Page_Id, true, "/" + AssmblyName + ";component/Icons/Etat_Icon.png");
        }

        private void ShowOpenFolderDialog()
        {
            ShowModal();
            // The flag is set in the shared items before the view is created, so FolderListView
            // can already read it while it is constructed and shown.
            AppContext.Items.Set("OpenFolderOperationSource", true);
            var oFolderList = new FolderListView();
            oFolderList.ShowDialog();
            HideModal();
        }

        private void ShowNewFolderDialog()
        {
            ShowModal();
            // Same pattern as the folder list: the "CreateNewCompnay" item is set before
            // CompanyWizardView is built.
            AppContext.Items.Set("CreateNewCompnay", true);
            var view = new CompanyWizardView();
            view.ShowDialog();
            HideModal();
        }

        private void ShowOpenExerciceDialog()
        {
            ShowModal();
            var mView = new ExerciceList();
            mView.ShowDialog();
            HideModal();
        }

        private void ShowNewExerciceDialog()
        {
            ShowModal();
            var mView = new NewExerciceDialog();
            mView.ShowDialog();
            HideModal();
        }

        private void ShowPayeState()
        {
            SelectedTab = DTabHelper.AddItem(Tabs, new PayeState(),
                "État de paie", Constant.Default_Page_Id, true, "/" + AssmblyName + ";component/Icons/Etat_Icon.png");
        }

        private void ShowPayRollState()
        {
            // Unlike most tabs this passes a page-specific type id, PayRollState_Page_Id, to
            // AddItem; the IR and CNSS state tabs below do the same with their own ids.
            SelectedTab = DTabHelper.AddItem(Tabs, new PayRollView(),
                "Livre de paie", Constant.PayRollState_Page_Id, true, "/" + AssmblyName + ";component/Icons/Etat_Icon.png");
        }

        private void ShowIRState()
        {
            SelectedTab = DTabHelper.AddItem(Tabs, new IRStateView(),
                "État de l'I.R", Constant.IRState_Page_Id, true, "/" + AssmblyName + ";component/Icons/Etat_Icon.png");
        }

        private void ShowCnssState()
        {
            SelectedTab = DTabHelper.AddItem(Tabs, new CnssStateView(),
                "Bordereau de déclaration", Constant.CnssState_Page_Id, true, "/" + AssmblyName + ";component/Icons/Etat_Icon.png");
        }

        private void ShowReceipt()
        {
            ShowModal();
            var view = new ReceiptView();
            view.ShowDialog();
            HideModal();
        }

        private void ShowSimplIR()
        {
            ShowModal();
            var view = new IRTeledeclarationView();
            view.ShowDialog();
            HideModal();
        }

        private void ShowDamancom()
        {
            SelectedTab = DTabHelper.AddItem(Tabs, new DamancomView(),
                "Téléde-Damancom", Constant.Default_Page_Id, true, "/" + AssmblyName + ";component/Icons/Report_Icon.png");
        }

        internal void ShowHomePage(object obj = null)
        {
            // The only AddItem call in this class that passes false as the fourth argument; every
            // other tab passes true.
            SelectedTab = DTabHelper.AddItem(Tabs, new HomeView(),
                "Accueil", Constant.Default_Page_Id, false, "/" + AssmblyName + ";component/Icons/Home_Icon.png");
        }

        internal void ShowGlobalSettings(object obj = null)
        {
            SelectedTab = DTabHelper.AddItem(Tabs, new GlobalSetting(),
                Main.GlobalSettingsTabTitle, Constant.Default_Page_Id, true, "/" + AssmblyName + ";component/Icons/Gestion_Icon.png");
        }

        internal void ShowEmployeeList(object obj = null)
        {
            SelectedTab = DTabHelper.AddItem(Tabs, new EmployeeListView(),
                Main.ListePersonnelTabTitle, Constant.Default_Page_Id, true, "/" + AssmblyName + ";component/Icons/EmployeeList_Icon.png");
        }

        internal void ShowCompanyCard(object obj = null)
        {
            SelectedTab = DTabHelper.AddItem(Tabs, new CompanyView(),
                Main.CompanyProfileTabTitle, Constant.Default_Page_Id, true, "/" + AssmblyName + ";component/Icons/Company_Icon.png");
        }

        internal void ShowPersonalCard(Employee employee = null)
        {
            // With an employee the title is "Salarié: " plus first and last name and the type id
            // is the employee's Id; without one, as when OpenWindow handles "Employee", the
            // default title and Default_Page_Id are used. For example, an employee named A B gives
            // the title "Salarié: A B".
            SelectedTab = DTabHelper.AddItem(Tabs, new EmployeeView(),
                employee != null ? "Salarié: " + employee.FirstName + " " + employee.LastName : Main.StaffSheetTabTitle,
                employee != null ? employee.Id : Constant.Default_Page_Id,
                true,
                "/" + AssmblyName + ";component/Icons/Employee_Icon.png");
        }

        internal void ShowBulletinList(object obj = null)
        {
            SelectedTab = DTabHelper.AddItem(Tabs, new BulletinListView(),
                "Liste des bulletins", Constant.Default_Page_Id, true, "/" + AssmblyName + ";component/Icons/EditBulletin_Icon.png");
        }

        internal void ShowBulletin(object obj = null)
        {
            // The bulletin comes from the shared items under "SelectedEmployeeBulletin". If the
            // key exists but holds null, a new EmployeeBulletin is used, its Employee is null, and
            // the null-conditional reads leave only "Bulletin - " plus a space. With no key at all
            // a generic "Bulletin de paie" tab is opened.
            if (AppContext.Items.Existe("SelectedEmployeeBulletin"))
            {
                var b = (EmployeeBulletin)AppContext.Items["SelectedEmployeeBulletin"] ?? new EmployeeBulletin();
                SelectedTab = DTabHelper.AddItem(Tabs, new BulletinView(),
                    "Bulletin - " + b?.Employee?.FirstName + @" " + b?.Employee?.LastName,
                    b.Id,
                    true,
                    "/" + AssmblyName + @";component/Icons/Bulletin_Icon.png");

            }
            else
                SelectedTab = DTabHelper.AddItem(Tabs, new BulletinView(),
                "Bulletin de paie", Constant.Default_Page_Id, true, "/" + AssmblyName + ";component/Icons/Bulletin_Icon.png");
        }

        internal void ShowReportViewer(object obj = null)
        {
            // A tab opens only when a ReportViewerViewModel has been stored under
            // "ReportViewerViewModel" beforehand; its Title and TypeId become the tab's title and
            // type id, and when it is absent nothing happens.
            var model = AppContext.Items.Get<ReportViewerViewModel>("ReportViewerViewModel");
            if (model != null)
                SelectedTab = DTabHelper.AddItem(Tabs, new ReportViewerView(),
                    model.Title, model.TypeId, true, "/" + AssmblyName + ";component/Icons/Report_Icon.png");
        }

        public void SetTabtitle(string title)
        {
            // Changes the tab that is currently selected, so SelectedTab must not be null when
            // this is called; the change notification then lets bindings pick up the new title.
            SelectedTab.TabTitle = title;
            RaisePropertyChanged(nameof(SelectedTab), true);
        }

        public void SetMessage(string message)
        {
        }

        public void SetTabTypeId(Guid Id)
        {
            // The tab's type id is an int, so the Guid is reduced to its hash code; equal Guids
            // always give equal ids.
            SelectedTab.TabTypeId = Id.GetHashCode();
            RaisePropertyChanged(nameof(SelectedTab), true);
        }

        public async Task CloseAll()
        {
            // Works through the static DTabItem side, which reaches the same collection that
            // Initialize stored in DTabItem.Tabs.
            await DTabItem.CloseAll();
        }

        public void UpdateInfos()
        {
            // ExerciceSummary has no setter to raise notifications, so bindings refresh the
            // company and exercise text only when this method is called.
            RaisePropertyChanged(nameof(ExerciceSummary));
        }
    }
}
