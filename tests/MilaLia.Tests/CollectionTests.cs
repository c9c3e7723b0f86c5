using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using PrileLin;
using UnityEngine;
using Xunit;

namespace MilaLia.Tests
{
    /// <summary>
    /// The collection, the voice/drama-CD player and the film viewer with their pack downloads,
    /// against the GameServer stand-in, each test with a save folder and server state of its own.
    /// </summary>
    [Collection("Engine")]
    public class CollectionTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "milalia_collection_" + Guid.NewGuid().ToString("N"));
        private readonly SceneMng m_mng = new SceneMng();
        private int m_mark;     // the log line count before the last tap or scene change

        public CollectionTests()
        {
            TestHost.NewData(m_dir, true);
            GameState.DL_URL = URLDefine.BASE_URL;
            TestHost.Start(DataBase.Type.Login, DataBase.Type.Master);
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

        /// <summary>Runs frames until the screen shows the text.</summary>
        private void UntilScreen(string text)
        {
            TestHost.Until(m_mng, () => Screen().Contains(text));
        }

        /// <summary>Runs frames until the scene has started (since the last tap or change) and faded in.</summary>
        private void WaitScene(string name)
        {
            TestHost.WaitScene(m_mng, m_mark, name);
        }

        private void Start(Scene scene)
        {
            m_mark = EngineHost.LogCount;
            m_mng.ChangeScene(scene);
            WaitScene(scene.GetType().Name);
        }

        /// <summary>Taps the shown text (a button's label sits at its middle).</summary>
        private void Tap(string text)
        {
            m_mark = EngineHost.LogCount;
            Assert.True(TestHost.Tap("text=\"" + Regex.Escape(text) + "\""), text + " is not on screen");
            Run(5);
        }

        /// <summary>Taps the middle of the shown button of that name.</summary>
        private void TapButton(string name)
        {
            m_mark = EngineHost.LogCount;
            Assert.True(TestHost.Tap("^" + name + @" .* button=\d+\r?$"), name + " is not on screen");
            Run(5);
        }

        private static bool Shown(string name)
        {
            return Regex.IsMatch(Screen(), "^" + name + " ", RegexOptions.Multiline);
        }

        /// <summary>The server stand-in's master entry of a voice, cd or film.</summary>
        private static JsonObject Entry(string table, string id)
        {
            foreach (JsonNode chara in GameServer.Store.Data["master"][table + "mst"].AsArray())
            {
                foreach (JsonNode e in chara[table + "list"].AsArray())
                {
                    if ((string)e[table + "id"] == id) return e.AsObject();
                }
            }
            throw new ArgumentException(id);
        }

        private void Download()
        {
            UntilScreen("text=\"完了\"");
            Tap("ＯＫ");
        }

        [Fact]
        public void VoiceFromTheCollectionDownloadsPlaysAndStepsOn()
        {
            Entry("voice", "YKRvo02").Remove("needs");
            Start(new SceneCollectionBase(m_mng, CollectionMenu.emMenuType.Voice, 0, 0, false));
            // Only the characters with voices in the master data.
            Assert.Contains("text=\"葵\"", Screen());
            Assert.DoesNotContain("六条", Screen());
            Tap("夕顔");
            Tap("おはよう");
            WaitScene("SceneVoiceDownLoad");
            Download();
            WaitScene("SceneVoice");
            Assert.Contains("text=\"おはよう\"", Screen());

            // Stop, or the clip's end (the stand-in's half-second silence), shows play again.
            TapButton("btn_play");
            Assert.True(Shown("btn_stop") && !Shown("btn_play"));
            TapButton("btn_stop");
            Assert.True(Shown("btn_play") && !Shown("btn_stop"));
            TapButton("btn_play");
            Run(20);
            Assert.True(Shown("btn_play") && !Shown("btn_stop"));

            // The next track is not on the device yet: its pack comes first.
            TapButton("btn_playnext");
            WaitScene("SceneVoiceDownLoad");
            Download();
            WaitScene("SceneVoice");
            Assert.Contains("text=\"おやすみ\"", Screen());
            // Back to a track already on the device: no download.
            TapButton("btn_playback");
            WaitScene("SceneVoice");
            Assert.Contains("text=\"おはよう\"", Screen());

            TapButton("btn_back");
            WaitScene("SceneCollectionBase");
            Assert.Contains("text=\"ボイス　夕顔\"", Screen());
        }

        [Fact]
        public void TrackGetsItsOwnPackWhoseNewVersionIsRecordedWhenFetchedAgain()
        {
            // A drama CD's pack is asked for and reported as a CD (type 5) by the track's id; the
            // character comes from the id's tag.
            string header = Path.Combine(m_dir, "cd/header/YKRcd01.dat");
            Start(new SceneVoiceDownLoad(m_mng, -1, 0, new Dictionary<int, string> { { 0, "YKRcd01" } }, "", SceneVoice.emReturnType.Collection, 0));
            Assert.Contains("type=5&name=YKRcd01", DataBase.Inst().GetDL().Command());
            Download();
            WaitScene("SceneVoice");
            Assert.True(File.Exists(header));
            Assert.NotNull(GameServer.Store.State["users"][DataBase.Inst().Login().UID()]["downloads"]["5/YKRcd01"]);

            // Fetched again after the server raised its version: the new one is recorded and saved.
            Entry("cd", "YKRcd01")["ver"] = "2";
            File.Delete(header);
            Start(new SceneVoiceDownLoad(m_mng, -1, 0, new Dictionary<int, string> { { 0, "YKRcd01" } }, "", SceneVoice.emReturnType.Collection, 0));
            Download();
            WaitScene("SceneVoice");
            NAFileSave.Inst().VersionListLoad();
            FileData data = Assert.Single(NAFileSave.Inst().VersionList().cd);
            Assert.Equal("YKRcd01", data.name);
            Assert.Equal("2", data.ver);

            TapButton("btn_back");
            WaitScene("SceneCollectionBase");
            Assert.Contains("text=\"ドラマCD　夕顔\"", Screen());
        }

        [Fact]
        public void TrackBelongsToItsMasterCharacterAndARefusedPackShowsTheError()
        {
            // 葵's voice on the device, opened without a character: the player finds 葵 in the master.
            Directory.CreateDirectory(Path.Combine(m_dir, "cd/header"));
            Directory.CreateDirectory(Path.Combine(m_dir, "cd/sound"));
            File.WriteAllText(Path.Combine(m_dir, "cd/header/AOIvo01.dat"), "file=cd/sound/AOIvo01.wav\n");
            File.WriteAllBytes(Path.Combine(m_dir, "cd/sound/AOIvo01.wav"), GameServer.Files.Wav(0.5f));
            Start(new SceneVoice(m_mng, 0, 0, new Dictionary<int, string> { { 0, "AOIvo01" } }, "", SceneVoice.emReturnType.Collection, null, 0));
            Assert.Contains("text=\"ただいま\"", Screen());
            TapButton("btn_back");
            WaitScene("SceneCollectionBase");
            Assert.Contains("text=\"ボイス　葵\"", Screen());

            // Without it on the device, its pack is refused while its story is not bought; OK goes back.
            Entry("voice", "AOIvo01")["needs"] = "GJ_ST01010";
            File.Delete(Path.Combine(m_dir, "cd/header/AOIvo01.dat"));
            Tap("ただいま");
            WaitScene("SceneVoiceDownLoad");
            UntilScreen("text=\"通信に失敗しました。\"");
            TapButton("btn_dialog_01");
            WaitScene("SceneCollectionBase");
            Assert.Empty(NAFileSave.Inst().VersionList().cd);
        }

        [Fact]
        public void FilmDownloadsKeepsItsPackAndShowsItsPictures()
        {
            Start(new SceneCollectionBase(m_mng, CollectionMenu.emMenuType.AnimeFilm, 0, 0, false));
            Tap("夕顔");
            Tap("夕顔 春の記憶");
            WaitScene("SceneAnimeFilmDownLoad");
            Download();
            WaitScene("SceneAnimeFilm");
            Assert.True(File.Exists(Path.Combine(m_dir, "YKRfm01.zip")));
            Assert.Equal("YKRfm01", Assert.Single(NAFileSave.Inst().VersionList().film).name);

            // A tap on the picture steps on, after the last back to the first.
            Assert.Contains("text=\"1/2\"", Screen());
            TapButton("film_00");
            Assert.Contains("text=\"2/2\"", Screen());
            TapButton("film_00");
            Assert.Contains("text=\"1/2\"", Screen());

            TapButton("btn_back");
            WaitScene("SceneCollectionBase");
            Assert.Contains("text=\"アニメフィルム　夕顔\"", Screen());
        }
    }
}
