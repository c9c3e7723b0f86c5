using System;
using System.IO;
using EVDANO.Hsp;
using PrileLin;
using UnityEngine;
using Xunit;

namespace MilaLia.Tests
{
    /// <summary>Start-up (SceneSplash) and the account-change check that restarts it (SceneOther, SceneAppInit).</summary>
    [Collection("Engine")]
    public class StartTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "start_tests_" + Guid.NewGuid().ToString("N"));
        private SceneMng m_scene = new SceneMng();

        public StartTests()
        {
            TestHost.ResetInput();
            Directory.CreateDirectory(m_dir);
            TestHost.NewData(m_dir, false);
        }

        public void Dispose()
        {
            m_scene.Release();
            if (Directory.Exists(m_dir))
            {
                Directory.Delete(m_dir, true);
            }
        }

        /// <summary>Runs frames as main does until a new log line holds text (or max frames).</summary>
        private bool Until(string text, int max = 300)
        {
            int from = EngineHost.LogCount;
            for (int i = 0; i < max; i++)
            {
                EngineHost.Frame();
                m_scene.Proc();
                NAUtil.Proc();
                if (EngineHost.LogSince(from).Exists(l => l.Contains(text)))
                {
                    return true;
                }
            }
            return false;
        }

        private void Tap(float x, float y)
        {
            EngineHost.Tap(x, y);
            Until("\0", 5);
        }

        [Fact]
        public void SplashSendsNoServerCommandWithoutASuccessfulHspLogin()
        {
            m_scene.Init(SceneMng.emSceneNo.Splash);
            Until("[Scene] SceneSplash", 1);
            // The HSP login (started in the splash's first step) answers with a failure.
            NAHsp.Response_Login(new HSPResult(HSPResult.HSPRESULT_FUNCTION_LOGINSERVICE, HSPResult.HSPRESULT_FAIL_INTERNAL_PROBLEM, HSPResult.HSPRESULT_SUCCESS, "down"), false);
            try
            {
                Until("\0", 5);
                Assert.Empty(DataBase.Inst().Login().Command());
                Assert.Contains("通信エラーが発生しました。", TestHost.Screen());
            }
            finally
            {
                NAHsp.Response_Login(new HSPResult(HSPResult.HSPRESULT_FUNCTION_LOGINSERVICE, HSPResult.HSPRESULT_SUCCESS, HSPResult.HSPRESULT_SUCCESS, ""), false);
            }
        }

        [Fact]
        public void SameAccountKeepsTheSaveDataAndATransferClearsItThroughSceneAppInit()
        {
            TestHost.HspLogin();
            NAFileSave.Inst().FileSave(NAFileSave.Type.Option);
            m_scene.Init(SceneMng.emSceneNo.Splash);
            m_scene.ChangeScene(new SceneOther(m_scene));
            Assert.True(Until("[Scene] SceneOther"));
            Until("\0", 30);

            // Help: HSP's page closes, the login after it finds the same member number.
            Tap(568, 490);
            Assert.True(Until("SNO更新無し"));
            Assert.True(Directory.Exists(Path.Combine(m_dir, "savedata")));

            // Transfer with an issued code: the account is taken over, so the data goes and the game starts again.
            NAHsp.DispCode();
            Tap(248, 490);
            Tap(568, 300);
            EngineHost.Type(NAHsp.DispKey());
            Tap(718, 462);
            Assert.True(Until("SNO更新有り"));
            Tap(568, 460);
            Assert.True(Until("[Scene] SceneSplash"));
            Assert.False(Directory.Exists(Path.Combine(m_dir, "savedata")));
            Assert.False(GameState.AllDeleteFlag());
            Assert.False(NAHsp.IS_CHANGED_ID);
        }
    }
}
