/*
 * A static event hub. Each EventsType key holds one delegate chain built by Delegate.Combine, and
 * a Broadcast reaches that chain only when its delegate type matches the call.
 */
using System;
using System.Collections.Generic;
using Core;

namespace Utilites
{
    public static class EventsController
    {
        private static readonly Dictionary<EventsType, Delegate> _listeners = new Dictionary<EventsType, Delegate>();

        public static void AddListener<T>(EventsType eventType, Action<T> listener)
        {
            // A missing key leaves listeners null, and combining null with the listener gives the
            // listener itself.
            _listeners.TryGetValue(eventType, out var listeners);
            _listeners[eventType] = Delegate.Combine(listeners, listener);
        }

        public static void Broadcast(EventsType eventType)
        {
            if (_listeners.TryGetValue(eventType, out var listeners))
            {
                (listeners as Action)?.Invoke();
            }
        }

        public static void Broadcast<T>(EventsType eventType, T arg)
        {
            if (_listeners.TryGetValue(eventType, out var listeners))
            {
                (listeners as Action<T>)?.Invoke(arg);
            }
        }
    }
}
