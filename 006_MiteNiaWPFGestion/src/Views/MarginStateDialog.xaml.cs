/*
 * Opens the margin state dialog, bound to a ProductMarginStateViewModel that closes the window by
 * invoking CloseAction.
 */
using MiteNia.WPF.Gestion.ViewModel;
using System;
using System.Windows;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour MarginStateDialog.xaml
    /// </summary>
    public partial class MarginStateDialog : Window
    {
        public MarginStateDialog()
        {
            InitializeComponent();
            // CloseAction is assigned before Initialize, and Initialize's result is what gets
            // bound.
            this.DataContext = new ProductMarginStateViewModel() { CloseAction = new Action(() => Close()) }.Initialize(AppContext.Items);
        }
    }
}
