// Stand-in for UnityEngine.Networking.UnityWebRequest and its download handlers: real file:// and loopback http(s):// requests.
using System;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        WebFetch fetch;
        uint bundleVersion;

        public UnityWebRequest(string url) { this.url = url; }

        public string url { get; set; }
        public DownloadHandler downloadHandler { get; set; }

        /// <summary>
        /// The crc argument is ignored, so the bundle data is never checked against it, as Unity
        /// does when the value is not zero.
        /// </summary>
        public static UnityWebRequest GetAssetBundle(string uri, uint version, uint crc)
        {
            return new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerAssetBundle(), bundleVersion = version };
        }

        public UnityWebRequestAsyncOperation Send()
        {
            if (fetch == null)
            {
                byte[] cached = downloadHandler is DownloadHandlerAssetBundle ? Caching.Get(url, bundleVersion) : null;
                fetch = cached != null ? new WebFetch(cached) : new WebFetch(url, null);
            }
            return new UnityWebRequestAsyncOperation(this);
        }

        public bool isDone
        {
            get
            {
                if (fetch == null || !fetch.Done) return false;
                if (downloadHandler != null && !downloadHandler.filled) Fill();
                return true;
            }
        }

        void Fill()
        {
            downloadHandler.filled = true;
            if (fetch.failure != null) return;
            downloadHandler.data = fetch.data;
            if (downloadHandler is DownloadHandlerAssetBundle ab && !fetch.HttpError)
            {
                ab.name = BundleName(url);
                Caching.Put(url, bundleVersion, fetch.data);
            }
        }

        static string BundleName(string url)
        {
            string path = Uri.TryCreate(url, UriKind.Absolute, out Uri uri) ? uri.AbsolutePath : url;
            return path.Substring(path.LastIndexOf('/') + 1);
        }

        public string error
        {
            get
            {
                if (!isDone) return null;
                if (fetch.failure != null) return fetch.failure;
                return fetch.HttpError ? "HTTP/1.1 " + fetch.responseCode + " " + fetch.reason : null;
            }
        }

        public long responseCode { get { return isDone && fetch.failure == null ? fetch.responseCode : 0; } }
        /// <summary>
        /// Progress stays 0 until the request is done and then jumps to 1, while Unity reports a
        /// fraction in between.
        /// </summary>
        public float downloadProgress { get { return isDone ? 1f : fetch == null ? -1f : 0f; } }

        public void Abort() { if (fetch != null) fetch.Abort(); }
        public void Dispose() { Abort(); }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }

        public UnityWebRequest webRequest { get; }

        public override bool isDone
        {
            get
            {
                if (!base.isDone && webRequest.isDone) Finish();
                return base.isDone;
            }
        }
    }

    public class DownloadHandler
    {
        internal bool filled;

        public byte[] data { get; internal set; }
        public string text { get { return data == null ? null : System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
    }

    public class DownloadHandlerAssetBundle : DownloadHandler
    {
        AssetBundle bundle;
        internal string name;

        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && data != null && name != null) bundle = AssetBundle.FromBytes(data, name, name);
                return bundle;
            }
        }
    }
}
