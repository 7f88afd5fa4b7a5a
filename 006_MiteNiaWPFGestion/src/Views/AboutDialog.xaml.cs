using MiteNia.Common.Configuration;
using MiteNia.WPF.Gestion.ViewModel;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;
using System.Windows.Threading;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour AboutDialog.xaml
    /// </summary>
    public partial class AboutDialog : Window
    {
        public AboutDialog()
        {
            InitializeComponent();
            txtVersion.Text = $"Version {SMConfigurationManager.GetAppSettingsToString("Version" , "1.0.0.0")}";
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e) => Close();

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // AbsoluteUri passes the full link to Process.Start; marking the event handled ends
            // its routing so no other handler navigates it.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
    }
}
