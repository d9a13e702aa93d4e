// Stand-in for UnityEngine.Analytics (Unity Analytics): custom events are logged, nothing is sent.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok = 0 }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics event: " + customEventName);
            return AnalyticsResult.Ok;
        }
    }
}
