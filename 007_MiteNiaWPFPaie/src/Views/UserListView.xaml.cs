/*
 * User control whose DataContext is a user-list view model initialized from the shared
 * AppContext.Items.
 */
using System.Windows.Controls;
using MiteNia.WPF.Paie;
using MiteNia.WPF.Paie.ViewModel;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Interaction logic for UserListView.xaml
    /// </summary>
    public partial class UserListView : UserControl
    {
        public UserListView()
        {
            InitializeComponent();
            this.DataContext = new UserListViewModel().Initialize(AppContext.Items);
        }
    }
}
