using UnityEngine;

/// <summary>
/// No analytics service is here: each event and exception goes to the log.
/// </summary>
public class Analytics {

    public static void LogEvent(string category, string action, long value) {
        Debug.Log("Analytics event: " + category + ", " + action + ", " + value);
    }

    public static void LogException(string description, bool fatal) {
        Debug.Log("Analytics exception" + (fatal ? " (fatal): " : ": ") + description);
    }
}
