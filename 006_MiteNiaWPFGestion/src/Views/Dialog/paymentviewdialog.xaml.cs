/*
 * Dialog window for customer or supplier payments. Each constructor loads the XAML, points the
 * view model's CloseAction at this window's Close, and binds the window to what Initialize returns
 * for AppContext.Items.
 */
using MiteNia.WPF.Gestion.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views.Dialog
{
    /// <summary>
    /// Interaction logic for PaymentViewDialog.xaml
    /// </summary>
    public partial class PaymentViewDialog : Window
    {
        public PaymentViewDialog()
        {
            InitializeComponent();
            // With no model passed in, the dialog uses the customer variant.
            this.DataContext = (new CustomerPaymentViewModel()
            {
                CloseAction = new Action(() => this.Close())
            }).Initialize(AppContext.Items);
        }
        public PaymentViewDialog(CustomerPaymentViewModel vm)
        {
            InitializeComponent();
            vm.CloseAction = new Action(() => this.Close());
            this.DataContext = vm.Initialize(AppContext.Items);
        }
        public PaymentViewDialog(SupplierPaymentViewModel vm)
        {
            InitializeComponent();
            vm.CloseAction = new Action(() => this.Close());
            this.DataContext = vm.Initialize(AppContext.Items);
        }
    }
}
