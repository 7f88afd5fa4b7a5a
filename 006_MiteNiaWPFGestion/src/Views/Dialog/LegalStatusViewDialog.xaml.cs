/*
 * Works like the contact-title dialog, but with a LegalStatusViewModel. The view model gets a
 * close callback that closes this window.
 */
using MiteNia.WPF.Gestion.ViewModel;
using MiteNia.WPF.Gestion.Views.ParentViews.Dialog;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views.Dialog
{
    /// <summary>
    /// Logique d'interaction pour LegalStatusViewDialog.xaml
    /// </summary>
    public partial class LegalStatusViewDialog : Window
    {
        public LegalStatusViewDialog()
        {
            InitializeComponent();
            // The lambda captures this window, so calling CloseAction from the view model closes
            // this exact dialog.
            DataContext = new LegalStatusViewModel { CloseAction = () => Close() }.Initialize(AppContext.Items);
        }
    }
}
