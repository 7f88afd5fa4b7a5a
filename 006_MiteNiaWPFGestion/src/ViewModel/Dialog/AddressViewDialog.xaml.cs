using System.Windows;

namespace MiteNia.WPF.Gestion.ViewModel.Dialog
{
    /// <summary>
    /// Logique d'interaction pour AddressViewDialog.xaml
    /// </summary>
    public partial class AddressViewDialog : Window
    {
        public AddressViewDialog()
        {
            // Builds the window from its XAML, which holds only an empty grid.
            InitializeComponent();
        }
    }
}
