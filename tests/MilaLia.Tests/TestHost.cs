using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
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
    /// own and put it back. Loopback addresses are never proxied.
    /// </summary>
    internal sealed class TestHost : IWebProxy
    {
        internal static Uri Target;

        [ModuleInitializer]
        internal static void Install()
        {
            string dir = Path.Combine(Path.GetTempPath(), "milalia_tests_" + Guid.NewGuid().ToString("N"));
            Application.persistentDataPath = Path.Combine(dir, "save");
            GameServer.Server.Start(Path.Combine(dir, "server", "state.json"));
            Target = new Uri(GameServer.Server.ProxyUrl);
            HttpClient.DefaultProxy = new TestHost();
            new GameObject("LoadSoundObject");
        }

        public ICredentials Credentials { get; set; }
        public Uri GetProxy(Uri destination) { return Target; }
        public bool IsBypassed(Uri host) { return host.IsLoopback; }
    }
}
