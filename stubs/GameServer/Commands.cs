// Stand-in for the game server's command handlers: answers each "<name>.privilix?..." command of
// the game (replies as the *Interface.ConvertData methods read them) from the master data and the player state, and changes the state as the
// command says (silver spent, story owned, ticket used, reward claimed, name saved, ...). It never
// charges money: silver comes only from item delivery of a transaction the store stand-in completed.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Commands
    {
        const int ERR_LOGIN = 1, ERR_REQUEST = 2, ERR_SHORT = 3, ERR_REFUSED = 4, ERR_TRANSACTION = 5;

        /// <summary>Runs one command and returns the reply's JSON text; the state is saved after it.</summary>
        public static string Run(string name, Dictionary<string, string> q)
        {
            JsonObject r = new JsonObject { ["errorcode"] = 0, ["errormsg"] = "" };
            JsonObject user = null;
            string uid = Arg(q, "uid");
            if (name != "login" && (uid.Length == 0 || (user = Users[uid] as JsonObject) == null))
            {
                Fail(r, ERR_LOGIN, "ログインに失敗しました。");
                return Store.Text(r);
            }
            switch (name)
            {
                case "login": Login(q, r); break;
                case "getMast": foreach (var kv in Store.Data["master"].AsObject()) r[kv.Key] = kv.Value.DeepClone(); break;
                case "getProduct": r["prodlist"] = Store.Data["products"].DeepClone(); break;
                case "setName": SetName(user, q, r); break;
                case "setAddress": user["address"] = Arg(q, "address"); user["magflg"] = Int(q, "magflg"); break;
                case "setStorySave": SetStorySave(user, q, r); break;
                case "getUser": GetUser(user, r); break;
                case "getReward": GetReward(user, q, r); break;
                case "trialRead": TrialRead(user, q, r); break;
                case "storyRead": StoryRead(user, q, r); break;
                case "storyBuy": StoryBuy(user, q, r); break;
                case "getStoryInfo": GetStoryInfo(user, r); break;
                case "getDL": GetDL(user, q, r); break;
                case "completeDL": Obj(user, "downloads")[Int(q, "type") + "/" + Arg(q, "name")] = DateTime.Now.ToString("s"); break;
                case "getCpTarget": Obj(user, "cptarget")[Arg(q, "kind")] = DateTime.Now.ToString("s"); break;
                case "buyItem": BuyItem(user, q, r); break;
                case "itemDelivery": ItemDelivery(user, uid, q, r); break;
                default: Fail(r, ERR_REQUEST, "予期せぬエラーが発生しました。"); break;
            }
            Store.Save();
            return Store.Text(r);
        }

        static JsonObject Users { get { return Store.State["users"].AsObject(); } }

        /// <summary>Makes the reply an error reply: the common fields only.</summary>
        static void Fail(JsonObject r, int code, string msg)
        {
            r.Clear();
            r["errorcode"] = code;
            r["errormsg"] = msg;
        }

        static string Arg(Dictionary<string, string> q, string k) { string v; return q.TryGetValue(k, out v) ? v : ""; }
        static int Int(Dictionary<string, string> q, string k) { int v; return int.TryParse(Arg(q, k), out v) ? v : 0; }
        static int Int(JsonNode n) { return n == null ? 0 : n.GetValue<int>(); }
        static JsonObject Obj(JsonObject o, string k) { if (o[k] == null) o[k] = new JsonObject(); return o[k].AsObject(); }

        /// <summary>
        /// One uid a player. The HSP ticket names the player by its part before the first '-' (the member
        /// number, as the platform would tell on checking the ticket); a ticket without one, or none (HSP
        /// not logged in), is the one local player.
        /// </summary>
        static void Login(Dictionary<string, string> q, JsonObject r)
        {
            JsonObject players = Store.State["players"].AsObject();
            string ticket = Arg(q, "ticket");
            string member = ticket.IndexOf('-') > 0 ? ticket.Substring(0, ticket.IndexOf('-')) : "";
            string uid = (string)players[member];
            if (uid == null)
            {
                uid = Int(Store.State["nextuid"]).ToString();
                Store.State["nextuid"] = Int(Store.State["nextuid"]) + 1;
                players[member] = uid;
                JsonObject u = Store.Data["player"].DeepClone().AsObject();
                u["id"] = uid;
                Users[uid] = u;
            }
            StampLoginBonus(Users[uid].AsObject());
            r["uid"] = uid;
        }

        /// <summary>The first login of a day stamps the card; a stamp with a bonus in the master's round waits to be claimed.</summary>
        static void StampLoginBonus(JsonObject user)
        {
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            if ((string)user["lastlogin"] == today) return;
            user["lastlogin"] = today;
            JsonArray rounds = Store.Data["master"]["loginbonusmst"] as JsonArray;
            if (rounds == null || rounds.Count == 0) return;
            int stamp = Int(user["stamp"]) % Math.Max(1, Int(rounds[0]["roundsize"])) + 1;
            user["stamp"] = stamp;
            if (user["bonus"] == null) user["bonus"] = new JsonArray();
            foreach (JsonNode b in rounds[0]["loginbonuslist"].AsArray())
                if (Int(b["stampcnt"]) == stamp)
                    user["bonus"].AsArray().Add(new JsonObject { ["stampcnt"] = stamp, ["bonusid"] = Int(b["bonusid"]) });
        }

        /// <summary>Names: both required, at most 4 characters each (TEXTDefine.NAME_*).</summary>
        static void SetName(JsonObject user, Dictionary<string, string> q, JsonObject r)
        {
            string last = Arg(q, "lastname"), first = Arg(q, "firstname");
            if (last.Length == 0 || first.Length == 0) { Fail(r, ERR_REQUEST, "苗字、名前は必ず入力して下さい。"); return; }
            if (last.Length > 4 || first.Length > 4) { Fail(r, ERR_REQUEST, "5文字以上に設定できません。"); return; }
            user["lastname"] = last;
            user["firstname"] = first;
            if (Arg(q, "invcode").Length > 0 && user["invcode"] == null) user["invcode"] = Arg(q, "invcode");
        }

        static void SetStorySave(JsonObject user, Dictionary<string, string> q, JsonObject r)
        {
            string sid = Arg(q, "sid");
            if (Story(sid) == null) { Fail(r, ERR_REQUEST, "予期せぬエラーが発生しました。"); return; }
            Obj(user, "saves")[sid] = new JsonObject
            {
                ["epno"] = Int(q, "epno"), ["ptno"] = Int(q, "ptno"), ["brno"] = Int(q, "brno"), ["stch"] = Arg(q, "stch"),
                ["isrd"] = Int(q, "isrd"), ["clrd"] = Int(q, "clrd"), ["route"] = Arg(q, "route")
            };
            if (Int(q, "isrd") == 1 && Obj(user, "read")[sid] == null) Obj(user, "read")[sid] = -1;
        }

        static void GetUser(JsonObject user, JsonObject r)
        {
            JsonObject u = new JsonObject();
            foreach (string k in new[] { "id", "lastname", "firstname", "silver", "ticket", "point", "tryalcnt", "tutorialflg" })
                u[k] = user[k].DeepClone();
            r["user"] = u;
            JsonArray mission = new JsonArray(), clear = new JsonArray(), bonus = new JsonArray();
            foreach (JsonNode m in Store.Data["missions"].AsArray())
            {
                string state = (string)Obj(user, "missions")[Int(m["missionid"]).ToString()];
                if (state == "claimed") continue;
                mission.Add(new JsonObject
                {
                    ["missionid"] = Int(m["missionid"]), ["storyid"] = (string)m["storyid"] ?? "", ["chapter"] = (string)m["chapter"] ?? "",
                    ["part"] = (string)m["part"] ?? "", ["rewardlist"] = m["rewardlist"].DeepClone()
                });
                if (state == "cleared") clear.Add(new JsonObject { ["missionid"] = Int(m["missionid"]) });
            }
            if (user["bonus"] != null)
                foreach (JsonNode b in user["bonus"].AsArray())
                {
                    JsonObject e = Store.Data["loginbonus"][Int(b["bonusid"]).ToString()].DeepClone().AsObject();
                    e.Remove("item");
                    e["stampcnt"] = Int(b["stampcnt"]);
                    e["bonusid"] = Int(b["bonusid"]);
                    bonus.Add(e);
                }
            r["mission"] = mission;
            r["clear"] = clear;
            r["login"] = new JsonArray(new JsonObject { ["list"] = bonus });
        }

        /// <summary>kind 0: a mission's reward (once; a mission with an "on" event only after it cleared); kind 1: a waiting login bonus.</summary>
        static void GetReward(JsonObject user, Dictionary<string, string> q, JsonObject r)
        {
            int no = Int(q, "no");
            JsonNode item = null;
            if (Int(q, "kind") == 0)
            {
                JsonObject states = Obj(user, "missions");
                foreach (JsonNode m in Store.Data["missions"].AsArray())
                    if (Int(m["missionid"]) == no && (string)states[no.ToString()] != "claimed" && (m["on"] == null || (string)states[no.ToString()] == "cleared"))
                        item = m["item"];
                if (item != null) states[no.ToString()] = "claimed";
            }
            else if (user["bonus"] != null)
            {
                foreach (JsonNode b in user["bonus"].AsArray())
                    if (Int(b["stampcnt"]) == no && Int(b["bonusid"]) == Int(q, "bonusid"))
                    {
                        item = Store.Data["loginbonus"][Int(b["bonusid"]).ToString()]["item"];
                        user["bonus"].AsArray().Remove(b);
                        break;
                    }
            }
            if (item == null) { Fail(r, ERR_REFUSED, "報酬を受け取れません。"); return; }
            int type = Int(item["itemtype"]), cnt = Int(item["cnt"]);
            string id = (string)item["itemid"];
            if (type == 8) user["tryalcnt"] = Int(user["tryalcnt"]) + cnt;
            else if (type == 7) user[id == "0" ? "ticket" : "point"] = Int(user[id == "0" ? "ticket" : "point"]) + cnt;
            else Obj(user, "items")[type + "/" + id] = Int(Obj(user, "items")[type + "/" + id]) + cnt;
            r["item"] = item.DeepClone();
            r["user"] = new JsonObject { ["ticket"] = Int(user["ticket"]), ["point"] = Int(user["point"]) };
            r["update_item_cache"] = type != 7 && type != 8;
        }

        /// <summary>Missions whose "on" event (and storyid, if named) this is, newly cleared. Missions without "on" are
        /// story missions the game finds itself by storyid/chapter/part (UIUtil.GetStoryMissionID).</summary>
        static JsonArray Clear(JsonObject user, string on, string sid)
        {
            JsonArray ids = new JsonArray();
            JsonObject states = Obj(user, "missions");
            foreach (JsonNode m in Store.Data["missions"].AsArray())
            {
                string id = Int(m["missionid"]).ToString();
                if ((string)m["on"] == on && (m["storyid"] == null || (string)m["storyid"] == sid) && states[id] == null)
                {
                    states[id] = "cleared";
                    ids.Add(Int(m["missionid"]));
                }
            }
            return ids;
        }

        /// <summary>A ticket read: the story must be read with a ticket, and one ticket is used.</summary>
        static void TrialRead(JsonObject user, Dictionary<string, string> q, JsonObject r)
        {
            string sid = Arg(q, "sid");
            if (Story(sid) == null || Possession(user, sid) != Code("ticketOn")) { Fail(r, ERR_REFUSED, "物語券で読めないストーリーです。"); return; }
            if (Int(user["tryalcnt"]) <= 0) { Fail(r, ERR_SHORT, "物語券が不足しています。"); return; }
            user["tryalcnt"] = Int(user["tryalcnt"]) - 1;
            Obj(user, "trial")[sid] = Int(q, "epno") + "/" + Int(q, "ptno");
            r["missionidlist"] = Clear(user, "trialRead", sid);
        }

        /// <summary>A story read to its end.</summary>
        static void StoryRead(JsonObject user, Dictionary<string, string> q, JsonObject r)
        {
            string sid = Arg(q, "sid");
            if (Story(sid) == null) { Fail(r, ERR_REQUEST, "予期せぬエラーが発生しました。"); return; }
            Obj(user, "read")[sid] = Int(q, "state");
            Clear(user, "storyRead", sid);
        }

        /// <summary>Buys one offered sale entry of a story with silver (a ticket entry needs a ticket and costs none).</summary>
        static void StoryBuy(JsonObject user, Dictionary<string, string> q, JsonObject r)
        {
            string sid = Arg(q, "sid");
            JsonNode sale = null;
            foreach (JsonNode e in Offered(user, sid))
                if (Int(e["saletype"]) == Int(q, "saletype")) sale = e;
            if (sale == null) { Fail(r, ERR_REFUSED, "購入できません。"); return; }
            int cost = Math.Min(Int(sale["price"]), Int(sale["listprice"]));
            if ((string)sale["gives"] == "ticketOn" && Int(user["tryalcnt"]) <= 0) { Fail(r, ERR_SHORT, "物語券が不足しています。"); return; }
            if (Int(user["silver"]) < cost) { Fail(r, ERR_SHORT, "金が不足しています。購入してください。"); return; }
            int before = Possession(user, sid);
            user["silver"] = Int(user["silver"]) - cost;
            Obj(user, "possession")[sid] = Code((string)sale["gives"]);
            List<JsonNode> left = Offered(user, sid);
            r["silver"] = Int(user["silver"]);
            r["possessiontype"] = Possession(user, sid) == before ? -1 : Possession(user, sid);
            r["selltype"] = left.Count > 0 ? Int(left[0]["saletype"]) : -1;
            r["price"] = left.Count > 0 ? Int(left[0]["price"]) : -1;
            r["label"] = left.Count > 0 ? (string)left[0]["label"] : "";
            r["listprice"] = left.Count > 0 ? Int(left[0]["listprice"]) : -1;
            r["missionidlist"] = Clear(user, "storyBuy", sid);
        }

        /// <summary>Every story's possession and offered sale list; the shop items.</summary>
        static void GetStoryInfo(JsonObject user, JsonObject r)
        {
            JsonArray info = new JsonArray();
            foreach (JsonNode t in Store.Data["master"]["storymst"].AsArray())
                foreach (JsonNode s in t["storylist"].AsArray())
                {
                    string sid = (string)s["storyid"];
                    JsonArray list = new JsonArray();
                    foreach (JsonNode e in Offered(user, sid))
                        list.Add(new JsonObject { ["label"] = (string)e["label"], ["listprice"] = Int(e["listprice"]), ["price"] = Int(e["price"]), ["saletype"] = Int(e["saletype"]) });
                    info.Add(new JsonObject { ["storyid"] = sid, ["possessiontype"] = Possession(user, sid), ["salelist"] = list });
                }
            r["storyinfo"] = info;
            r["iteminfo"] = Store.Data["items"].DeepClone();
        }

        /// <summary>
        /// The URL of a pack under the download host's pack/ folder. A story pack needs the story owned (or
        /// free) and adds its voice folder when owned voiced; an entry that "needs" a story needs it owned.
        /// </summary>
        static void GetDL(JsonObject user, Dictionary<string, string> q, JsonObject r)
        {
            string name = Arg(q, "name"), ver = "1", needs = null, url = name;
            if (name.Length == 0 || name.Contains("..") || name.Contains("+") || !System.IO.Directory.Exists(System.IO.Path.Combine(Files.Root, "pack", name)))
            {
                Fail(r, ERR_REFUSED, "ダウンロードできません。"); return;
            }
            JsonNode story = Story(name);
            if (story != null)
            {
                ver = (string)story["ver"];
                needs = name;
                if (Possession(user, name) == Code("voiceOn") && System.IO.Directory.Exists(System.IO.Path.Combine(Files.Root, "pack", name + "_voice")))
                    url = name + "+" + name + "_voice";
            }
            foreach (string table in new[] { "voice", "cd", "film" })
                foreach (JsonNode c in Store.Data["master"][table + "mst"].AsArray())
                    foreach (JsonNode e in c[table + "list"].AsArray())
                        if ((string)e[table + "id"] == name)
                        {
                            ver = (string)e["ver"];
                            needs = (string)e["needs"];
                        }
            if (needs != null && Possession(user, needs) == Code("none") && Offered(user, needs).Count > 0)
            {
                Fail(r, ERR_REFUSED, "購入後にダウンロードできます。"); return;
            }
            r["url"] = Server.DL_URL + "pack/" + url + ".zip";
            r["ver"] = ver;
        }

        /// <summary>Buys a shop item (8 = story tickets) with silver.</summary>
        static void BuyItem(JsonObject user, Dictionary<string, string> q, JsonObject r)
        {
            JsonNode item = null;
            foreach (JsonNode i in Store.Data["items"].AsArray())
                if (Int(i["itemid"]) == Int(q, "itemid") && Int(i["selltype"]) == Int(q, "selltype")) item = i;
            if (item == null) { Fail(r, ERR_REFUSED, "購入できません。"); return; }
            if (Int(user["silver"]) < Int(item["price"])) { Fail(r, ERR_SHORT, "金が不足しています。購入してください。"); return; }
            user["silver"] = Int(user["silver"]) - Int(item["price"]);
            if (Int(item["itemid"]) == 8) user["tryalcnt"] = Int(user["tryalcnt"]) + Int(item["sellcnt"]);
            else Obj(user, "items")["0/" + Int(item["itemid"])] = Int(Obj(user, "items")["0/" + Int(item["itemid"])]) + Int(item["sellcnt"]);
            r["tryalcnt"] = Int(item["itemid"]) == 8 ? Int(item["sellcnt"]) : 0;
        }

        /// <summary>Credits, once, the silver of a transaction the store stand-in completed (Server.Paid).</summary>
        static void ItemDelivery(JsonObject user, string uid, Dictionary<string, string> q, JsonObject r)
        {
            string tid = Arg(q, "tid");
            string product = (string)Store.State["paid"][tid];
            if (product == null) { Fail(r, ERR_TRANSACTION, "購入に失敗しました。"); return; }
            if (Store.State["delivered"][tid] != null) { Fail(r, ERR_TRANSACTION, "配信済みです。"); return; }
            foreach (JsonNode p in Store.Data["products"].AsArray())
                if ((string)p["productid"] == product)
                {
                    user["silver"] = Int(user["silver"]) + Int(p["value"]);
                    Store.State["delivered"][tid] = uid;
                    return;
                }
            Fail(r, ERR_TRANSACTION, "購入に失敗しました。");
        }

        /// <summary>A story's storylist entry in the master data, or null.</summary>
        static JsonNode Story(string sid)
        {
            foreach (JsonNode t in Store.Data["master"]["storymst"].AsArray())
                foreach (JsonNode s in t["storylist"].AsArray())
                    if ((string)s["storyid"] == sid) return s;
            return null;
        }

        /// <summary>A COMMDefine.StoryPurchase value by its name in the data file's "possession" table.</summary>
        static int Code(string name) { return Int(Store.Data["possession"][name]); }

        static int Possession(JsonObject user, string sid) { return Int(Obj(user, "possession")[sid]); }

        /// <summary>
        /// The sale entries offered for a story now: an entry "for" a possession only to its owner (the voice
        /// upgrade of the unvoiced edition); the others while the story is not owned or read with tickets.
        /// </summary>
        static List<JsonNode> Offered(JsonObject user, string sid)
        {
            List<JsonNode> list = new List<JsonNode>();
            JsonArray sales = Store.Data["sales"][sid] as JsonArray;
            int p = Possession(user, sid);
            if (sales != null)
                foreach (JsonNode e in sales)
                    if (e["for"] != null ? p == Code((string)e["for"]) : p == Code("none") || p == Code("ticketOn"))
                        list.Add(e);
            return list;
        }
    }
}
