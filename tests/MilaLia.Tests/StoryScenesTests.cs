using System;
using System.IO;
using System.Text.RegularExpressions;
using PrileLin;
using UnityEngine;
using Xunit;

namespace MilaLia.Tests
{
    /// <summary>
    /// The story page's purchase branches and the story pack download, against the GameServer
    /// stand-in (its sample data: GJ_ST01000 free, GJ_ST01010 on sale; the player has 300 silver),
    /// each test with a save folder and server state of its own.
    /// </summary>
    [Collection("Engine")]
    public class StoryScenesTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "milalia_storyscenes_" + Guid.NewGuid().ToString("N"));
        private readonly SceneMng m_mng = new SceneMng();
        private int m_mark;     // the log line count before the last scene change asked for

        public StoryScenesTests()
        {
            TestHost.NewData(m_dir, true);
            GameState.DL_URL = URLDefine.BASE_URL;
            TestHost.Start(DataBase.Type.Login);
            // The player's silver on the server: 300.
            GameServer.Store.State["users"][DataBase.Inst().Login().UID()]["silver"] = 300;
            TestHost.Start(DataBase.Type.Master, DataBase.Type.User, DataBase.Type.StoryInfo);
            TestHost.ResetInput();
            m_mng.Init(SceneMng.emSceneNo.Splash);
        }

        public void Dispose()
        {
            m_mng.Release();
            TestHost.EndData(m_dir);
        }

        private void Run(int frames)
        {
            TestHost.Run(m_mng, frames);
        }

        private static string Screen()
        {
            return TestHost.Screen();
        }

        private void Until(Func<bool> done)
        {
            TestHost.Until(m_mng, done);
        }

        private void WaitScene(string name)
        {
            TestHost.WaitScene(m_mng, m_mark, name);
        }

        private static string Button(int id)
        {
            return "button=" + id + @"\r?$";
        }

        /// <summary>Taps the middle of the shown object whose line matches (a button's tag or label).</summary>
        private void Tap(string pattern)
        {
            m_mark = EngineHost.LogCount;
            Assert.True(TestHost.Tap(pattern), pattern + " is not on screen:\n" + Screen());
            Run(5);
        }

        private void OpenStory(string storyID)
        {
            StoryInfo info = DataBase.Inst().StoryInfo().StoryInfo(storyID);
            m_mark = EngineHost.LogCount;
            m_mng.ChangeScene(new SceneExplainStory(m_mng, COMMDefine.StoryType.MainVolume, (COMMDefine.StoryPurchase)info.possessiontype, storyID));
            WaitScene("SceneExplainStory");
            // Ready once the silver is drawn (after the buttons are set), then faded in.
            Until(() => Regex.IsMatch(Screen(), @"btn_silver pos=\S+ size=\S+ text="));
            Run(60);
        }

        [Fact]
        public void FreeStoryStartsThroughItsPackAndItsVersionIsRecordedOnce()
        {
            // An earlier download whose version the story page lowered: the new one replaces it.
            NAFileSave.Inst().VersionList().story.Add(new FileData { name = "GJ_ST01000", ver = "0" });
            OpenStory("GJ_ST01000");
            Assert.DoesNotMatch("(?m)" + Button(9), Screen());

            Tap(Button(6));
            WaitScene("SceneStoryDownLoad");
            Until(() => Screen().Contains("text=\"完了\""));
            Tap("text=\"ＯＫ\"");
            WaitScene("ScriptStart");

            Assert.True(File.Exists(Path.Combine(m_dir, "script/GRP/HON/GRPHON_01_01.nasb")));
            NAFileSave.Inst().VersionListLoad();
            FileData data = Assert.Single(NAFileSave.Inst().VersionList().story);
            Assert.Equal("GJ_ST01000", data.name);
            Assert.Equal("1", data.ver);
        }

        [Fact]
        public void FinishedFreeStoryOffersReadInPlaceOfContinue()
        {
            // As the save after the route ending leaves it: finished, the position past the last chapter.
            GameState.ScriptFileID("GJ_ST01000", 0, 0, 3, 1, 0);
            GameState.Scriptinish(true);
            NAFileSave.Inst().ScriptSave().scriptData = GameState.GetScriptPlayData();
            NAFileSave.Inst().ScriptSave("GJ_ST01000");
            GameState.Scriptinish(false);
            OpenStory("GJ_ST01000");
            Assert.DoesNotMatch("(?m)" + Button(7), Screen());
            Tap(Button(11));
            Until(() => Screen().Contains("物語前編を読了しました。"));
        }

        [Fact]
        public void ScriptThatCannotBeLoadedEndsInTheErrorDialogWhoseOkGoesBackToTheStory()
        {
            // Chapter 2 of the free story is not on the device.
            GameState.ScriptFileID("GJ_ST01000", 0, 0, 2, 1, 0);
            m_mark = EngineHost.LogCount;
            m_mng.ChangeScene(new ScriptStart(m_mng, null, false));
            WaitScene("SceneScript");
            Until(() => Screen().Contains("データの取得が必要です。"));
            Tap("text=\"ＯＫ\"");
            WaitScene("SceneExplainStory");
        }

        [Fact]
        public void MemoriesOfAFinalChapterWhoseFirstRouteIsNeverListedShowItsOtherRoute()
        {
            // GJ_ST01011: label 3 (its last chapter has one part), whose chapter 11 route 0 is not listed.
            System.Text.Json.Nodes.JsonNode story = GameServer.Store.Data["master"]["storymst"][0]["storylist"][1].DeepClone();
            story["storyid"] = "GJ_ST01011";
            story["label"] = 3;
            story["chaptercnt"] = 11;
            GameServer.Store.Data["master"]["storymst"][0]["storylist"].AsArray().Add(story);
            TestHost.Start(DataBase.Type.Master);
            NAFileSave.Inst().addRoute(11, 0);
            NAFileSave.Inst().addRoute(11, 1);
            m_mark = EngineHost.LogCount;
            m_mng.ChangeScene(new SceneMemories(m_mng, COMMDefine.StoryType.MainVolume, COMMDefine.StoryPurchase.VoiceOff, "GJ_ST01011"));
            WaitScene("SceneMemories");

            // The chapter's label beside its part button, and no second label.
            Assert.Contains("text=\"最終話A\"", Screen());
            Assert.Single(Regex.Matches(Screen(), "text=\"最終話"));
            Assert.Single(Regex.Matches(Screen(), "text=\"パート1\""));
        }

        [Fact]
        public void StoryOnSaleOpensTheShopOnTooLittleSilverAndIsReadableOnceBought()
        {
            OpenStory("GJ_ST01010");
            Assert.DoesNotMatch("(?m)" + Button(6), Screen());
            System.Text.Json.Nodes.JsonNode user = GameServer.Store.State["users"][DataBase.Inst().Login().UID()];

            // Voiced 500 silver: too little, the shop opens.
            Tap(Button(8));
            Until(() => Screen().Contains("金が不足しています。"));
            Tap("text=\"とじる\"");
            Assert.DoesNotContain("金が不足しています。", Screen());

            // Unvoiced at the sale price 200: confirmed, bought on the server, then readable.
            Tap(Button(9));
            Until(() => Screen().Contains("購入しますか？"));
            Tap("text=\"はい\"");
            Until(() => Screen().Contains("text=\"100\""));
            Assert.Equal(100, (int)user["silver"]);
            Assert.Equal((int)COMMDefine.StoryPurchase.VoiceOff, (int)user["possession"]["GJ_ST01010"]);
            // A mission reward the purchase cleared (the sample data's first purchase), then the
            // story starts (its pack is not here yet).
            Run(60);
            if (Screen().Contains("text=\"ＯＫ\""))
            {
                Tap("text=\"ＯＫ\"");
                Until(() => !Screen().Contains("text=\"ＯＫ\""));
            }
            Tap(Button(6));
            WaitScene("SceneStoryDownLoad");
            Until(() => Screen().Contains("text=\"完了\""));
        }
    }
}
