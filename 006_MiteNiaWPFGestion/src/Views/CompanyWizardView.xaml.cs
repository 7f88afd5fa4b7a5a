/*
 * Hosts a company wizard whose view model is built from AppContext.Items. On finish it saves
 * through that view model, stores the saved company on AppContext.Current and closes the window.
 */
namespace MiteNia.WPF.Gestion.Views
{
	using System.Windows;
	using Xceed.Wpf.Toolkit.Core;
	using ViewModel;
	using MiteNia.Common.Util;

	/// <summary>
	/// Interaction logic for CompanyWizardView.xaml
	/// </summary>
	public partial class CompanyWizardView
	{
		public CompanyWizardView()
		{
			InitializeComponent();
            DataContext = new CompanyViewModel().Initialize(AppContext.Items);
        }

		private void Wizard_Help(object sender, RoutedEventArgs e)
		{

		}

		private async void Wizard_Finish(object sender, CancelRoutedEventArgs e)
		{
			try
			{
				var vm = this.DataContext as CompanyViewModel;

				// Cancelling first stops the wizard from finishing by itself, so the window closes
				// only after Save succeeds. A failed save leaves it open and shows the message.
				e.Cancel = true;
                if (vm != null)
                {
                    await vm.Save();
                    AppContext.Current.Company = vm.Company;
                    Close();
                }
			}
			catch (System.Exception err)
			{
				Utility.AlerteError(err.Message, false);
			}
		}
	}
}
