// Stands in for UnityEngine.Networking's UnityWebRequest (Get, Post, Put, SendWebRequest): real HTTP through HttpClient.
// The request is made when SendWebRequest is called, so it is finished inside the coroutine that yields it, and
// every run of the player loop repeats the same frames.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace UnityEngine.Networking
{
    /// <summary>
    /// SendWebRequest blocks until the response body is read, the request fails or the timeout
    /// passes, then fills responseCode, error, isNetworkError and downloadHandler.text before it
    /// returns.
    /// </summary>
    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        /// <summary>
        /// Unity sets isDone only once the request finishes; here the operation starts out done,
        /// since SendWebRequest has already finished the request when it makes one.
        /// </summary>
        internal UnityWebRequestAsyncOperation() { isDone = true; }
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = Timeout.InfiniteTimeSpan };

        readonly string url;
        readonly byte[] body;
        readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

        /// <summary>Seconds before the request is dropped; 0 waits without limit.</summary>
        public int timeout { get; set; }
        public string method { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        UnityWebRequest(string url, string method, byte[] body) { this.url = url; this.method = method; this.body = body; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET", null);

        /// <summary>As in Unity, the post data is URL-escaped and sent as a form body.</summary>
        public static UnityWebRequest Post(string uri, string postData)
        {
            var r = new UnityWebRequest(uri, "POST", Encoding.UTF8.GetBytes(Uri.EscapeDataString(postData ?? "")));
            r.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            return r;
        }

        /// <summary>As in Unity, the body is sent as it is, UTF-8 encoded.</summary>
        public static UnityWebRequest Put(string uri, string bodyData) => new UnityWebRequest(uri, "PUT", Encoding.UTF8.GetBytes(bodyData ?? ""));

        public void SetRequestHeader(string name, string value)
        {
            headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
            headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            using (var cancel = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource())
            {
                try
                {
                    using (var msg = new HttpRequestMessage(new HttpMethod(method), url))
                    {
                        if (body != null) msg.Content = new ByteArrayContent(body);
                        foreach (var h in headers)
                            if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value) && msg.Content != null)
                            {
                                msg.Content.Headers.Remove(h.Key);
                                msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                            }
                        using (HttpResponseMessage res = client.SendAsync(msg, cancel.Token).GetAwaiter().GetResult())
                        {
                            responseCode = (long)res.StatusCode;
                            downloadHandler.text = res.Content.ReadAsStringAsync(cancel.Token).GetAwaiter().GetResult();
                            if (!res.IsSuccessStatusCode) error = "HTTP/1.1 " + responseCode + " " + res.ReasonPhrase;
                        }
                    }
                }
                catch (OperationCanceledException) { isNetworkError = true; error = "Request timeout"; }
                catch (Exception e) when (e is HttpRequestException || e is System.IO.IOException || e is UriFormatException || e is InvalidOperationException)
                {
                    isNetworkError = true; error = "Cannot connect to destination host";
                }
            }
            return new UnityWebRequestAsyncOperation();
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, where Dispose frees the request's native
        /// resources.
        /// </summary>
        public void Dispose() { }
    }
}
