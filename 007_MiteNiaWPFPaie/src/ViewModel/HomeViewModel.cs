/*
 * Backs the home screen. Initialize creates and initializes a dashboard view model, reads the
 * user's right once, wires the open and refresh commands, and starts with ShowDashBoard set to
 * true. OpenWindow handles the folder and new-folder entries itself by opening modal windows and
 * setting flags in AppContext.Items. It sends any other name to the main view model's OpenCommand.
 * CanOpen disables four entries unless the right read at startup is Full.
 */
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Views;
using System;
using System.Collections.Generic;
using System.Windows;

namespace MiteNia.WPF.Paie.ViewModel
{
    class HomeViewModel : ViewModelBase
    {
        private bool _showDashboard;
        private Visibility _dashBoardVisibility;
        private Visibility _menuVisibility;
        DashboardViewModel _dashboardViewModel;
        private AccessTypeEnum _userRight;

        public RelayCommand OpenCommand { get; set; }

        public RelayCommand RefreshCommand { get; set; }

        public DashboardViewModel DashboardViewModel
        {
            get { return _dashboardViewModel; }
            set
            {
                _dashboardViewModel = value;
                RaisePropertyChanged("DashboardViewModel", true);
            }
        }

        public Visibility DashBoardVisibility
        {
            get { return _dashBoardVisibility; }
            set
            {
                _dashBoardVisibility = value;
                RaisePropertyChanged("DashBoardVisibility", true);
            }
        }

        public Visibility MenuVisibility
        {
            get { return _menuVisibility; }
            set
            {
                _menuVisibility = value;
                RaisePropertyChanged("MenuVisibility", true);
            }
        }

        /// <summary>
        /// The two visibilities move in opposite directions and are named against the flag: true
        /// collapses the dashboard region and shows the menu, while false shows the dashboard and
        /// collapses the menu.
        /// </summary>
        public bool ShowDashBoard
        {
            get { return _showDashboard; }
            set
            {
                _showDashboard = value;
                this.DashBoardVisibility = !value ? Visibility.Visible : Visibility.Collapsed;
                this.MenuVisibility = !value ? Visibility.Collapsed : Visibility.Visible;
                RaisePropertyChanged("ShowDashBoard", true);
            }
        }

        /// <summary>
        /// _userRight is read only here, so a change of rights is not seen by CanOpen until
        /// Initialize runs again.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            this.DashboardViewModel = new DashboardViewModel().Initialize(null) as DashboardViewModel;

            OpenCommand = new RelayCommand(op => this.OpenWindow(op), op => this.CanOpen(op));

            _userRight = AppContext.Current.GetUserRight();

            // Refresh reloads data on whichever DashboardViewModel is current when the command
            // runs.
            RefreshCommand = new RelayCommand(op => this.DashboardViewModel.LoadDataAsync());

            this.ShowDashBoard = true;

            return base.Initialize(items);
        }

        /// <summary>
        /// Employee, GlobalSetting, NewFolder and BulletinListWithNew require Full rights. Any
        /// other name, including a non-string or null parameter, is allowed.
        /// </summary>
        private bool CanOpen(object name)
        {
            switch (name as string)
            {
                case "Employee":
                case "GlobalSetting":
                case "NewFolder":
                case "BulletinListWithNew":
                    return this._userRight == AccessTypeEnum.Full;
                default:
                    return true;
            }
        }

        /// <summary>
        /// OpenFolder sets the "OpenFolderOperationSource" flag, which makes
        /// FolderListViewModel.Open refresh the existing tabs instead of opening a new MainWindow.
        /// BulletinListWithNew does nothing. Any other name is sent to
        /// AppContext.AppViewModel.OpenCommand.
        /// </summary>
        private void OpenWindow(object name)
        {
            switch (name.ToString())
            {
                case "OpenFolder":
                    this.ShowModal();
                    Common.Util.Utility.Set(AppContext.Items, "OpenFolderOperationSource", true);
                    FolderListView view = new FolderListView();
                    view.ShowDialog();
                    this.HideModal();
                    break;
                case "NewFolder":
                    this.ShowModal();
                    Common.Util.Utility.Set(AppContext.Items, "CreateNewCompnay", true);

                    CompanyWizardView wizardView = new CompanyWizardView();
                    wizardView.ShowDialog();
                    this.HideModal();
                    break;
                case "BulletinListWithNew":
                    break;
                default:
                    AppContext.AppViewModel.OpenCommand.Execute(name.ToString());
                    break;
            }
        }
    }
}
