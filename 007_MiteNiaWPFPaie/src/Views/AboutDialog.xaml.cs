/*
 * Shows the configured application version, or 1.0.0 when no version is configured, and closes
 * when its close button is clicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Interaction logic for AboutDialog.xaml
    /// </summary>
    public partial class AboutDialog: Window
    {
        public AboutDialog()
        {
            InitializeComponent();
             
            txtVersion.Text = "Version " + Constant.GestionPaieVersion ;
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
