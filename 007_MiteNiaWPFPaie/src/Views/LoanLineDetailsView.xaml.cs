/*
 * Code-behind for a user control that only loads its XAML and assigns no data context in this
 * code.
 */
using System.CodeDom.Compiler;
using System.Windows.Controls;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Interaction logic for LoanLineDetailsView.xaml
    /// </summary>
    public partial class LoanLineDetailsView : UserControl
    {
        public LoanLineDetailsView()
        {
            this.InitializeComponent();
        }

    }
}
