using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views.Global
{
    /// <summary>
    /// Logique d'interaction pour CounterSetting.xaml
    /// </summary>
    public partial class CounterSetting : UserControl
    {
        /// <summary>
        /// Shows only what the XAML defines; there is no logic here.
        /// </summary>
        public CounterSetting()
        {
            InitializeComponent();
        }
    }
}
