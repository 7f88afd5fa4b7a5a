/*
 * User control for one supplier, bound either to a new SupplierViewModel or to one passed in. In
 * both cases the model is initialized from AppContext.Items after the XAML loads.
 */
using MiteNia.WPF.Gestion.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Interaction logic for SupplierView.xaml
    /// </summary>
    public partial class SupplierView : UserControl
    {
        public SupplierView()
        {
            InitializeComponent();
            this.DataContext = new SupplierViewModel().Initialize(AppContext.Items);
        }
        public SupplierView(SupplierViewModel vm)
        {
            InitializeComponent();
            this.DataContext = vm.Initialize(AppContext.Items);
        }
    }
}
