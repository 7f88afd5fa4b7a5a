/*
 * Once its content has rendered, the window sets its data context from the shared application
 * items, lets the view model close the window through a callback, then checks for updates.
 */
using MiteNia.WPF.Gestion.Helper;
using MiteNia.WPF.Gestion.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views
{
    public partial class FolderListView : Window
    {
        public FolderListView()
        {
            InitializeComponent();
        }
       
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // Whatever Initialize returns becomes the DataContext.
            DataContext = new FolderListViewModel()
            {
                CloseAction = () => Close()
            }.Initialize(Gestion.AppContext.Items);
            AppHelper.CheckForUpdate(false);
        }

      
    }
}
