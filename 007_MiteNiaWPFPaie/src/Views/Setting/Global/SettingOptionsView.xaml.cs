/*
 * Options settings view. Each change in the txtPassword box is copied into the Password property
 * of the SettingOptionsViewModel set as DataContext, and the Loaded handler does nothing.
 */
using MiteNia.WPF.Paie.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace MiteNia.WPF.Paie.Views.Setting.Global
{
    /// <summary>
    /// Logique d'interaction pour SettingOptionsView.xaml
    /// </summary>
    public partial class SettingOptionsView : UserControl
    {
        public SettingOptionsView()
        {
            InitializeComponent();

            txtPassword.PasswordChanged += TxtPassword_PasswordChanged;

            Loaded += SettingOptionsView_Loaded;
        }


        private void SettingOptionsView_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void TxtPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // DataContext is read on each change rather than cached, so a view model assigned
            // after construction is still reached.
            var vm = DataContext as SettingOptionsViewModel;
            vm.Password = txtPassword.Password;
        }
    }
}
