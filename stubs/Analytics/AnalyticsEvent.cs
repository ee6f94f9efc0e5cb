// Stand-in for Unity Analytics (UnityEngine.Analytics.AnalyticsEvent): events are kept in a list for the run and logged.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok = 0
    }

    public static class AnalyticsEvent
    {
        /// <summary>Stand-in only: every event sent this run, in order, with its data (null for none).</summary>
        public static readonly List<(string Name, IDictionary<string, object> Data)> Sent = new List<(string Name, IDictionary<string, object> Data)>();

        public static AnalyticsResult GameStart(IDictionary<string, object> eventData = null)
        {
            return Custom("game_start", eventData);
        }

        public static AnalyticsResult Custom(string eventName, IDictionary<string, object> eventData = null)
        {
            Sent.Add((eventName, eventData));
            Debug.Log("[Analytics] " + eventName + (eventData == null ? "" : " " + string.Join(", ", FormatData(eventData))));
            return AnalyticsResult.Ok;
        }

        private static IEnumerable<string> FormatData(IDictionary<string, object> eventData)
        {
            foreach (KeyValuePair<string, object> entry in eventData)
            {
                yield return entry.Key + "=" + entry.Value;
            }
        }
    }
}
