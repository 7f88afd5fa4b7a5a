/*
 * Binds the third-party family dialog to its list view model, which gets a delegate that closes
 * this window.
 */
namespace MiteNia.WPF.Gestion.Views
{
	using ViewModel;
	public partial class ThirdPartyFamilyViewDialog
	{
		public ThirdPartyFamilyViewDialog()
		{
			InitializeComponent();
			this.DataContext = new ThirdPartyFamilyListViewModel { CloseAction = () => this.Close() }.Initialize(AppContext.Items);
		}

	}
}
