/*
 * Opens the product stock export dialog, bound to a ProductStockExportViewModel that closes the
 * window by invoking CloseAction.
 */
using MiteNia.WPF.Gestion.ViewModel;
using System;
using System.Windows;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour ProductStockExportDialog.xaml
    /// </summary>
    public partial class ProductStockExportDialog : Window
    {
        public ProductStockExportDialog()
        {
            InitializeComponent();
            // CloseAction is assigned before Initialize, and Initialize's result is what gets
            // bound.
            this.DataContext = new ProductStockExportViewModel() { CloseAction = new Action(() => Close()) }.Initialize(AppContext.Items);
        }
    }
}
