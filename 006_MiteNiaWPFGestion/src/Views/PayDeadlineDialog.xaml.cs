/*
 * Opens the pay deadline dialog, bound to a PayDeadlineViewModel that can close it through
 * CloseAction.
 */
using MiteNia.WPF.Gestion.ViewModel;
using System;
using System.Windows;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour PayDeadlineDialog.xaml
    /// </summary>
    public partial class PayDeadlineDialog : Window
    {
        public PayDeadlineDialog()
        {
            InitializeComponent();
            // The view model gets this window's Close, then is initialized from AppContext.Items.
            this.DataContext = new PayDeadlineViewModel() { CloseAction = new Action(() => Close()) }.Initialize(AppContext.Items);
        }
    }
}
