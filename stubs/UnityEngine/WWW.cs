// Stand-in for Unity's UnityEngine.WWW, WWWForm and Caching (engine not rebuilt): real HTTP with System.Net.Http
// (POST when a form or data is given), file:// paths read from disk. A request finishes at the start of the next frame
// (EngineLoop waits for it there), so runs repeat exactly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Runs each request on a background task and marks it done only when FinishAll, called at
    /// frame start, waits for it; a failure sets error to the exception message and leaves bytes
    /// empty.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient http = new HttpClient();
        static readonly List<WWW> inFlight = new List<WWW>();
        internal static int InFlight => inFlight.Count;
        readonly Task<byte[]> task;
        byte[] data;

        public bool isDone { get; private set; }
        public string error { get; private set; }
        /// <summary>
        /// Only 0 or 1 here, whereas Unity reports partial progress while downloading.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public byte[] bytes => data ?? new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public override bool keepWaiting => !isDone;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            task = Task.Run(() => Fetch(url, postData, headers));
            inFlight.Add(this);
        }

        static async Task<byte[]> Fetch(string url, byte[] postData, Dictionary<string, string> headers)
        {
            if (url.StartsWith("file://")) return File.ReadAllBytes(new Uri(url).LocalPath);
            var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null) request.Content = new ByteArrayContent(postData);
            foreach (var h in headers ?? new Dictionary<string, string>())
                if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value)) request.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
            HttpResponseMessage response = await http.SendAsync(request);
            byte[] body = await response.Content.ReadAsByteArrayAsync();
            if (!response.IsSuccessStatusCode) throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
            return body;
        }

        // Called by EngineLoop at the start of each frame.
        internal static void FinishAll()
        {
            foreach (WWW w in inFlight.ToArray())
            {
                try { w.task.Wait(); w.data = w.task.Result; }
                catch (AggregateException e) { w.error = e.InnerException.Message; }
                w.isDone = true;
                inFlight.Remove(w);
            }
        }

        public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
        /// <summary>
        /// An empty bundle whatever was downloaded, whereas Unity builds it from the received
        /// bytes.
        /// </summary>
        public AssetBundle assetBundle => new AssetBundle();
        /// <summary>
        /// The version is ignored and nothing is cached, unlike Unity, which reuses a cached bundle
        /// of that version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);
        public void Dispose() { }
    }

    public class WWWForm
    {
        readonly List<(string name, byte[] value, string file, string mime)> fields = new List<(string, byte[], string, string)>();
        const string boundary = "----UnityWWWFormBoundary";

        public void AddField(string fieldName, string value) { fields.Add((fieldName, Encoding.UTF8.GetBytes(value), null, null)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName = "file.dat", string mimeType = "application/octet-stream")
        {
            fields.Add((fieldName, contents, fileName ?? "file.dat", mimeType ?? "application/octet-stream"));
        }

        bool multipart => fields.Exists(f => f.file != null);
        public Dictionary<string, string> headers => new Dictionary<string, string>
            { { "Content-Type", multipart ? "multipart/form-data; boundary=" + boundary : "application/x-www-form-urlencoded" } };
        public byte[] data
        {
            get
            {
                var body = new MemoryStream();
                void Write(string s) { byte[] b = Encoding.UTF8.GetBytes(s); body.Write(b, 0, b.Length); }
                for (int i = 0; i < fields.Count; i++)
                {
                    var f = fields[i];
                    if (!multipart) { Write((i > 0 ? "&" : "") + Uri.EscapeDataString(f.name) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(f.value))); continue; }
                    Write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"" + (f.file != null ? "; filename=\"" + f.file + "\"\r\nContent-Type: " + f.mime : "") + "\r\n\r\n");
                    body.Write(f.value, 0, f.value.Length);
                    Write("\r\n");
                }
                if (multipart) Write("--" + boundary + "--\r\n");
                return body.ToArray();
            }
        }
    }

    public static class Caching
    {
        public static bool ready => true;
    }
}
