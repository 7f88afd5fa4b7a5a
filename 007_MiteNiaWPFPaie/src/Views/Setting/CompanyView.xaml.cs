/*
 * Code-behind for a settings user control whose data context is a CompanyViewModel initialized
 * from the shared application items after the XAML is loaded.
 */
using MiteNia.WPF.Paie.ViewModel;
using System;
using System.CodeDom.Compiler;
using System.Windows.Controls;

namespace MiteNia.WPF.Paie.Views.Setting
{
    /// <summary>
    /// Interaction logic for CompanyView.xaml
    /// </summary>
    public partial class CompanyView : UserControl
    {
        public CompanyView()
        {
            this.InitializeComponent();
            this.DataContext = new CompanyViewModel().Initialize(AppContext.Items);
        }

        
    }
}
