/*
 * Binds the units dialog to its list view model, which receives a delegate that closes this
 * window.
 */
using MiteNia.WPF.Gestion.ViewModel;

namespace MiteNia.WPF.Gestion.Views
{
    public partial class UnitsViewDialog
    {
        public UnitsViewDialog()
        {
            InitializeComponent();
            this.DataContext = new UnitListViewModel { CloseAction = () => this.Close() }.Initialize(AppContext.Items);
        }
    }
}
