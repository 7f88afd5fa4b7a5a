/*
 * Code-behind for a user control that, once its XAML is loaded, sets its data context to an
 * IRStateViewModel initialized from the shared application items.
 */
using MiteNia.WPF.Paie.ViewModel;
using System;
using System.CodeDom.Compiler;
using System.Windows.Controls;
using System.Windows;


namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Interaction logic for IRStateView.xaml
    /// </summary>
    public partial class IRStateView : UserControl
    {
        public IRStateView()
        {
           this.InitializeComponent();
           DataContext = new IRStateViewModel().Initialize(AppContext.Items);
        }
    }
}
