/*
 * Makes an initialized TavRasStateViewModel the DataContext and gives it a CloseAction that closes
 * this window.
 */
using System;
using System.Windows;
using MiteNia.WPF.Gestion.ViewModel;

namespace MiteNia.WPF.Gestion.Views
{
    public partial class TavRasStateDialog : Window
    {
        public TavRasStateDialog()
        {
            InitializeComponent();
            this.DataContext = new TavRasStateViewModel
            {
                CloseAction = () => this.Close()
            }.Initialize(AppContext.Items);
        }
    }
}
