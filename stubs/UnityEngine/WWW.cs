// Stand-in for UnityEngine.WWW and WWWForm: real HTTP (System.Net.Http) on a background task;
// the frame loop observes isDone. As in Unity 4, a non-2xx answer sets error ("404 Not Found").
// HTTPS trusts the certificate in the file GAME_SERVER_CERT (server-cert.pem) too, as a device
// with that certificate installed would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        readonly MultipartFormDataContent files = new MultipartFormDataContent();
        bool hasFiles;

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            ByteArrayContent part = new ByteArrayContent(contents);
            part.Headers.ContentType = new MediaTypeHeaderValue(mimeType);
            files.Add(part, fieldName, fileName);
            hasFiles = true;
        }

        internal HttpContent Content()
        {
            if (!hasFiles) return new FormUrlEncodedContent(fields);
            foreach (KeyValuePair<string, string> f in fields) files.Add(new StringContent(f.Value), f.Key);
            return files;
        }
    }

    public sealed class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient(Handler()) { Timeout = TimeSpan.FromSeconds(120) };
        internal static int inFlight;   // requests not finished yet

        static HttpClientHandler Handler()
        {
            HttpClientHandler h = new HttpClientHandler();
            string path = Environment.GetEnvironmentVariable("GAME_SERVER_CERT") ?? "server-cert.pem";
            if (!File.Exists(path)) return h;
            byte[] trusted = X509Certificate2.CreateFromPem(File.ReadAllText(path)).RawData;
            h.ServerCertificateCustomValidationCallback = (m, cert, chain, errors) => errors == SslPolicyErrors.None
                || errors == SslPolicyErrors.RemoteCertificateChainErrors && cert != null && cert.RawData.SequenceEqual(trusted);
            return h;
        }

        byte[] body;
        string failure;
        volatile bool finished;
        Texture2D image;

        readonly string url;

        public WWW(string url) : this(url, (HttpContent)null) { }
        public WWW(string url, WWWForm form) : this(url, form.Content()) { }

        WWW(string url, HttpContent content)
        {
            this.url = url;
            Interlocked.Increment(ref inFlight);
            Task.Run(() => Fetch(content));
        }

        async Task Fetch(HttpContent content)
        {
            try
            {
                using (HttpResponseMessage r = content == null ? await client.GetAsync(url) : await client.PostAsync(url, content))
                {
                    body = await r.Content.ReadAsByteArrayAsync();
                    if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
            }
            catch (Exception e) { failure = e.Message; }
            finally { finished = true; Interlocked.Decrement(ref inFlight); }
        }

        public bool isDone { get { return finished; } }
        /// <summary>
        /// Progress jumps from 0 to 1 on completion, whereas Unity reports intermediate fractions
        /// as data arrives.
        /// </summary>
        public float progress { get { return finished ? 1f : 0f; } }
        public string error { get { return finished ? failure : null; } }
        public byte[] bytes { get { return finished && body != null ? body : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        // The downloaded image (its size; pixels stay blank).
        public Texture2D texture
        {
            get
            {
                // The texture is made once and reused on later reads, whereas each read of Unity's
                // texture allocates a new Texture2D.
                if (image == null) { image = new Texture2D(); image.LoadImage(bytes); }
                return image;
            }
        }

        public AssetBundle assetBundle { get { return finished && failure == null ? new AssetBundle { name = url } : null; } }

        public void Dispose() { }

        /// <summary>
        /// There is no cache: the version is ignored and every call downloads again, whereas Unity
        /// reuses a cached copy of that version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
        public static string EscapeURL(string s, Encoding e) { return HttpUtility.UrlEncode(s, e); }
    }
}
