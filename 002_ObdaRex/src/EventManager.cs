using System.Collections.Generic;

namespace ObdaRex
{
    /// <summary>
    /// Callback signature for handlers receiving a broadcast game event.
    /// </summary>
    public delegate void OnEvent(EventType _e);

    /// <summary>
    /// Game-wide event bus: listeners register for an event name and get every event raised with
    /// that name, in the order they were added.
    /// </summary>
    public class EventManager
    {
        private static EventManager instance;

        private readonly Dictionary<string, List<OnEvent>> listeners = new Dictionary<string, List<OnEvent>>();

        public static EventManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new EventManager();
                return instance;
            }
        }

        /// <remarks>The third argument, which some callers pass as null, changes nothing.</remarks>
        public void AddEventListener(string _type, OnEvent _listener, object _sender = null)
        {
            List<OnEvent> list;
            if (!listeners.TryGetValue(_type, out list))
            {
                list = new List<OnEvent>();
                listeners.Add(_type, list);
            }
            if (!list.Contains(_listener))
                list.Add(_listener);
        }

        public void RemoveEventListener(string _type, OnEvent _listener)
        {
            List<OnEvent> list;
            if (listeners.TryGetValue(_type, out list))
                list.Remove(_listener);
        }

        public void RaiseEvent(EventType _e)
        {
            List<OnEvent> list;
            if (!listeners.TryGetValue(_e.type, out list))
                return;

            // Listeners may add or remove listeners while the event is delivered: walk a copy and
            // skip the ones removed meanwhile. A listener of a destroyed engine object is dropped.
            foreach (OnEvent listener in list.ToArray())
            {
                if (Utils.IsDestroyed(listener.Target))
                    list.Remove(listener);
                else if (list.Contains(listener))
                    listener(_e);
            }
        }
    }
}
