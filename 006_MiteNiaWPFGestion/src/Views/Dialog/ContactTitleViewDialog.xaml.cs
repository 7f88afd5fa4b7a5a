/*
 * A dialog window that loads its XAML and then binds a ContactTitleViewModel. That view model can
 * close this window and is initialized from AppContext.Items.
 */
using MiteNia.WPF.Gestion.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views.Dialog
{
    /// <summary>
    /// Logique d'interaction pour ContactTitleViewDialog.xaml
    /// </summary>
    public partial class ContactTitleViewDialog : Window
    {
        public ContactTitleViewDialog()
        {
            InitializeComponent();
            // DataContext receives whatever Initialize returns, which is typed as object.
            DataContext = new ContactTitleViewModel { CloseAction = () => Close() }.Initialize(AppContext.Items);
        }
    }
}
