/*
 * Dialog for changing a password. Because PasswordBox.Password cannot be bound, each change
 * handler copies its box's text into the matching PasswordViewModel property. Pressing Enter runs
 * the view model's SaveCommand once the old password, new password and confirmation are all
 * filled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using MiteNia.WPF.Paie.ViewModel;
using MiteNia.Common.Util;
using MiteNia.Common.Log;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Interaction logic for PasswordDialog.xaml
    /// </summary>
    public partial class PasswordDialog : Window
    {
        public PasswordDialog()
        {
            InitializeComponent();
            // Unlike the other dialogs, this view model is initialized with null instead of
            // AppContext.Items.
            this.DataContext = new PasswordViewModel() { CloseAction = delegate { this.Close(); } }.Initialize(null);
            txtPassword.PasswordChanged += TxtPassword_PasswordChanged;
            txtOldPassword.PasswordChanged += TxtOldPassword_PasswordChanged;
            txtConfirmPassword.PasswordChanged += TxtConfirmPassword_PasswordChanged;
            this.KeyDown += PasswordDialog_KeyDown;
        }

        private void TxtConfirmPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordViewModel password = this.DataContext as PasswordViewModel;
            password.Confirm = txtConfirmPassword.Password;
        }

        private void TxtOldPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordViewModel password = this.DataContext as PasswordViewModel;
            password.OldPassword = txtOldPassword.Password;
        }

        private void PasswordDialog_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                PasswordViewModel password = this.DataContext as PasswordViewModel;
                // Enter with any of the three fields empty does nothing. Otherwise
                // SaveCommand.Execute is called with a null parameter without checking CanExecute
                // first.
                if(!String.IsNullOrEmpty(password.OldPassword) && !String.IsNullOrEmpty(password.Password) && !String.IsNullOrEmpty(password.Confirm))
                   password.SaveCommand?.Execute(null);
            }
        }

        private void TxtPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordViewModel password = this.DataContext as PasswordViewModel;
            password.Password = txtPassword.Password;
        }
    }
}
