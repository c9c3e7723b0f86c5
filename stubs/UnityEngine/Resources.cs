// Stand-in for the Unity engine: Resources (files shipped in the Resources folder next to the game),
// WWW (HTTP through .NET's HttpClient, which honours the http_proxy setting) and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static partial class Resources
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

        public static void UnloadAsset(Object asset) { }
        public static void UnloadUnusedAssets() { }
    }

    public partial class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
        public void AddField(string name, string value) { m_fields.Add(new KeyValuePair<string, string>(name, value)); }
        public void AddField(string name, int value) { AddField(name, value.ToString()); }
    }

    /// <summary>One HTTP request, run in the background; the game polls isDone each frame.</summary>
    public partial class WWW : IDisposable
    {
        static readonly HttpClient s_client = new HttpClient();
        readonly Task m_task;
        volatile bool m_done;
        long m_total = -1, m_read;
        public string url { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public Dictionary<string, string> responseHeaders { get; private set; }

        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            HttpContent content = form == null ? null : new FormUrlEncodedContent(form.m_fields);
            m_task = Task.Run(() => Run(content));
        }
        public WWW(string url, byte[] postData)
        {
            this.url = url;
            m_task = Task.Run(() => Run(postData == null ? null : new ByteArrayContent(postData)));
        }

        async Task Run(HttpContent content)
        {
            try
            {
                HttpRequestMessage req = new HttpRequestMessage(content == null ? HttpMethod.Get : HttpMethod.Post, url) { Content = content };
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

        public bool isDone { get { return m_done; } }
        public float progress { get { return m_done ? 1f : m_total > 0 ? (float)m_read / m_total : 0f; } }
        public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                if (bytes != null) t.LoadImage(bytes);
                return t;
            }
        }
        public AudioClip audioClip { get { return AudioClip.FromBytes(Path.GetFileName(url), bytes); } }
        public AudioClip GetAudioClip(bool threeD) { return audioClip; }
        public AudioClip GetAudioClip(bool threeD, bool stream) { return audioClip; }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? ""); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s ?? ""); }
        public void Dispose() { }

        /// <summary>For tests and the host: block until the request ends.</summary>
        public void Wait() { m_task.Wait(); }
    }

    /// <summary>Kept in a file under persistentDataPath.</summary>
    public static partial class PlayerPrefs
    {
        static Dictionary<string, string> s_values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }
        static Dictionary<string, string> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        foreach (string l in File.ReadAllLines(FilePath))
                        {
                            int i = l.IndexOf('\t');
                            if (i > 0) s_values[l.Substring(0, i)] = l.Substring(i + 1);
                        }
                }
                return s_values;
            }
        }
        public static string GetString(string key, string def = "") { string v; return Values.TryGetValue(key, out v) ? v : def; }
        public static int GetInt(string key, int def = 0) { string v; int i; return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : def; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }
        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (var kv in Values) lines.Add(kv.Key + "\t" + kv.Value);
            File.WriteAllLines(FilePath, lines);
        }
        internal static void Reset() { s_values = null; }
    }
}
