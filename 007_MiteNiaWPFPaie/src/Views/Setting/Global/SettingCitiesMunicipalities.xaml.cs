/*
 * Settings panel for cities and municipalities. The code-behind does nothing beyond loading the
 * XAML layout.
 */
using System.Windows.Controls;

namespace MiteNia.WPF.Paie.Views.Setting.Global
{
    /// <summary>
    /// Logique d'interaction pour SettingCitiesMunicipalities.xaml
    /// </summary>
    public partial class SettingCitiesMunicipalities : UserControl
    {
        public SettingCitiesMunicipalities()
        {
            InitializeComponent();
        }
    }
}
