/*
 * Raises OnItemChanged with a model of type TModel and the kind of change; subscribers receive the
 * dispatcher as sender.
 */
using MiteNia.Common.Pattern;
using System;

namespace MiteNia.Common.Events
{
    public class EventDispatcher<TModel>:SPropertyInstanceManager<EventDispatcher<TModel>>
    {
        public event EventHandler<EventArg<TModel>> OnItemChanged;
        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe on another thread cannot null
        /// it between the check and the call. With no subscribers nothing happens.
        /// </summary>
        public virtual void Dispatch(TModel model, EventAction action = EventAction.Added)
        {
            EventHandler<EventArg<TModel>> OnItemChangedEvent = OnItemChanged;
            OnItemChangedEvent?.Invoke(this, new EventArg<TModel>() { Model = model, Action = action });
        }
    }
    public enum EventAction
    {
        Added,
        Updated,
        Deleted
    }
}
