using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using PrileLin;
using UnityEngine;
using Xunit;

namespace MilaLia.Tests
{
    /// <summary>Layouts, buttons, text and touches (the PrileLin screen framework).</summary>
    [Collection("Engine")]
    public class UiTests
    {
        public UiTests()
        {
            // Clears touches left by an earlier test, so every test starts with no finger down.
            TestHost.ResetInput();
        }

        /// <summary>Runs frames as main does: the owner's step, then NAUtil.Proc.</summary>
        private static void Frames(int count, Action step)
        {
            for (int i = 0; i < count; i++)
            {
                EngineHost.Frame();
                step();
                NAUtil.Proc();
            }
        }

        /// <summary>Taps the middle of the object that `dump` shows with this name and tag.</summary>
        private static void TapDumped(string name, string tag)
        {
            // The pattern must match a whole dump line, with the name first and the tag last. If
            // nothing matches, the message names the object.
            Assert.True(TestHost.Tap("^" + name + " .* " + tag + "$"), name + " " + tag + " is not on screen");
        }

        [Fact]
        public void TapOnDialogButtonReachesItsOnButton()
        {
            DictionaryDialog dialog = new DictionaryDialog();
            dialog.Load(0);
            Assert.True(dialog.IsDone(0));
            dialog.Open();

            // A tap off every button gives no answer.
            EngineHost.Tap(5, 5);
            Frames(4, dialog.Proc);
            Assert.Equal(DialogBase.emResult.None, dialog.Result);

            // The buttons' ids are their layOut_dialog_dictionary indexes: 1 closes (No), 2 is Yes.
            TapDumped("btn_close", "button=1");
            Frames(4, dialog.Proc);
            Assert.Equal(DialogBase.emResult.No, dialog.Result);
            TapDumped("btn_dictionary", "button=2");
            Frames(4, dialog.Proc);
            Assert.Equal(DialogBase.emResult.Yes, dialog.Result);
            dialog.Release();
        }

        [Fact]
        public void GlossaryPopupDrawsAKnownWordAndBlanksAnUnknownOne()
        {
            // The popup title is the name followed by its furigana in parentheses.
            Hashtable word = new Hashtable { { "initial", "T" }, { "name", "月見" }, { "furigana", "つきみ" }, { "description", "月を眺める" } };
            DataBase.Inst().Master().ConvertData(new Hashtable { { "worddictionarymst", new ArrayList { word } } });
            DictionaryDialog dialog = new DictionaryDialog();
            dialog.Load(0);
            dialog.IsDone(0);
            dialog.Open();

            dialog.setTerm("月見");
            Assert.Contains("text=\"月見(つきみ)\"", TestHost.Screen());
            Assert.Contains("text=\"月を眺める\"", TestHost.Screen());

            dialog.setTerm("花見");
            // An unknown term blanks both fields, so no 月 is left anywhere on the screen.
            Assert.DoesNotContain("月", TestHost.Screen());
            dialog.Release();
            DataBase.Inst().Release();
        }

        [Fact]
        public void GlossaryOfExactlyTenRowsOpensAndScrollsWithoutAScrollBar()
        {
            // Two initials of four words each: ten rows, all in view.
            ArrayList words = new ArrayList();
            for (int i = 0; i < 8; i++)
            {
                // Four words under あ and four under つ: two header rows plus eight word rows make
                // ten.
                words.Add(new Hashtable { { "initial", i < 4 ? "あ" : "つ" }, { "name", "語" + i }, { "furigana", "ご" }, { "description", "説明" + i } });
            }
            DataBase.Inst().Master().ConvertData(new Hashtable { { "worddictionarymst", words } });
            SceneMng mng = new SceneMng();
            mng.Init(SceneMng.emSceneNo.Splash);
            mng.ChangeScene(new SceneDictionary(mng, null, true));
            // Forty frames for the scene to load and open before the drag.
            TestHost.Run(mng, 40);
            // A 200-pixel upward drag. With every row already in view, nothing may scroll out of
            // sight.
            EngineHost.Drag(200, 400, 200, 200);
            TestHost.Run(mng, 20);

            // Word rows are drawn with a leading space.
            Assert.Contains("text=\" 語7\"", TestHost.Screen());
            // No line of the dump may start with scroll_bar.
            Assert.DoesNotMatch("(?m)^scroll_bar ", TestHost.Screen());
            mng.Release();
            DataBase.Inst().Release();
        }

