/*
 * Publishes employee changes through one event: Dispatch wraps the employee and action in
 * EmployeeEventsArgs and raises OnItemChanged, doing nothing when no handler is attached.
 */
using MiteNia.Common.Pattern;
using MiteNia.Paie.Service.Data;
using MiteNia.WPF.Paie.Events.Args;
using System;

namespace MiteNia.WPF.Paie.Events
{
    public class EmployeeEventDispatcher : SPropertyInstanceManager<EmployeeEventDispatcher>
    {
        #region Events

        public event EventHandler<EmployeeEventsArgs> OnItemChanged;

        #endregion Events

        #region Methods

        public virtual void Dispatch(Employee employee, EventAction action = EventAction.Added)
        {
            // Reading the delegate into a local first keeps the null check and the call on the
            // same handler list.
            EventHandler<EmployeeEventsArgs> onEmlpyeeChanged = OnItemChanged;
            if (onEmlpyeeChanged == null) return;
            onEmlpyeeChanged(this, new EmployeeEventsArgs() { Employee = employee, Action = action });
        }

        #endregion Methods
    }
}
