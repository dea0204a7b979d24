// Stand-in for UnityEngine.Caching: asset bundles fetched by UnityWebRequest.GetAssetBundle, kept in memory by URL and version.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Caching
    {
        /// <summary>
        /// Held only in memory, so unlike Unity's on-disk cache nothing survives a restart.
        /// </summary>
        static readonly Dictionary<string, byte[]> store = new Dictionary<string, byte[]>();

        public static bool ready { get { return true; } }

        public static bool IsVersionCached(string url, int version) { return store.ContainsKey(Key(url, (uint)version)); }

        public static bool CleanCache()
        {
            store.Clear();
            return true;
        }

        static string Key(string url, uint version) { return version + "|" + url; }
        internal static byte[] Get(string url, uint version) { return store.TryGetValue(Key(url, version), out byte[] d) ? d : null; }
        internal static void Put(string url, uint version, byte[] data) { if (data != null) store[Key(url, version)] = data; }
    }
}
