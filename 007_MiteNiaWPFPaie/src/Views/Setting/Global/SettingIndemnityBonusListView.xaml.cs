/*
 * Settings list for indemnities and bonuses. The code-behind does nothing beyond loading the XAML
 * layout.
 */
using System.Windows.Controls;

namespace MiteNia.WPF.Paie.Views.Setting.Global
{
    /// <summary>
    /// Logique d'interaction pour SettingIndemnityBonusListView.xaml
    /// </summary>
    public partial class SettingIndemnityBonusListView : UserControl
    {
        public SettingIndemnityBonusListView()
        {
            InitializeComponent();
        }
    }
}
