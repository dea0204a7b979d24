// Stand-in for the AssetBundles manager scripts (Utility, AssetBundleRefManager, AssetBundleManagerNew): bundles read from files
// on disk with AssetBundle.LoadFromFile, each file loaded once and kept by path and version until unloaded.
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundles
{
    public static class Utility
    {
        public static string GetPlatformName()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android: return "Android";
                case RuntimePlatform.IPhonePlayer: return "iOS";
                case RuntimePlatform.WindowsPlayer: case RuntimePlatform.WindowsEditor: return "Windows";
                case RuntimePlatform.OSXPlayer: case RuntimePlatform.OSXEditor: return "OSX";
                default: return "Linux";
            }
        }
    }

    public static class AssetBundleRefManager
    {
        static readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
        static string Key(string path, int version) { return path + "#" + version; }

        public static bool hasAssetBundle(string path, int version)
        {
            return bundles.TryGetValue(Key(path, version), out AssetBundle b) && b != null;
        }

        // The loaded bundle for this file, loading it on the first call; null when the file is missing or not a bundle.
        public static AssetBundle getAssetBundle(string path, int version)
        {
            string key = Key(path, version);
            if (bundles.TryGetValue(key, out AssetBundle b) && b != null) return b;
            b = AssetBundle.LoadFromFile(path);
            if (b != null) bundles[key] = b;
            return b;
        }

        public static void Unload(string path, int version, bool allObjects)
        {
            string key = Key(path, version);
            if (!bundles.TryGetValue(key, out AssetBundle b)) return;
            bundles.Remove(key);
            if (b != null) b.Unload(allObjects);
        }
    }

    // The newer manager's entry point; it keeps its bundles in the same table as AssetBundleRefManager.
    public static class AssetBundleManagerNew
    {
        public static void Unload(string path, int version, bool allObjects) { AssetBundleRefManager.Unload(path, version, allObjects); }
    }
}
