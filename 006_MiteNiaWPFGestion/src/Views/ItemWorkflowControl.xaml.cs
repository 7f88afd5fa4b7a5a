/*
 * Turns a double-click on the workflow view into the open command of its IWorkflow data context.
 */
using System.Windows.Controls;
using System.Windows.Input;
using MiteNia.WPF.Gestion.ViewModel;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Interaction logic for ItemWorkflowControl.xaml
    /// </summary>
    public partial class ItemWorkflowControl : UserControl
    {
        public ItemWorkflowControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Nothing happens when DataContext is not an IWorkflow or the command is null; otherwise
        /// the command runs with a null parameter.
        /// </summary>
        private void Workflow_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            (DataContext as IWorkflow)?.OpenWorkflowCommand?.Execute(null);
        }
    }
}
