/*
 * Window code-behind that sets its DataContext to the result of UserViewModel.Initialize, passing
 * AppContext.Items and a CloseAction that closes this window.
 */
using MiteNia.WPF.Gestion.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour UserViewDialog.xaml
    /// </summary>
    public partial class UserViewDialog : Window
    {
        public UserViewDialog()
        {
            InitializeComponent();

            DataContext = new UserViewModel
            {
                CloseAction = new Action(() => Close()),
            }.Initialize(AppContext.Items);
        }
    }
}
