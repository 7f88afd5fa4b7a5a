/*
 * Code-behind for a window whose view model is created from the shared AppContext.Items and given
 * a delegate that closes the window.
 */
using System.Windows;
using MiteNia.WPF.Paie;
using MiteNia.WPF.Paie.ViewModel;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Interaction logic for CalculateBackDialog.xaml
    /// </summary>
    public partial class CalculateBackDialog : Window
    {
        public CalculateBackDialog()
        {
            InitializeComponent();
            DataContext = new CaculateBackViewModel() { CloseAction = delegate { Close(); } }.Initialize(AppContext.Items);
        }
    }
}
