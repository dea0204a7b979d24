// Stand-in helper for WWW and UnityWebRequest: one real file:// or loopback http(s):// request on a background task; other hosts fail unasked.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    internal sealed class WebFetch
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        static readonly TimeSpan longest = TimeSpan.FromSeconds(15);

        readonly Task task;
        readonly CancellationTokenSource cancel = new CancellationTokenSource();

        public byte[] data;
        public long responseCode;
        public string reason;     // status line reason of a non-2xx answer
        public string failure;    // set when there is no answer at all

        public WebFetch(string url, byte[] postData)
        {
            task = Task.Run(() => Run(url, postData));
        }

        // An answer already at hand (a cached download).
        public WebFetch(byte[] cached)
        {
            data = cached;
            responseCode = 200;
            task = Task.CompletedTask;
        }

        // The request is awaited the first time a caller asks, so a run takes the same frames every time.
        public bool Done { get { return task.IsCompleted || task.Wait(longest); } }
        public bool HttpError { get { return failure == null && (responseCode < 200 || responseCode > 299); } }

        public void Abort() { cancel.Cancel(); }

        async Task Run(string url, byte[] postData)
        {
            try
            {
                if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri)) { failure = "Cannot resolve destination host"; return; }
                if (uri.IsFile)
                {
                    if (!File.Exists(uri.LocalPath)) { failure = "Cannot connect to destination host"; return; }
                    data = await File.ReadAllBytesAsync(uri.LocalPath, cancel.Token);
                    responseCode = 200;
                    return;
                }
                if ((uri.Scheme != "http" && uri.Scheme != "https") || !uri.IsLoopback) { failure = "Cannot resolve destination host"; return; }
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                using (HttpResponseMessage response = await client.SendAsync(request, cancel.Token))
                {
                    data = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                    responseCode = (long)response.StatusCode;
                    reason = response.ReasonPhrase ?? response.StatusCode.ToString();
                }
            }
            catch (OperationCanceledException) when (cancel.IsCancellationRequested) { failure = "Request aborted"; data = null; }
            catch (OperationCanceledException) { failure = "Request timeout"; data = null; }
            catch (Exception) { failure = "Cannot connect to destination host"; data = null; }
        }
    }
}
