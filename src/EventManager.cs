using System.Collections.Generic;
using UnityEngine.Events;

namespace RALNEDEX
{
    /// <summary>
    /// Named events. A listener may stop listening while its own event runs: the event calls the
    /// listeners it had when triggered.
    /// </summary>
    public static class EventManager
    {
        private static readonly Dictionary<string, UnityAction> events = new Dictionary<string, UnityAction>();

        public static void StartListening(string eventName, UnityAction listener)
        {
            events.TryGetValue(eventName, out UnityAction listeners);
            events[eventName] = listeners + listener;
        }

        public static void StopListening(string eventName, UnityAction listener)
        {
            if (events.TryGetValue(eventName, out UnityAction listeners))
            {
                events[eventName] = listeners - listener;
            }
        }

        public static void TriggerEvent(string eventName)
        {
            if (events.TryGetValue(eventName, out UnityAction listeners))
            {
                listeners?.Invoke();
            }
        }
    }
}
