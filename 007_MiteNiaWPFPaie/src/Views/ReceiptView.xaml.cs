/*
 * Code-behind for a receipt window whose view model is initialised from AppContext.Items and
 * receives a callback that closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MiteNia.Common.Util;
using MiteNia.WPF.Paie.Model;
using MiteNia.WPF.Paie.ViewModel;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Interaction logic for ReceiptView.xaml
    /// </summary>
    public partial class ReceiptView : Window
    {
        public ReceiptView()
        {
            InitializeComponent();
            DataContext = (new ExerciceReceiptListViewModel {CloseAction = () => Close()}).Initialize(AppContext.Items);
        }
    }
}
