/*
 * Code-behind whose only job is loading the view's XAML through InitializeComponent.
 */
using System.Windows.Controls;
namespace MiteNia.WPF.Gestion.Views.Dashboard
{
    /// <summary>
    /// Interaction logic for TurnoverEvolutionView.xaml
    /// </summary>
    public partial class TurnoverEvolutionView : UserControl
    {
        public TurnoverEvolutionView()
        {
            InitializeComponent();
        }
    }
}
