/*
 * Code-behind for a global settings user control that only loads its XAML; its data context is not
 * assigned here.
 */
using System.Windows.Controls;
using System.CodeDom.Compiler;

namespace MiteNia.WPF.Paie.Views.Setting.Global
{
    /// <summary>
    /// Interaction logic for CalculationBasisView.xaml
    /// </summary>
    public partial class CalculationBasisView : UserControl
    {
        public CalculationBasisView()
        {
            InitializeComponent();
        }
    }
}
