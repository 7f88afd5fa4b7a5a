using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views.Dashboard
{
    /// <summary>
    /// Interaction logic for DashBoardView.xaml
    /// </summary>
    public partial class DashBoardView : UserControl
    {
        /// <summary>
        /// Shows only what the XAML defines; there is no logic here.
        /// </summary>
        public DashBoardView()
        {
            InitializeComponent();
        }
    }
}
