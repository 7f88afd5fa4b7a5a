/*
 * Dialog window whose employee tags view model is built from the shared application items and
 * given a close action that shuts this window when the view model calls it.
 */
using MiteNia.WPF.Paie.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Logique d'interaction pour EmployeeTagsDialog.xaml
    /// </summary>
    public partial class EmployeeTagsDialog : Window
    {
        public EmployeeTagsDialog()
        {
            InitializeComponent();
            this.DataContext = new EmployeeTagsListViewModel { CloseAction = () => this.Close() }.Initialize(AppContext.Items);
        }
    }
}
