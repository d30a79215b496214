using System;

namespace Torrimex.Navsuite.EventMediatorInterface
{
    /// <summary>Marks a subscriber's method as the handler of an event type</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class EventHandlerAttribute : Attribute
    {
        private Type _eventType;

        /// <summary>
        /// Publish compares this with the event's exact type, so handlers of a base type receive no
        /// derived events.
        /// </summary>
        public EventHandlerAttribute(Type eventType)
        {
            _eventType = eventType;
        }

        public Type EventType
        {
            get { return _eventType; }
        }
    }
}
