/*
 * Binds the window to a FolderAccessViewModel initialized with null. The view model receives
 * CloseAction so that it can close this window.
 */
using MiteNia.WPF.Paie.ViewModel;
using System.Windows;
using System.Windows.Controls;
using MiteNia.WPF.Paie.Helper;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Interaction logic for FolderAccessDialog.xaml
    /// </summary>
    public partial class FolderAccessDialog : Window
    {
        public FolderAccessDialog()
        {
            InitializeComponent();
            DataContext = new FolderAccessViewModel() { CloseAction = () => Close() }.Initialize(null);

        }
    }
}
