/*
 * Opens the commercial dialog, giving its CommercialViewModel this window's Close as CloseAction
 * so the view model can dismiss it.
 */
using MiteNia.WPF.Gestion.ViewModel;
using System;
using System.Windows;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour CommercialViewDialog.xaml
    /// </summary>
    public partial class CommercialViewDialog : Window
    {
        public CommercialViewDialog()
        {
            InitializeComponent();
            // The object initializer assigns CloseAction before Initialize runs.
            this.DataContext = new CommercialViewModel() { CloseAction = new Action(() => Close()) }.Initialize(AppContext.Items);
        }
    }
}
