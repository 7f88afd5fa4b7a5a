/*
 * Login window whose DataContext comes from LoginViewModel.Initialize and which can close itself
 * through CloseAction. The password box and the Enter key are handled in code rather than through
 * bindings.
 */
using MiteNia.WPF.Gestion.Helper;
using MiteNia.WPF.Gestion.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour LoginDialog.xaml
    /// </summary>
    public partial class LoginDialog : Window
    {
        public LoginDialog()
        {
            InitializeComponent();

            DataContext = new LoginViewModel
            {
                CloseAction = new Action(() => Close()),
            }.Initialize();

            // PasswordBox.Password is not a dependency property and cannot be bound, so each
            // change is copied into the view model here.
            txtPassword.PasswordChanged += TxtPassword_PasswordChanged;
            this.KeyDown += LoginDialog_KeyDown;
        }

        private void LoginDialog_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                 var dataContext = this.DataContext as LoginViewModel;

                // Enter runs LoginCommand only when both login and password are non-empty. If the
                // command is null, nothing happens.
                if(!string.IsNullOrEmpty(dataContext.Login) && !string.IsNullOrEmpty(dataContext.Password))
                    dataContext.LoginCommand?.Execute(null);
            }
        }

        private void TxtPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var dataContext = this.DataContext as LoginViewModel;

            dataContext.Password = txtPassword.Password;

        }
    }
}
