/*
 * Only builds the control from its XAML through InitializeComponent and adds no behaviour in code.
 */
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views.Common
{
    /// <summary>
    /// Interaction logic for PaymentLinesControl.xaml
    /// </summary>
    public partial class PaymentLinesControl : UserControl
    {
        public PaymentLinesControl()
        {
            InitializeComponent();
        }
    }
}
