using System;
using System.IO;
using System.Text.Json.Nodes;
using System.Threading;
using EVDANO.Hsp;
using PrileLin;
using UnityEngine;
using Xunit;

namespace MilaLia.Tests
{
    /// <summary>
    /// The gold shop (PurchaseGameMoneyDialog through NAHspPaymentController and the billing stand-in) and
    /// the reward dialog, against the GameServer stand-in, hosted as the menu and the story result host them
    /// (the login bonuses through the menu itself).
    /// </summary>
    [Collection("Engine")]
    public class ShopTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "milalia_shop_" + Guid.NewGuid().ToString("N"));
        private SceneMng m_scene = new SceneMng();
        private DialogBase m_dialog;

        public ShopTests()
        {
            TestHost.ResetInput();
            TestHost.NewData(m_dir, true);
            // As main starts billing and the splash scene starts: HSP login, then the game server's login, master and user data.
            NAHspPaymentController.Initialize();
            TestHost.HspLogin();
            for (int i = 0; i < 100 && !NAHsp.LoginFlg(); i++)
            {
                EngineHost.Frame();
            }
            Assert.True(NAHsp.LoginSuccessFlg(true));
            TestHost.Start(DataBase.Type.Login, DataBase.Type.Master, DataBase.Type.User);
        }

        public void Dispose()
        {
            HSPPayment.SetPaidForTest(false);
            if (m_dialog != null)
            {
                m_dialog.Release();
            }
            m_scene.Release();
            CommonBanner.Ins().Release();
            TestHost.EndData(m_dir);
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
            return TestHost.Screen();
        }

        private void Load(DialogBase dialog)
        {
            m_dialog = dialog;
            dialog.Load(0);
            Assert.True(dialog.IsDone(0));
        }

        private static int ServerSilver()
        {
            TestHost.Start(DataBase.Type.User);
            return DataBase.Inst().User().User().silver;
        }

        [Fact]
        public void UnpaidPurchaseAddsNoGoldAndAPaidOneIsDeliveredAndCreditedOnce()
        {
            // The store's second pack: 330 gold for 360 yen.
            JsonNode product = GameServer.Store.Data["products"][1];
            product["price"] = 360;
            product["value"] = 330;
            PurchaseGameMoneyDialog shop = new PurchaseGameMoneyDialog(ref m_scene);
            Load(shop);
            shop.Open();
            Assert.True(Until("ProductInterface_Release"));
            Until("\0", 5);
            Assert.Contains("text=\"¥360\"", Screen());
            Assert.Contains("text=\"330金\"", Screen());
            Assert.Contains("text=\"100金\"", Screen());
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
            Assert.Equal(silver + 330, DataBase.Inst().User().User().silver);
            shop.Close();

            // The same transaction delivered again is refused and credits nothing.
            DataBase.Inst().ItemDelivery().Command(tid);
            Assert.NotEqual(0, TestHost.Send(DataBase.Type.ItemDelivery));
            Assert.Equal(silver + 330, ServerSilver());
            product["price"] = 300;
            product["value"] = 300;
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
        public void RefusedRewardClaimShowsTheServersMessageAfterAClaimedClearedMission()
        {
            // Missions 2001 and 3001 cleared (clear entries 0 and 1); 2001's claim removes entry 0.
            JsonObject missions = new JsonObject { ["2001"] = "cleared", ["3001"] = "cleared" };
            GameServer.Store.State["users"][DataBase.Inst().Login().UID()]["missions"] = missions;
            TestHost.Start(DataBase.Type.User);
            RewardDialog reward = new RewardDialog(ref m_scene);
            Load(reward);
            reward.Init();
            reward.Open(2001);
            EngineHost.Tap(568, 492);
            Assert.True(UntilResult());
            reward.Close();
            // Claimed since the mission list came: the server refuses with its own message.
            DataBase.Inst().Reward().Command(0, 1001, 0);
            Assert.Equal(0, TestHost.Send(DataBase.Type.Reward));
            reward.Open(1001, true);
            EngineHost.Tap(568, 492);
            for (int i = 0; i < 300 && !Screen().Contains("text=\"報酬を受け取れません。\""); i++)
            {
                Until("\0", 1);
            }
            Assert.Contains("text=\"報酬を受け取れません。\"", Screen());
            EngineHost.Tap(568, 460);
            Assert.True(UntilResult());
            // The refused mission is kept as cleared beside 3001.
            Assert.Equal(2, DataBase.Inst().User().Clear().Count);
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
            Assert.NotEqual(0, TestHost.Send(DataBase.Type.Reward));

            // Campaign 9001, cleared by reading its story: "apply now" opens its page, then claims.
            DataBase.Inst().StoryRead().Command("GJ_ST01000", -1);
            Assert.Equal(0, TestHost.Send(DataBase.Type.StoryRead));
            TestHost.Start(DataBase.Type.User);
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

        [Fact]
        public void MenuClaimsEachWaitingLoginBonusOnceARefusedOneStaysWaiting()
        {
            // Two bonuses wait: the first day's (stamped at login, which the server then refuses) and the third day's.
            JsonArray bonus = GameServer.Store.State["users"][DataBase.Inst().Login().UID()]["bonus"].AsArray();
            bonus.Add(new JsonObject { ["stampcnt"] = 3, ["bonusid"] = 2 });
            TestHost.Start(DataBase.Type.User);
            bonus.RemoveAt(0);
            int from = EngineHost.LogCount;
            m_scene.Init(SceneMng.emSceneNo.Splash);
            m_scene.ChangeScene(new SceneMenuTop(m_scene));
            TestHost.WaitScene(m_scene, from, "SceneMenuTop");

            TestHost.Until(m_scene, () => Screen().Contains("1日目"));
            from = EngineHost.LogCount;
            EngineHost.Tap(568, 492);
            // The refusal: the dialog's error text, whose OK goes on.
            TestHost.Until(m_scene, () => EngineHost.LogSince(from).Contains("RewardInterface_Release"));
            TestHost.Run(m_scene, 5);
            EngineHost.Tap(568, 460);
            TestHost.Until(m_scene, () => Screen().Contains("3日目"));
            EngineHost.Tap(568, 492);
            TestHost.Until(m_scene, () => !Screen().Contains("3日目"));
            Assert.Equal(30, DataBase.Inst().User().User().point);
            Assert.Equal(new[] { 0 }, DataBase.Inst().User().Login()[0].list.Keys);
            Assert.Empty(bonus);
            DataBase.Inst().Reward().Command(1, 3, 2);
            Assert.NotEqual(0, TestHost.Send(DataBase.Type.Reward));
        }
    }
}
