/*
 * Settings page whose code-behind only loads its XAML and binds a new GlobalSettingViewModel.
 */
using System.Windows.Controls;
using MiteNia.WPF.Gestion.ViewModel;

namespace MiteNia.WPF.Gestion.Views
{
    public partial class GlobalSettingsView : UserControl
    {
        public GlobalSettingsView()
        {
            InitializeComponent();

            DataContext = new GlobalSettingViewModel();
        }
    }
}
