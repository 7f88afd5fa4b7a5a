/*
 * Event payload carrying the affected Employee and whether it was added, updated or deleted.
 */
using MiteNia.Paie.Service.Data;
using System;

namespace MiteNia.WPF.Paie.Events.Args
{
    public class EmployeeEventsArgs : EventArgs
    {
        public EventAction Action { get; set; }

        public Employee Employee { get; set; }
    }
}
