/*
 * Only loads the turnover view's XAML in its constructor and has no logic in code.
 */
using System.Windows.Controls;
namespace MiteNia.WPF.Gestion.Views.Dashboard
{
    /// <summary>
    /// Interaction logic for DashboardTurnoverView.xaml
    /// </summary>
    public partial class DashboardTurnoverView : UserControl
    {
        public DashboardTurnoverView()
        {
            InitializeComponent();
        }
    }
}
