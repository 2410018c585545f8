// Stand-in for Unity's UnityEngine.Analytics (UnityEngine is not available here), written from the game's calls:
// each call prints one line "Analytics: <event name> <parameters>" through EngineHost.Output; nothing is sent.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Analytics
{
    /// <summary>
    /// Only Ok exists in this stub, and every call here returns it; Unity's AnalyticsResult also
    /// has failure results, such as for disabled analytics or too many items.
    /// </summary>
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        public static AnalyticsResult FlushEvents()
        {
            // Here the flush is printed as an event named FlushEvents; Unity's FlushEvents sends
            // the queued events on instead of recording one of its own.
            return AnalyticsEvent.Send("FlushEvents", null);
        }
    }

    public static class AnalyticsEvent
    {
        internal static AnalyticsResult Send(string eventName, IEnumerable<KeyValuePair<string, object>> eventData)
        {
            string line = "Analytics: " + eventName;
            if (eventData != null && eventData.Any())
            {
                line += " " + string.Join(", ", eventData.Select(p => p.Key + "=" + System.Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            }
            EngineHost.Output(line);
            return AnalyticsResult.Ok;
        }

        // The standard events carry their name argument as a parameter, before the caller's own.
        private static IEnumerable<KeyValuePair<string, object>> With(string key, string value, IDictionary<string, object> eventData)
        {
            List<KeyValuePair<string, object>> all = new List<KeyValuePair<string, object>>();
            if (value != null) all.Add(new KeyValuePair<string, object>(key, value));
            if (eventData != null) all.AddRange(eventData);
            return all;
        }

        public static AnalyticsResult Custom(string customEventName, IDictionary<string, object> eventData = null)
        {
            return Send(customEventName, eventData);
        }

        public static AnalyticsResult GameStart(IDictionary<string, object> eventData = null)
        {
            return Send("game_start", eventData);
        }

        public static AnalyticsResult GameOver(string levelName = null, IDictionary<string, object> eventData = null)
        {
            return Send("game_over", With("level_name", levelName, eventData));
        }

        public static AnalyticsResult LevelComplete(string levelName, IDictionary<string, object> eventData = null)
        {
            return Send("level_complete", With("level_name", levelName, eventData));
        }

        public static AnalyticsResult TutorialStart(string tutorialId = null, IDictionary<string, object> eventData = null)
        {
            return Send("tutorial_start", With("tutorial_id", tutorialId, eventData));
        }

        public static AnalyticsResult TutorialComplete(string tutorialId = null, IDictionary<string, object> eventData = null)
        {
            return Send("tutorial_complete", With("tutorial_id", tutorialId, eventData));
        }
    }
}
