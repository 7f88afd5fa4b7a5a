/*
 * Dialog window for stock movements, bound to a StockMovementViewModel that is either created here
 * or passed in, initialized from AppContext.Items, and given a CloseAction that closes this
 * window.
 */
using MiteNia.WPF.Gestion.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views.Dialog
{
    /// <summary>
    /// Interaction logic for MovementViewDialog.xaml
    /// </summary>
    public partial class MovementViewDialog : Window
    {
        public MovementViewDialog()
        {
            InitializeComponent();
            this.DataContext = (new StockMovementViewModel()
            {
                CloseAction = new Action(() => this.Close())
            }).Initialize(AppContext.Items);
        }
        public MovementViewDialog(StockMovementViewModel vm)
        {
            InitializeComponent();
            // This replaces any CloseAction the caller set, so invoking it closes this dialog.
            vm.CloseAction = new Action(() => this.Close());
            this.DataContext = vm.Initialize(AppContext.Items);
        }
    }
}
