/*
 * Contract requiring implementing view models to expose a settable OpenWorkflowCommand relay
 * command.
 */
using MiteNia.Common.WPF;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public interface IWorkflow
    {
        RelayCommand OpenWorkflowCommand { get; set; }
    }
}
