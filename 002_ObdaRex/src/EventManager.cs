using ObdaRex.Helper;

namespace ObdaRex
{
    /// <summary>
    /// Callback signature for handlers receiving a broadcast game event.
    /// </summary>
    public delegate void OnEvent(EventType _e);
}
