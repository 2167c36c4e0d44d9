namespace ObdaRex
{
    /// <summary>
    /// An event sent through the EventManager: its name and an optional payload.
    /// </summary>
    public class EventType
    {
        public string type;
        public string data;

        public EventType(string _type) : this(_type, string.Empty)
        {
        }

        public EventType(string _type, string _data)
        {
            type = _type;
            data = _data;
        }

        /// <remarks>The third argument, which its caller passes as null, changes nothing.</remarks>
        public EventType(string _type, string _data, object _sender) : this(_type, _data)
        {
        }
    }
}
