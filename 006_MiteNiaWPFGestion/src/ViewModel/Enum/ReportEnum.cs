namespace MiteNia.WPF.Gestion.ViewModel.Enum
{
    /// <summary>
    /// Reports that are not a document: the value is the report tab's id.
    /// </summary>
    public enum ReportEnum
    {
        Stock = 0
    }
}
