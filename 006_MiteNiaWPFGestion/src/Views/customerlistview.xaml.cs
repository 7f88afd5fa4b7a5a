/*
 * Shows the customer list, bound to a CustomerListViewModel initialized from the shared
 * AppContext.Items, with no close delegate.
 */
namespace MiteNia.WPF.Gestion.Views
{
    using System;
    using AppContext = MiteNia.WPF.Gestion.AppContext;
    using System.Windows.Controls;
	using ViewModel;

	public partial class CustomerListView
	{
		public CustomerListView()
		{
			this.InitializeComponent();
			this.DataContext = new CustomerListViewModel().Initialize(AppContext.Items);
		}
	}
}
