// Stand-in for Firebase Analytics (Firebase.Analytics): each event and each user property is printed as one
// `[analytics] …` line to standard error.
using System;
using System.Globalization;
using System.Linq;

namespace Firebase.Analytics
{
    /// <summary>
    /// Nothing is uploaded here, unlike Firebase Analytics, which sends events to Firebase; a
    /// double parameter is printed rounded to five decimals.
    /// </summary>
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Console.Error.WriteLine("[analytics] " + name + string.Concat(parameters.Select(p => " " + p.name + "=" + p.value)));
        }

        public static void SetUserProperty(string name, string property)
        {
            Console.Error.WriteLine("[analytics] user property " + name + "=" + property);
        }
    }

    public class Parameter
    {
        internal readonly string name, value;

        public Parameter(string parameterName, string parameterValue) { name = parameterName; value = parameterValue; }
        public Parameter(string parameterName, long parameterValue) : this(parameterName, parameterValue.ToString(CultureInfo.InvariantCulture)) { }
        public Parameter(string parameterName, double parameterValue) : this(parameterName, parameterValue.ToString("0.#####", CultureInfo.InvariantCulture)) { }
    }
}