        [Fact]
        public void DraggingAVolumeKnobSetsAndKeepsTheVolumeTheNextSoundPlaysAt()
        {
            string dir = Path.Combine(Path.GetTempPath(), "milalia_volume_" + Guid.NewGuid().ToString("N"));
            TestHost.NewData(dir, false);
            SettingDialog dialog = new SettingDialog();
            dialog.Load(0);
            Assert.True(dialog.IsDone(0));
            dialog.Open();

            // The sound-effect knob (bar 440..840) from the right end (full, as at first start) to the middle.
            EngineHost.Drag(840, 300, 640, 300);
            Frames(12, dialog.Proc);
            // The drag from 840 to 640 is half of the 400-pixel bar.
            Assert.Contains("btn_maru_03 pos=(615,275)", TestHost.Screen());
            dialog.Release();
            // The volume is checked after the dialog is released and the save is reloaded, so the
            // 0.5 must have been stored.
            NAFileSave.Inst().LoadInit();
            int from = EngineHost.LogCount;
            CommonSE.Inst().Play(CommonSE.SE_TYPE.SE003);
            // Half of the bar gives volume 0.5.
            Assert.Contains("[Audio] play SE003 volume 0.5", EngineHost.LogSince(from));
            TestHost.EndData(dir);
        }

        [Fact]
        public void ButtonFiresOnlyForAPressReleasedInsideWhileValidAndShown()
        {
            List<int> ids = new List<int>();
            NALayOut layout = new NALayOut();
            layout.FileLoad("ui/story_menu/dialog_dictionary", b => ids.Add(b.GetVarInt()), false);
            Assert.True(layout.FileWait());
            // bg_black is part of the layout but is not a button, so GetButton returns null.
            Assert.Null(layout.GetButton((int)layOut_dialog_dictionary.bg_black));
            NAButton button = layout.GetButton((int)layOut_dialog_dictionary.btn_close);
            NAMesh mesh = button.GetMesh();
            // The centre of the button's mesh: its position plus half of its UV width and height.
            float x = mesh.Pos().x + mesh.UV().width / 2;
            float y = mesh.Pos().y + mesh.UV().height / 2;

            // Pressed inside but released outside.
            EngineHost.Drag(x, y, 5, 5);
            // Twelve frames cover the whole drag, through the release outside the button.
            Frames(12, layout.Proc);
            // SetValid(true) makes the button invalid; hidden it takes no taps either.
            button.SetValid(true);
            EngineHost.Tap(x, y);
            Frames(4, layout.Proc);
            button.SetValid(false);
            button.Visible(false);
            EngineHost.Tap(x, y);
            Frames(4, layout.Proc);
            // None of the three attempts fired the button.
            Assert.Empty(ids);

            button.Visible(true);
            EngineHost.Tap(x, y);
            Frames(4, layout.Proc);
            // Once the button is shown again, it fires exactly once, with its layout index as the
            // id.
            Assert.Equal(new List<int> { (int)layOut_dialog_dictionary.btn_close }, ids);
            layout.Release();
        }

