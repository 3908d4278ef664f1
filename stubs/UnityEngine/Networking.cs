// Stand-in for Unity's WWW, WWWForm and UnityEngine.Networking (not the engine): real I/O. file:// reads the file,
// http:// goes to the server with HttpClient (a WWWForm is posted as Unity posts it).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty)); }
        internal HttpContent Content() { return new FormUrlEncodedContent(fields); }
    }

    /// <summary>The transport of WWW.</summary>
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

        /// <summary>Returns the response: file:// at once, http:// on a worker task.</summary>
        internal static Task<Response> Fetch(string url, HttpContent post)
        {
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string path = FilePath(url);
                return Task.FromResult(File.Exists(path) ? new Response(File.ReadAllBytes(path), null) : new Response(new byte[0], "Couldn't open file " + path));
            }
            return Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage r = post == null ? await client.GetAsync(url) : await client.PostAsync(url, post);
                    byte[] body = await r.Content.ReadAsByteArrayAsync();
                    return new Response(body, r.IsSuccessStatusCode ? null : (int)r.StatusCode + " " + r.ReasonPhrase);
                }
                catch (Exception)
                {
                    return new Response(new byte[0], "Cannot connect to destination host");
                }
            });
        }
    }

    /// <summary>What a download gave: the body, and the error text when it failed.</summary>
    internal sealed record Response(byte[] Bytes, string Error);

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Task<Response> request;
        readonly string address;
        AssetBundle bundle;

        public WWW(string url) : this(url, (HttpContent)null) { }
        public WWW(string url, WWWForm form) : this(url, form.Content()) { }
        readonly int frame = Time.frameCount;
        WWW(string url, HttpContent post)
        {
            address = url;
            request = Transport.Fetch(url, post);
        }

        /// <summary>As in Unity, a yielded download (a file too) resumes the coroutine in a later frame at the earliest.</summary>
        public override bool keepWaiting { get { return !isDone || Time.frameCount == frame; } }
        public bool isDone { get { return request.IsCompleted; } }
        public string error { get { return isDone ? request.Result.Error : null; } }
        public byte[] bytes { get { return isDone ? request.Result.Bytes : new byte[0]; } }
        public string text { get { return isDone ? Encoding.UTF8.GetString(request.Result.Bytes).TrimStart('\uFEFF') : string.Empty; } }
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
        public AssetBundle assetBundle
        {
            get { return bundle ?? (bundle = error == null ? AssetBundle.LoadFromMemory(bytes, address.StartsWith("file://") ? Path.GetDirectoryName(Transport.FilePath(address)) : null) : null); }
        }
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>Scripts import this namespace (using UnityEngine.Networking) but call nothing in it.</summary>
    public class UnityWebRequest { }
}
