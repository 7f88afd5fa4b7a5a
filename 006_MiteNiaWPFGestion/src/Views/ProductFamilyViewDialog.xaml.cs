/*
 * Shows a window bound to an initialized ProductFamilyListViewModel, whose CloseAction lets the
 * view model close this window.
 */
using System;
using System.Windows;
using MiteNia.WPF.Gestion.ViewModel;

namespace MiteNia.WPF.Gestion.Views
{
	public partial class ProductFamilyViewDialog : Window
	{
		public ProductFamilyViewDialog()
		{
			InitializeComponent();

			DataContext = new ProductFamilyListViewModel() { CloseAction = () => Close() }.Initialize(AppContext.Items);
		}
	}
}
