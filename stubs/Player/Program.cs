// The host: does what the Unity player does for the game's root behaviour (creates it, calls Start,
// then Update and OnGUI once a frame, OnApplicationPause, OnDestroy), feeds touches and keyboard text
// from an input script, prints the log, and starts the GameServer stand-in and points the game's HTTP
// at it.
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        /// <summary>Frames an `until` runs at most unless it names its own cap.</summary>
        const int UNTIL_CAP = 3600;

        public static int Main(string[] args)
        {
            string className = "main";
            string script = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--class" && i + 1 < args.Length) className = args[++i];
                else if (args[i] == "--data" && i + 1 < args.Length) Environment.SetEnvironmentVariable("MILALIA_DATA_PATH", args[++i]);
                else script = args[i];
            }

            int port = GameServer.Server.Start();
            Environment.SetEnvironmentVariable("http_proxy", GameServer.Server.ProxyUrl);
            Environment.SetEnvironmentVariable("HTTP_PROXY", GameServer.Server.ProxyUrl);
            Environment.SetEnvironmentVariable("https_proxy", GameServer.Server.ProxyUrl);
            // The phone trusts the stand-in's certificate as it trusts the real server's.
            Environment.SetEnvironmentVariable("MILALIA_TRUSTED_CERT", GameServer.Server.Certificate.ExportCertificatePem());
            Console.WriteLine("[Player] game server stand-in on 127.0.0.1:" + port + ", save data in " + Application.persistentDataPath);

            TextReader input = script == null || script == "-" ? Console.In : new StreamReader(script);
            System.Reflection.Assembly.Load("MilaLia");
            // The game's Unity scene held the object the sounds hang on.
            new GameObject("LoadSoundObject");
            if (className != "main")
            {
                // The HSP sample's scene held the plugin's callback object (the game's splash scene makes its own).
                new GameObject("HSPCallbackObject");
                EVDANO.Hsp.HSPUnityPlugin.ObjectName = "HSPCallbackObject";
            }
            EngineHost.Boot(className);
            EngineHost.Frame();
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                if (!Run(line)) break;
            }
            EngineHost.Shutdown();
            GameServer.Server.Stop();
            return 0;
        }

        /// <summary>Runs one input-script line; false ends the run.</summary>
        static bool Run(string line)
        {
            string[] w = line.Split(new[] { ' ' }, 2);
            string rest = w.Length > 1 ? w[1].Trim() : "";
            switch (w[0])
            {
                case "wait":
                    Frames(rest.Length > 0 ? int.Parse(rest) : 1);
                    break;
                case "until":
                    Until(rest);
                    break;
                case "tap":
                    {
                        float[] p = Numbers(rest, 2);
                        EngineHost.Tap(p[0], p[1]);
                        while (EngineHost.InputPending) Frames(1);
                        Frames(1);
                        break;
                    }
                case "drag":
                    {
                        float[] p = Numbers(rest, 4);
                        EngineHost.Drag(p[0], p[1], p[2], p[3]);
                        while (EngineHost.InputPending) Frames(1);
                        Frames(1);
                        break;
                    }
                case "type":
                    if (!EngineHost.Type(rest)) Console.WriteLine("[Player] no keyboard is open");
                    Frames(1);
                    break;
                case "pause":
                    EngineHost.Pause(true);
                    break;
                case "resume":
                    EngineHost.Pause(false);
                    Frames(1);
                    break;
                case "dump":
                    Console.WriteLine("---- dump at frame " + Time.frameCount);
                    EngineHost.Dump(Console.Out);
                    Console.WriteLine("----");
                    break;
                case "quit":
                    return false;
                default:
                    Console.WriteLine("[Player] unknown line: " + line);
                    break;
            }
            return true;
        }

        static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                EngineHost.Frame();
                // Network and file work run in real time: give them a moment each frame.
                Thread.Sleep(2);
            }
        }

        /// <summary>`until TEXT` or `until N TEXT`: frames until a new log line holds TEXT, at most N (default UNTIL_CAP).</summary>
        static void Until(string rest)
        {
            int cap = UNTIL_CAP;
            string[] w = rest.Split(new[] { ' ' }, 2);
            int n;
            if (w.Length == 2 && int.TryParse(w[0], out n)) { cap = n; rest = w[1]; }
            int from = EngineHost.LogCount;
            for (int i = 0; i < cap; i++)
            {
                Frames(1);
                foreach (string l in EngineHost.LogSince(from))
                    if (l.Contains(rest)) return;
                from = EngineHost.LogCount;
            }
            Console.WriteLine("[Player] until: \"" + rest + "\" not seen in " + cap + " frames");
        }

        static float[] Numbers(string s, int count)
        {
            string[] w = s.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            float[] r = new float[count];
            for (int i = 0; i < count; i++) r[i] = float.Parse(w[i], CultureInfo.InvariantCulture);
            return r;
        }
    }
}
