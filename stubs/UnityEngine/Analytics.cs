// Stand-in for the engine's analytics (UnityEngine.Analytics): events are accepted and recorded nowhere.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            return AnalyticsResult.Ok;
        }
    }
}
