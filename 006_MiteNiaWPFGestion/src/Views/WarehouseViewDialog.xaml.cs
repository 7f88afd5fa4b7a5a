/*
 * Opens the warehouse dialog, bound to a WarehouseViewModel that can close it through CloseAction.
 */
using MiteNia.WPF.Gestion.ViewModel;
using System;
using System.Windows;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour WarehouseViewDialog.xaml
    /// </summary>
    public partial class WarehouseViewDialog : Window
    {
        public WarehouseViewDialog()
        {
            InitializeComponent();
            // The view model gets this window's Close, then is initialized from AppContext.Items.
            this.DataContext = new WarehouseViewModel() { CloseAction = new Action(() => Close()) }.Initialize(AppContext.Items);
        }
    }
}
