/*
 * Dialog window for import errors. The data constructor chains to this(), so the XAML loads before
 * the passed object becomes the DataContext.
 */
using System.Windows;

namespace MiteNia.WPF.Gestion.Views.Import
{
    /// <summary>
    /// Interaction logic for ImportErrorDialog.xaml
    /// </summary>
    public partial class ImportErrorDialog : Window
    {
        public ImportErrorDialog()
        {
            InitializeComponent();
        }

        public ImportErrorDialog(object data) : this()
        {

            DataContext = data;
        }
    }
}
