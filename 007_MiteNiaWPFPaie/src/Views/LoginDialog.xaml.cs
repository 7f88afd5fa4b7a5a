/*
 * Runs the login window against a LoginViewModel. The password box's text is copied into the view
 * model on each change, because this code reads it from the control instead of binding it.
 * Pressing Return runs LoginCommand.
 */
using MiteNia.WPF.Paie.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MiteNia.WPF.Paie.Helper;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Interaction logic for LoginDialog.xaml
    /// </summary>
    public partial class LoginDialog : Window
    {
        public LoginDialog()
        {
            InitializeComponent();
            DataContext = new LoginViewModel() { CloseAction = () => Close() }.Initialize(null);
            txtPassword.PasswordChanged += TxtPassword_PasswordChanged;
            KeyDown += LoginDialog_KeyDown;

        }

        private void LoginDialog_KeyDown(object sender, KeyEventArgs e)
        {
            // Return is ignored until both Login and Password are non-empty. A null LoginCommand
            // does nothing.
            if (e.Key == Key.Return)
            {
                var dataContext = DataContext as LoginViewModel;
                if (!string.IsNullOrEmpty(dataContext.Login) && !string.IsNullOrEmpty(dataContext.Password))
                    dataContext.LoginCommand?.Execute(null);
            }
        }

        private void TxtPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var dataContext = DataContext as LoginViewModel;
            // Without this copy, Password would stay empty and the Return key check would never
            // pass.
            dataContext.Password = txtPassword.Password;
        }
    }
}
