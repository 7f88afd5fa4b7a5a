/*
 * Shows a customer form. The parameterless constructor binds to a new CustomerViewModel, and the
 * other binds a view model supplied by the caller. Both initialize it from AppContext.Items.
 */
namespace MiteNia.WPF.Gestion.Views
{
    using System;
    using AppContext = MiteNia.WPF.Gestion.AppContext;

    using MiteNia.Common.Util;
    using System.Windows;
    using System.Windows.Controls.Primitives;
    using MiteNia.WPF.Gestion.ViewModel;

    public partial class CustomerView
    {
        public CustomerView()
        {
            this.InitializeComponent();
            this.DataContext = new CustomerViewModel().Initialize(AppContext.Items);
        }

        public CustomerView(CustomerViewModel vm)
        {
            this.InitializeComponent();
            this.DataContext = vm.Initialize(AppContext.Items);
        }
    }
}
