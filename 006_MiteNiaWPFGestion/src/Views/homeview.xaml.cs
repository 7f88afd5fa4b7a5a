/*
 * Binds the home view to a new HomeViewModel initialized from AppContext.Items.
 */
namespace MiteNia.WPF.Gestion.Views
{
    using ViewModel;

    public partial class HomeView
    {
        public HomeView()
        {
            InitializeComponent();
            this.DataContext = new HomeViewModel().Initialize(AppContext.Items);
        }
    }
}
