// Stand-in for the Unity engine: Resources (files shipped in the Resources folder next to the game)
// and WWW (HTTP GET through .NET's HttpClient, which honours the http_proxy and https_proxy settings;
// an https server's certificate must chain to the system's roots or to the one root of the phone's
// trust store that the setting MILALIA_TRUSTED_CERT holds in PEM form, and must name the host).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] TEXT = { ".txt", ".bytes", ".json", ".csv", ".xml" };
        static readonly string[] IMAGE = { ".png", ".jpg" };
        static readonly string[] SOUND = { ".wav", ".ogg", ".mp3" };

        /// <summary>The Resources folder: next to the game, or the one MILALIA_RESOURCES names.</summary>
        public static string Root
        {
            get
            {
                string r = Environment.GetEnvironmentVariable("MILALIA_RESOURCES");
                return string.IsNullOrEmpty(r) ? Path.Combine(AppContext.BaseDirectory, "Resources") : r;
            }
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            foreach (string ext in Exts(type))
            {
                string f = Path.Combine(Root, path + ext);
                if (File.Exists(f)) return FromFile(path, f, ext);
            }
            return null;
        }

        static IEnumerable<string> Exts(Type type)
        {
            bool any = type == typeof(Object);
            if (any || typeof(TextAsset).IsAssignableFrom(type)) foreach (string e in TEXT) yield return e;
            if (any || typeof(Texture).IsAssignableFrom(type)) foreach (string e in IMAGE) yield return e;
            if (any || typeof(AudioClip).IsAssignableFrom(type)) foreach (string e in SOUND) yield return e;
        }

        static Object FromFile(string path, string file, string ext)
        {
            byte[] data = File.ReadAllBytes(file);
            string name = Path.GetFileName(path);
            if (Array.IndexOf(IMAGE, ext) >= 0)
            {
                Texture2D t = new Texture2D(2, 2) { name = name };
                t.LoadImage(data);
                return t;
            }
            if (Array.IndexOf(SOUND, ext) >= 0) return AudioClip.FromBytes(name, data);
            return new TextAsset { name = name, bytes = data };
        }
    }

    /// <summary>One HTTP request, run in the background; the game polls isDone each frame.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient s_client = new HttpClient(new SocketsHttpHandler { SslOptions = { RemoteCertificateValidationCallback = Trusted } });
        volatile bool m_done;
        long m_total = -1, m_read;
        public string url { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public Dictionary<string, string> responseHeaders { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            Task.Run(() => Run());
        }

        async Task Run()
        {
            try
            {
                HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, url);
                using (HttpResponseMessage res = await s_client.SendAsync(req, HttpCompletionOption.ResponseHeadersRead))
                {
                    responseHeaders = new Dictionary<string, string>();
                    foreach (var h in res.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    m_total = res.Content.Headers.ContentLength ?? -1;
                    MemoryStream ms = new MemoryStream();
                    using (Stream s = await res.Content.ReadAsStreamAsync())
                    {
                        byte[] buf = new byte[16384];
                        int n;
                        while ((n = await s.ReadAsync(buf, 0, buf.Length)) > 0) { ms.Write(buf, 0, n); m_read += n; }
                    }
                    bytes = ms.ToArray();
                    if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
                bytes = new byte[0];
            }
            m_done = true;
        }

        /// <summary>A chain to the system's roots, or else to the root MILALIA_TRUSTED_CERT names; a wrong host name is refused.</summary>
        static bool Trusted(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            string pem = Environment.GetEnvironmentVariable("MILALIA_TRUSTED_CERT");
            if (errors != SslPolicyErrors.RemoteCertificateChainErrors || string.IsNullOrEmpty(pem)) return errors == SslPolicyErrors.None;
            using (X509Chain own = new X509Chain())
            {
                own.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
                own.ChainPolicy.CustomTrustStore.Add(X509Certificate2.CreateFromPem(pem));
                own.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                return own.Build(new X509Certificate2(certificate));
            }
        }

        public bool isDone { get { return m_done; } }
        public float progress { get { return m_done ? 1f : m_total > 0 ? (float)m_read / m_total : 0f; } }
        public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }
        public void Dispose() { }
    }
}
