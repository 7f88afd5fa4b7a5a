/*
 * Dialog code-behind that binds to a LoanListViewModel initialized from the shared items, giving
 * the view model a close action so it can shut this dialog itself.
 */
using MiteNia.WPF.Paie.ViewModel;
using System;
using System.CodeDom.Compiler;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Interaction logic for LoanDialog.xaml
    /// </summary>
    public partial class LoanDialog
    {
        public LoanDialog()
        {
            this.InitializeComponent();
            DataContext =
               new LoanListViewModel { CloseAction = () => this.Close() }
               .Initialize(AppContext.Items);
        }

    }
}
