namespace MiteNia.Common.Pattern
{
    /// <summary>
    /// Marks a data-layer service that SMServiceInstanceManager may create and hold.
    /// </summary>
    public interface IMiteNiaService
    {
    }
}
