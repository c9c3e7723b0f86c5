using System;
using System.Collections.Generic;
using System.IO;
using MilaLia;
using NAScript;
using PrileLin;
using UnityEngine;
using Xunit;

namespace MilaLia.Tests
{
    /// <summary>The opening scene, the fades, the end dialog and the sounds.</summary>
    [Collection("Engine")]
    public class SceneTests
    {
        /// <summary>
        /// One frame in the same order main runs it: the engine tick, then the scene manager's
        /// Proc, then NAUtil.Proc.
        /// </summary>
        static void Run(SceneMng mng, int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                EngineHost.Frame();
                mng.Proc();
                NAUtil.Proc();
            }
        }

        [Fact]
        public void OpeningPlaysTheMovieThenChangesToTheTitle()
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "milalia_scene_" + Guid.NewGuid().ToString("N"));
            // The movie name has no extension. A single byte is enough for the file to exist.
            string movie = Application.persistentDataPath + "/movie/binan-CBR-800_452_1";
            Directory.CreateDirectory(Path.GetDirectoryName(movie));
            File.WriteAllBytes(movie, new byte[1]);
            SceneMng mng = new SceneMng();
            mng.Init(SceneMng.emSceneNo.Splash);
            mng.ChangeScene(new SceneOpening(mng));
            int log = EngineHost.LogCount;
            // Three frames are expected to be enough to log the opening scene, play the movie and
            // change to the title.
            Run(mng, 3);

            // The index comparisons check the order: opening scene first, then the movie, then the
            // title.
            List<string> lines = EngineHost.LogSince(log);
            int opening = lines.IndexOf("[Scene] SceneOpening");
            Assert.True(opening >= 0);
            // The file as it was saved, with no extension.
            Assert.True(lines.IndexOf("[Movie] " + movie) > opening);
            Assert.True(lines.IndexOf("[Scene] SceneTitle") > lines.IndexOf("[Movie] " + movie));
            mng.Release();
            Directory.Delete(Application.persistentDataPath, true);
        }

        [Fact]
        public void EndDialogAnswersYesAndNoThroughTheCommonDialog()
        {
            EndDialog end = new EndDialog();
            end.Load(5);
            Assert.True(end.IsDone(5));
            DialogBase.emResult[] answers = new DialogBase.emResult[2];
            // x positions of the two buttons at y 460. Index 0 must answer Yes and index 1 must
            // answer No.
            float[] buttonX = { 418, 718 };     // はい, いいえ
            for (int i = 0; i < 2; i++)
            {
                end.Open();
                Assert.Equal(DialogBase.emResult.None, end.Result);
                EngineHost.Tap(buttonX[i], 460);
                // Runs at most three frames and stops as soon as an answer arrives.
                for (int f = 0; f < 3 && end.Result == DialogBase.emResult.None; f++)
                {
                    EngineHost.Frame();
                    NAUtil.Proc();
                    end.Proc();
                }
                answers[i] = end.Result;
                end.Close();
            }
            Assert.Equal(new[] { DialogBase.emResult.Yes, DialogBase.emResult.No }, answers);
            end.Release();
        }

        [Fact]
        public void ScriptFadeEndFlgTurnsFalseWhenTheFadeHasFinished()
        {
            ScriptFade fade = new ScriptFade();
            // With argument "0", EndFlg is true from call 0 through call 29 and false at call 30,
            // so the fade runs for 30 Proc calls.
            fade.TagType((int)ScriptEngine.TAG_TYPE.TAG_FADEIN, "0");
            bool[] running = new bool[31];
            for (int i = 0; i < running.Length; i++)
            {
                running[i] = fade.EndFlg();
                fade.Proc();
            }
            Assert.True(running[0] && running[29]);
            Assert.False(running[30]);
            fade.Release();
        }

        [Fact]
        public void NASoundFadesOutAndIn()
        {
            GameObject holder = new GameObject("LoadSoundObject");
            NASound sound = new NASound();
            sound.Initialize();
            // A clip with no data is enough here, since only the volume and the playing state are
            // checked.
            sound.SetAudioClip(AudioClip.FromBytes("bgm", null));
            sound.Play();
            // Twenty frames are expected to complete a whole fade at speed 0.5.
            sound.FadeSpeed(0.5f);

            sound.FadeOut();
            Assert.False(sound.EndFlg());
            for (int i = 0; i < 20; i++) EngineHost.Frame();
            Assert.True(sound.EndFlg());
            Assert.Equal(0f, sound.Volume());
            // A finished fade-out stops playback as well as silencing the sound.
            Assert.False(sound.IsPlaying());

            sound.Play();
            sound.FadeIn();
            for (int i = 0; i < 20; i++) EngineHost.Frame();
            Assert.True(sound.EndFlg());
            Assert.Equal(1f, sound.Volume());

            // A fade-in started while a fade-out runs takes over: the sound plays on at full volume.
            sound.Loop(true);
            sound.FadeOut();
            for (int i = 0; i < 5; i++) EngineHost.Frame();
            sound.FadeIn();
            for (int i = 0; i < 20; i++) EngineHost.Frame();
            Assert.True(sound.IsPlaying());
            Assert.Equal(1f, sound.Volume());
            sound.Release();
            UnityEngine.Object.Destroy(holder);
        }
    }
}
