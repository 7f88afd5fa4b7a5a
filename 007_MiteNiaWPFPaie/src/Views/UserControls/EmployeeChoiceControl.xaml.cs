/*
 * Code-behind for an employee choice control that only loads its XAML and assigns no data context
 * in this code.
 */
using MiteNia.WPF.Paie.ViewModel;
using System.CodeDom.Compiler;
using System.Windows.Controls;

namespace MiteNia.WPF.Paie.Views.UserControls
{
    /// <summary>
    /// Interaction logic for EmployeeChoiceControl.xaml
    /// </summary>
    public partial class EmployeeChoiceControl
    {
        public EmployeeChoiceControl()
        {
            this.InitializeComponent();
        }
    }
}
