using System.Collections.Generic;

/// <summary>
/// Static event hub: scripts subscribe receivers to an EventType and any script can raise it.
/// </summary>
public static class EventManager
{
    public delegate void EventReceiver(params object[] parameterContainer);

    // Not cleared on its own; scene changes clear it so old receivers are dropped.
    public static Dictionary<EventType, EventReceiver> _events = new Dictionary<EventType, EventReceiver>();

    public static void SubscribeToEvent(EventType type, EventReceiver receiver)
    {
        if (_events.ContainsKey(type))
        {
            _events[type] += receiver;
        }
        else
        {
            _events.Add(type, receiver);
        }
    }

    public static void ExecuteEvent(EventType type, params object[] parameters)
    {
        if (_events.TryGetValue(type, out EventReceiver receivers))
        {
            receivers(parameters);
        }
    }
}
