// Stand-in for UnityEngine.Resources: text assets and ScriptableObjects (JSON) from <app dir>/Resources, prefabs from the host's builders, blank placeholders for art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] textExtensions = { ".json", ".txt", ".bytes" };

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            if (string.IsNullOrEmpty(path) || type == null) return null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return Prefab(path, type);
            // Untyped, neither text nor a prefab: art (a texture), which is always missing, so a blank one.
            if (type == typeof(Object) && FindFile(path, textExtensions) == null) return Prefab(path, typeof(GameObject)) ?? Blank(typeof(Texture2D), LastPart(path));
            if (type == typeof(Object)) type = typeof(TextAsset);

            string key = type.FullName + "|" + path.ToLowerInvariant();
            if (cache.TryGetValue(key, out Object hit) && hit) return hit;
            Object asset = LoadAsset(path, type);
            if (asset) cache[key] = asset;
            return asset;
        }

        static Object LoadAsset(string path, Type type)
        {
            if (type == typeof(TextAsset))
            {
                string file = FindFile(path, textExtensions);
                return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                string file = FindFile(path, ".json");
                return file == null ? null : ScriptableFromJson(type, Encoding.UTF8.GetString(File.ReadAllBytes(file)).TrimStart('\uFEFF'), Path.GetFileNameWithoutExtension(file));
            }
            // For any other type Unity would return null when nothing is there, but this stub
            // gives a new blank instance named after the path, or null only where the type is
            // abstract or has no public parameterless constructor.
            return Blank(type, LastPart(path));
        }

        internal static Object Prefab(string path, Type type)
        {
            GameObject go = Engine.LoadPrefab(path);
            if (go == null) return null;
            return type == typeof(GameObject) ? go : (Object)go.GetComponent(type);
        }

        // As a loaded asset: the fields are read first, then Awake and OnEnable run.
        internal static ScriptableObject ScriptableFromJson(Type type, string json, string name)
        {
            ScriptableObject so = ScriptableObject.Create(type);
            if (so == null) return null;
            so.name = name;
            JsonUtility.FromJsonOverwrite(json, so);
            ScriptableObject.Init(so);
            return so;
        }

        internal static Object Blank(Type type, string name)
        {
            if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
            var blank = (Object)Activator.CreateInstance(type);
            blank.name = name;
            return blank;
        }

        static string LastPart(string path)
        {
            string p = path.Replace('\\', '/').TrimEnd('/');
            return p.Substring(p.LastIndexOf('/') + 1);
        }

        // Unity's resource paths ignore case; an exact match is tried first.
        static string FindFile(string path, params string[] extensions)
        {
            string root = Root;
            string rel = path.Replace('\\', '/').Trim('/');
            foreach (string ext in extensions)
            {
                string f = Path.Combine(root, rel + ext);
                if (File.Exists(f)) return f;
            }
            if (!Directory.Exists(root)) return null;
            List<string> files = Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal).ToList();
            foreach (string ext in extensions)
                foreach (string f in files)
                    if (string.Equals(Path.GetRelativePath(root, f).Replace('\\', '/'), rel + ext, StringComparison.OrdinalIgnoreCase))
                        return f;
            return null;
        }
    }
}
