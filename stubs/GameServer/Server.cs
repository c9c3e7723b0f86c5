// Stand-in for the game's server and its download host: an HTTP/1.1 server on 127.0.0.1. The
// game's HTTP reaches it as a proxy (requests in absolute form, "GET http://host/path HTTP/1.1"; an
// https URL through a "CONNECT host:443" tunnel, where it answers TLS with a certificate of its own,
// made at start for the DB host) or directly (origin form with a Host header); it routes by host and
// path: the DB host answers the "*.privilix?..." commands (Commands) over TLS only, the download and
// banner hosts serve files (Files).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
    public static class Server
    {
        /// <summary>URLDefine.DB_URL's host.</summary>
        public const string DB_HOST = "s-genji.gameserver.devstudio.example";
        /// <summary>URLDefine.BASE_URL, the download host and folder; the URLs the server hands out are under it.</summary>
        public const string DL_URL = "http://down.devstudio.example/sp/skgenji/real/";
        /// <summary>Banner folder of URLDefine.BANNER_URL and of CommonBanner's literal host.</summary>
        public const string BANNER_PATH = "/spn/games/genji/banner/game/";
        static readonly string[] BANNER_HOSTS = { "images.hangame.co.jp", "images.game-portal.example" };

        static TcpListener s_listener;
        static int s_port;
        static readonly object s_lock = new object();

        public static string ProxyUrl { get { return "http://127.0.0.1:" + s_port; } }

        /// <summary>The self-signed certificate (with its key) the DB host answers TLS with; a client trusts it as its root.</summary>
        public static X509Certificate2 Certificate { get; private set; }

        /// <summary>Loads the data and the player state, listens on 127.0.0.1 and returns the port; called again, it only switches to another state file.</summary>
        public static int Start(string stateFile = null, int port = 0)
        {
            bool named = stateFile != null;
            if (stateFile == null) stateFile = Environment.GetEnvironmentVariable("MILALIA_SERVER_STATE");
            if (string.IsNullOrEmpty(stateFile)) stateFile = Path.Combine(Directory.GetCurrentDirectory(), "server/state.json");
            if (s_listener != null)
            {
                if (named && Path.GetFullPath(stateFile) != Store.StateFile)
                    lock (s_lock) Store.Load(Store.DataDir, stateFile);
                return s_port;
            }
            Store.Load(Path.Combine(AppContext.BaseDirectory, "data"), stateFile);
            using (RSA key = RSA.Create(2048))
            {
                CertificateRequest req = new CertificateRequest("CN=" + DB_HOST, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                SubjectAlternativeNameBuilder san = new SubjectAlternativeNameBuilder();
                san.AddDnsName(DB_HOST);
                req.CertificateExtensions.Add(san.Build());
                Certificate = req.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
            }
            s_listener = new TcpListener(IPAddress.Loopback, port);
            s_listener.Start();
            s_port = ((IPEndPoint)s_listener.LocalEndpoint).Port;
            TcpListener l = s_listener;
            Task.Run(() => Accept(l));
            return s_port;
        }

        public static void Stop()
        {
            if (s_listener == null) return;
            s_listener.Stop();
            s_listener = null;
        }

        /// <summary>The store's word that transaction tid paid for productId; itemDelivery then credits it once.</summary>
        public static void Paid(long tid, string productId)
        {
            lock (s_lock)
            {
                Store.State["paid"][tid.ToString()] = productId;
                Store.Save();
            }
        }

        public static int Main(string[] args)
        {
            int port = Start(args.Length > 0 ? args[0] : null, args.Length > 1 ? int.Parse(args[1]) : 0);
            Console.WriteLine(port);
            Console.WriteLine("[GameServer] " + ProxyUrl + " state " + Store.StateFile + " (Enter stops)");
            Console.ReadLine();
            Stop();
            return 0;
        }

        static async Task Accept(TcpListener l)
        {
            while (true)
            {
                TcpClient c;
                try { c = await l.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                // A thread of its own a connection: a keep-alive connection waits on its socket.
                new System.Threading.Thread(() => Serve(c)) { IsBackground = true }.Start();
            }
        }

        /// <summary>Answers the requests of one connection (keep-alive) until it closes.</summary>
        static void Serve(TcpClient client)
        {
            try
            {
                client.ReceiveTimeout = 30000;
                using (client)
                    Serve(client.GetStream(), false);
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            catch (System.Security.Authentication.AuthenticationException) { }
        }

        /// <summary>Answers the requests on one stream; tls tells that it is the inside of a CONNECT tunnel.</summary>
        static void Serve(Stream stream, bool tls)
        {
            using (BufferedStream s = new BufferedStream(stream))
            {
                string line;
                while ((line = ReadLine(s)) != null)
                {
                    if (line.Length == 0) continue;
                    string[] rl = line.Split(' ');
                    Dictionary<string, string> head = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    string h;
                    while (!string.IsNullOrEmpty(h = ReadLine(s)))
                    {
                        int i = h.IndexOf(':');
                        if (i > 0) head[h.Substring(0, i).Trim()] = h.Substring(i + 1).Trim();
                    }
                    string v;
                    byte[] body = new byte[head.TryGetValue("Content-Length", out v) ? int.Parse(v) : 0];
                    for (int n = 0, r; n < body.Length; n += r)
                        if ((r = s.Read(body, n, body.Length - n)) <= 0) return;
                    if (rl[0] == "CONNECT" && !tls)
                    {
                        byte[] ok = Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n");
                        s.Write(ok, 0, ok.Length);
                        s.Flush();
                        SslStream inner = new SslStream(s);
                        inner.AuthenticateAsServer(Certificate);
                        Serve(inner, true);
                        return;
                    }
                    Reply res;
                    try { res = rl.Length < 2 ? Reply.Status(400) : Route(rl[0], rl[1], head.TryGetValue("Host", out v) ? v : "", body, tls); }
                    catch (Exception e) { Console.WriteLine("[GameServer] " + e); res = Reply.Status(500); }
                    bool close = head.TryGetValue("Connection", out v) && v.Equals("close", StringComparison.OrdinalIgnoreCase);
                    byte[] top = Encoding.ASCII.GetBytes("HTTP/1.1 " + res.code + (res.code == 200 ? " OK" : " Error") +
                        "\r\nContent-Type: " + res.type + "\r\nContent-Length: " + res.body.Length +
                        (close ? "\r\nConnection: close" : "") + "\r\n\r\n");
                    s.Write(top, 0, top.Length);
                    if (rl[0] != "HEAD") s.Write(res.body, 0, res.body.Length);
                    s.Flush();
                    if (close) return;
                }
            }
        }

        static string ReadLine(Stream s)
        {
            StringBuilder sb = new StringBuilder();
            int b;
            while ((b = s.ReadByte()) >= 0 && b != '\n')
                if (b != '\r') sb.Append((char)b);
            return b < 0 && sb.Length == 0 ? null : sb.ToString();
        }

        /// <summary>Routes one request by the host and path of its URL (absolute form or Host header); the DB host answers over TLS only.</summary>
        static Reply Route(string method, string target, string host, byte[] body, bool tls)
        {
            if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
            {
                int i = target.IndexOf('/', 7);
                host = i < 0 ? target.Substring(7) : target.Substring(7, i - 7);
                target = i < 0 ? "/" : target.Substring(i);
            }
            int colon = host.IndexOf(':');
            if (colon >= 0) host = host.Substring(0, colon);
            host = host.ToLowerInvariant();
            int q = target.IndexOf('?');
            string path = Uri.UnescapeDataString(q < 0 ? target : target.Substring(0, q));
            Console.WriteLine("[GameServer] " + method + " " + host + target);

            if (host == DB_HOST && tls && path.EndsWith(".privilix"))
            {
                Dictionary<string, string> query = Query(q < 0 ? "" : target.Substring(q + 1), false);
                if (body.Length > 0)
                    foreach (var kv in Query(Encoding.UTF8.GetString(body), true)) query[kv.Key] = kv.Value;
                string name = path.Substring(path.LastIndexOf('/') + 1, path.Length - path.LastIndexOf('/') - 1 - ".privilix".Length);
                lock (s_lock) return Reply.Json(Commands.Run(name, query));
            }
            string dlHost = new Uri(DL_URL).Host, dlPath = new Uri(DL_URL).AbsolutePath;
            if (host == dlHost && path.StartsWith(dlPath))
                lock (s_lock) return Files.Get(path.Substring(dlPath.Length));
            if (Array.IndexOf(BANNER_HOSTS, host) >= 0 && path.StartsWith(BANNER_PATH))
                lock (s_lock) return Files.Banner(path.Substring(BANNER_PATH.Length));
            return Reply.Status(404);
        }

        /// <summary>Splits "k=v&amp;k=v"; values are percent-decoded as UTF-8 ('+' is a space only in a form body).</summary>
        static Dictionary<string, string> Query(string q, bool form)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            foreach (string p in q.Split('&'))
            {
                if (p.Length == 0) continue;
                int i = p.IndexOf('=');
                string k = i < 0 ? p : p.Substring(0, i), v = i < 0 ? "" : p.Substring(i + 1);
                if (form) v = v.Replace('+', ' ');
                d[k] = Decode(v);
            }
            return d;
        }

        /// <summary>Percent-decodes as UTF-8; a "%" without two hex digits is dropped.</summary>
        static string Decode(string v)
        {
            List<byte> b = new List<byte>();
            for (int i = 0; i < v.Length; i++)
            {
                int x;
                if (v[i] != '%') b.AddRange(Encoding.UTF8.GetBytes(v[i].ToString()));
                else if (i + 2 < v.Length && int.TryParse(v.Substring(i + 1, 2), System.Globalization.NumberStyles.HexNumber, null, out x))
                {
                    b.Add((byte)x);
                    i += 2;
                }
            }
            return Encoding.UTF8.GetString(b.ToArray());
        }
    }

    /// <summary>One HTTP answer.</summary>
    public class Reply
    {
        public int code = 200;
        public string type = "application/octet-stream";
        public byte[] body = new byte[0];

        public static Reply Status(int code) { return new Reply { code = code, type = "text/plain", body = Encoding.ASCII.GetBytes(code + "\n") }; }
        public static Reply Json(string json) { return new Reply { type = "application/json; charset=utf-8", body = Encoding.UTF8.GetBytes(json) }; }
        public static Reply Bytes(byte[] b, string type) { return new Reply { type = type, body = b }; }
    }
}
