/*
 * Dialog window that shows advances for customers or suppliers. Each constructor loads the XAML
 * first, then binds the window to whatever the view model's Initialize returns for
 * AppContext.Items. Before that, it sets the model's CloseAction to close this window.
 */
using MiteNia.WPF.Gestion.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views.Dialog
{
    /// <summary>
    /// Interaction logic for AdvanceViewDialog.xaml
    /// </summary>
    public partial class AdvanceViewDialog : Window
    {
        public AdvanceViewDialog()
        {
            InitializeComponent();
            this.DataContext = (new CustomerAdvanceViewModel()
            {
                CloseAction = new Action(() => this.Close())
            }).Initialize(AppContext.Items);
        }
        public AdvanceViewDialog(CustomerAdvanceViewModel vm)
        {
            InitializeComponent();
            // The lambda captures this window, so the caller's model can close the dialog without
            // holding a reference to it.
            vm.CloseAction = new Action(() => this.Close());
            this.DataContext = vm.Initialize(AppContext.Items);
        }
        public AdvanceViewDialog(SupplierAdvanceViewModel vm)
        {
            InitializeComponent();
            vm.CloseAction = new Action(() => this.Close());
            this.DataContext = vm.Initialize(AppContext.Items);
        }
    }
}
