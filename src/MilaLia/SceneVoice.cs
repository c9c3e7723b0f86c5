/*
 * Plays one voice or CD audio item from a list inside a dialog layout, with play, stop and
 * previous/next buttons. Load and IsDone run in two steps: step 0 loads the dialog layout chosen
 * by character ID, and step 1 loads the header file for the starting item. Init then queues that
 * item's audio in the file manager and hands control to m_mainFunc, which Proc calls every frame;
 * it moves through fileLoad, FadeIn and FadeInWait to Updata. OnButton routes each press to Change
 * or FadeOut. Moving to another item does not reload in place: checkFile sets a download or reload
 * flag and fades out, and FadeOutWait then replaces this scene with a new one that receives the
 * same play list and file manager.
 */
using System.Collections.Generic;
using UnityEngine;
using PrileLin;

namespace MilaLia
{
    public class SceneVoice : Scene
    {
        /// <summary>
        /// Picks the scene the back button returns to: Collection opens SceneCollectionBase, and
        /// any other value opens SceneGachaResult.
        /// </summary>
        public enum emReturnType
        {
            Collection = 0,
            GachaResult,

            Num
        }

        /// <summary>
        /// Set from the item ID text in Init and checkFile; Cd sends the title lookup to the CD
        /// master and makes the back button open the Other collection menu.
        /// </summary>
        public enum emSoundType
        {
            Voice = 0,
            Cd,
        }

        /// <summary>
        /// Holds the var int of the last pressed button, which Change reads to decide what the
        /// press does.
        /// </summary>
        private int m_id = -1;
        private NALayOut m_layout = null;
        private GameObject m_parent = null;
        private NAFileMng m_fileMng = null;
        private NASound m_sound = null;
        private NAButton m_playButton;
        private NAButton m_stopButton;

        private int m_characterID;
        private int m_startIndex;
        /// <summary>
        /// Read by the key m_currentPlayIndex, which only moves between 0 and Count - 1, so every
        /// index reached that way must be a key here.
        /// </summary>
        private Dictionary<int, string> m_voicePlayList;
        private string m_gachaID;
        private emReturnType m_type;

        private int m_currentPlayIndex = 0;
        private int m_playMax = 0;

        //Header読み込みデータ
        private HeaderLoad m_header = null;

        private bool       m_isPlaying = false; // 再生中フラグ
        /// <summary>
        /// Set by checkFile when this scene hands off to a following scene, so that Release keeps
        /// the shared file manager and play list alive for it.
        /// </summary>
        private bool       m_isFixKill = false;
        /// <summary>
        /// Read by FadeOutWait; this flag is checked before m_isReload, so if both were set the
        /// download scene would win.
        /// </summary>
        private bool       m_isDownLoad = false;
        private bool       m_isReload = false;
        private NATextMesh m_titleTextMesh;

        private emSoundType m_soundType;
        private int        m_currentPage = 0;
        private NAMesh     m_chara;

