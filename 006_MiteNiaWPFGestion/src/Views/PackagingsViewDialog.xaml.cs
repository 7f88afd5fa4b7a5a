/*
 * Builds the packaging list dialog, giving the view model a close delegate and binding to what
 * Initialize returns.
 */
using MiteNia.WPF.Gestion.ViewModel;
namespace MiteNia.WPF.Gestion.Views
{
  
    public partial class PackagingsViewDialog
    {
        public PackagingsViewDialog()
        {
            InitializeComponent();
            this.DataContext = new PackagingtListViewModel { CloseAction = () => this.Close() }.Initialize(AppContext.Items);
        }

    }
}
