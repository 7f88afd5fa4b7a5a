/*
 * Opens the Tav dialog, bound to a TavListViewModel that closes the window by invoking
 * CloseAction.
 */
using MiteNia.WPF.Gestion.ViewModel;
using System;
using System.Windows;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour TavViewDialog.xaml
    /// </summary>
    public partial class TavViewDialog : Window
    {
        public TavViewDialog()
        {
            InitializeComponent();
            // The view model gets this window's Close, then is initialized from AppContext.Items.
            this.DataContext = new TavListViewModel() { CloseAction = new Action(() => Close()) }.Initialize(AppContext.Items);
        }
    }
}
