/*
 * Runs the change-password dialog over a PasswordViewModel whose CloseAction closes this window.
 * The three PasswordBox values are copied into the view model on every change, because
 * PasswordBox.Password is not a dependency property and cannot be bound. The Return key triggers
 * the save command.
 */
using MiteNia.WPF.Gestion.ViewModel;
using System.Windows;
using System.Windows.Input;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour PasswordDialog.xaml
    /// </summary>
    public partial class PasswordDialog : Window
    {
        public PasswordDialog()
        {
            InitializeComponent();
            var viewModel = new PasswordViewModel() { CloseAction = () => this.Close() };
            // The result of Initialize becomes the data context; every handler below casts it back
            // with as and would throw NullReferenceException if it were another type.
            DataContext = viewModel.Initialize(null);     
            txtPassword.PasswordChanged += TxtPassword_PasswordChanged;
            txtOldPassword.PasswordChanged += TxtOldPassword_PasswordChanged;
            txtConfirmPassword.PasswordChanged += TxtConfirmPassword_PasswordChanged;
            this.KeyDown += PasswordDialog_KeyDown;
        }

        private void TxtConfirmPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as PasswordViewModel;
            viewModel.Confirm = txtConfirmPassword.Password;
        }

        private void TxtOldPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as PasswordViewModel;
            viewModel.OldPassword = txtOldPassword.Password;
        }

        private void PasswordDialog_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var viewModel = DataContext as PasswordViewModel;
                // Save runs on Return only when the old, new and confirmation values are all
                // non-empty; otherwise the key press is ignored.
                if (!string.IsNullOrEmpty(viewModel.OldPassword) && !string.IsNullOrEmpty(viewModel.Password) && !string.IsNullOrEmpty(viewModel.Confirm))
                    viewModel.SaveCommand?.Execute(null);
            }
        }

        private void TxtPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as PasswordViewModel;
            viewModel.Password = txtPassword.Password;      
        }
    }
}
