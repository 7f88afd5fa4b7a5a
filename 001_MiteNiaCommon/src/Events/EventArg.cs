/*
 * Event payload carrying a changed model and the kind of change, Added by default.
 */
using System;

namespace MiteNia.Common.Events
{
    public class EventArg<TModel> : EventArgs
    {
        public EventAction Action { get; set; } = EventAction.Added;
        public TModel Model { get; set; }
    }
}
