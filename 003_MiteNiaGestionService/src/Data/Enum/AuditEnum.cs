namespace MiteNia.Gestion.Service.Data.Enum
{
    /// <summary>
    /// Audit labels of create/update/delete operations, written as their names.
    /// </summary>
    public enum AuditActionEnum
    {
        Create,
        Update,
        Delete
    }

    /// <summary>
    /// Audit labels of document operations, written as their names.
    /// </summary>
    public enum LogType
    {
        Add,
        Update,
        Validate,
        Devalidate,
        ItemAdd,
        ItemUpdate
    }
}
