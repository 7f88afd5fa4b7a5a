using System.Windows.Controls;

namespace MiteNia.WPF.Paie.Views.Dashboard
{
    /// <summary>
    /// Logique d'interaction pour PaieChartView.xaml
    /// </summary>
    public partial class PaieChartView : UserControl
    {
        /// <summary>
        /// Only loads the XAML. This constructor sets no view model.
        /// </summary>
        public PaieChartView()
        {
            InitializeComponent();
        }
    }
}
