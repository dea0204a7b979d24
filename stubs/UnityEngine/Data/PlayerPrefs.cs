// Stand-in for UnityEngine.PlayerPrefs: real, kept in playerprefs.json under Application.persistentDataPath; Save writes it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;

        static Dictionary<string, object> Prefs { get { return prefs ?? (prefs = Read()); } }

        static string FilePath
        {
            get
            {
                string dir = Application.persistentDataPath;
                return string.IsNullOrEmpty(dir) ? null : Path.Combine(dir, "playerprefs.json");
            }
        }

        internal static void Reload() { prefs = null; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }
        public static void SetInt(string key, int value) { Prefs[key] = value; }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            if (!Prefs.TryGetValue(key, out object v)) return defaultValue;
            return v is float f ? f : v is int i ? i : defaultValue;
        }
        public static void SetFloat(string key, float value) { Prefs[key] = value; }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            return Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }
        public static void SetString(string key, string value) { Prefs[key] = value ?? ""; }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { Prefs.Remove(key); }

        /// <summary>
        /// Nothing reaches disk unless Save is called: Unity also writes the prefs when the
        /// application quits, but this stub does not, so changes made without a Save are lost when
        /// the process ends. The file holds only the data in memory, and any key already in it was
        /// read in on first access.
        /// </summary>
        public static void Save()
        {
            string path = FilePath;
            if (path == null) return;
            var data = Prefs;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var stream = File.Create(path))
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
            {
                w.WriteStartObject();
                foreach (var kv in data)
                {
                    w.WritePropertyName(kv.Key);
                    if (kv.Value is int i) w.WriteNumberValue(i);
                    else if (kv.Value is float f) w.WriteRawValue(FloatText(f));
                    else w.WriteStringValue((string)kv.Value);
                }
                w.WriteEndObject();
            }
        }

        // A float always gets a decimal point so that reading tells it from an int.
        static string FloatText(float f)
        {
            if (float.IsNaN(f) || float.IsInfinity(f)) f = 0f;
            string s = f.ToString("R", CultureInfo.InvariantCulture);
            return s.IndexOfAny(new[] { '.', 'E', 'e' }) < 0 ? s + ".0" : s;
        }

        static Dictionary<string, object> Read()
        {
            var d = new Dictionary<string, object>();
            string path = FilePath;
            if (path == null || !File.Exists(path)) return d;
            try
            {
                using (var doc = JsonDocument.Parse(File.ReadAllText(path)))
                    foreach (var p in doc.RootElement.EnumerateObject())
                    {
                        if (p.Value.ValueKind == JsonValueKind.String) d[p.Name] = p.Value.GetString();
                        else if (p.Value.ValueKind == JsonValueKind.Number)
                        {
                            bool isFloat = p.Value.GetRawText().IndexOfAny(new[] { '.', 'E', 'e' }) >= 0;
                            if (!isFloat && p.Value.TryGetInt32(out int i)) d[p.Name] = i;
                            else d[p.Name] = (float)p.Value.GetDouble();
                        }
                    }
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs: cannot read " + path + ": " + e.Message);
            }
            return d;
        }
    }
}
