// Part of the engine stand-in: UnityEngine.Analytics. CustomEvent records the event in Analytics.SentEvents (the
// stand-in's own addition) and prints it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok = 0 }

    public sealed class SentEvent
    {
        public string Name { get; internal set; }
        public IDictionary<string, object> Data { get; internal set; }
    }

    public static class Analytics
    {
        public static readonly List<SentEvent> SentEvents = new List<SentEvent>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var data = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
            SentEvents.Add(new SentEvent { Name = customEventName, Data = data });
            Debug.Log("Analytics event " + customEventName + " {" + string.Join(", ", data.Select(p => p.Key + ": " + p.Value)) + "}");
            // This stub always gives Ok. Unity's can give other results, for example when
            // analytics is disabled or the event is too large.
            return AnalyticsResult.Ok;
        }
    }
}
