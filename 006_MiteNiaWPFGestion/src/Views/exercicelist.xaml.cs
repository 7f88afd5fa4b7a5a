/*
 * Binds the exercice list window to its view model, initialized from AppContext.Items, with a
 * delegate that closes the window.
 */
namespace MiteNia.WPF.Gestion.Views
{
    using System.Windows.Controls;
    using MiteNia.WPF.Gestion.ViewModel;

    public partial class ExerciceList
    {
        public ExerciceList()
        {
            this.InitializeComponent();
            this.DataContext = new ExerciceListViewModel { CloseAction = () => this.Close() }.Initialize(AppContext.Items);
        }
    }
}
