// Stand-in for Prime31.Utils: logObject writes an object (lists, dictionaries, public fields) to the log as readable text.
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Prime31
{
    public static class Utils
    {
        public static void logObject(object obj) { Debug.Log(Describe(obj, 0)); }

        static string Describe(object o, int depth)
        {
            if (o == null) return "null";
            if (o is string s) return "\"" + s + "\"";
            if (o is bool b) return b ? "true" : "false";
            if (o is System.IFormattable f) return f.ToString(null, CultureInfo.InvariantCulture);
            if (depth > 8) return o.ToString();
            if (o is IDictionary d) return "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => k + ": " + Describe(d[k], depth + 1))) + "}";
            if (o is IEnumerable e) return "[" + string.Join(", ", e.Cast<object>().Select(x => Describe(x, depth + 1))) + "]";
            var fields = o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
            if (fields.Length == 0) return o.ToString();
            return o.GetType().Name + " {" + string.Join(", ", fields.Select(x => x.Name + ": " + Describe(x.GetValue(o), depth + 1))) + "}";
        }
    }
}
