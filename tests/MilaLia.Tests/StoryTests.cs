using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using NAScript;
using PrileLin;
using UnityEngine;
using Xunit;

namespace MilaLia.Tests
{
    /// <summary>The story-script engine (NAScript.ScriptEngine) playing .nasb text.</summary>
    [Collection("Engine")]
    public class StoryTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets a fresh save folder.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "story_tests_" + Guid.NewGuid().ToString("N"));
        private ScriptEngine m_script;

        public StoryTests()
        {
            TestHost.ResetInput();
            Directory.CreateDirectory(m_dir);
            Application.persistentDataPath = m_dir;
            // The save singleton is released both here and in Dispose, so no log or script data
            // carries over between tests.
            NAFileSave.Inst().Release();
            // ＜■■名前■■＞ shows firstname and ＜■■苗字■■＞ shows lastname, as the page test asserts.
            Hashtable user = new Hashtable { { "id", "1" }, { "lastname", "山田" }, { "firstname", "花子" }, { "silver", 0 },
                { "ticket", 0 }, { "point", 0 }, { "tryalcnt", 0 }, { "tutorialflg", 0 } };
            DataBase.Inst().User().ConvertData(new Hashtable { { "user", user } });
            // partcnt 2 is what sends END from part 1 to part 2, and from part 2 to the next
            // chapter.
            Hashtable story = new Hashtable { { "storyid", "GJ_ST01000" }, { "scriptfile", "" }, { "label", 1 }, { "chapterinit", 1 },
                { "chaptercnt", 2 }, { "partcnt", 2 }, { "seq", 1 }, { "title", "" }, { "text", "" }, { "caption", "" }, { "icon", "" },
                { "charaimg", "" }, { "newflg", 0 }, { "ver", "1" } };
            DataBase.Inst().Master().ConvertData(new Hashtable { { "storymst", new ArrayList {
                new Hashtable { { "storytype", (int)COMMDefine.StoryType.Story }, { "storylist", new ArrayList { story } } } } } });
            // Selects this story as the one playing. END and FileSave write into its play data.
            GameState.ScriptFileID("GJ_ST01000", 0, 1, 1, 1, 0);
        }

        public void Dispose()
        {
            if (m_script != null)
            {
                m_script.Release();
            }
            DataBase.Inst().Release();
            NAFileSave.Inst().Release();
            Directory.Delete(m_dir, true);
        }

        private void Play(string text, byte type = 0)
        {
            if (m_script != null)
            {
                m_script.Release();
            }
            // The materials have a null shader; no rendering is checked.
            m_script = new ScriptEngine(new Material((Shader)null), new Material((Shader)null));
            // ScriptPlay runs before Load. Type 1 is the resume mode the save test uses.
            m_script.ScriptPlay(type);
            m_script.Load(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>Runs frames as SceneScript and main do: the engine's Proc, then NAUtil.Proc.</summary>
        private void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                EngineHost.Frame();
                m_script.Proc();
                NAUtil.Proc();
            }
        }

        private void Tap(float x = 560, float y = 200)
        {
            EngineHost.Tap(x, y);
            Frames(4);
        }

        private static string Shown()
        {
            return TestHost.Screen();
        }

        /// <summary>
        /// The text starts with a BOM and uses CRLF line endings. ▽ ends a line inside a page, ▼
        /// ends the page, and ＜→＞…＜←＞ marks a glossary word.
        /// </summary>
        private const string PAGES =
            "\uFEFF# two pages\r\n" +
            "WINDOW_NAME_VISIBLE 1\r\n" +
            "NAME_TAG 紫\r\n" +
            "DICTIONARY_TAG ＜■■名前■■＞さん、ようこそ。▽\r\n" +
            "\r\n" +
            "DICTIONARY_TAG ＜→＞源氏物語＜←＞の話です。▼\r\n" +
            "NAME_TAG ＜■■苗字■■＞\r\n" +
            "DICTIONARY_TAG 二頁目です。▼\r\n" +
            "END 2 1 0\r\n";

        [Fact]
        public void PageIsTypedThenWaitsForATapAndLogsThePlayersName()
        {
            Play(PAGES);
            Frames(3);
            // After three frames the greeting is not yet fully typed.
            Assert.DoesNotContain("花子さん、ようこそ。\"", Shown());

            // A tap while typing shows the whole page; the page then stays until the next tap.
            Tap();
            Frames(60);
            string screen = Shown();
            Assert.Contains("text=\"花子さん、ようこそ。\"", screen);
            Assert.Contains("text=\"源氏物語の話です。\"", screen);
            Assert.DoesNotContain("二頁目", screen);
            // The log gets one entry per page: the speaker's name, then each line, joined with
            // newlines.
            Assert.Equal(new List<string> { "紫\n花子さん、ようこそ。\n源氏物語の話です。" }, NAFileSave.Inst().ScriptSave().log);
            // EndFlg 0 means the script is still running.
            Assert.Equal(0, m_script.EndFlg());

            Tap();
            Frames(30);
            Assert.Contains("text=\"山田\"", Shown());
            Assert.Contains("text=\"二頁目です。\"", Shown());
            Assert.DoesNotContain("ようこそ", Shown());
        }

        [Fact]
        public void GlossaryWordAnswersATapOnlyOnceThePageIsTypedOut()
        {
            NAFileSave.Inst().Option().msg = 3;
            Play(PAGES);
            Frames(2);
            // The word is the second line's first word: text origin (170,505), one line 37 down.
            EngineHost.Tap(180, 550);
            // Polls for at most four frames until dictionary mode turns on.
            for (int i = 0; i < 4 && !m_script.getDictionayMode(); i++)
            {
                Frames(1);
            }
            Assert.True(m_script.getDictionayMode());
            Assert.Equal("源氏物語", m_script.getDictionayTerm());
            Assert.Contains("源氏物語の話です。", Shown());
        }

        [Fact]
        public void SavedPositionIsThePageStartAndRestoresThere()
        {
            NAFileSave.Inst().Option().msg = 3;
            Play(PAGES);
            Frames(2);
            Tap();
            Frames(2);
            // Saved after the tap, while page 2 is being typed. The saved line is the start of
            // that page, not the point typing has reached.
            m_script.FileSave();
            ScriptPlayData data = GameState.GetScriptPlayData();
            Assert.Same(data, NAFileSave.Inst().ScriptSave().scriptData);
            Assert.Equal(1, data.flg);
            Assert.Equal(new[] { 1, 1, 4 }, new[] { data.id, data.cnt, data.line });
            // tagData keeps only the window record, which is replayed on resume.
            Assert.Equal(new List<string> { "WINDOW_NAME_VISIBLE 1" }, data.tagData);
            // Two pages were logged before the save. Resuming must not add to the log, as the
            // check below confirms.
            Assert.Equal(2, NAFileSave.Inst().ScriptSave().log.Count);

            // A new engine in resume mode replays the window record and types page 2 again.
            Play(PAGES, 1);
            // Restores the position from the saved scriptData into the script loaded in resume
            // mode.
            m_script.ScriptDataReturn();
            Frames(3);
            Assert.True(m_script.ScriptDataFlg());
            Assert.Contains("text=\"二頁目です。\"", Shown());
            Assert.DoesNotContain("ようこそ", Shown());
            Assert.Equal(2, NAFileSave.Inst().ScriptSave().log.Count);
        }

        [Fact]
        public void EndGivesTheNextPartOrChapterOrTheOneNamed_EndingAlsoTheState()
        {
            // The story has two parts a chapter: part 1 goes on to part 2, part 2 to the next chapter.
            Play("END");
            Frames(1);
            ScriptPlayData data = GameState.GetScriptPlayData();
            Assert.Equal(2, m_script.EndFlg());
            // END gives EndFlg 2 and leaves state at -1. It moves from part 1 to part 2 of the
            // same chapter.
            Assert.Equal(new[] { 1, 2, 0, -1 }, new[] { data.NextNo, data.NextPart, data.NextBranch, data.state });

            // Part 2 is the last of partcnt 2, so END moves on to chapter 2, part 1.
            data.Part = 2;
            Play("END");
            Frames(1);
            Assert.Equal(new[] { 2, 1, 0 }, new int[] { data.NextNo, data.NextPart, data.NextBranch });

            // ENDING gives EndFlg 3. Its first argument (105) goes into state, and the rest go
            // into NextNo, NextPart and NextBranch.
            Play("ENDING 105 3 1 2");
            Frames(1);
            Assert.Equal(3, m_script.EndFlg());
            Assert.Equal(new[] { 3, 1, 2, 105 }, new[] { data.NextNo, data.NextPart, data.NextBranch, data.state });
        }

        [Fact]
        public void VoicePlaysOnlyInTheVoicedEdition_AMissingOneIsReportedAndLoadedAgain()
        {
            // Without voiceType, the VOICE line is passed over and no file is looked up.
            GameState.GetScriptPlayData().voiceType = false;
            Play("VOICE v_grp_02_01\nEND");
            Frames(2);
            Assert.False(m_script.ErrorFlg());
            Assert.Equal(2, m_script.EndFlg());

            GameState.GetScriptPlayData().voiceType = true;
            Play("VOICE v_grp_02_01\nEND");
            Frames(2);
            Assert.True(m_script.ErrorFlg());
            // The upper-cased GRP comes from the voice name. The reported path has no extension.
            Assert.Equal("sound/voice/GRP/HON1/v_grp_02_01", m_script.ErrorFile());
            // The script does not end while the error stands.
            Assert.Equal(0, m_script.EndFlg());

            Directory.CreateDirectory(m_dir + "/sound/voice/GRP/HON1");
            // An empty .wav file is enough for the retry after ErrorUnlock to find it.
            File.WriteAllBytes(m_dir + "/sound/voice/GRP/HON1/v_grp_02_01.wav", new byte[0]);
            m_script.ErrorUnlock();
            Frames(2);
            Assert.False(m_script.ErrorFlg());
            Assert.Equal(2, m_script.EndFlg());
        }
    }
}
