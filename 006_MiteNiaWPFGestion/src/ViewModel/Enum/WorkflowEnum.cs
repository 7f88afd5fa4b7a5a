namespace MiteNia.WPF.Gestion.ViewModel.Enum
{
    /// <summary>
    /// Step of the sales document chain; the value is the ItemWorkflow.Order the chain builders
    /// give each step.
    /// </summary>
    public enum WorkflowEnum
    {
        Have = 4
    }
}
