// Stand-in for UnityEngine.AssetBundle and its requests. A bundle file is one JSON object: asset name -> the asset's text
// (a TextAsset; any value for a GameObject, which comes from the host's prefab builders), and for the manifest bundle
// "AssetBundleManifest": { bundle name -> [dependency bundle names] }.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        static readonly Dictionary<string, AssetBundle> loaded = new Dictionary<string, AssetBundle>(StringComparer.OrdinalIgnoreCase);
        JsonElement assets;
        bool unloaded;

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return FromBytes(File.ReadAllBytes(path), Path.GetFileName(path), path);
        }

        internal static AssetBundle FromBytes(byte[] data, string name, string source)
        {
            if (loaded.TryGetValue(name, out AssetBundle other) && other)
            {
                Debug.LogError("The AssetBundle '" + source + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            JsonElement root;
            try
            {
                using (var doc = JsonDocument.Parse(data)) root = doc.RootElement.Clone();
            }
            catch (JsonException) { root = default(JsonElement); }
            if (root.ValueKind != JsonValueKind.Object)
            {
                Debug.LogError("Unable to read header from archive file: " + source);
                return null;
            }
            var bundle = new AssetBundle { name = name, assets = root };
            loaded[name] = bundle;
            return bundle;
        }

        // A fresh engine has no bundle loaded.
        internal static void Reset() { loaded.Clear(); }

        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }

        public Object LoadAsset(string name, Type type)
        {
            if (unloaded || name == null) return null;
            foreach (JsonProperty p in assets.EnumerateObject())
                if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))
                    return Make(p.Name, p.Value, type);
            return null;
        }

        static Object Make(string name, JsonElement value, Type type)
        {
            if (type == typeof(AssetBundleManifest))
                return value.ValueKind == JsonValueKind.Object ? new AssetBundleManifest(value) { name = name } : null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return Resources.Prefab(name, type);
            string text = value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
            if (type == typeof(Object) || type == typeof(TextAsset)) return new TextAsset(text) { name = name };
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return Resources.ScriptableFromJson(type, text, name);
            return Resources.Blank(type, name);
        }

        /// <summary>
        /// The request is finished before it is returned, so its asset is ready at once; in Unity
        /// the load runs over later frames and the request is not done straight away.
        /// </summary>
        public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest(LoadAsset(name, type)); }

        /// <summary>
        /// The unloadAllLoadedObjects argument is ignored here: assets already loaded from this
        /// bundle stay alive, whereas Unity destroys them when it is true. The bundle only stops
        /// serving assets and frees its name so a bundle with the same name can be loaded again.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            unloaded = true;
            if (name != null && loaded.TryGetValue(name, out AssetBundle b) && ReferenceEquals(b, this)) loaded.Remove(name);
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal AssetBundleRequest(Object asset)
        {
            this.asset = asset;
            Finish();
        }

        public Object asset { get; }
    }

    public class AssetBundleManifest : Object
    {
        readonly Dictionary<string, string[]> dependencies = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);

        internal AssetBundleManifest(JsonElement map)
        {
            foreach (JsonProperty p in map.EnumerateObject())
            {
                var list = new List<string>();
                if (p.Value.ValueKind == JsonValueKind.Array)
                    foreach (JsonElement e in p.Value.EnumerateArray())
                        if (e.ValueKind == JsonValueKind.String) list.Add(e.GetString());
                dependencies[p.Name] = list.ToArray();
            }
        }

        // All dependencies, the dependencies' own included, each once.
        public string[] GetAllDependencies(string assetBundleName)
        {
            var all = new List<string>();
            var pending = new Queue<string>();
            pending.Enqueue(assetBundleName ?? "");
            while (pending.Count > 0)
                if (dependencies.TryGetValue(pending.Dequeue(), out string[] direct))
                    foreach (string d in direct)
                        if (!all.Contains(d) && !string.Equals(d, assetBundleName, StringComparison.OrdinalIgnoreCase))
                        {
                            all.Add(d);
                            pending.Enqueue(d);
                        }
            return all.ToArray();
        }
    }
}