        /// <summary>
        /// Screen sleep is disabled for the scene's lifetime; Release restores the system setting.
        /// </summary>
        public SceneVoice(SceneMng scene, int characterID, int startIndex, Dictionary<int, string> voicePlayList, string gachaID, emReturnType type, NAFileMng fileMng,int page) 
        {
            m_scene = scene;
            m_currentPage = page;
            m_characterID = characterID;
            m_startIndex = startIndex;
            m_voicePlayList = voicePlayList;
            m_gachaID = gachaID;
            NADebug.Log("play_m_gachaID:" + m_gachaID);
            m_type = type;
            m_fileMng = fileMng;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        public override void Load(byte count)
        {
            switch(count)
            {
            case 0:             
                m_layout = new PrileLin.NALayOut();
                // Character IDs are paired (1-2, 3-4, 5-6, 7-8), and each pair shares one dialog
                // variant; any other ID uses the default dialog.
                if(m_characterID == 1 || m_characterID == 2)
                {
                    m_layout.FileLoad("ui/play_dialog/play_dialog00", OnButton);
                }
                else if(m_characterID == 3 || m_characterID == 4)
                {
                    m_layout.FileLoad("ui/play_dialog/play_dialog01", OnButton);
                }
                else if(m_characterID == 5 || m_characterID == 6)
                {
                    m_layout.FileLoad("ui/play_dialog/play_dialog02", OnButton);
                }
                else if(m_characterID == 7 || m_characterID == 8)
                {
                    m_layout.FileLoad("ui/play_dialog/play_dialog03", OnButton);
                }
                else
                {
                    m_layout.FileLoad("ui/play_dialog/play_dialog", OnButton);
                }
                break;

            case 1:
                //Header
                m_header = new HeaderLoad();
                // The header for the starting item is read from "cd/header/<item id>.dat"; Init
                // later adds the file entry from its CD() data to the file manager.
                m_header.LoadFile(HeaderLoad.Type.CD, "cd/header/" + m_voicePlayList[m_startIndex] + ".dat");
                break;
            }
        }

        // 読み込み待ち
        public override bool IsDone(byte count)
        {
            switch(count)
            {
            case 0:
                if(m_layout.FileWait() == true)
                {
                    // Step 0 finishes only after OneMoreLoad is called on the scene manager; step
                    // 1 then polls the header until its EndFlg is true.
                    m_scene.OneMoreLoad();
                    return true;
                }
                break;

            case 1:
                m_header.Proc();
                return m_header.EndFlg();
            }
            return false;
        }

        public override void Init()
        {
            // Init is skipped while the scene manager's load count is below 1.
            if(m_scene.GetLoadCount() < 1)
            {
                return;
            }
            CommonBGM.Inst().Stop();

            m_parent = new GameObject();
            m_parent.name = "parent";
            m_parent.layer = (int)LAYERDefine.emLayerID.UI;
            m_layout.SetParent(m_parent, 0.0f);

            m_playButton = m_layout.GetButton((int)layOut_play_dialog.btn_play);
            m_stopButton = m_layout.GetButton((int)layOut_play_dialog.btn_stop);

            m_playMax = m_voicePlayList.Count;

            m_currentPlayIndex = m_startIndex;
            string voiceID = m_voicePlayList[m_currentPlayIndex];

            m_chara = m_layout.GetMesh((int)layOut_play_dialog.chara);
            Rect uv = m_chara.UV();
            int x = 0;
            // Even IDs 2, 4, 6 and 8 move the character mesh UV origin to x = 512, while all other
            // IDs keep 0. For example, IDs 3 and 4 share play_dialog01 but show different regions
            // of the mesh texture.
            if(m_characterID == 2 || m_characterID == 4 || m_characterID == 6 || m_characterID == 8)
            {
                x = 512;
            }
            uv.Set(x, 0, uv.width, uv.height);
            m_chara.UV(uv);

            // An ID containing "vo" is treated as Voice and is checked first, so an ID containing
            // both "vo" and "cd" is Voice. The character ID is replaced by the characterid of any
            // master entry whose list holds this ID; if several entries match, the last one
            // scanned wins, and if none match, the value passed in is kept.
            if(voiceID.Contains("vo") == true)
            {
                m_soundType = emSoundType.Voice;
                Dictionary<int, VoiceMst> mst = DataBase.Inst().Master().Voice();
                foreach(VoiceMst data in mst.Values)
                {
                    List<VoiceList> vList = data.list;
                    for(int j = 0; j < vList.Count; ++j)
                    {
                        if(vList[j].id == voiceID)
                        {
                            m_characterID = data.characterid;
                        }
                    }
                }
            }
            else if(voiceID.Contains("cd") == true)
            {
                m_soundType = emSoundType.Cd;
                Dictionary<int, CDMst> mst = DataBase.Inst().Master().CD();
                foreach(CDMst data in mst.Values)
                {
                    List<CDList> cList = data.list;
                    for(int j = 0; j < cList.Count; ++j)
                    {
                        if(cList[j].id == voiceID)
                        {
                            m_characterID = data.characterid;
                        }
                    }
                }
            }

            m_isPlaying = false;
            m_isFixKill = false;
            m_isDownLoad = false;
            m_isReload = false;

            if(m_playMax <= 1)
            {
                m_layout.GetButton((int)layOut_play_dialog.btn_playback).SetValid(true); // 矢印右
                m_layout.GetButton((int)layOut_play_dialog.btn_playnext).SetValid(true); // 矢印左
            }

            // A file manager handed over by the previous scene is reused; one is created only when
            // none was passed in.
            if(m_fileMng == null)
            {
                m_fileMng = new NAFileMng();
            }

            m_fileMng.SetSelect(m_currentPlayIndex);
            m_fileMng.Add(m_header.CD().file);
            m_fileMng.LoadStart(true, m_currentPlayIndex);
            setTitle(m_voicePlayList[m_currentPlayIndex]);

            // This starts the Proc chain: fileLoad waits for the audio, then fades in, then moves
            // to Updata.
            m_mainFunc = fileLoad;
        }

        public override void Release()
        {
            if(m_sound != null)
            {
                m_sound.Release();
                m_sound = null;
            }

            if(m_layout != null)
            {
                m_layout.Release();
                m_layout = null;
            }

            if(m_parent != null)
            {
                GameObject.Destroy(m_parent);
                m_parent = null;
            }

            if(m_header != null)
            {
                m_header.Release();
                m_header = null;
            }

            // When the scene is being replaced through checkFile, the file manager and play list
            // belong to the next scene and must not be released or cleared here.
            if(m_isFixKill == false)
            {
                if(m_fileMng != null)
                {
                    m_fileMng.Release();
                    m_fileMng = null;
                }
                m_voicePlayList.Clear();
            }

            if(m_titleTextMesh != null)
            {
                m_titleTextMesh.Release();
                m_titleTextMesh = null;
            }
            // スリープを解除する.
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }

        private void FadeIn()
        {
            m_fade.FadeIn(0);
            m_mainFunc = FadeInWait;
        }

        private void FadeInWait()
        {
            // This step advances as soon as EndFlg reports false.
            if(m_fade.EndFlg() == false)
            {
                //ロード完了。メイン処理へ移行
                m_mainFunc = Updata;
            }
        }

        private void Updata()
        {
            // レイアウトが作成されているなら
            if(m_layout != null)
            {
                // レイアウト処理
                m_layout.Proc();
            }

            // This catches the end of playback. It covers both a clip finishing on its own and the
            // stop button: Change calls Stop, and on the next frame IsPlaying is false while
            // m_isPlaying is still true, so playEnd swaps the buttons back.
            if(m_isPlaying == true && m_sound.IsPlaying() == false)
            {
                m_sound.Stop();
                playEnd();
            }
        }


        private void FadeOut()
        {
            //フェードを終了
            m_fade.FadeOut(0);
            m_mainFunc = FadeOutWait;
        }

        private void FadeOutWait()
        {
            // When neither flag is set, the fade came from the back button, so Change runs next
            // and leaves through its btn_back case.
            if(m_fade.EndFlg() == false)
            {
                if(m_isDownLoad == true)
                {
                    // The new scene starts at m_currentPlayIndex, so the item chosen with the
                    // arrows becomes its starting item.
                    m_scene.ChangeScene(new SceneVoiceDownLoad(m_scene, m_characterID, m_currentPlayIndex, m_voicePlayList, m_gachaID, m_type, m_currentPage, m_fileMng, true));
                }
                else if(m_isReload == true)
                {
                    m_scene.ChangeScene(new SceneVoice(m_scene, m_characterID, m_currentPlayIndex, m_voicePlayList, m_gachaID, m_type, m_fileMng , m_currentPage));
                }
                else
                {
                    m_mainFunc = Change;
                }
            }
        }

        /// <summary>
        /// Each press is handled once here, and control then returns to Updata. The exceptions are
        /// presses that leave the scene and arrow presses that hand control to checkFile.
        /// </summary>
        public void Change()
        {
            switch(m_id)
            {
            case (int)layOut_play_dialog.btn_back:
                NAUtil.Orientation(ScreenOrientation.LandscapeLeft);
				if(m_type == emReturnType.Collection)
                {
                    CollectionMenu.emMenuType changelType = CollectionMenu.emMenuType.Voice;
                    if(m_soundType == emSoundType.Cd)
                    {
                        changelType = CollectionMenu.emMenuType.Other;
                    }
                    m_scene.ChangeScene(new SceneCollectionBase(m_scene, changelType ,m_currentPage , m_characterID , true));
                }
                else
                {
                    m_scene.ChangeScene(new SceneGachaResult(m_scene, m_gachaID, true));
                }
                return;
            case (int)layOut_play_dialog.btn_play:
                playSound();
                break;
            case (int)layOut_play_dialog.btn_stop:
                if(m_sound != null)
                {
                    m_sound.Stop();
                }
                break;

            case (int)layOut_play_dialog.btn_playback:
                // The arrows do not wrap around. At index 0 the back arrow does nothing, and with
                // 3 items at index 2 the next arrow also does nothing, because 2 + 1 >= 3.
                if((m_currentPlayIndex - 1) < 0)
                {
                    m_mainFunc = Updata;
                    break;
                }
                m_currentPlayIndex--;
                checkFile();
                return;
            case (int)layOut_play_dialog.btn_playnext:
                if((m_currentPlayIndex + 1) >= m_playMax)
                {
                    m_mainFunc = Updata;
                    break;
                }
                m_currentPlayIndex++;
                checkFile();
                return;

            // Any other button ID leaves to SceneMenuTop in landscape.
            default:
                NAUtil.Orientation(ScreenOrientation.LandscapeLeft);
                m_scene.ChangeScene(new SceneMenuTop(m_scene));
                break;
            }
            m_mainFunc = Updata;
        }

        public override void Proc()
        {
            // メイン処理があるなら
            if(m_mainFunc != null)
            {
                m_mainFunc();
            }
        }

        private void OnButton(NAButton button)
        {
            m_id = button.GetVarInt();
            if(m_id == (int)layOut_play_dialog.btn_back)
            {
                CommonSE.Inst().Play(CommonSE.SE_TYPE.SE003);
                // The back button fades out before Change runs. Every other button goes straight
                // to Change on the next Proc call.
                m_mainFunc = FadeOut;
            }
            else
            {
                m_mainFunc = Change;
            }
        }


        /// <summary>
        /// Polls the audio queued by Init until it has loaded, then starts the fade-in.
        /// </summary>
        private void fileLoad()
        {
            m_fileMng.Proc();
            if(m_fileMng.EndFlg() == true)
            {
                m_mainFunc = FadeIn;
            }
        }

        /// <summary>
        /// Waits until the sound reports EndFlg, then restores the play button and returns to
        /// Updata.
        /// </summary>
        private void waitSoundFadeOut()
        {
            if(m_sound != null && m_sound.EndFlg() == true)
            {
                playEnd();
                m_mainFunc = Updata;
            }
        }

        private void checkFile()
        {
            // m_isPlaying is cleared before Stop so that Updata does not also call playEnd for
            // this stop.
            if(m_sound != null && m_sound.IsPlaying() == true) // あるかつ，音を再生してるなら
            {
                m_isPlaying = false;
                m_sound.Stop(); // 音を止める．
            }

            // Same character and sound-type resolution as in Init, so the character ID passed to
            // the next scene matches the new item.
            string voiceID = m_voicePlayList[m_currentPlayIndex];
            if(voiceID.Contains("vo") == true)
            {
                m_soundType = emSoundType.Voice;
                Dictionary<int, VoiceMst> mst = DataBase.Inst().Master().Voice();
                foreach(VoiceMst data in mst.Values)
                {
                    List<VoiceList> vList = data.list;
                    for(int j = 0; j < vList.Count; ++j)
                    {
                        if(vList[j].id == voiceID)
                        {
                            m_characterID = data.characterid;
                        }
                    }
                }
            }
            else if(voiceID.Contains("cd") == true)
            {
                m_soundType = emSoundType.Cd;
                Dictionary<int, CDMst> mst = DataBase.Inst().Master().CD();
                foreach(CDMst data in mst.Values)
                {
                    List<CDList> cList = data.list;
                    for(int j = 0; j < cList.Count; ++j)
                    {
                        if(cList[j].id == voiceID)
                        {
                            m_characterID = data.characterid;
                        }
                    }
                }
            }

            // If the file manager does not report the header for the new item, the next scene is
            // the download scene; otherwise this scene is rebuilt for that index.
            if(m_fileMng.CheckFile("cd/header/" + m_voicePlayList[m_currentPlayIndex], 4) == false) // ないなら
            {
                m_isDownLoad = true; // 新規ダウンロードのフラグオン
            }
            else
            {
                m_isReload = true;
            }
            m_isFixKill = true;
            m_mainFunc = FadeOut;
        }

        /// <summary>
        /// Once the header has loaded, this queues its audio file for the current index in the same
        /// way as Init, then waits for it in waitLoadSoundData.
        /// </summary>
        private void waitLoatHeaderFile()
        {
            // 読み込み処理
            m_header.Proc();
            if(m_header.EndFlg() == true)
            {
                m_fileMng.SetSelect(m_currentPlayIndex);
                m_fileMng.Add(m_header.CD().file);
                m_fileMng.LoadStart(true, m_currentPlayIndex); // 読みこみ開始
                m_mainFunc = waitLoadSoundData; // ファイル読み込み完了待ちへ
            }
        }

        /// <summary>
        /// Starts playback as soon as the queued file has loaded, then returns to Updata.
        /// </summary>
        private void waitLoadSoundData()
        {
            //ファイル読み込み
            m_fileMng.Proc();
            if(m_fileMng.EndFlg() == true)
            {
                playSound();
                m_mainFunc = Updata;
            }
        }

        /// <summary>
        /// One NASound is created lazily and reused across presses; it is reinitialised each time
        /// and given the clip the file manager holds for the current index.
        /// </summary>
        private void playSound()
        {
            if(m_sound == null)
            {
                m_sound = new NASound();
            }

            // 今選択されてるファイルの番号設定
            m_fileMng.SetSelect(m_currentPlayIndex);

            // 音の初期化
            m_sound.Initialize();
            m_sound.SetAudioClip(m_fileMng.GetAudio());
            m_sound.Volume(1.0f);

            //再生始め
            m_sound.Play();

            // The play and stop buttons swap places while a clip plays; playEnd swaps them back.
            m_playButton.Visible(false);
            m_stopButton.Visible(true);

            m_isPlaying = true;
        }

        private void playEnd()
        {
            m_playButton.Visible(true);
            m_stopButton.Visible(false);

            m_isPlaying = false;
        }

        /// <summary>
        /// The master dictionary is indexed by m_characterID, so the character resolved in Init
        /// must be a key there; otherwise the Dictionary indexer throws KeyNotFoundException.
        /// </summary>
        private void setTitle(string voiceID)
        {
            NADebug.Log("s_type:" + m_soundType);
            NADebug.Log("item_id:" + voiceID);
            NADebug.Log("m_characterID:" + m_characterID);

            if(m_soundType == emSoundType.Cd)
            {
                setTitleCD(voiceID);
                return;
            }

            Dictionary<int,VoiceMst> voiceMst = DataBase.Inst().Master().Voice();
            List<VoiceList> voiceList = voiceMst[m_characterID].list;

            // The text mesh is created and positioned once, on the title box. Later calls only
            // redraw its text.
            if(m_titleTextMesh == null)
            {
                m_titleTextMesh = new NATextMesh();
                // どこにどの文字を出したいかを設定
                m_titleTextMesh.SetPositionToNAMesh(m_layout.GetMesh((int)layOut_play_dialog.txtbox_title), NATextMesh.AnchorType.LEFT_UP, true);
                m_titleTextMesh.ColorNo(1);
                m_titleTextMesh.FontSize(13.0f);
            }

            // The first entry whose id matches is drawn. With no match the previous title stays on
            // screen.
            for(int i = 0; i < voiceList.Count; ++i)
            {
                if(voiceID == voiceList[i].id)
                {
                    m_titleTextMesh.Draw(voiceList[i].name);
                    break;
                }
            }
        }

        /// <summary>
        /// Mirrors setTitle for CD items: it looks the item up in the CD master list for the
        /// current character ID and draws its name.
        /// </summary>
        private void setTitleCD(string voiceID)
        {
            Dictionary<int, CDMst> cdMst = DataBase.Inst().Master().CD();

            List<CDList> cdList = cdMst[m_characterID].list;

            if(m_titleTextMesh == null)
            {
                m_titleTextMesh = new NATextMesh();
                // どこにどの文字を出したいかを設定
                m_titleTextMesh.SetPositionToNAMesh(m_layout.GetMesh((int)layOut_play_dialog.txtbox_title), NATextMesh.AnchorType.LEFT_UP, true);
                m_titleTextMesh.ColorNo(1);
                m_titleTextMesh.FontSize(13.0f);
            }

            for(int i = 0; i < cdList.Count; ++i)
            {
                if(voiceID == cdList[i].id)
                {
                    m_titleTextMesh.Draw(cdList[i].name);
                    break;
                }
            }
        }
    }
}
