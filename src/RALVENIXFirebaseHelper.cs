/*
 * Keeps a per-event list of parameters in memory until a sending call flushes it to Firebase
 * Analytics. Each overload turns its value into a Parameter and passes it to Log, and user
 * properties go straight to the SDK. The pending map is static and lives for the whole run.
 */
using System.Collections.Generic;
using Firebase.Analytics;

// An event's parameters may come one call at a time: calls with send false collect them, and the next call that sends
// logs the event with all of them.
public static class RALVENIXFirebaseHelper
{
    /// <summary>
    /// Keyed by event name, so collections for different events never mix.
    /// </summary>
    static readonly Dictionary<string, List<Parameter>> pending = new Dictionary<string, List<Parameter>>();

    public static void LogFireBaseEvent(string eventName)
    {
        Log(eventName, null, true);
    }

    public static void LogFireBaseEvent(string eventName, string parameterName, string value, bool send = true)
    {
        // A null string value is logged as an empty string.
        Log(eventName, new Parameter(parameterName, value ?? string.Empty), send);
    }

    public static void LogFireBaseEvent(string eventName, string parameterName, int value, bool send = true)
    {
        Log(eventName, new Parameter(parameterName, value), send);
    }

    public static void LogFireBaseEvent(string eventName, string parameterName, float value, bool send = true)
    {
        // Float values are widened to double.
        Log(eventName, new Parameter(parameterName, (double)value), send);
    }

    public static void UserProperty(string name, string value)
    {
        FirebaseAnalytics.SetUserProperty(name, value);
    }

    /// <summary>
    /// Works through the pending list for the event. For example, ("x", "a", 1, false) stores a,
    /// then ("x", "b", "y") adds b and logs x with a and b. The list is removed before logging, so
    /// the next call for x starts empty. The parameterless overload adds nothing and sends at once,
    /// flushing whatever is pending. A repeated parameter name is kept twice.
    /// </summary>
    static void Log(string eventName, Parameter parameter, bool send)
    {
        List<Parameter> parameters;
        if (!pending.TryGetValue(eventName, out parameters))
        {
            parameters = new List<Parameter>();
            pending[eventName] = parameters;
        }
        if (parameter != null)
        {
            parameters.Add(parameter);
        }
        if (send)
        {
            pending.Remove(eventName);
            FirebaseAnalytics.LogEvent(eventName, parameters.ToArray());
        }
    }
}
