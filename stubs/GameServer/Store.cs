// Stand-in for the game server's database: the master data and the initial player come from
// data/server.json; the players' state (uids, silver, tickets, stories owned, missions, names, saves,
// delivered transactions) is kept in the state file and written after every command.
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Store
    {
        public static string DataDir { get; private set; }
        public static string StateFile { get; private set; }
        /// <summary>data/server.json: master, products, sales, items, missions, login bonuses, player (the initial state).</summary>
        public static JsonObject Data { get; private set; }
        /// <summary>The state file: nextuid, players (member part of the HSP ticket to uid), users (uid to player), paid and delivered transactions.</summary>
        public static JsonObject State { get; private set; }

        static readonly JsonSerializerOptions s_opt = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static void Load(string dataDir, string stateFile)
        {
            DataDir = dataDir;
            StateFile = Path.GetFullPath(stateFile);
            Data = JsonNode.Parse(File.ReadAllText(Path.Combine(dataDir, "server.json"))).AsObject();
            State = File.Exists(StateFile) ? JsonNode.Parse(File.ReadAllText(StateFile)).AsObject()
                : new JsonObject { ["nextuid"] = 1001, ["players"] = new JsonObject(), ["users"] = new JsonObject(), ["paid"] = new JsonObject(), ["delivered"] = new JsonObject() };
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(StateFile));
            File.WriteAllText(StateFile, State.ToJsonString(s_opt));
        }

        /// <summary>JSON text of a reply, non-ASCII kept as is.</summary>
        public static string Text(JsonNode n) { return n.ToJsonString(new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }); }
    }
}
