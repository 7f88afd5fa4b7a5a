/*
 * Window code-behind that sets its DataContext to the result of
 * LegalStatusListViewModel.Initialize, passing AppContext.Items and a CloseAction that closes this
 * window.
 */
using MiteNia.WPF.Gestion.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour LegalStatusViewDialog.xaml
    /// </summary>
    public partial class LegalStatusViewDialog : Window
    {
        public LegalStatusViewDialog()
        {
            InitializeComponent();

            DataContext = new LegalStatusListViewModel
            {
                CloseAction = new Action(() => Close()),
            }.Initialize(AppContext.Items);
        }
    }
}
