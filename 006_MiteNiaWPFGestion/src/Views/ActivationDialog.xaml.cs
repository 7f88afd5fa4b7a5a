/*
 * Window code-behind that sets its DataContext to the result of ActivationViewModel.Initialize,
 * passing the shared AppContext.Items and a CloseAction that closes this window.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour ActivationDialog.xaml
    /// </summary>
    public partial class ActivationDialog : Window
    {
        public ActivationDialog()
        {
            InitializeComponent();

            DataContext = new ViewModel.ActivationViewModel
            {
                CloseAction = new Action(() => Close()),
            }.Initialize(AppContext.Items);
        }
    }
}
