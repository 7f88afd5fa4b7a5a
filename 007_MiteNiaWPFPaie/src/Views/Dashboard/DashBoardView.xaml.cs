using System.Windows.Controls;

namespace MiteNia.WPF.Paie.Views.Dashboard
{
    /// <summary>
    /// Logique d'interaction pour DashBoardView.xaml
    /// </summary>
    public partial class DashBoardView : UserControl
    {
        /// <summary>
        /// Only loads the XAML. This constructor sets no view model.
        /// </summary>
        public DashBoardView()
        {
            InitializeComponent();
        }
    }
}
