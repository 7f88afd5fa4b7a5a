namespace MiteNia.WPF.Gestion.ViewModel.Enum
{
    /// <summary>
    /// Step of the sales document chain; the value is the ItemWorkflow.Order the chain builders
    /// give each step.
    /// </summary>
    public enum WorkflowEnum
    {
        Quotation = 0,
        Order = 1,
        Delivery = 2,
        Invoice = 3,
        Have = 4
    }
}
