/*
 * Serves as the main window's view-model: it holds the open tabs, keeps the selected tab in the
 * shared AppContext, and turns one command parameter into a new tab, a modal dialog, or a database
 * backup or restore. Initialize adds the home tab and then creates OpenCommand. For each menu
 * name, CanOpen checks admin-only entries, module licences and the user's read right, and
 * OpenWindow dispatches the allowed names through a switch. Record screens get their data through
 * AppContext.Items: a caller stores a view-model under a known key, and the matching Show method
 * reads it, removes the key and opens an edit tab.
 */
using System;
using System.Windows;
using MiteNia.Common.WPF;
using MiteNia.Common.WPF.Helper;
using MiteNia.WPF.Gestion.Helper;
using MiteNia.WPF.Gestion.Views;
using System.Reflection;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Forms;
using MiteNia.Common.Log;
using MiteNia.Common.Util;

namespace MiteNia.WPF.Gestion.ViewModel
{
    /// <summary>
    /// ShowModal, HideModal, RaisePropertyChanged and Initialize are called here without being
    /// declared, so they come from the ViewModelBase chain.
    /// </summary>
    public class AppViewModel : ViewModelBase
    {
        #region Propriétés
        
        /// <summary>
        /// Liste des onglets.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<DTabItem> Tabs { get; set; }

        /// <summary>
        /// Retourne ou définit l'onglet sélectionné.
        /// </summary>
        public DTabItem SelectedTab
        {
            get
            {
                // The selection lives in AppContext.CurrentTab rather than in a field, so any code
                // that reads or writes AppContext.CurrentTab shares the same selection this
                // property exposes.
                return AppContext.CurrentTab;
            }
            set
            {
                // AppContext is updated before the notification is raised, so handlers that react
                // to it already read the new tab through the getter.
                AppContext.CurrentTab = value;
                this.RaisePropertyChanged("SelectedTab", true);
            }
        }

        /// <summary>
        /// Retourne ou définit la commande "Retirer l'onglet".
        /// </summary>
        public RelayCommand RemoveItem { get; set; }

        /// <summary>
        /// Retourne le titre du logiciel.
        /// </summary>
        public string Title
        {
            get
            {
                // Built again on every read from the version constant; with a version "X" the
                // result is "MiteNia gestion commerciale X".
                return "MiteNia gestion commerciale " + this.Version;
            }
        }

        /// <summary>
        /// Retourne la version du logiciel.
        /// </summary>
        public string Version
        {
            get
            {
                return Constant.GestionCommercialeVersion;
            }
        }
        
        /// <summary>
        /// Name of the assembly that contains this class, read by reflection on each access. It is
        /// the first segment of every tab icon path: an assembly named "Gestion" gives
        /// "/Gestion;component/Icons/Home_Icon.png", a WPF pack-relative resource path.
        /// </summary>
        private string AssmblyName => Assembly.GetExecutingAssembly().GetName().Name;

        /// <summary>
        /// Retourne le résumé de l'exercice en cours.
        /// </summary>
        public string ExerciceSummary
        {
            get
            {
                // The null-conditional chain makes the comparison false when Current or Exercice
                // is null, and the result is then an empty string. Otherwise it reads "<company> -
                // Exercice de <start> à <end>", with dates in the current culture's short format.
                // Company is read with no null check, so this branch expects a company whenever an
                // exercise is set.
                return AppContext.Current?.Exercice?.StartDate != null ? AppContext.Current.Company.Name + " - Exercice de " + AppContext.Current.Exercice.StartDate.ToShortDateString()
                    + " à " + AppContext.Current.Exercice.EndDate.ToShortDateString() : string.Empty;
            }
        }

        /// <summary>
        /// Retourne le code et le nom de l'utilisateur en cours ainsi que le nom du serveur.
        /// </summary>
        public string Message
        {
            get
            {
                // Parts are appended in order: the user part only when a user is logged in, and a
                // server part always. Examples are "Utilisateur : admin - Serveur : Local" or,
                // with no user, just "Serveur : Local".
                string message = "";
                // User is checked for null, but AppContext.Current itself is dereferenced
                // directly, so this getter expects a current context to exist.
                if (AppContext.Current.User != null)
                {
                    message = "Utilisateur : " + AppContext.Current.User.Login + " - ";
                }
                // AppHelper decides between network and local mode; in network mode the address it
                // returns follows "Serveur : ".
                if (AppHelper.IsNetwork())
                {
                    message = message + "Serveur : " + AppHelper.GetNetworkAddress();
                }
                else
                {
                    message += "Serveur : Local";
                }
                return message;
            }
        }
        #endregion

