/*
 * Code-behind for a view whose view model is built from AppContext.Items.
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
    /// Logique d'interaction pour IRTeledeclarationView.xaml
    /// </summary>
    public partial class IRTeledeclarationView
    {
        public IRTeledeclarationView()
        {
            InitializeComponent();
            // The CloseAction delegate lets the view model close this window without holding a
            // reference to it.
            DataContext = (new IRTeledeclarationViewModel {CloseAction = () => Close()}).Initialize(AppContext.Items);
        }
    }
}
