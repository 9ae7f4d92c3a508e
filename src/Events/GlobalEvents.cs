/*
 * Keeps listener callbacks per event name in one static table.
 */
using System;
using System.Collections.Generic;

namespace Events
{
    /// <summary>
    /// Listeners of global events by event name.
    /// </summary>
    public static class GlobalEvents
    {
        private static readonly Dictionary<string, List<Action<EventObject>>> listeners = new Dictionary<string, List<Action<EventObject>>>();

        public static void AddGlobalEventListener(this object owner, string eventName, Action<EventObject> listener)
        {
            // The first listener of a name creates its list; a listener added twice is held twice,
            // and owner is not kept.
            if (!listeners.ContainsKey(eventName))
                listeners.Add(eventName, new List<Action<EventObject>>());
            listeners[eventName].Add(listener);
        }
    }
}
