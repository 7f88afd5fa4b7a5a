/*
 * Kind of change reported for an employee in EmployeeEventsArgs.
 */
namespace MiteNia.WPF.Paie.Events.Args
{
    public enum EventAction
    {
        Added,
        Updated,
        Deleted
    }
}