        [Fact]
        public void TouchActionsFollowTheFingerInTopLeftPixels()
        {
            // An 80-pixel downward drag, in top-left screen pixels.
            EngineHost.Drag(100, 200, 100, 280);
            Frames(1, () => { });
            Assert.Equal(TOUCH_ACTION.TOUCH_ACTION_DOWN, NATouch.GetAction(0));
            Assert.Equal(new Vector2(100, 200), NATouch.GetPos(0));
            // After the down frame, the drag reports moves for eight frames.
            for (int i = 0; i < 8; i++)
            {
                Frames(1, () => { });
                Assert.Equal(TOUCH_ACTION.TOUCH_ACTION_MOVE, NATouch.GetAction(0));
            }
            Frames(1, () => { });
            // GetAction equals both TouchState.RELEASE and TOUCH_ACTION_UP, so the two share a
            // value.
            Assert.Equal((byte)TouchState.RELEASE, NATouch.GetAction(0));
            Assert.Equal(TOUCH_ACTION.TOUCH_ACTION_UP, NATouch.GetAction(0));
            Assert.Equal(new Vector2(100, 280), NATouch.GetPos(0));
            // With no finger the action is NONE and the last position stays.
            Frames(1, () => { });
            Assert.Equal((byte)TouchState.NONE, NATouch.GetAction(0));
            Assert.Equal(new Vector2(100, 280), NATouch.GetPos(0));
        }

        [Fact]
        public void TextSitsAtTheAnchorOfItsMeshWithOneSetOfAlignValues()
        {
            GameObject holder = new GameObject("ui_test_layout");
            NAMesh mesh = new NAMesh();
            // A 200×40 mesh at (100,50): its centre is (200,70), its left-middle (100,70) and its
            // top-left (100,50).
            mesh.SetMesh(null, 200, 40);
            mesh.Pos(new Vector2(100, 50));
            mesh.Parent(holder);
            NATextMesh text = new NATextMesh();
            text.Parent(holder);
            // Child 1 is the text's object, because the mesh was parented first and is child 0.
            TextMesh tm = holder.transform.GetChild(1).gameObject.GetComponent<TextMesh>();

            text.SetPositionToNAMesh(mesh, NATextMesh.AnchorType.CENTER_MID, false);
            Assert.Equal(new Vector2(200, 70), text.Pos());
            Assert.Equal(TextAnchor.MiddleCenter, tm.anchor);
            text.SetPositionToNAMesh(mesh, NATextMesh.AnchorType.LEFT_MID, false);
            Assert.Equal(new Vector2(100, 70), text.Pos());
            Assert.Equal(TextAnchor.MiddleLeft, tm.anchor);
            text.SetPositionToNAMesh(mesh, NATextMesh.AnchorType.LEFT_UP);
            Assert.Equal(new Vector2(100, 50), text.Pos());
            Assert.Equal(TextAnchor.UpperLeft, tm.anchor);
            // Placed with its parent, the text hides with the mesh's layout.
            holder.SetActive(false);
            Assert.False(tm.gameObject.activeInHierarchy);

            // Every align spelling the game passes is one UnityEngine.TextAlignment.
            text.Align((int)NATextMesh.Alignment_Type.CENTER);
            Assert.Equal(TextAlignment.Center, tm.alignment);
            text.Align((int)NATextMesh.Alignment_Type.LEFT);
            Assert.Equal(TextAlignment.Left, tm.alignment);
            text.Align((int)NATextMesh.emAlign.Center);
            Assert.Equal(TextAlignment.Center, tm.alignment);
            text.Align(TextAlign.Left);
            Assert.Equal(TextAlignment.Left, tm.alignment);
            text.Align((int)NATextMesh.AlignType.CENTER);
            Assert.Equal(TextAlignment.Center, tm.alignment);
            text.Anchor((int)NATextMesh.Anchor_Type.LEFT);
            Assert.Equal(TextAnchor.MiddleLeft, tm.anchor);

            // Full-width glyphs are NAFont.EM pixels a size unit wide, half-width ones half that.
            text.FontSize(12);
            text.Draw("あい\nabcde");
            // あい is two full-width glyphs, and abcde is five half-width ones, which is 2.5 units.
            // The wider line sets the width: 2.5 × 12 × EM.
            Assert.Equal(2.5f * 12 * NAFont.EM, text.Width(), 3);
            UnityEngine.Object.Destroy(holder);
        }
    }
}
