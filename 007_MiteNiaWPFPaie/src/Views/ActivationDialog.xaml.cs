/*
 * Code-behind for the activation window: its view model is built from the shared AppContext.Items
 * and receives a delegate that closes the window.
 */
using System.Windows;
using MiteNia.WPF.Paie;
using MiteNia.WPF.Paie.ViewModel;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Interaction logic for ActivationDialog.xaml
    /// </summary>
    public partial class ActivationDialog : Window
    {
        public ActivationDialog()
        {
            InitializeComponent();
            DataContext = new ActivationViewModel() { CloseAction = delegate { this.Close(); } }.Initialize(AppContext.Items);
        }
    }
}
