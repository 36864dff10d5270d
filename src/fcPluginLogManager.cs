using UnityEngine;

/// <summary>
/// Analytics event log. No analytics service is joined, so events are only written to the log.
/// </summary>
public static class fcPluginLogManager
{
    public static void LogEvent(string category, string action, string label)
    {
        Debug.Log("LogEvent : " + category + " / " + action + " / " + label);
    }

    // is_only_once as in fcAppsFlyer.TrackRichEvent.
    public static void LogEvent(bool is_only_once, string category, string action, string label, string value = "")
    {
        Debug.Log("LogEvent : " + category + " / " + action + " / " + label + (string.IsNullOrEmpty(value) ? string.Empty : " / " + value));
    }
}