        #region Initialisation
        public AppViewModel()
        {
            // One new collection is assigned both to this.Tabs and to the static DTabItem.Tabs, so
            // both names refer to the same list and a change made through either is visible
            // through the other.
            DTabItem.Tabs = Tabs = new System.Collections.ObjectModel.ObservableCollection<DTabItem>();
        }

        public override object Initialize(System.Collections.Generic.Dictionary<string, object> items)
        {
            // The home tab is added before OpenCommand exists, so it is the first tab in the
            // collection and becomes SelectedTab.
            this.ShowHomePage();

            // OpenCommand is created here and not in the constructor, so it stays null until
            // Initialize has run. CanOpen gates each parameter and OpenWindow carries it out.
            this.OpenCommand = new RelayCommand(this.OpenWindow, this.CanOpen);

            // The base implementation's return value is passed back unchanged.
            return base.Initialize(items);
        }
        #endregion

        #region Fonctions

        /// <summary>
        /// ExerciceSummary and Message have no setters and raise no change notification themselves.
        /// Call this after the logged-in user, company or exercise changes so bound controls read
        /// them again.
        /// </summary>
        public void UpdateInfos()
        {
            RaisePropertyChanged("ExerciceSummary");
            RaisePropertyChanged("Message");
        }
        #endregion

        #region Window

        #region OpenWindowCommand

        public RelayCommand OpenCommand { get; set; }

        /// <summary>
        /// Decides whether the menu entry named by the parameter may run. A parameter that is not a
        /// string becomes null through "as". The checks run in this order: admin-only entries, then
        /// the module licence, then the read right. A false at any step is final.
        /// </summary>
        public bool CanOpen(object name)
        {
            // Checker droit pour chaque action 
            if ((AppContext.Current.User == null || !AppContext.Current.User.IsAdmin)
                && (name as string == "UserList" || name as string == "CompanyCard"))
            {
                return false;
            }

            bool canOpen = true;
            // Only the first list that contains the name is consulted. A name found in none of the
            // three lists skips the licence check and keeps canOpen true. Example: a name in
            // SalesModule with HasSales false gives false, and the read right cannot turn it back
            // to true.
            if (AppContext.SalesModule.Contains(name as string))
            {
                canOpen = AppContext.Module.HasSales;
            }
            else if (AppContext.PurchasesModule.Contains(name as string))
            {
                canOpen = AppContext.Module.HasPurchases;
            }
            else if (AppContext.StockModule.Contains(name as string))
            {
                canOpen = AppContext.Module.HasStock;
            }

            // The read right is required for every name, for admins as well. The &&
            // short-circuits, so GetFeatureRight is not called when the module check has already
            // failed.
            canOpen = canOpen && AppContext.Current.GetFeatureRight(name as string).Read;

            return canOpen;
        }

