/*
 * Code-behind for a window that waits until its content is rendered, then creates its view model
 * with a close callback and starts an update check.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using MiteNia.WPF.Paie.Model;
using MiteNia.WPF.Paie.ViewModel;
using MiteNia.WPF.Paie.Helper;
using MiteNia.Common.Log;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Logique d'interaction pour FolderListView.xaml
    /// </summary>
    public partial class FolderListView
    {
        #region Constructeur

        public FolderListView()
        {
            InitializeComponent();

            // Deferring to ContentRendered means the view model's Initialize and the update check
            // run after the window is shown, not inside the constructor.
            ContentRendered += FolderListView_ContentRendered;
        }

        #region Handlers

        void FolderListView_ContentRendered(object sender, EventArgs e)
        {
            DataContext = (new FolderListViewModel { CloseAction = () => Close() }).Initialize(AppContext.Items);
            
            AppHelper.CheckForUpdate(false);
        }

        #endregion

        #endregion
    }
}
