/*
 * One shared instance passes status messages to whoever subscribes to OnStatusChange; RaiseStatus
 * does nothing when there are no subscribers.
 */
using System;

namespace ReflectionStudio.Core.Events
{
    public enum StatusEventType
    {
        Information,
        Ready
    }

    public class EventDispatcher
    {
        public static readonly EventDispatcher Instance = new EventDispatcher();

        public event Action<string, StatusEventType> OnStatusChange;

        public void RaiseStatus(string message, StatusEventType type)
        {
            OnStatusChange?.Invoke(message, type);
        }
    }
}
