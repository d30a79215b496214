/*
 * Keeps a static list of subscriber and method pairs. Subscribe adds each instance method marked
 * with EventHandler, and Publish calls every pair whose attribute names the event's exact type.
 * Each parameter is filled from the event's property of the same name, e.g.
 * CachedDataSetRefreshedEventArgs.DataSetName fills a parameter named dataSetName.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Torrimex.Navsuite.EventMediatorInterface;

namespace Torrimex.Navsuite.EventMediator
{
    /// <summary>Passes published events to the handler methods of the subscribers</summary>
    public static class EventMediatorFacade
    {
        private static List<KeyValuePair<object, MethodInfo>> _handlers = new List<KeyValuePair<object, MethodInfo>>();

        /// <summary>Registers the subscriber's methods marked with [EventHandler]</summary>
        public static void Subscribe(object subscriber)
        {
            // Subscribing the same object twice registers its handlers twice.
            foreach (MethodInfo method in subscriber.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (method.IsDefined(typeof(EventHandlerAttribute)))
                {
                    _handlers.Add(new KeyValuePair<object, MethodInfo>(subscriber, method));
                }
            }
        }

        /// <summary>Calls each handler of the event's type, passing the event's properties to the parameters of the same name</summary>
        public static void Publish(object publishedEvent)
        {
            Type eventType = publishedEvent.GetType();
            foreach (KeyValuePair<object, MethodInfo> handler in _handlers)
            {
                // The type must match exactly, so a handler for a base type is not called for
                // derived events.
                if (handler.Value.GetCustomAttribute<EventHandlerAttribute>().EventType == eventType)
                {
                    ParameterInfo[] parameters = handler.Value.GetParameters();
                    object[] arguments = new object[parameters.Length];
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        arguments[i] = eventType.GetProperty(parameters[i].Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase).GetValue(publishedEvent);
                    }
                    // Handlers run in subscription order; an exception is wrapped in
                    // TargetInvocationException and skips the handlers after it.
                    handler.Value.Invoke(handler.Key, arguments);
                }
            }
        }
    }
}
