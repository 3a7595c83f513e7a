// Stand-in for Unity's web access: UnityEngine.WWW and UnityEngine.Networking (UnityWebRequest,
// DownloadHandler, DownloadHandlerScript), Unity 5.6-era members. Real HTTP through one HttpClient
// on a background task; "file://" URLs read the file. A request counts in Loop.PendingRequests from
// start until its response has arrived, and a coroutine that yields it resumes when it is done. Status >= 400 sets error
// ("404 Not Found") and isError, as a refused connection does (with the exception's message).
// WWW sends the device's clock (Loop.ClockMs) in the header X-Game-Clock.
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Internal;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        readonly string url;
        readonly long clock = Loop.ClockMs;
        volatile bool done;
        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
        public bool isDone { get { return done; } }
        public override bool keepWaiting { get { return !done; } }

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            Loop.RequestStarted();
            Task.Run(() => Fetch(postData, headers));
        }

        async Task Fetch(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                if (url.StartsWith("file://")) bytes = await File.ReadAllBytesAsync(url.Substring("file://".Length));
                else
                {
                    HttpRequestMessage msg = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                    if (postData != null) msg.Content = new ByteArrayContent(postData);
                    msg.Headers.TryAddWithoutValidation("X-Game-Clock", clock.ToString());
                    foreach (KeyValuePair<string, string> h in headers ?? new Dictionary<string, string>())
                        if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value)) msg.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    using (HttpResponseMessage resp = await Web.Client.SendAsync(msg))
                    {
                        bytes = await resp.Content.ReadAsByteArrayAsync();
                        Dictionary<string, string> got = new Dictionary<string, string>();
                        got["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                        foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Headers.Concat(resp.Content.Headers))
                            got[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                        responseHeaders = got;
                        error = Web.Failure(resp);
                    }
                }
            }
            catch (Exception e) { error = e.Message; }
            done = true;
            Loop.RequestDone();
        }

        /// <summary>The image's size is read from a PNG header; other data gives Unity's 8x8 stand-in.</summary>
        public Texture2D texture
        {
            get
            {
                if (!done || error != null) return null;
                bool png = bytes.Length >= 24 && bytes[0] == 137 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
                Texture2D t = new Texture2D { name = Path.GetFileNameWithoutExtension(url) };
                t.width = png ? BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(16)) : 8;
                t.height = png ? BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(20)) : 8;
                return t;
            }
        }

        public AudioClip GetAudioClip() { return new AudioClip { name = Path.GetFileNameWithoutExtension(url) }; }
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    static class Web
    {
        internal static readonly HttpClient Client = new HttpClient(new HttpClientHandler { UseCookies = false });
        internal static string Failure(HttpResponseMessage resp)
        {
            return (int)resp.StatusCode >= 400 ? (int)resp.StatusCode + " " + resp.ReasonPhrase : null;
        }
    }

    /// <summary>Keeps the whole body (what UnityWebRequest.Get gives, DownloadHandlerBuffer in Unity).</summary>
    public class DownloadHandler
    {
        readonly MemoryStream body = new MemoryStream();
        internal DownloadHandler() { }
        public string text { get { return System.Text.Encoding.UTF8.GetString(body.ToArray()); } }
        internal virtual void OnContentLength(long length) { }
        internal virtual bool OnData(byte[] data, int length) { body.Write(data, 0, length); return true; }
        internal virtual void OnComplete() { }
    }

    /// <summary>The body is handed to the subclass in chunks as it arrives, on the main thread.</summary>
    public class DownloadHandlerScript : DownloadHandler
    {
        public DownloadHandlerScript() { }
        /// <summary>Unity reads into the given buffer; here each chunk is an array of its own.</summary>
        public DownloadHandlerScript(byte[] preallocatedBuffer) { }
        protected virtual bool ReceiveData(byte[] data, int dataLength) { return true; }
        protected virtual void ReceiveContentLength(int contentLength) { }
        protected virtual void CompleteContent() { }
        internal override void OnContentLength(long length) { ReceiveContentLength((int)length); }
        internal override bool OnData(byte[] data, int length) { return ReceiveData(data, length); }
        internal override void OnComplete() { CompleteContent(); }
    }

    /// <summary>
    /// The response arrives on a background task; the download handler is fed on the main thread
    /// once a frame (Content-Length first, then the body in chunks, then the end), and only when
    /// the status is below 400. Then the request is done.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        readonly string url;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        readonly ConcurrentQueue<Action> arrived = new ConcurrentQueue<Action>();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        AsyncOperation operation;

        public DownloadHandler downloadHandler { get; set; }
        public bool chunkedTransfer { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isError { get { return error != null; } }
        public bool isDone { get { return operation != null && operation.isDone; } }

        UnityWebRequest(string url) { this.url = url; }
        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri) { downloadHandler = new DownloadHandler() }; }
        public void SetRequestHeader(string name, string value) { headers[name] = value; }

        public AsyncOperation Send()
        {
            operation = new AsyncOperation();
            Loop.RequestStarted();
            Loop.Frame += Deliver;
            Task.Run(Fetch);
            return operation;
        }

        async Task Fetch()
        {
            try
            {
                HttpRequestMessage msg = new HttpRequestMessage(HttpMethod.Get, url);
                foreach (KeyValuePair<string, string> h in headers) msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using (HttpResponseMessage resp = await Web.Client.SendAsync(msg, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
                {
                    long code = (long)resp.StatusCode, length = resp.Content.Headers.ContentLength ?? -1;
                    string failure = Web.Failure(resp);
                    arrived.Enqueue(() =>
                    {
                        responseCode = code;
                        error = failure;
                        if (error == null && length >= 0) downloadHandler?.OnContentLength(length);
                    });
                    Stream body = await resp.Content.ReadAsStreamAsync(cancel.Token);
                    byte[] buffer = new byte[64 * 1024];
                    int n;
                    while ((n = await body.ReadAsync(buffer, 0, buffer.Length, cancel.Token)) > 0)
                    {
                        byte[] chunk = buffer.AsSpan(0, n).ToArray();
                        arrived.Enqueue(() => { if (error == null && downloadHandler != null && !downloadHandler.OnData(chunk, chunk.Length)) Abort(); });
                    }
                    arrived.Enqueue(() => { if (error == null) downloadHandler?.OnComplete(); });
                }
            }
            catch (Exception e)
            {
                string message = cancel.IsCancellationRequested ? "Request aborted" : e.Message;
                arrived.Enqueue(() => { if (error == null) error = message; });
            }
            arrived.Enqueue(() =>
            {
                operation.done = true;
                Loop.Frame -= Deliver;
            });
            Loop.RequestDone();
        }

        void Deliver()
        {
            while (arrived.TryDequeue(out Action step))
            {
                try { step(); }
                catch (Exception e) { Loop.Log("Exception in download of " + url + ": " + e); }
            }
        }

        public void Abort()
        {
            if (operation == null || isDone || error != null) return;
            error = "Request aborted";
            cancel.Cancel();
        }

        public void Dispose() { Abort(); }
    }
}
