// Stand-in for UnityEngine.WWW: a request over HttpClient (or a file:// read), started in the constructor; its answer
// lands at the first frame boundary after it arrived.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Each request joins a static pending list and runs on a worker task that sets the volatile
    /// arrived flag last. Land copies that flag to done at a frame boundary, and until then every
    /// getter gives an empty answer.
    /// </summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        static readonly List<WWW> pending = new List<WWW>();   // answers not yet landed

        static WWW() { StandIn.Host.Resetting += () => { lock (pending) pending.Clear(); }; }

        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool arrived;
        bool done;
        byte[] body;
        string errorText;
        Texture2D loadedTexture;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, WWWForm form) : this(url, form != null ? form.data : null, form != null ? form.headers : null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            lock (pending) pending.Add(this);
            Task.Run(() => Fetch(url, postData, headers));
        }

        internal static bool Pending { get { lock (pending) return pending.Count > 0; } }

        // At a frame boundary: the answers that have arrived become visible.
        internal static void Land()
        {
            lock (pending)
            {
                foreach (WWW w in pending) w.done = w.arrived;
                pending.RemoveAll(w => w.done);
            }
        }

        async Task Fetch(string address, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var uri = new Uri(address);
                if (uri.IsFile)
                {
                    body = await File.ReadAllBytesAsync(uri.LocalPath, cancel.Token);
                    return;
                }
                var request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri);
                if (postData != null) request.Content = new ByteArrayContent(postData);
                if (headers != null)
                {
                    foreach (var h in headers)
                    {
                        if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                        {
                            request.Content.Headers.Remove(h.Key);
                            request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    }
                }
                using (HttpResponseMessage response = await client.SendAsync(request, cancel.Token))
                {
                    body = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                    if (!response.IsSuccessStatusCode)
                        errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                errorText = e is OperationCanceledException ? "Request aborted" : e.Message;
            }
            finally
            {
                arrived = true;
            }
        }

        public bool isDone { get { return done; } }

        public string error { get { return done ? errorText : null; } }

        public byte[] bytes { get { return done && body != null ? body : new byte[0]; } }

        public int bytesDownloaded { get { return done && body != null ? body.Length : 0; } }

        public string text
        {
            get
            {
                if (!done || body == null) return "";
                return new UTF8Encoding(false).GetString(body).TrimStart('\uFEFF');
            }
        }

        // An empty body gives Unity's 8x8 stand-in image.
        public Texture2D texture
        {
            get
            {
                if (!done) return null;
                if (loadedTexture == null)
                {
                    var tex = new Texture2D(2, 2);
                    // The stub LoadImage does not decode, so any non-empty body counts as an image
                    // and the texture stays 2x2; Unity sizes the texture from the decoded PNG or
                    // JPG and rejects data it cannot decode.
                    if (!tex.LoadImage(bytes)) tex = new Texture2D(8, 8);
                    loadedTexture = tex;
                }
                return loadedTexture;
            }
        }

        public void Dispose()
        {
            if (!done) cancel.Cancel();
        }
    }
}
