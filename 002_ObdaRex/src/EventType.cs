namespace ObdaRex
{
    /// <summary>
    /// An event sent through the EventManager: its name and an optional payload.
    /// </summary>
    public class EventType
    {
        public string type;
        public string data;
        public object sender;

        public EventType(string _type) : this(_type, string.Empty)
        {
        }

        public EventType(string _type, string _data) : this(_type, _data, null)
        {
        }

        public EventType(string _type, string _data, object _sender)
        {
            type = _type;
            data = _data;
            sender = _sender;
        }
    }
}