        /// <summary>
        /// Maps the command parameter to one action. Targets fall into three groups: tabs added
        /// through DTabHelper, modal dialogs wrapped in ShowModal/HideModal, and the async BackUp
        /// and Restore routines. A name that matches no case falls through the switch and does
        /// nothing.
        /// </summary>
        private void OpenWindow(object name)
        {
            // name.ToString() needs a non-null parameter, and its string form must match a case
            // exactly, letter case included.
            switch (name.ToString())
            {
                // Record entries such as Customer open an edit tab when AppContext.Items holds a
                // selected record under their key, and a blank tab otherwise.
                case "Customer":
                    this.ShowCustomer();
                    break;
                case "Supplier":
                    this.ShowSupplier();
                    break;
                case "UnitList":
                    this.ShowUnitList();
                    break;
                case "UserList":
                    this.ShowUserList();
                    break;
                case "Password":
                    this.ShowPasswordDialog();
                    break;
                case "CustomersList":
                    this.ShowCustomerList();
                    break;
                case "CustomerOrder":
                    this.ShowCustomerOrder();
                    break;
                case "SuppliersList":
                    this.ShowSupplierList();
                    break;
                case "SupplierOrder":
                    this.ShowSupplierOrder();
                    break;
                case "ConditionList":
                    this.ShowConditionsList();
                    break;
                case "PackagingList":
                    this.ShowPackagingList();
                    break;
                case "StockMovement":
                    this.ShowStockMovement();
                    break;
                case "GlobalSetting":
                    this.ShowGlobalSetting();
                    break;
                case "ProductsList":
                    this.ShowProductList();
                    break;
                case "OpenExercice":
                    this.ShowOpenExerciceDialog();
                    break;
                case "GoodDelivery":
                    this.ShowGoodDelivery();
                    break;
                case "CustomerHave":
                    this.ShowCustomerHave();
                    break;
                case "SupplierHave":
                    this.ShowSupplierHave();
                    break;
                case "InvoiceState":
                    this.ShowInvoiceState();
                    break;
                case "PaymentState":
                    this.ShowPaymentState();
                    break;
                case "Product":
                    this.ShowProduct();
                    break;
                case "Restore":
                    // Restore is async void, so this switch returns once Restore reaches its first
                    // incomplete await. Its own catch is the only place its failures are handled,
                    // because no caller can observe them.
                    this.Restore();
                    break;
                case "Purchases":
                    this.ShowPurchases();
                    break;
                case "Quotation":
                    this.ShowQuotation();
                    break;
                case "BanksList":
                    this.ShowBanksListList();
                    break;
                case "OtherTaxe":
                    this.ShowOtherTaxeDialog();
                    break;
                case "SupplierInvoice":
                    this.ShowSupplierInvoice();
                    break;
                case "CustomerInvoice":
                    this.ShowCustomerInvoice();
                    break;
                case "CommercialsList":
                    this.ShowCommercialsList();
                    break;
                case "LegalStatusList":
                    this.ShowLegalStatusList();
                    break;
                case "GoodReceipt":
                    this.ShowGoodReceipt();
                    break;
                case "NewExercice":
                    this.ShowNewExerciceDialog();
                    break;
                case "CompanyCard":
                    this.ShowCompanyCard();
                    break;
                case "Sales":
                    this.ShowSales();
                    break;
                case "About":
                    this.About();
                    break;
                case "ShowReportViewer":
                    this.ShowReportViewer();
                    break;
                case "ThirdPartyFamily":
                    this.ShowThirdFamilyDialog();
                    break;
                case "PaymentModesList":
                    this.ShowPaymentModesList();
                    break;
                case "OtherExpenseList":
                    this.ShowOtherExpenseList();
                    break;
                case "ProductsFamiliesList":
                    this.ShowProductFamiliesListList();
                    break;
                case "TradeCommissionState":
                    this.ShowTradeCommissionState();
                    break;
                case "Warehouses" :
                    this.ShowWarehouses();
                    break;
                case "SalesState":
                    this.ShowSalesState();
                    break;
                case "TavTaxList":
                    this.ShowTavsListList();
                    break;
                case "OrderState":
                    this.ShowOrderState();
                    break;
                case "TradeCommissionList":
                    this.ShowTradeCommissionList();
                    break;
                case "StockRegularization":
                    this.ShowStockRegularization();
                    break;
                case "ShippingModesList":
                    ShowShippingModesList();
                    break;
                case "SituationState":
                    ShowSituationState();
                    break;
                case "User":
                    this.ShowUser();
                    break;
                case "BackUp":
                    // Same async void shape as Restore: control comes back here while the backup
                    // is still running.
                    this.BackUp();
                    break;
                case "ProductMarginState":
                    this.ShowProductMargin();
                    break;

            }
        }


        private void ShowProductMargin()
        {
            try
            {
                // ShowDialog blocks until the dialog closes, so HideModal runs only after the user
                // dismisses it. Here the call sits after the catch, so it also runs when opening
                // the dialog fails and the exception is logged.
                ShowModal();
                var marginDialog = new MarginStateDialog();
                marginDialog.ShowDialog();
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, e);
            }
           
            HideModal();
        }

        private void ShowPaymentState()
        {
            ShowModal();
            // Same bracket as the other dialog methods: ShowModal, a blocking ShowDialog, then
            // HideModal once the window closes.
            PaymentStateView paymentStateView = new PaymentStateView();
            paymentStateView.ShowDialog();
            HideModal();

        }


