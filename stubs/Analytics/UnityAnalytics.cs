// Stand-in for Unity Analytics (UnityEngine.Analytics): records and logs every call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    /// <summary>
    /// Only Ok exists here, so every call succeeds; Unity Analytics also returns results such as
    /// NotInitialized or TooManyItems.
    /// </summary>
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        // Record for tests: one line per call, e.g. "CustomEvent TimeoutEvent {TimeoutName=Login}".
        public static readonly List<string> Calls = new List<string>();

        static Analytics()
        {
            Engine.Resetting += Calls.Clear;
        }

        public static AnalyticsResult SetUserId(string userId)
        {
            return Record("SetUserId " + userId);
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var data = eventData == null ? "" : " {" + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)) + "}";
            return Record("CustomEvent " + customEventName + data);
        }

        private static AnalyticsResult Record(string line)
        {
            Calls.Add(line);
            Debug.Log("Analytics: " + line);
            return AnalyticsResult.Ok;
        }
    }
}
