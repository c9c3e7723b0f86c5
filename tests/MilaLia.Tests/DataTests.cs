using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

namespace MilaLia.Tests
{
    /// <summary>The game's server commands through DataBase and NADB, answered by a small local server.</summary>
    public class DataTests : IDisposable
    {
        // --- a tiny HTTP server on 127.0.0.1 that the engine's HTTP reaches as its proxy ---
        static readonly TcpListener s_listener;
        /// <summary>
        /// Static, so counts add up across every test in the class. Keys are paths without the
        /// query.
        /// </summary>
        static readonly ConcurrentDictionary<string, int> s_hits = new ConcurrentDictionary<string, int>();
        /// <summary>
        /// Volatile because the connection tasks read it while a test thread replaces it.
        /// </summary>
        static volatile Func<string, string> s_reply;   // path and query -> body, null = HTTP 500

        static DataTests()
        {
            // Port 0 lets the system pick a free port; one listener serves the whole class.
            s_listener = new TcpListener(IPAddress.Loopback, 0);
            s_listener.Start();
            Task.Run(Serve);
            // Started and stopped at once, so its endpoint names a port with nothing behind it.
            s_closed = new TcpListener(IPAddress.Loopback, 0);
            s_closed.Start();
            s_closed.Stop();
        }

        /// <summary>A port nothing listens on.</summary>
        static readonly TcpListener s_closed;

        /// <summary>
        /// Field initialisers run before the constructor body, so this holds the Target from before
        /// this class changes it, and Dispose puts it back.
        /// </summary>
        private readonly Uri m_proxy = TestHost.Target;

        public DataTests()
        {
            TestHost.Target = new Uri("http://127.0.0.1:" + ((IPEndPoint)s_listener.LocalEndpoint).Port);
        }

        public void Dispose()
        {
            TestHost.Target = m_proxy;
        }

        static async Task Serve()
        {
            while (true)
            {
                TcpClient c = await s_listener.AcceptTcpClientAsync();
                _ = Task.Run(() =>
                {
                    using (c)
                    {
                        Stream s = c.GetStream();
                        StreamReader r = new StreamReader(s, Encoding.ASCII);
                        // Through a proxy the request line carries an absolute URL for http, but
                        // only host:port for a CONNECT.
                        string target = r.ReadLine().Split(' ')[1];
                        // Skips the headers up to the blank line; the request body, if any, is
                        // never read.
                        while (r.ReadLine().Length > 0) { }
                        if (!target.StartsWith("http"))
                        {
                            // A CONNECT tunnel for an https URL, answered with the server stand-in's certificate.
                            s.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\n\r\n"));
                            SslStream tls = new SslStream(s);
                            tls.AuthenticateAsServer(GameServer.Server.Certificate);
                            s = tls;
                            r = new StreamReader(s, Encoding.ASCII);
                            // Inside the tunnel the request line has only the path, so the host
                            // comes from the CONNECT target with its port cut off.
                            target = "https://" + target.Split(':')[0] + r.ReadLine().Split(' ')[1];
                            while (r.ReadLine().Length > 0) { }
                        }
                        string path = new Uri(target).PathAndQuery;
                        s_hits.AddOrUpdate(path.Split('?')[0], 1, (k, n) => n + 1);
                        string body = s_reply(path);
                        // A .png path gets a real PNG whatever the body, because LoadImage checks
                        // for the signature and at least 24 bytes.
                        byte[] data = body == null ? new byte[0]
                            : path.EndsWith(".png") ? Texture2D.BlankPng(4, 2) : Encoding.UTF8.GetBytes(body);
                        string head = (body == null ? "HTTP/1.1 500 Error" : "HTTP/1.1 200 OK")
                            + "\r\nContent-Length: " + data.Length + "\r\nConnection: close\r\n\r\n";
                        s.Write(Encoding.ASCII.GetBytes(head));
                        s.Write(data);
                    }
                });
            }
        }

        /// <summary>Sends the command set up on type's interface and waits for the reply.</summary>
        static void Send(DataBase.Type type, string body)
        {
            // Set before Access so the request this starts already sees the new reply.
            s_reply = p => body;
            DataBase.Inst().Access(type);
            // Waits at most 500 × 10 ms = 5 s; a timeout is not asserted here and shows as
            // failures in the checks that follow.
            for (int i = 0; i < 500 && !DataBase.Inst().IsDone(); i++) Thread.Sleep(10);
        }

