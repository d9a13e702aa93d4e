// Stand-in for UnityEngine.Analytics (Unity Analytics): custom events are recorded (EngineHost.AnalyticsEvents)
// and logged, nothing is sent.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok = 0, NotInitialized = 1, AnalyticsDisabled = 2 }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            EngineHost.analyticsEvents.Add(customEventName);
            Debug.Log("Analytics event: " + customEventName);
            return AnalyticsResult.Ok;
        }
    }
}
