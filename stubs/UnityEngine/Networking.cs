// Stand-in for Unity's WWW, WWWForm and UnityEngine.Networking (not the engine): real I/O. file:// reads the file,
// http:// goes to the server with HttpClient (a WWWForm is posted as Unity posts it).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        readonly List<Tuple<string, byte[], string, string>> files = new List<Tuple<string, byte[], string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            files.Add(Tuple.Create(fieldName, contents, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
        }
        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", files.Count > 0 ? "multipart/form-data" : "application/x-www-form-urlencoded" } }; }
        }
        public byte[] data { get { return Content().ReadAsByteArrayAsync().Result; } }
        internal HttpContent Content()
        {
            if (files.Count == 0) return new FormUrlEncodedContent(fields);
            var m = new MultipartFormDataContent();
            foreach (var f in fields) m.Add(new StringContent(f.Value, Encoding.UTF8), f.Key);
            foreach (var f in files)
            {
                var b = new ByteArrayContent(f.Item2);
                b.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(f.Item4);
                m.Add(b, f.Item1, f.Item3);
            }
            return m;
        }
    }

    /// <summary>The shared transport of WWW and UnityWebRequest.</summary>
    internal static class Transport
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        internal static string FilePath(string url)
        {
            string raw = url.Substring("file://".Length);
            if (File.Exists(raw)) return raw;
            string unescaped = Uri.UnescapeDataString(raw);
            return File.Exists(unescaped) ? unescaped : raw;
        }

        /// <summary>Returns (bytes, error, status, headers); file:// at once, http:// on a worker task.</summary>
        internal static Task<Tuple<byte[], string, long, Dictionary<string, string>>> Fetch(string url, HttpContent post)
        {
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string path = FilePath(url);
                var result = File.Exists(path)
                    ? Tuple.Create(File.ReadAllBytes(path), (string)null, 200L, new Dictionary<string, string>())
                    : Tuple.Create(new byte[0], "Couldn't open file " + path, 404L, new Dictionary<string, string>());
                return Task.FromResult(result);
            }
            return Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage r = post == null ? await client.GetAsync(url) : await client.PostAsync(url, post);
                    byte[] body = await r.Content.ReadAsByteArrayAsync();
                    var headers = r.Headers.Concat(r.Content.Headers).ToDictionary(h => h.Key.ToUpperInvariant(), h => string.Join(",", h.Value));
                    string error = r.IsSuccessStatusCode ? null : (int)r.StatusCode + " " + r.ReasonPhrase;
                    return Tuple.Create(body, error, (long)(int)r.StatusCode, headers);
                }
                catch (Exception)
                {
                    return Tuple.Create(new byte[0], "Cannot connect to destination host", 0L, new Dictionary<string, string>());
                }
            });
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Task<Tuple<byte[], string, long, Dictionary<string, string>>> request;
        readonly string address;
        AssetBundle bundle;

        public WWW(string url) : this(url, (HttpContent)null) { }
        public WWW(string url, WWWForm form) : this(url, form.Content()) { }
        public WWW(string url, byte[] postData) : this(url, postData == null ? null : new ByteArrayContent(postData)) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData) { }
        readonly int frame = Time.frameCount;
        WWW(string url, HttpContent post)
        {
            address = url;
            request = Transport.Fetch(url, post);
        }

        public string url { get { return address; } }
        /// <summary>As in Unity, a yielded download (a file too) resumes the coroutine in a later frame at the earliest.</summary>
        public override bool keepWaiting { get { return !isDone || Time.frameCount == frame; } }
        public bool isDone { get { return request.IsCompleted; } }
        public float progress { get { return isDone ? 1f : 0f; } }
        public float uploadProgress { get { return isDone ? 1f : 0f; } }
        public int bytesDownloaded { get { return isDone ? request.Result.Item1.Length : 0; } }
        public string error { get { return isDone ? request.Result.Item2 : null; } }
        public byte[] bytes { get { return isDone ? request.Result.Item1 : new byte[0]; } }
        public string text { get { return isDone ? Encoding.UTF8.GetString(request.Result.Item1).TrimStart('\uFEFF') : string.Empty; } }
        public Dictionary<string, string> responseHeaders { get { return isDone ? request.Result.Item4 : new Dictionary<string, string>(); } }
        /// <summary>A new texture from the downloaded JPEG/PNG each time it is read, as in Unity.</summary>
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                if (!t.LoadImage(bytes)) { t = new Texture2D(8, 8); t.Fill(Color.red); }
                return t;
            }
        }
        public Texture2D textureNonReadable { get { return texture; } }
        public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }
        public AssetBundle assetBundle
        {
            get { return bundle ?? (bundle = error == null ? AssetBundle.LoadFromMemory(bytes, address.StartsWith("file://") ? Path.GetDirectoryName(Transport.FilePath(address)) : null) : null); }
        }
        public void Dispose() { }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
        public static string EscapeURL(string s, Encoding e) { return EscapeURL(s); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s.Replace("+", " ")); }
        public static string UnEscapeURL(string s, Encoding e) { return UnEscapeURL(s); }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] bytes = new byte[0];
        public byte[] data { get { return bytes; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public bool isDone { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        readonly string address;
        readonly HttpContent post;
        Task<Tuple<byte[], string, long, Dictionary<string, string>>> request;
        public UnityWebRequest(string url) { address = url; downloadHandler = new DownloadHandler(); }
        UnityWebRequest(string url, HttpContent content) : this(url) { post = content; }
        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }
        public static UnityWebRequest Post(string uri, WWWForm formData) { return new UnityWebRequest(uri, formData.Content()); }
        public string url { get { return address; } }
        public DownloadHandler downloadHandler { get; set; }
        public bool isDone { get { return request != null && request.IsCompleted; } }
        public string error { get { return isDone ? request.Result.Item2 : null; } }
        public long responseCode { get { return isDone ? request.Result.Item3 : 0; } }
        public bool isNetworkError { get { return isDone && request.Result.Item3 == 0; } }
        public bool isHttpError { get { return isDone && request.Result.Item3 >= 400; } }
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            request = Transport.Fetch(address, post);
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            request.ContinueWith(t => { downloadHandler.bytes = t.Result.Item1; downloadHandler.isDone = true; op.done = true; });
            return op;
        }
        public void Dispose() { }
    }
}
