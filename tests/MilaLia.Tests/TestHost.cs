using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using EVDANO.Hsp;
using PrileLin;
using UnityEngine;
using Xunit;

// The engine stand-in, the game's singletons and the save-data folder are process-wide: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MilaLia.Tests
{
    [CollectionDefinition("Engine", DisableParallelization = true)]
    public class EngineCollection
    {
    }

    /// <summary>
    /// What the Player sets up before the game starts: the GameServer stand-in with the game's HTTP
    /// pointed at it, and the object the sounds hang on. The game's HTTP client keeps the first proxy
    /// it sees, so this one is in place before any test; a test may point Target at a server of its
    /// own and put it back. Loopback addresses are never proxied. Below: the helpers the tests share.
    /// </summary>
    internal sealed class TestHost : IWebProxy
    {
        internal static Uri Target;

        [ModuleInitializer]
        internal static void Install()
        {
            string dir = Path.Combine(Path.GetTempPath(), "milalia_tests_" + Guid.NewGuid().ToString("N"));
            Application.persistentDataPath = Path.Combine(dir, "save");
            // The sign-in stand-in keeps its transfer codes beside this state.
            Environment.SetEnvironmentVariable("MILALIA_SERVER_STATE", Path.Combine(dir, "server", "state.json"));
            GameServer.Server.Start();
            Target = new Uri(GameServer.Server.ProxyUrl);
            HttpClient.DefaultProxy = new TestHost();
            Environment.SetEnvironmentVariable("MILALIA_TRUSTED_CERT", GameServer.Server.Certificate.ExportCertificatePem());
            new GameObject("LoadSoundObject");
        }

        /// <summary>What the screen shows: EngineHost.Dump's lines.</summary>
        internal static string Screen()
        {
            StringWriter w = new StringWriter();
            EngineHost.Dump(w);
            return w.ToString();
        }

        /// <summary>Runs off the touches an earlier test left and starts the touch input afresh.</summary>
        internal static void ResetInput()
        {
            while (EngineHost.InputPending)
            {
                EngineHost.Frame();
            }
            NATouch.Initialize();
        }

        /// <summary>Empty save data in dir (with server, the server stand-in's player state there too) and no server replies.</summary>
        internal static void NewData(string dir, bool server)
        {
            Application.persistentDataPath = dir;
            if (server)
            {
                GameServer.Server.Start(Path.Combine(dir, "server", "state.json"));
            }
            NAFileSave.Inst().Release();
            NAFileSave.Inst().LoadInit();
            DataBase.Inst().Release();
        }

        /// <summary>Drops the save data and the server replies, and deletes dir.</summary>
        internal static void EndData(string dir)
        {
            NAFileSave.Inst().Release();
            DataBase.Inst().Release();
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>Starts HSP once a run, as the splash scene does, and logs in.</summary>
        internal static void HspLogin()
        {
            if (HSPCore.GetInstance() == null)
            {
                HSPUnityPlugin.ObjectName = "TestHost";
                NAHsp.Init();
            }
            NAHsp.Login(false);
        }

        /// <summary>Sends the command set up before and waits for its reply; returns its error code.</summary>
        internal static int Send(DataBase.Type type)
        {
            DataBase.Inst().Access(type);
            for (int i = 0; i < 500 && !DataBase.Inst().IsDone(); i++)
            {
                Thread.Sleep(10);
            }
            return DataBase.Inst().ErrorCode();
        }

        /// <summary>Sends start-up commands (Login, Master, User, StoryInfo) as the splash scene does; each must succeed.</summary>
        internal static void Start(params DataBase.Type[] types)
        {
            foreach (DataBase.Type type in types)
            {
                switch (type)
                {
                    case DataBase.Type.Login: DataBase.Inst().Login().Command(0); break;
                    case DataBase.Type.Master: DataBase.Inst().Master().Command(0); break;
                    case DataBase.Type.User: DataBase.Inst().User().Command(0); break;
                    case DataBase.Type.StoryInfo: DataBase.Inst().StoryInfo().Command(0); break;
                }
                Assert.Equal(0, Send(type));
            }
        }

        /// <summary>Frames as main runs them: the scenes, the engine, then NAUtil.Proc; in real time, for the network.</summary>
        internal static void Run(SceneMng mng, int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                mng.Proc();
                EngineHost.Frame();
                NAUtil.Proc();
                Thread.Sleep(1);
            }
        }

        /// <summary>Runs frames until done (at most 3000).</summary>
        internal static void Until(SceneMng mng, Func<bool> done)
        {
            for (int i = 0; i < 3000 && !done(); i++)
            {
                Run(mng, 1);
            }
            Assert.True(done(), Screen());
        }

        /// <summary>Runs frames until the scene has started since log line from, then 40 more to fade it in.</summary>
        internal static void WaitScene(SceneMng mng, int from, string name)
        {
            Until(mng, () => EngineHost.LogSince(from).Contains("[Scene] " + name));
            Run(mng, 40);
        }

        /// <summary>Taps the middle of the first shown object whose dump line matches pattern; false when none does.</summary>
        internal static bool Tap(string pattern)
        {
            foreach (string line in Screen().Split('\n'))
            {
                Match m = Regex.Match(line, @"pos=\((\d+),(\d+)\) size=\((\d+)x(\d+)\)");
                if (m.Success && Regex.IsMatch(line, pattern))
                {
                    EngineHost.Tap(int.Parse(m.Groups[1].Value) + int.Parse(m.Groups[3].Value) / 2, int.Parse(m.Groups[2].Value) + int.Parse(m.Groups[4].Value) / 2);
                    return true;
                }
            }
            return false;
        }

        public ICredentials Credentials { get; set; }
        public Uri GetProxy(Uri destination) { return Target; }
        public bool IsBypassed(Uri host) { return host.IsLoopback; }
    }
}
