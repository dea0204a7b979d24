// Stand-in for Prime31's P31Prefs (key-value preferences): kept in the engine's PlayerPrefs, a bool as the int 1 or 0.
using UnityEngine;

namespace Prime31
{
    public static class P31Prefs
    {
        public static int getInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }
        public static void setInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
        public static bool getBool(string key, bool defaultValue = false) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0; }
        public static void setBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
        public static string getString(string key, string defaultValue = "") { return PlayerPrefs.GetString(key, defaultValue); }
        public static void setString(string key, string value) { PlayerPrefs.SetString(key, value); }
    }
}
