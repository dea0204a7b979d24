// Stand-in for UnityEngine.WWW: a real file:// or loopback http(s):// request that a coroutine can wait on.
using System;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly WebFetch fetch;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, byte[] postData)
        {
            this.url = url;
            fetch = new WebFetch(url, postData);
        }

        public string url { get; }
        public bool isDone { get { return fetch.Done; } }
        /// <summary>
        /// Only 0 or 1 here; Unity reports the fraction downloaded so far.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public override bool keepWaiting { get { return !isDone; } }

        public string error
        {
            get
            {
                if (!isDone) return null;
                if (fetch.failure != null) return fetch.failure;
                return fetch.HttpError ? fetch.responseCode + " " + fetch.reason : null;
            }
        }

        public byte[] bytes { get { return isDone && fetch.data != null ? fetch.data : new byte[0]; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }

        public Texture2D texture
        {
            get
            {
                var tex = new Texture2D(2, 2, TextureFormat.RGBA32, false);
                tex.LoadImage(bytes);
                return tex;
            }
        }

        public void Dispose() { fetch.Abort(); }
    }
}
