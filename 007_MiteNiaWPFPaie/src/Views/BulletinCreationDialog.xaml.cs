/*
 * Code-behind for a dialog window that hands all of its behaviour to a view model.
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
    /// Interaction logic for BulletinCreationDialog.xaml
    /// </summary>
    public partial class BulletinCreationDialog : Window
    {
        public BulletinCreationDialog()
        {
            InitializeComponent();
            // The CloseAction callback lets the view model shut this window, and whatever
            // Initialize returns from the shared AppContext.Items becomes the DataContext.
            DataContext = (new BulletinCreationViewModel {CloseAction = () => Close()}).Initialize(AppContext.Items);
        }
    }
}
