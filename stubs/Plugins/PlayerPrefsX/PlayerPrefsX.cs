// Stand-in for the PlayerPrefsX script (bools and arrays in PlayerPrefs): a bool is the int 1 or 0, an array is a string of
// its values separated by '|', written and read in the invariant culture.
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool GetBool(string name, bool defaultValue = false) { return PlayerPrefs.GetInt(name, defaultValue ? 1 : 0) != 0; }
    public static bool SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
        return true;
    }

    public static int[] GetIntArray(string key) { return Split(key).Select(s => int.Parse(s, CultureInfo.InvariantCulture)).ToArray(); }
    public static bool SetIntArray(string key, int[] intArray) { return Join(key, intArray.Select(i => i.ToString(CultureInfo.InvariantCulture))); }

    public static float[] GetFloatArray(string key) { return Split(key).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray(); }
    public static bool SetFloatArray(string key, float[] floatArray) { return Join(key, floatArray.Select(f => f.ToString("R", CultureInfo.InvariantCulture))); }

    public static bool SetBoolArray(string key, bool[] boolArray) { return Join(key, boolArray.Select(b => b ? "1" : "0")); }
    public static bool[] GetBoolArray(string key) { return Split(key).Select(s => s == "1").ToArray(); }

    static string[] Split(string key)
    {
        string s = PlayerPrefs.GetString(key, "");
        return s.Length == 0 ? new string[0] : s.Split('|');
    }
    static bool Join(string key, System.Collections.Generic.IEnumerable<string> values)
    {
        PlayerPrefs.SetString(key, string.Join("|", values));
        return true;
    }
}
