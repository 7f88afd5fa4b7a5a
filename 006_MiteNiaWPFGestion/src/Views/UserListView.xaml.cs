/*
 * User control that sets its DataContext to the result of UserListViewModel.Initialize, passing
 * the shared AppContext.Items, with no close callback.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour UserListView.xaml
    /// </summary>
    public partial class UserListView : UserControl
    {
        public UserListView()
        {
            InitializeComponent();
            DataContext = new ViewModel.UserListViewModel().Initialize(AppContext.Items);
        }
    }
}
