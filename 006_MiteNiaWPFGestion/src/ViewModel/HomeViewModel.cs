/*
 * Drives the home screen: it holds a dashboard view model, switches between a dashboard area and a
 * menu area, and routes open requests by name. Initialize must run before binding, because it
 * builds the dashboard and creates both commands, which are null until then. OpenCommand asks
 * CanOpen whether a name may be opened. OpenWindow then shows the folder list or the company
 * wizard as a dialog, or passes the name on to the application view model's own OpenCommand.
 */
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.WPF.Gestion.Views;
using System.Collections.Generic;
using System.ServiceModel.Discovery;
using System.Windows;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class HomeViewModel : ViewModelBase
    {
        #region Variables

        private bool _showDashboard;
        private Visibility _dashBoardVisibility;
        private Visibility _menuVisibility;
        private DashboardViewModel _dashboardViewModel;

        #endregion

        #region Commands
        public RelayCommand OpenCommand { get; set; }
        public RelayCommand RefreshCommand { get; set; }
        #endregion

        #region Properties
        public DashboardViewModel DashboardViewModel
        {
            get { return _dashboardViewModel; }
            set { _dashboardViewModel = value; RaisePropertyChanged("DashboardViewModel", true); }
        }

        public Visibility DashBoardVisibility
        {
            get { return _dashBoardVisibility; }
            set { _dashBoardVisibility = value; RaisePropertyChanged("DashBoardVisibility", true); }
        }

        public Visibility MenuVisibility
        {
            get { return _menuVisibility; }
            set { _menuVisibility = value; RaisePropertyChanged("MenuVisibility", true); }
        }

        /// <summary>
        /// Setting this also sets both visibilities in opposite directions. For example, true
        /// collapses DashBoardVisibility and shows MenuVisibility, while false shows the dashboard
        /// and collapses the menu.
        /// </summary>
        public bool ShowDashBoard
        {
            get { return _showDashboard; }
            set
            {
                _showDashboard = value;
                DashBoardVisibility = !value ? Visibility.Visible : Visibility.Collapsed;
                MenuVisibility = !value ? Visibility.Collapsed : Visibility.Visible;
                RaisePropertyChanged("ShowDashBoard", true);
            }
        }
        #endregion

        #region Public Methods

        public override object Initialize(Dictionary<string, object> items)
        {
            // The result of the dashboard's Initialize is cast with as, so DashboardViewModel
            // holds whatever instance that call returns.
            DashboardViewModel = new DashboardViewModel().Initialize(null) as DashboardViewModel;

            OpenCommand = new RelayCommand(OpenWindow, CanOpen);
            // The command parameter is ignored and LoadDataAsync is not awaited. No CanExecute is
            // given, so refresh is always enabled.
            RefreshCommand = new RelayCommand(op => DashboardViewModel.LoadDataAsync());
            // Set last so the two visibility properties get their first values through the
            // ShowDashBoard setter.
            ShowDashBoard = true;

            return base.Initialize(items);
        }

        /// <summary>
        /// The result is the module flag ANDed with a feature right. A name in none of the three
        /// module lists starts from true, so only the right decides.
        /// </summary>
        public bool CanOpen(object name)
        {
            bool condition = true;
            // The checks run in order and the first list containing the name wins. A name in both
            // the sales and purchases lists is gated by HasSales only.
            if (AppContext.SalesModule.Contains(name as string))
                condition = AppContext.Module.HasSales;
            else if (AppContext.PurchasesModule.Contains(name as string))
                condition = AppContext.Module.HasPurchases;
            else if (AppContext.StockModule.Contains(name as string))
                condition = AppContext.Module.HasStock;

            // These four names need the Edit right. Every other name needs only the Read right.
            // For example, "CustomerInvoice" with Read=true and Edit=false yields false.
            IList<string> uneditable = new List<string> { "Quotation", "CustomerInvoice", "CustomerOrder", "GoodDelivery" };
            if (uneditable.Contains(name as string))
                condition &= AppContext.Current.GetFeatureRight(name as string).Edit;
            else
                condition &= AppContext.Current.GetFeatureRight(name as string).Read;

            return condition;
        }

        private void OpenWindow(object name)
        {
            switch (name.ToString())
            {
                case "OpenFolder":
                    // ShowModal wraps the dialog. ShowDialog blocks until the window closes, so
                    // HideModal runs only afterwards.
                    base.ShowModal();
                    // The flag goes into the shared AppContext.Items before the view is
                    // constructed, so it is already set when FolderListView is created.
                    AppContext.Items.Set("OpenFolderOperationSource", true);
                    var folderList = new FolderListView();
                    folderList.ShowDialog();
                    base.HideModal();
                    break;

                case "NewFolder":
                    base.ShowModal();
                    // As in the OpenFolder case, the flag is stored before CompanyWizardView is
                    // constructed.
                    AppContext.Items.Set("CreateNewCompnay", true);
                    var companyView = new CompanyWizardView();
                    companyView.ShowDialog();
                    base.HideModal();
                    break;

                default:
                    // Any other name is forwarded unchanged as a string. This includes names
                    // approved by CanOpen.
                    AppContext.AppViewModel.OpenCommand.Execute(name.ToString());
                    break;
            }
        }

        #endregion
    }
}
