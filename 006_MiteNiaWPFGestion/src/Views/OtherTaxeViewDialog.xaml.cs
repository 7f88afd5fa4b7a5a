/*
 * Window code-behind that sets its DataContext to the result of OtherTaxeListViewModel.Initialize,
 * with a CloseAction that closes this window.
 */
using MiteNia.WPF.Gestion.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour OtherTaxeViewDialog.xaml
    /// </summary>
    public partial class OtherTaxeViewDialog : Window
    {
        public OtherTaxeViewDialog()
        {
            InitializeComponent();

            DataContext = new OtherTaxeListViewModel
            {
                CloseAction = new Action(() => Close()),
            }.Initialize();
        }
    }
}
