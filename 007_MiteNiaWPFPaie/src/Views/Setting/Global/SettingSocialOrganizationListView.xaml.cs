/*
 * Settings list for social organizations. The code-behind does nothing beyond loading the XAML
 * layout.
 */
using System.Windows.Controls;

namespace MiteNia.WPF.Paie.Views.Setting.Global
{
    /// <summary>
    /// Logique d'interaction pour SettingSocialOrganizationListView.xaml
    /// </summary>
    public partial class SettingSocialOrganizationListView : UserControl
    {
        public SettingSocialOrganizationListView()
        {
            InitializeComponent();
        }
    }
}
