/*
 * Dashboard panel for salary evolution. Its code-behind only loads the XAML layout.
 */
using System.Windows.Controls;

namespace MiteNia.WPF.Paie.Views.Dashboard
{
    /// <summary>
    /// Logique d'interaction pour SalaryEvolutionView.xaml
    /// </summary>
    public partial class SalaryEvolutionView : UserControl
    {
        public SalaryEvolutionView()
        {
            InitializeComponent();
        }
    }
}
