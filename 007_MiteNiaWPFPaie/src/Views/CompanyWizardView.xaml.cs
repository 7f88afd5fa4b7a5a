/*
 * Code-behind for a wizard window bound to a company view model; finishing the wizard saves,
 * publishes the company to AppContext.Current and closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MiteNia.WPF.Paie.ViewModel;
using MiteNia.Common.Log;
using Xceed.Wpf.Toolkit.Core;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Interaction logic for CompanyWizardView.xaml
    /// </summary>
    public partial class CompanyWizardView : Window
    {
        public CompanyWizardView()
        {
            InitializeComponent();

            DataContext = (new CompanyViewModel()).Initialize(AppContext.Items);
        }

        #region Handler

        private void Wizard_Help(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// This is async void as an event handler, so errors from the save must be caught here
        /// because nothing awaits it.
        /// </summary>
        private async void Wizard_Finish(object sender, CancelRoutedEventArgs e)
        {
            try
            {
                var vm = DataContext as CompanyViewModel;
                // Cancelled so the wizard does not close itself; it closes below, after the save.
                e.Cancel = true;

                if (vm != null)
                {
                    await vm.Save();

                    // Reached only after Save succeeds; if Save throws, the company is not
                    // published and the wizard stays open.
                    AppContext.Current.Company = vm.Company;
                    Close();
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
            }
        }

        #endregion
    }
}
