/*
 * User control listing suppliers: after the XAML loads, it binds to a new SupplierListViewModel
 * initialized from the shared AppContext.Items.
 */
using MiteNia.WPF.Gestion.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Interaction logic for SupplierListView.xaml
    /// </summary>
    public partial class SupplierListView : UserControl
    {
        public SupplierListView()
        {
            InitializeComponent();
            this.DataContext = new SupplierListViewModel().Initialize(AppContext.Items);
        }
    }
}
