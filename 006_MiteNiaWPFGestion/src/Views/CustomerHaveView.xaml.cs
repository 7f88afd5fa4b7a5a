using System.Windows.Controls;
using MiteNia.WPF.Gestion.ViewModel;

namespace MiteNia.WPF.Gestion.Views
{
	/// <summary>
	/// Customer credit note screen, like SupplierHaveView on the purchase side.
	/// </summary>
	public partial class CustomerHaveView : UserControl
	{
		public CustomerHaveView()
		{
			InitializeComponent();

			DataContext = new CustomerHaveViewModel().Initialize(AppContext.Items);
		}

		public CustomerHaveView(CustomerHaveViewModel vm)
		{
			InitializeComponent();

			DataContext = vm.Initialize(AppContext.Items);
		}
	}
}