        const string FullMaster = @"{""errorcode"":0,""errormsg"":"""",
""urgentinfo"":{""seq"":1,""date"":""2015-11-12"",""title"":""Urgent"",""caption"":""c"",""url"":""u""},
""normalinfo"":[{""seq"":2,""date"":""d"",""title"":""News"",""caption"":""c"",""url"":""u""}],
""bannerinfo"":[{""dispno"":2,""seq"":1,""id"":"""",""image"":""b1"",""trandispno"":0,""extraprm"":""""},
                {""dispno"":1,""seq"":2,""id"":""x"",""image"":""b2"",""trandispno"":3,""extraprm"":""""}],
""storymst"":[{""storytype"":1,""storylist"":[{""storyid"":""s1"",""scriptfile"":""YKRmai"",""label"":1,""chapterinit"":1,
  ""chaptercnt"":5,""partcnt"":3,""seq"":1,""title"":""T"",""text"":""t"",""caption"":""c"",""icon"":""i"",""charaimg"":""ci"",""newflg"":1,""ver"":""1""}]}],
""gachamst"":[{""gachaid"":""g1"",""seq"":""1"",""name"":""n"",""caption"":""c"",""allcnt"":10,""point"":100,""icon"":""i"",""cardimage"":""ci"",
  ""startdt"":20151101000000,""enddt"":20151201000000,""newflg"":""0"",""itemlist"":[{""itemtype"":1,""itemid"":""a"",""itemimg"":""ai"",""caption"":""c""}]}],
""loginbonusmst"":[{""round"":1,""roundsize"":7,""desc"":""d"",""image"":""i"",""campaign"":""c"",""stillid"":""s"",
  ""loginbonuslist"":[{""stampcnt"":1,""bonusid"":5,""icon"":""i""}]}],
""campaigninfo"":{""caption"":""camp""},
""charactermst"":[{""characterid"":1,""name"":""Yukari"",""collectionimg"":""ci""}],
""stillmst"":[{""characterid"":1,""stilllist"":[{""stillid"":""st1"",""stillname"":""n"",""condition"":"""",""caption"":"""",""image"":"""",""ver"":""1""}]}],
""miterumst"":[{""miteruid"":""m1"",""miteruname"":""n"",""characterid"":""1"",""condition"":"""",""caption"":"""",""image"":""""}],
""filmmst"":[{""characterid"":1,""filmlist"":[{""filmid"":""f1"",""filmname"":""n"",""condition"":"""",""caption"":"""",""image"":"""",""ver"":""1""}]}],
""voicemst"":[{""characterid"":1,""voicelist"":[{""voiceid"":""YKRvo01"",""voicename"":""Morning"",""condition"":"""",""caption"":"""",""image"":"""",""ver"":""1""}]}],
""cdmst"":[{""characterid"":1,""cdlist"":[{""cdid"":""YKRcd01"",""cdname"":""CD"",""condition"":"""",""caption"":"""",""image"":"""",""ver"":""1""}]}],
""moviemst"":[{""movieid"":""mv1"",""moviename"":""n"",""characterid"":1,""condition"":"""",""caption"":"""",""image"":""""}],
""tipsmst"":[{""seq"":3,""caption"":""tip""}],
""invcodectrlmst"":{""dispflg"":1,""msg"":""inv""},
""prodsellctrlmst"":{""flg"":0,""msg"":""stopped""},
""worddictionarymst"":[{""initial"":""A"",""name"":""a1"",""furigana"":""f"",""description"":""x""},
  {""initial"":""A"",""name"":""a2"",""furigana"":""f"",""description"":""y""},{""initial"":""B"",""name"":""b1"",""furigana"":""f"",""description"":""z""}]}";

        [Fact]
        public void MasterReplyFillsEveryTableAndALaterReplyDropsTheMissingOnes()
        {
            MasterInterface master = DataBase.Inst().Master();
            master.Command(0);
            Assert.StartsWith("getMast.privilix?uid=&ticket=", master.Command());
            Assert.EndsWith("&kind=0", master.Command());
            Send(DataBase.Type.Master, FullMaster);

            Assert.Equal(0, DataBase.Inst().ErrorCode());
            Assert.Equal("Urgent", master.UrgentInfo().title);
            Assert.Equal("News", master.Info()[0].title);
            // Banners stay in reply order, not dispno order, and an empty id comes back as null.
            Assert.Null(master.Banner()[0].id);
            Assert.Equal("b2", master.Banner()[1].imagepass);
            Assert.Equal(5, master.Story()[0].storyList["s1"].chaptercnt);
            Assert.Equal(20151201000000L, master.Gacha()["g1"].enddt);
            // Keyed by round, so round 1 is at key 1.
            Assert.Equal(5, master.LoginBonus()[1].bounus[0].bonusid);
            Assert.Empty(master.LoginBonus()[1].bonusopen);
            Assert.Equal("camp", master.Campain().caption);
            Assert.Equal("Yukari", master.Chara()[0].name);
            // Keyed by characterid, here 1.
            Assert.Equal("st1", master.Still()[1].list[0].id);
            Assert.Equal(1, master.Miteru()[0].characterid);
            Assert.Equal("f1", master.Film()[1].list[0].id);
            Assert.Equal("Morning", master.Voice()[1].list[0].name);
            Assert.Equal("YKRcd01", master.CD()[1].list[0].id);
            Assert.Equal("mv1", master.Movie()[0].id);
            // tipsid is taken from the reply's seq.
            Assert.Equal(3, master.Tips()[0].tipsid);
            Assert.Equal(1, master.Invcode().dispflg);
            Assert.Equal("stopped", master.Prodsell().msg);
            // A header row before each initial: [A], a1, a2, [B], b1
            Assert.Equal(new[] { "[A]", "a1", "a2", "[B]", "b1" }, master.DictionaryData().ConvertAll(d => d.word));
            // Header rows are not words.
            Assert.False(master.DictionaryData()[0].bWord);

            // Entries without their sub-lists are kept as they are, and the next reply still replaces them.
            Send(DataBase.Type.Master, @"{""errorcode"":0,""storymst"":[{""storytype"":1}],""stillmst"":[{""characterid"":1}],""filmmst"":[{""characterid"":1}],
""voicemst"":[{""characterid"":1}],""cdmst"":[{""characterid"":1}],""gachamst"":[{""gachaid"":""g1"",""seq"":""1"",""name"":""n"",""caption"":""c"",
  ""allcnt"":1,""point"":1,""icon"":""i"",""cardimage"":""ci"",""startdt"":0,""enddt"":0,""newflg"":""0""}]}");
            // Sub-lists missing from the reply come back null, not empty.
            Assert.Null(master.Story()[0].storyList);
            Assert.Null(master.Gacha()["g1"].itemlist);
            Send(DataBase.Type.Master, @"{""errorcode"":0,""tipsmst"":[{""seq"":9,""caption"":""only""}]}");
            // A table left out of a reply becomes null rather than keeping the previous reply's
            // data.
            Assert.Equal(9, master.Tips()[0].tipsid);
            Assert.Null(master.UrgentInfo());
            Assert.Null(master.Banner());
            Assert.Null(master.Story());
            Assert.Null(master.Voice());
            Assert.Null(master.Prodsell());
            Assert.Null(master.DictionaryData());
            DataBase.Inst().Release();
        }

        [Fact]
        public void ProductReplyGivesThreeParallelListsAndNoProductListLeavesOnlyTheIdsNull()
        {
            ProductInterface product = DataBase.Inst().Product();
            product.Command(0);
            Assert.StartsWith("getProduct.privilix?uid=&ticket=", product.Command());
            Send(DataBase.Type.Product, @"{""prodlist"":[{""productid"":""gold_100"",""price"":120,""value"":100},
                {""productid"":""gold_500"",""price"":600,""value"":550}]}");
            Assert.Equal(new[] { "gold_100", "gold_500" }, product.DataList());
            Assert.Equal(new[] { 120, 600 }, product.PriceList());
            Assert.Equal(new[] { 100, 550 }, product.GList());

            // With no prodlist, the id list is null but the price list is empty, so the three
            // lists do not agree on a missing table.
            Send(DataBase.Type.Product, @"{""errorcode"":0}");
            Assert.Null(product.DataList());
            Assert.Empty(product.PriceList());
            DataBase.Inst().Release();
        }

        [Fact]
        public void SetNameSendsEachUtf8ByteAsAPercentEscape()
        {
            SetNameInterface setName = DataBase.Inst().SetName();
            setName.Command("山田", "A b", "INV1");
            // Every byte is escaped, ASCII included: "A b" gives %41%20%62, and 山田 is six UTF-8
            // bytes.
            Assert.EndsWith("&lastname=%E5%B1%B1%E7%94%B0&firstname=%41%20%62&invcode=INV1", setName.Command());
            Assert.StartsWith("setName.privilix?", setName.Command());
            // An empty name is sent empty.
            setName.Command("", "B", "");
            Assert.Contains("&lastname=&firstname=%42&", setName.Command());
            DataBase.Inst().Release();
        }

        [Fact]
        public void CommandsToTheServerStandInComeBackConvertedAndItsErrorsShowInErrorCode()
        {
            TestHost.Target = m_proxy;
            // A fresh state file per run, so the first purchase below is really the first.
            GameServer.Server.Start(Path.Combine(Path.GetTempPath(), "milalia_data_" + Guid.NewGuid().ToString("N"), "state.json"));
            DataBase.Inst().Login().Command(0);
            SendToServer(DataBase.Type.Login);
            DataBase.Inst().User().Command(0);
            SendToServer(DataBase.Type.User);
            Assert.Equal(0, DataBase.Inst().ErrorCode());
            int silver = DataBase.Inst().User().User().silver;
            Assert.True(silver > 0);

            // The voiced edition of the paid story is bought once; buying it again is refused.
            DataBase.Inst().StoryBuy().Command("GJ_ST01010", 1);
            SendToServer(DataBase.Type.StoryBuy);
            Assert.Equal(0, DataBase.Inst().ErrorCode());
            Assert.True(DataBase.Inst().StoryBuy().Param().silver < silver);
            DataBase.Inst().StoryBuy().Command("GJ_ST01010", 1);
            SendToServer(DataBase.Type.StoryBuy);
            Assert.NotEqual(0, DataBase.Inst().ErrorCode());
            Assert.NotEqual("", DataBase.Inst().ErrorMsg());
            // A refusal from the server sets ErrorCode and ErrorMsg but leaves Error empty; only
            // the network failure below sets Error.
            Assert.Equal("", DataBase.Inst().Error());
            Assert.Null(DataBase.Inst().StoryBuy().Param());

            // No server at all: a network error.
            TestHost.Target = new Uri("http://127.0.0.1:" + ((IPEndPoint)s_closed.LocalEndpoint).Port);
            DataBase.Inst().User().Command(0);
            SendToServer(DataBase.Type.User);
            Assert.Equal(-1, DataBase.Inst().ErrorCode());
            Assert.NotEqual("", DataBase.Inst().Error());
            DataBase.Inst().Release();
        }

        private static void SendToServer(DataBase.Type type)
        {
            DataBase.Inst().Access(type);
            for (int i = 0; i < 500 && !DataBase.Inst().IsDone(); i++) Thread.Sleep(10);
        }

        [Fact]
        public void CommonBannerLoadsEachBannerOnce()
        {
            DataBase.Inst().Master().Command(0);
            Send(DataBase.Type.Master, @"{""bannerinfo"":[
                {""dispno"":1,""seq"":1,""id"":"""",""image"":""ban_a"",""trandispno"":0,""extraprm"":""""},
                {""dispno"":2,""seq"":2,""id"":"""",""image"":""ban_b"",""trandispno"":0,""extraprm"":""""}]}");
            // The body only has to be non-null, since .png paths are answered with a real PNG.
            s_reply = p => "png";
            CommonBanner.Ins().Load();
            for (int i = 0; i < 500 && !CommonBanner.Ins().EndFlg(); i++)
            {
                CommonBanner.Ins().Proc();
                Thread.Sleep(10);
            }
            // Extra Proc calls after EndFlg must not fetch again; the hit counts below must stay
            // at 1.
            CommonBanner.Ins().Proc();
            CommonBanner.Ins().Proc();

            Assert.False(CommonBanner.Ins().ErrorFlg());
            Assert.Equal("ban_a", CommonBanner.Ins().GetMaterial(0).mainTexture.name);
            Assert.Equal("ban_b", CommonBanner.Ins().GetMaterial(1).mainTexture.name);
            // Counts are shared by the whole class, so this holds only while no other test fetches
            // these paths.
            Assert.Equal(1, s_hits["/spn/games/genji/banner/game/ban_a.png"]);
            Assert.Equal(1, s_hits["/spn/games/genji/banner/game/ban_b.png"]);
            CommonBanner.Ins().Release();
            DataBase.Inst().Release();
        }
    }
}