        /// <summary>
        /// Asks for a .bak target path, then awaits the database backup to that path. The success
        /// alert appears only if the await finishes without an exception; any exception is logged
        /// and reported with an error alert.
        /// </summary>
        private async void BackUp()
        {
            try
            {
                // These are the WinForms dialogs from System.Windows.Forms. The filter string has
                // the form "description|pattern", so only *.bak files are listed.
                var saveFileDialog = new SaveFileDialog
                {
                    Filter = "Fichiers Sauvegarde (*.bak)" + "|*.bak"
                };
                // The dialog result is ignored. A cancelled dialog leaves FileName empty, and the
                // next check turns that into an early return.
                saveFileDialog.ShowDialog();
                if (string.IsNullOrEmpty(saveFileDialog.FileName))
                    return;

                // The await carries no ConfigureAwait, so the success alert after it resumes on
                // the captured UI context.
                await AppContext.Current.BackupDatabase(saveFileDialog.FileName);
                Utility.AlerteSuccess("Votre Gabarit est bien enregistré ");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
        }


        /// <summary>
        /// Restores the database from a chosen .bak file and then restarts the program. The steps
        /// run in order: pick a file, close eligible tabs one at a time, restore, show an alert,
        /// start a new process, shut down.
        /// </summary>
        private async void Restore()
        {

            try
            {
                var openFileDialog = new OpenFileDialog
                {
                    Filter = "Fichiers Sauvegarde (*.bak)" + "|*.bak"
                };
                openFileDialog.ShowDialog();
                if (string.IsNullOrEmpty(openFileDialog.FileName))
                    return;
                // Only tabs flagged CanCloseAfterChange are closed. ToList takes a snapshot, so
                // the loop does not enumerate Tabs directly while tabs are being closed.
                var tabs = AppContext.AppViewModel.Tabs
                    .Where(a => a.CanCloseAfterChange).ToList();

                if (tabs.Any())
                {
                    foreach (var tab in tabs)
                    {
                        // Each close is awaited before the next one starts, and all of them finish
                        // before the restore begins.
                        await tab.Close(true);
                    }
                }
                // If the restore throws, the catch logs the error and shows an alert, and the
                // program keeps running without restarting.
                await AppContext.Current.RestoreDatabase(openFileDialog.FileName);
                Utility.AlerteSuccess("vos informations sont bien enregistrés");
                // Launching the executable again and then shutting down this instance makes the
                // program start fresh against the restored database.
                Process.Start(System.Windows.Application.ResourceAssembly.Location);
                // Shutdown comes after the new process has started; it is the last step on the
                // success path.
                System.Windows.Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
        }

        private void ShowOtherExpenseList()
        {
            ShowModal();
            OtherExpensesViewDialog otherExpensesViewDialog = new OtherExpensesViewDialog();
            otherExpensesViewDialog.ShowDialog();
            HideModal();
        }

        private void ShowStockRegularization()
        {
            // Tab pattern used throughout: DTabHelper.AddItem receives the collection, a new view,
            // a title, an id (0 for list and blank screens), a boolean and an icon path, and its
            // return value becomes SelectedTab.
            this.SelectedTab = DTabHelper.AddItem(this.Tabs, new StockRegularizationView(),
                   "Régularisation de stock", 0, true, "/" + this.AssmblyName + ";component/Icons/Warehouse_icon.png");
        }
        #endregion

        private void ShowTradeCommissionState()
        {
            ShowModal();
            TradeCommissionStateDialog tradeCommissionDialog = new TradeCommissionStateDialog();
            tradeCommissionDialog.ShowDialog();
            HideModal();
        }

        private void ShowTradeCommissionList()
        {
            this.SelectedTab = DTabHelper.AddItem(this.Tabs, new TradeCommissionListView(),
     "Barèmes commissions", 0, true, "/" + this.AssmblyName + ";component/Icons/Gestion_Icon.png");
            
        }
        private void ShowOtherTaxeDialog()
        {
            ShowModal();
            var otherTaxeViewDialog = new OtherTaxeViewDialog();
            otherTaxeViewDialog.ShowDialog();
            HideModal();

        }
        private void ShowPasswordDialog()
        {
            ShowModal();
            PasswordDialog passwordDialog = new PasswordDialog();
            passwordDialog.ShowDialog();
            HideModal();
        }
        
        private void ShowInvoiceState()
        {
            ShowModal();
            InvoiceStateView invoiceStateView = new InvoiceStateView();
            invoiceStateView.ShowDialog();
            HideModal();
        }

        private void ShowSituationState()
        {
            ShowModal();
            var situationStateView = new SituationStateView();
            situationStateView.ShowDialog();
            HideModal();
        }

        private void ShowOrderState()
        {
            ShowModal();
            OrderStateView invoiceStateView = new OrderStateView();
            invoiceStateView.ShowDialog();
            HideModal();
        }

        private void About()
        {
            ShowModal();
            AboutDialog message = new AboutDialog();
            message.ShowDialog();
            HideModal();
        }
        private void ShowLegalStatusList()
        {
            ShowModal();
            LegalStatusViewDialog legalStatusViewDialog = new LegalStatusViewDialog();
            legalStatusViewDialog.ShowDialog();
            HideModal();
        }
        private void ShowTavsListList()
        {
            ShowModal();
            TavViewDialog tavViewDialog = new TavViewDialog();
            tavViewDialog.ShowDialog();
            HideModal();
        }
        private void ShowBanksListList()
        {
            ShowModal();
            BanksViewDialog banksViewDialog = new BanksViewDialog();
            banksViewDialog.ShowDialog();
            HideModal();
        }
        private void ShowProductFamiliesListList()
        {
            ShowModal();
            ProductFamilyViewDialog productFamilyViewDialog = new ProductFamilyViewDialog();
            productFamilyViewDialog.ShowDialog();
            HideModal();
        }

        private void ShowPackagingList()
        {
            ShowModal();
            PackagingsViewDialog packagingsViewDialog = new PackagingsViewDialog();
            packagingsViewDialog.ShowDialog();
            HideModal();
        }
        private void ShowUnitList()
        {
            ShowModal();
            UnitsViewDialog unitsViewDialog = new UnitsViewDialog();
            unitsViewDialog.ShowDialog();
            HideModal();
        }

        private void ShowShippingModesList()
        {
            ShowModal();
            ShippingModeViewDialog shippingModesViewDialog = new ShippingModeViewDialog();
            shippingModesViewDialog.ShowDialog();
            HideModal();
        }
        private void ShowPaymentModesList()
        {
            ShowModal();
            PaymentModeViewDialog paymentModeViewDialog = new PaymentModeViewDialog();
            paymentModeViewDialog.ShowDialog();
            HideModal();
        }

        private void ShowConditionsList()
        {
            ShowModal();
            PaymentConditionViewDialog paymentConditionViewDialog = new PaymentConditionViewDialog();
            paymentConditionViewDialog.ShowDialog();
            HideModal();
        }

        private void ShowThirdFamilyDialog()
        {
            ShowModal();
            var thirdPartyFamilyViewDialog  = new ThirdPartyFamilyViewDialog();
            thirdPartyFamilyViewDialog.ShowDialog();
            HideModal();
        }
        /// <summary>
        /// Internal so other code in the assembly can reopen the home tab. It is the only AddItem
        /// call in this class that passes false for the boolean argument; every other tab passes
        /// true.
        /// </summary>
        internal void ShowHomePage()
        {
            this.SelectedTab = DTabHelper.AddItem(this.Tabs, new HomeView(),
                "Accueil", 0, false, "/" + this.AssmblyName + ";component/Icons/Home_Icon.png");
        }

        private void ShowGlobalSetting()
        {
            this.SelectedTab = DTabHelper.AddItem(this.Tabs, new GlobalSettingsView(),
                "Paramètres Généraux", 0, true, "/" + this.AssmblyName + ";component/Icons/Gestion_Icon.png");
        }

        private void ShowOpenExerciceDialog()
        {
            ShowModal();
            ExerciceList exercice = new ExerciceList();
            exercice.ShowDialog();
            HideModal();
        }

        private void ShowNewExerciceDialog()
        {
            ShowModal();
            NewExerciceDialog newExercice = new NewExerciceDialog();
            newExercice.ShowDialog();
            HideModal();
        }

        private void ShowUser()
        {
            ShowModal();
            UserViewDialog userViewDialog= new UserViewDialog();
            userViewDialog.ShowDialog();
            HideModal();
        }

        internal void ShowUserList(object obj = null)
        {
            // Internal methods like this one can be called directly by other code in the assembly;
            // only calls routed through OpenCommand go past CanOpen's admin check.
            this.SelectedTab = DTabHelper.AddItem(this.Tabs, new UserListView(),
                "Utilisateurs", 0, true, "/" + this.AssmblyName + ";component/Icons/Customer_Icon.png");
        }
        internal void ShowStockMovement(object obj = null)
        {
            this.SelectedTab = DTabHelper.AddItem(this.Tabs, new MovementListView(),
                "Mouvements de stock", 0, true, "/" + this.AssmblyName + ";component/Icons/Product_Icon.png");
        }
        internal void ShowWarehouses(object obj = null)
        {
            this.SelectedTab = DTabHelper.AddItem(this.Tabs, new WarehouseListView(),
                "Les entrepôts", 0, true, "/" + this.AssmblyName + ";component/Icons/Product_Icon.png");
        }
        internal void ShowSalesState(object obj = null)
        {
            this.SelectedTab = DTabHelper.AddItem(this.Tabs, new SalesStateView(),
       "État des ventes", 0, true, "/" + AssmblyName + ";component/Icons/Etat_Icon.png");
        }
        internal void ShowCompanyCard(object obj = null)
        {
            this.SelectedTab = DTabHelper.AddItem(this.Tabs, new CompanyView(),
       "Fiche de société", 0, true, "/" + AssmblyName + ";component/Icons/Company_Icon.png");
        }
        internal void ShowCustomer(object obj = null)
        {
            // Handoff through AppContext.Items. If a caller has stored a CustomerViewModel under
            // "SelectedCustomer", it is read, the key is removed, and an edit tab opens with the
            // customer's name in the title and its Id as the id. Because the key is removed, the
            // next call without a fresh entry opens a blank "Nouveau client" tab with id 0.
            if (Utility.Existe(AppContext.Items, "SelectedCustomer"))
            {
                CustomerViewModel customer = Utility.Get<CustomerViewModel>(AppContext.Items, "SelectedCustomer");
                AppContext.Items.Remove("SelectedCustomer");

                this.SelectedTab = DTabHelper.AddItem(this.Tabs, new CustomerView(customer),
                    "Client: " + customer.Name, customer.Id, true, "/" + this.AssmblyName + ";component/Icons/Customer_Icon.png");
            }
            else
            {
                this.SelectedTab = DTabHelper.AddItem(this.Tabs, new CustomerView(),
                    "Nouveau client", 0, true, "/" + this.AssmblyName + ";component/Icons/Customer_Icon.png");
            }
        }
        internal void ShowCustomerList(object obj = null)
        {
            this.SelectedTab = DTabHelper.AddItem(this.Tabs, new CustomerListView(),
                "Liste des clients", 0, true, "/" + this.AssmblyName + ";component/Icons/Customers_Icon.png");
        }
        internal void ShowCommercialsList(object obj = null)
        {
            this.SelectedTab = DTabHelper.AddItem(this.Tabs, new CommercialListView(),
                "Liste des commerciaux", 0, true, "/" + this.AssmblyName + ";component/Icons/Customers_Icon.png");
        }
        internal void ShowQuotation(object obj = null)
        {
            // Same handoff under "Sales.SelectedQuotation". The title uses the quotation's Number,
            // so Number "D001" gives the title "Devis: D001".
            if (Utility.Existe(AppContext.Items, "Sales.SelectedQuotation"))
            {
                QuotationViewModel quotation = Utility.Get<QuotationViewModel>(AppContext.Items, "Sales.SelectedQuotation");
                AppContext.Items.Remove("Sales.SelectedQuotation");

                this.SelectedTab = DTabHelper.AddItem(this.Tabs, new QuotationView(quotation),
                    "Devis: " + quotation.Number, quotation.Id, true, "/" + this.AssmblyName + ";component/Icons/Report_Icon.png");
            }
            else
            {
                this.SelectedTab = DTabHelper.AddItem(this.Tabs, new QuotationView(),
                    "Nouveau devis", 0, true, "/" + this.AssmblyName + ";component/Icons/Report_Icon.png");
            }
        }

        internal void ShowCustomerOrder(object obj = null)
        {
            // Customer orders, invoices, credit notes and deliveries use keys under "Sales." and
            // follow the same read-remove-open order.
            if (Utility.Existe(AppContext.Items, "Sales.SelectedCustomerOrder"))
            {
                CustomerOrderViewModel customerOrder = Utility.Get<CustomerOrderViewModel>(AppContext.Items, "Sales.SelectedCustomerOrder");
                AppContext.Items.Remove("Sales.SelectedCustomerOrder");

                this.SelectedTab = DTabHelper.AddItem(this.Tabs, new CustomerOrderView(customerOrder),
                    "Cmde client: " + customerOrder.Number, customerOrder.Id, true, "/" + this.AssmblyName + ";component/Icons/Report_Icon.png");
            }
            else
            {
                this.SelectedTab = DTabHelper.AddItem(this.Tabs, new CustomerOrderView(),
                    "Nouvelle Cmde", 0, true, "/" + this.AssmblyName + ";component/Icons/Report_Icon.png");
            }
        }

        internal void ShowCustomerInvoice(object obj = null)
        {
            if (Utility.Existe(AppContext.Items, "Sales.SelectedCustomerInvoice"))
            {
                CustomerInvoiceViewModel customerInvoice = Utility.Get<CustomerInvoiceViewModel>(AppContext.Items, "Sales.SelectedCustomerInvoice");
                AppContext.Items.Remove("Sales.SelectedCustomerInvoice");

                this.SelectedTab = DTabHelper.AddItem(this.Tabs, new CustomerInvoiceView(customerInvoice),
                    "Facture - " + customerInvoice.Number, customerInvoice.Id, true, "/" + this.AssmblyName + ";component/Icons/Report_Icon.png");
            }
            else
            {
                this.SelectedTab = DTabHelper.AddItem(this.Tabs, new CustomerInvoiceView(),
                    "Nouvelle facture", 0, true, "/" + this.AssmblyName + ";component/Icons/Report_Icon.png");
            }
        }

        internal void ShowCustomerHave(object obj = null)
        {
            if (Utility.Existe(AppContext.Items, "Sales.SelectedCustomerHave"))
            {
                CustomerHaveViewModel customerHave = Utility.Get<CustomerHaveViewModel>(AppContext.Items, "Sales.SelectedCustomerHave");
                AppContext.Items.Remove("Sales.SelectedCustomerHave");

                this.SelectedTab = DTabHelper.AddItem(this.Tabs, new CustomerHaveView(customerHave),
                    "Avoir client: " + customerHave.Number, customerHave.Id, true, "/" + this.AssmblyName + ";component/Icons/Report_Icon.png");
            }
            else
            {
                this.SelectedTab = DTabHelper.AddItem(this.Tabs, new CustomerHaveView(),
                    "Nouvel avoir client", 0, true, "/" + this.AssmblyName + ";component/Icons/Report_Icon.png");
            }
        }

        internal void ShowSupplierHave(object obj = null)
        {
            // Callers must store the SupplierHaveViewModel under "Sales.SelectedSupplierHave",
            // while the other supplier documents below use "Purchases." keys.
            if (Utility.Existe(AppContext.Items, "Sales.SelectedSupplierHave"))
            {
                SupplierHaveViewModel customerHave = Utility.Get<SupplierHaveViewModel>(AppContext.Items, "Sales.SelectedSupplierHave");
                AppContext.Items.Remove("Sales.SelectedSupplierHave");

                this.SelectedTab = DTabHelper.AddItem(this.Tabs, new SupplierHaveView(customerHave),
                    "Avoir fourn: " + customerHave.Number, customerHave.Id, true, "/" + this.AssmblyName + ";component/Icons/Report_Icon.png");
            }
            else
            {
                this.SelectedTab = DTabHelper.AddItem(this.Tabs, new SupplierHaveView(),
                    "Nouvel avoir fourn", 0, true, "/" + this.AssmblyName + ";component/Icons/Report_Icon.png");
            }
        }

        internal void ShowGoodDelivery(object obj = null)
        {
            if (Utility.Existe(AppContext.Items, "Sales.SelectedGoodDelivery"))
            {
                GoodDeliveryViewModel goodDelivery = Utility.Get<GoodDeliveryViewModel>(AppContext.Items, "Sales.SelectedGoodDelivery");
                AppContext.Items.Remove("Sales.SelectedGoodDelivery");

                this.SelectedTab = DTabHelper.AddItem(this.Tabs, new GoodDeliveryView(goodDelivery),
                    "Bon livr: " + goodDelivery.Number, goodDelivery.Id, true, "/" + this.AssmblyName + ";component/Icons/Report_Icon.png");
            }
            else
            {
                this.SelectedTab = DTabHelper.AddItem(this.Tabs, new GoodDeliveryView(),
                    "Nouveau Bon livraison", 0, true, "/" + this.AssmblyName + ";component/Icons/Report_Icon.png");
            }
        }
        internal void ShowSupplierOrder(object obj = null)
        {
            // Purchase documents use keys under "Purchases.": SelectedOrder here, SelectedInvoice
            // and SelectedReceipt below.
            if (Utility.Existe(AppContext.Items, "Purchases.SelectedOrder"))
            {
                SupplierOrderViewModel supplierOrder = Utility.Get<SupplierOrderViewModel>(AppContext.Items, "Purchases.SelectedOrder");
                AppContext.Items.Remove("Purchases.SelectedOrder");

                this.SelectedTab = DTabHelper.AddItem(this.Tabs, new SupplierOrderView(supplierOrder),
                    "Cmde fourn: " + supplierOrder.Number, supplierOrder.Id, true, "/" + this.AssmblyName + ";component/Icons/Report_Icon.png");
            }
            else
            {
                this.SelectedTab = DTabHelper.AddItem(this.Tabs, new SupplierOrderView(),
                    "Nouvelle Cmde fournisseur", 0, true, "/" + this.AssmblyName + ";component/Icons/Report_Icon.png");
            }
        }

        internal void ShowSupplierInvoice(object obj = null)
        {
            if (Utility.Existe(AppContext.Items, "Purchases.SelectedInvoice"))
            {
                SupplierInvoiceViewModel supplierInvoice = Utility.Get<SupplierInvoiceViewModel>(AppContext.Items, "Purchases.SelectedInvoice");
                AppContext.Items.Remove("Purchases.SelectedInvoice");

                this.SelectedTab = DTabHelper.AddItem(this.Tabs, new SupplierInvoiceView(supplierInvoice),
                    "Facture fourn: " + supplierInvoice.Number, supplierInvoice.Id, true, "/" + this.AssmblyName + ";component/Icons/Report_Icon.png");
            }
            else
            {
                this.SelectedTab = DTabHelper.AddItem(this.Tabs, new SupplierInvoiceView(),
                    "Nouvelle facture fournisseur", 0, true, "/" + this.AssmblyName + ";component/Icons/Report_Icon.png");
            }
        }

        internal void ShowGoodReceipt(object obj = null)
        {
            if (Utility.Existe(AppContext.Items, "Purchases.SelectedReceipt"))
            {
                GoodReceiptViewModel goodReceipt = Utility.Get<GoodReceiptViewModel>(AppContext.Items, "Purchases.SelectedReceipt");
                AppContext.Items.Remove("Purchases.SelectedReceipt");

                this.SelectedTab = DTabHelper.AddItem(this.Tabs, new GoodReceiptView(goodReceipt),
                    "Bon récep: " + goodReceipt.Number, goodReceipt.Id, true, "/" + this.AssmblyName + ";component/Icons/Report_Icon.png");
            }
            else
            {
                this.SelectedTab = DTabHelper.AddItem(this.Tabs, new GoodReceiptView(),
                    "Nouveau bon de réception", 0, true, "/" + this.AssmblyName + ";component/Icons/Report_Icon.png");
            }
        }

        internal void ShowSupplier(object obj = null)
        {
            if (Utility.Existe(AppContext.Items, "SelectedSupplier"))
            {
                // Unlike the Utility.Get calls above, this uses a direct cast, so a stored value
                // of any other type throws InvalidCastException here.
                SupplierViewModel supplier = (SupplierViewModel)AppContext.Items["SelectedSupplier"];
                AppContext.Items.Remove("SelectedSupplier");

                this.SelectedTab = DTabHelper.AddItem(this.Tabs, new SupplierView(supplier),
                    "Fournisseur: " + supplier.Name, supplier.Id, true, "/" + this.AssmblyName + ";component/Icons/Provider_Icon.png");
            }
            else
                this.SelectedTab = DTabHelper.AddItem(this.Tabs, new SupplierView(),
                    "Nouveau fournisseur", 0, true, "/" + this.AssmblyName + ";component/Icons/Provider_Icon.png");
        }
        internal void ShowSupplierList(object obj = null)
        {
            this.SelectedTab = DTabHelper.AddItem(this.Tabs, new SupplierListView(),
                "Liste des fournisseurs", 0, true, "/" + this.AssmblyName + ";component/Icons/Providers_Icon.png");
        }
        internal void ShowProduct(object obj = null)
        {
            if (Utility.Existe(AppContext.Items, "SelectedProduct"))
            {
                // Same direct-cast handoff as ShowSupplier; the tab title uses the product's
                // Designation.
                ProductViewModel product = (ProductViewModel)AppContext.Items["SelectedProduct"];
                AppContext.Items.Remove("SelectedProduct");

                this.SelectedTab = DTabHelper.AddItem(this.Tabs, new ProductView(product),
                    "Produit: " + product.Designation, product.Id, true, "/" + this.AssmblyName + ";component/Icons/Product_Icon.png");
            }
            else
                this.SelectedTab = DTabHelper.AddItem(this.Tabs, new ProductView(),
                    "Nouveau produit", 0, true, "/" + this.AssmblyName + ";component/Icons/Product_Icon.png");
        }
        internal void ShowProductList(object obj = null)
        {
            this.SelectedTab = DTabHelper.AddItem(this.Tabs, new ProductListView(),
                "Liste des produits", 0, true, "/" + this.AssmblyName + ";component/Icons/ListViewItem_Icon.png");
        }
        internal void ShowPurchases(object obj = null)
        {
            this.SelectedTab = DTabHelper.AddItem(this.Tabs, new PurchasesView(),
                "Pièces fournisseurs", 0, true, "/" + this.AssmblyName + ";component/Icons/Purchases_Icon.png");
        }
        internal void ShowSales(object obj = null)
        {
            this.SelectedTab = DTabHelper.AddItem(this.Tabs, new SalesView(),
                "Pièces clients", 0, true, "/" + this.AssmblyName + ";component/Icons/Sales_Icon.png");
        }
        internal void ShowReportViewer(object obj = null)
        {
            // A tab opens only when a non-null ReportViewerViewModel is found under
            // "ReportViewerViewModel". Unlike the document screens, the key is left in
            // AppContext.Items, and the title and id come from the report's Title and TypeId.
            ReportViewerViewModel report = Utility.Get<ReportViewerViewModel>(AppContext.Items, "ReportViewerViewModel");
            if (report != null)
                this.SelectedTab = DTabHelper.AddItem(this.Tabs, new ReportViewerView(),
                    report.Title, report.TypeId, true, "/" + this.AssmblyName + ";component/Icons/Report_Icon.png");
        }
        #endregion

        #region Occasionnel
        /// <summary>
        /// Creates a tray icon using the system information icon and shows a balloon on it. Visible
        /// is set to true first, because a balloon only appears on a visible icon. A null title or
        /// body leaves that property at its default. The icon is returned, so the caller owns it
        /// and decides when to hide or dispose of it.
        /// </summary>
        public NotifyIcon ShowBalloon(string title, string body)
        {
            NotifyIcon icon = new NotifyIcon
            {
                Visible = true,
                Icon = System.Drawing.SystemIcons.Information
            };

            if (title != null)
            {
                icon.BalloonTipTitle = title;
            }
            if (body != null)
            {
                icon.BalloonTipText = body;
            }

            // 30000 milliseconds asks for a display time of 30 seconds.
            icon.ShowBalloonTip(30000);
            return icon;
        }

        public void ChangeCurrentTabTitle(string title)
        {
            // Renames whatever tab is current in AppContext; when no tab is selected, this throws
            // NullReferenceException.
            this.SelectedTab.TabTitle = title;
        }
        #endregion
    }
}
