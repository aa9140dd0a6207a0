// Stand-in for Unity Analytics (UnityEngine.Analytics): custom and tutorial events are logged with
// Debug.Log and answer Ok; nothing is sent.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Analytics
{
    /// <summary>
    /// Only Ok exists here, while Unity's AnalyticsResult also has failure values such as
    /// NotInitialized and AnalyticsDisabled.
    /// </summary>
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            return CustomEvent(customEventName, null);
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            List<string> fields = new List<string>();
            if (eventData != null)
            {
                foreach (KeyValuePair<string, object> pair in eventData)
                {
                    fields.Add(string.Format(CultureInfo.InvariantCulture, "{0}={1}", pair.Key, pair.Value));
                }
            }
            // Nothing is sent and no failure result is returned, unlike Unity, which sends the
            // event to its Analytics service.
            Debug.Log("Analytics event: " + customEventName + (fields.Count > 0 ? " {" + string.Join(", ", fields) + "}" : ""));
            return AnalyticsResult.Ok;
        }
    }

    /// Standard events: sent as custom events named as Unity names them, with the tutorial's id and
    /// step index added to the caller's data.
    public static class AnalyticsEvent
    {
        public static AnalyticsResult TutorialStart(string tutorialId = null, IDictionary<string, object> eventData = null)
        {
            return Send("tutorial_start", tutorialId, null, eventData);
        }

        public static AnalyticsResult TutorialStep(int stepIndex, string tutorialId = null, IDictionary<string, object> eventData = null)
        {
            return Send("tutorial_step", tutorialId, stepIndex, eventData);
        }

        public static AnalyticsResult TutorialComplete(string tutorialId = null, IDictionary<string, object> eventData = null)
        {
            return Send("tutorial_complete", tutorialId, null, eventData);
        }

        static AnalyticsResult Send(string eventName, string tutorialId, int? stepIndex, IDictionary<string, object> eventData)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            if (tutorialId != null) data["tutorial_id"] = tutorialId;
            if (stepIndex.HasValue) data["step_index"] = stepIndex.Value;
            if (eventData != null)
            {
                foreach (KeyValuePair<string, object> pair in eventData) data[pair.Key] = pair.Value;
            }
            return Analytics.CustomEvent(eventName, data);
        }
    }
}
