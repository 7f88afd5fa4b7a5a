/*
 * Dialog code-behind that binds to an EmployeeViewModel initialized from the shared items, handing
 * it a close action so the view model can close this dialog.
 */
using MiteNia.WPF.Paie.ViewModel;
using System;
using System.CodeDom.Compiler;

namespace MiteNia.WPF.Paie.Views.Utils
{
    /// <summary>
    /// Interaction logic for SimulationDialog.xaml
    /// </summary>
    public partial class SimulationDialog
    {
        public SimulationDialog()
        {
            this.InitializeComponent();
            DataContext =
               new EmployeeViewModel { CloseAction = () => this.Close() }
               .Initialize(AppContext.Items);
        }
    }
}
