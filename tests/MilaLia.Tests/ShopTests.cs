using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using EVDANO.Hsp;
using PrileLin;
using UnityEngine;
using Xunit;

namespace MilaLia.Tests
{
    /// <summary>
    /// The gold shop (PurchaseGameMoneyDialog through NAHspPaymentController and the billing stand-in) and
    /// the reward dialog, against the GameServer stand-in, hosted as the menu and the story result host them.
    /// </summary>
    [Collection("Engine")]
    public class ShopTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "milalia_shop_" + Guid.NewGuid().ToString("N"));
        private readonly IWebProxy m_proxy = HttpClient.DefaultProxy;
        private SceneMng m_scene = new SceneMng();
        private DialogBase m_dialog;

        public ShopTests()
        {
            while (EngineHost.InputPending)
            {
                EngineHost.Frame();
            }
            NATouch.Initialize();
            Application.persistentDataPath = m_dir;
            GameServer.Server.Start(Path.Combine(m_dir, "server", "state.json"));
            HttpClient.DefaultProxy = new WebProxy(GameServer.Server.ProxyUrl);
            NAFileSave.Inst().Release();
            NAFileSave.Inst().LoadInit();
            DataBase.Inst().Release();
            // As main starts billing and the splash scene starts: HSP login, then the game server's login, master and user data.
            NAHspPaymentController.Initialize();
            if (HSPCore.GetInstance() == null)
            {
                HSPUnityPlugin.ObjectName = "ShopTests";
                NAHsp.Init();
            }
            NAHsp.Login(false);
            for (int i = 0; i < 100 && !NAHsp.LoginFlg(); i++)
            {
                EngineHost.Frame();
            }
            Assert.True(NAHsp.LoginSuccessFlg(true));
            DataBase.Inst().Login().Command(0);
            Assert.Equal(0, Send(DataBase.Type.Login));
            DataBase.Inst().Master().Command(0);
            Assert.Equal(0, Send(DataBase.Type.Master));
            DataBase.Inst().User().Command(0);
            Assert.Equal(0, Send(DataBase.Type.User));
        }

        public void Dispose()
        {
            HSPPayment.SetPaidForTest(false);
            if (m_dialog != null)
            {
                m_dialog.Release();
            }
            NAFileSave.Inst().Release();
            DataBase.Inst().Release();
            HttpClient.DefaultProxy = m_proxy;
            if (Directory.Exists(m_dir))
            {
                Directory.Delete(m_dir, true);
            }
        }

        private static int Send(DataBase.Type type)
        {
            DataBase.Inst().Access(type);
            for (int i = 0; i < 500 && !DataBase.Inst().IsDone(); i++)
            {
                Thread.Sleep(10);
            }
            return DataBase.Inst().ErrorCode();
        }

        /// <summary>Frames (in real time, for the network) with the dialog's Proc, until a new log line holds text.</summary>
        private bool Until(string text, int max = 600)
        {
            int from = EngineHost.LogCount;
            for (int i = 0; i < max; i++)
            {
                m_dialog.Proc();
                EngineHost.Frame();
                NAUtil.Proc();
                if (EngineHost.LogSince(from).Exists(l => l.Contains(text)))
                {
                    return true;
                }
                Thread.Sleep(2);
            }
            return false;
        }

        private bool UntilResult()
        {
            for (int i = 0; i < 600 && m_dialog.Result == DialogBase.emResult.None; i++)
            {
                Until("\0", 1);
            }
            return m_dialog.Result == DialogBase.emResult.Yes;
        }

        private static string Screen()
        {
            StringWriter w = new StringWriter();
            EngineHost.Dump(w);
            return w.ToString();
        }

        private void Load(DialogBase dialog)
        {
            m_dialog = dialog;
            dialog.Load(0);
            Assert.True(dialog.IsDone(0));
        }

        private static int ServerSilver()
        {
            DataBase.Inst().User().Command(0);
            Assert.Equal(0, Send(DataBase.Type.User));
            return DataBase.Inst().User().User().silver;
        }

        [Fact]
        public void UnpaidPurchaseAddsNoGoldAndAPaidOneIsDeliveredAndCreditedOnce()
        {
            PurchaseGameMoneyDialog shop = new PurchaseGameMoneyDialog(ref m_scene);
            Load(shop);
            shop.Open();
            Assert.True(Until("ProductInterface_Release"));
            Until("\0", 5);
            Assert.Contains("text=\"¥300\"", Screen());
            int silver = DataBase.Inst().User().User().silver;

            // The billing stand-in answers "user cancelled": the shop waits for another choice.
            EngineHost.Tap(568, 183);
            Assert.True(Until("HSPPAYMENT_ERROR_USER_CANCEL"));
            Until("\0", 5);
            Assert.Equal(DialogBase.emResult.None, shop.Result);
            Assert.Equal(silver, DataBase.Inst().User().User().silver);

            // Paid (only a test sets it): the store tells the game server what the transaction bought.
            HSPPayment.SetPaidForTest(true);
            EngineHost.Tap(568, 255);
            Assert.True(Until("Purchase Success"));
            long tid = NAHspPaymentController.GetTransactionId();
            GameServer.Server.Paid(tid, "milalia.silver.300");
            Assert.True(UntilResult());
            Assert.Equal(silver + 300, DataBase.Inst().User().User().silver);
            shop.Close();

            // The same transaction delivered again is refused and credits nothing.
            DataBase.Inst().ItemDelivery().Command(tid);
            Assert.NotEqual(0, Send(DataBase.Type.ItemDelivery));
            Assert.Equal(silver + 300, ServerSilver());
        }

        [Fact]
        public void SalesStoppedShowsTheMastersMessageAndBuysNothing()
        {
            PurchaseGameMoneyDialog shop = new PurchaseGameMoneyDialog(ref m_scene);
            Load(shop);
            shop.Open();
            Assert.True(Until("ProductInterface_Release"));
            DataBase.Inst().Master().Prodsell().flg = 0;
            EngineHost.Tap(568, 183);
            Assert.False(Until("ProductPurchase", 20));
            Assert.Contains(DataBase.Inst().Master().Prodsell().msg, Screen());
        }

        [Fact]
        public void MissionRewardIsClaimedOnceAndTheCacheUpdatedACampaignOpensItsPage()
        {
            RewardDialog reward = new RewardDialog(ref m_scene);
            Load(reward);
            reward.Init();
            int tickets = DataBase.Inst().User().User().tryalcnt;

            // Mission 1001: one story ticket.
            reward.Open(1001, true);
            Assert.Contains("第一章 1話読了", Screen());
            EngineHost.Tap(568, 492);
            Assert.True(UntilResult());
            Assert.Equal(tickets + 1, DataBase.Inst().User().User().tryalcnt);
            Assert.False(DataBase.Inst().User().Mission().ContainsKey(1001));
            reward.Close();
            DataBase.Inst().Reward().Command(0, 1001, 0);
            Assert.NotEqual(0, Send(DataBase.Type.Reward));

            // Campaign 9001, cleared by reading its story: "apply now" opens its page, then claims.
            DataBase.Inst().StoryRead().Command("GJ_ST01000", -1);
            Assert.Equal(0, Send(DataBase.Type.StoryRead));
            DataBase.Inst().User().Command(0);
            Assert.Equal(0, Send(DataBase.Type.User));
            Assert.Equal(tickets + 1, DataBase.Inst().User().User().tryalcnt);
            reward.Open(9001);
            EngineHost.Tap(440, 492);
            Assert.True(Until("weburl=http://genji.devstudio.example/present/"));
            Assert.True(UntilResult());
            Assert.Equal(1, DataBase.Inst().User().User().ticket);
            Assert.False(DataBase.Inst().User().Mission().ContainsKey(9001));
            reward.Close();

            // The "memories unlocked" notice after a story claims nothing.
            reward.Open(COMMDefine.StoryType.MainVolume, DataBase.Inst().Master().Story()[0].storyList["GJ_ST01000"], 0);
            Assert.Contains("思い出開放", Screen());
            EngineHost.Tap(568, 492);
            Assert.True(UntilResult());
        }
    }
}
