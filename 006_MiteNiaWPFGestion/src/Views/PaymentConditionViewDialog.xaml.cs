/*
 * Binds the payment condition dialog to its list view model, which receives a delegate that closes
 * this window.
 */
using MiteNia.WPF.Gestion.ViewModel;
namespace MiteNia.WPF.Gestion.Views
{
	public partial class PaymentConditionViewDialog
	{
		public PaymentConditionViewDialog()
		{
			InitializeComponent();
			this.DataContext = new PaymentConditionListViewModel { CloseAction = () => this.Close() }.Initialize(AppContext.Items);
		}
	}
}
