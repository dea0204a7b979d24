// Stands in for Game Framework's GlobalLocalisation (GameFramework.Localisation): texts by key from the game's localisation file, Resources/Localisation.json (a JSON object of key to text); a key it lacks reads as itself.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using UnityEngine;

namespace GameFramework.Localisation
{
    public static class GlobalLocalisation
    {
        public const string ResourcePath = "Localisation";
        static Dictionary<string, string> texts;

        static Dictionary<string, string> Texts
        {
            get
            {
                if (texts != null) return texts;
                texts = new Dictionary<string, string>();
                var asset = Resources.Load<TextAsset>(ResourcePath);
                if (asset == null) return texts;
                try
                {
                    using (var doc = JsonDocument.Parse(asset.text))
                        foreach (var p in doc.RootElement.EnumerateObject())
                            if (p.Value.ValueKind == JsonValueKind.String) texts[p.Name] = p.Value.GetString();
                }
                catch (JsonException e) { Debug.LogError("Localisation file " + ResourcePath + " is not valid JSON: " + e.Message); }
                return texts;
            }
        }

        public static string GetText(string key)
        {
            if (string.IsNullOrEmpty(key)) return key ?? "";
            return Texts.TryGetValue(key, out var text) ? text : key;
        }

        public static string FormatText(string key, params object[] args) { return Format(GetText(key), args); }

        // {0}… filled with the values; a text whose placeholders do not match is left as it is.
        public static string Format(string text, object[] args)
        {
            if (args == null || args.Length == 0 || string.IsNullOrEmpty(text)) return text;
            try { return string.Format(CultureInfo.InvariantCulture, text, args); }
            catch (FormatException) { return text; }
        }
    }
}
