/*
 * Plays one scenario script as a scene and sends the player onward when it ends or is left. The
 * constructor restores or resets the shared play data in GameState. Load and IsDone then run a
 * numbered sequence: two textures, then the script file and engine, then five dialogs, so stage 3
 * needs the engine built in stage 1. After loading, Proc calls whichever step m_mainFunc holds,
 * and each step replaces it, moving through fade-in, Main, the dialogs, Error and fade-out.
 * m_menuFlg, m_dicFlg, m_type and m_loadType carry decisions between these steps and into
 * FadeOutEnd and EndConnect.
 */
using UnityEngine;
using System;

namespace MilaLia
{
    /// <summary>
    /// スクリプトのシーン
    /// </summary>
    public class SceneScript : Scene
    {
        /// <summary>
        /// Exists only from FileLoad until the script bytes are handed to the engine; it is then
        /// released and set to null.
        /// </summary>
        private PrileLin.NAFile		m_file = null;      // ファイル処理
        /// <summary>
        /// Holds the two textures added in Load stage 0. Selections 0 and 1 supply the two
        /// materials passed to each ScriptEngine built here.
        /// </summary>
        private PrileLin.NAFileMng    m_fileMng = null;   // テクスチャ取得
        private NAScript.ScriptEngine	m_script = null;	// スクリプト
        /// <summary>
        /// Copied from the play data's flg. A value of 1 makes ScriptLoad call ScriptDataReturn
        /// first, and ScriptWait sets it back to 0 once the engine reports its data flag.
        /// </summary>
        private byte m_type = 0;                            // 読込するものがセーブデータか
        /// <summary>
        /// Stays 0 until the engine is built and 1 afterwards. While 0, FileLoad builds the path
        /// from the play data; while 1, it reuses the stored script file path.
        /// </summary>
        private byte m_loadType = 0;                        // 読込するものの種類
        /// <summary>
        /// Stays true while a dialog is open, after the end dialog is confirmed, or after a load
        /// error. FadeOutEnd then returns to the story screens instead of the result scene, and
        /// EndConnect records nothing.
        /// </summary>
        private bool m_menuFlg = false;                     // メニューが押されたフラグ
        /// <summary>
        /// Raised when the glossary closes with Yes. Main then fades out, and FadeOutEnd opens the
        /// glossary scene.
        /// </summary>
        private bool m_dicFlg = false;                      // 用語集が押されたフラグ
        private bool m_bFromResult = false;                 // 結果画面からきたかのフラグ
        /// <summary>
        /// Toggled each time Main reads the skip button, then passed to the engine.
        /// </summary>
        private bool m_skipFlg = false;                     // 強制スキップをするかのフラグ

        private SaveDialog			m_save = null;			// セーブメニュー
        private SettingDialog		m_setting = null;		// オプションメニュー
        private TextLogDialog		m_log = null;			// ログメニュー
        private EndDialog			m_end = null;			// エンドメニュー
        private DictionaryDialog	m_dictionary = null;	// 用語集

        private GachaInfo m_gachaInfo = null;         // ガチャ情報(商品の確認に使っている。ミニキャラ帳へのガチャ結果よりシナリオを見た場合のみ入る)

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SceneScript(SceneMng scene, GachaInfo gachaInfo, bool bFromResult)
        {
            // A saved flg of 1 makes the stored script data the current play data. Otherwise a
            // fresh start is prepared.
            if (PrileLin.NAFileSave.Inst().ScriptSave().scriptData.flg == 1)
            {
                GameState.SetScriptPlayData(PrileLin.NAFileSave.Inst().ScriptSave().scriptData);
            }
            else
            {
                // For a fresh start, the text log is replaced with an empty list and the tag data
                // is cleared. The selection history is cleared only for chapter 1, part 1.
                PrileLin.NAFileSave.Inst().ScriptSave().log = new System.Collections.Generic.List<string>();
				if (GameState.GetScriptPlayData().tagData != null)
					GameState.GetScriptPlayData().tagData.Clear();
                if (GameState.GetScriptPlayData().No == 1 && GameState.GetScriptPlayData().Part == 1)
                    PrileLin.NAFileSave.Inst().ScriptSave().param.sel.Clear();

                GameState.Scriptinish(false);
            }
            m_scene = scene;
            m_gachaInfo = gachaInfo;
            m_bFromResult = bFromResult;

            // Read after the branch above, so it reflects whichever play data is now current.
            m_type = GameState.GetScriptPlayData().flg;
            m_loadType = 0;             
            m_menuFlg = false;
            m_dicFlg = false;
            m_skipFlg = false;          

            // Keeps the device screen awake during playback; Release restores the system setting.
            UnityEngine.Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
        /// <summary>
        /// 破棄
        /// </summary>
        public override void Release()
        {
            // Each dialog, the engine and the file objects are released and then nulled, so a
            // repeated Release call skips them.
            if (m_save != null)
            {
                m_save.Release();
                m_save = null;
            }
            if (m_setting != null)
            {
                m_setting.Release();
                m_setting = null;
            }
            if (m_log != null)
            {
                m_log.Release();
                m_log = null;
            }
            if (m_script != null)
            {
                m_script.Release();
                m_script = null;
            }
            if (m_fileMng != null)
            {
                m_fileMng.Release();
                m_fileMng = null;
            }
            if (m_file != null)
            {
                m_file.Release();
                m_file = null;
            }
            if (m_end != null)
            {
                m_end.Release();
                m_end = null;
            }
            if (m_dictionary != null)
            {
                m_dictionary.Release();
                m_dictionary = null;
            }

            UnityEngine.Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }
        /// <summary>
        /// 読込
        /// </summary>
        /// <param name="count">読込回数</param>
        public override void Load(byte count)
        {
            // Each call sets up one stage, and IsDone with the same count reports when that stage
            // has finished. Stage 0 queues two textures in the order their materials are later
            // selected: 0, then 1.
            switch (count)
            {
                case 0:
                    m_fileMng = new PrileLin.NAFileMng();
                    m_fileMng.Add("Texture/unique/texture_unique_03");
                    m_fileMng.Add("chara/emotion00");
                    m_fileMng.SetSelect(0);
                    m_fileMng.LoadStart(false, 0);
                    break;
                case 1:
                    // Builds the script file path and starts reading it; FileLoadWait, called from
                    // IsDone, completes the stage.
                    FileLoad();
                    break;
                case 2:
                    m_save = new SaveDialog(false, 0);
                    m_save.Load(2);
                    break;
                case 3:
                    // Receives m_script, which exists only if stage 1 succeeded, so the stages
                    // must run in this order.
                    m_setting = new SettingDialog(m_script);
                    m_setting.Load(3);
                    break;
                case 4:
                    m_log = new TextLogDialog();
                    m_log.Load(4);
                    break;
                case 5:
                    m_end = new EndDialog();
                    m_end.Load(5);
                    break;
                case 6:
                    m_dictionary = new DictionaryDialog();
                    m_dictionary.Load(6);
                    break;
            }
        }
        /// <summary>
        /// 読込の終了確認
        /// </summary>
        /// <param name="count">読込回数</param>
        /// <returns>true:次の読込</returns>
        public override bool IsDone(byte count)
        {            
            // Once any error type is set, each stage reports done at once, so loading does not
            // keep waiting on a failed resource.
            if (GetErrorType()!= HKADefine.emErrorType.NON)
            {
                return true;
            }
            switch (count)
            {
                case 0:
                    // The file manager is driven on every poll. If it ends with an error, entries
                    // of the failed file's kind are removed from the version list and a texture
                    // error is raised.
                    m_fileMng.Proc();
                    if (m_fileMng.EndFlg() != false)
                    {
                        if (m_fileMng.ErrorFlg() != false)
                        {
                            CheckFile(m_fileMng.ErrorFile());
                            SetErrorType(HKADefine.emErrorType.NetTexture, HKADefine.emErrorProcType.Loading);
                            return true;
                        }
                        // Each finished stage calls OneMoreLoad before returning true. Stage 6
                        // does not, and no stage follows it.
                        m_scene.OneMoreLoad();
                        return true;
                    }
                    break;
                case 1:
                    // FileLoadWait returns false both while waiting and on a read error. In the
                    // error case, the error type it sets makes the check at the top of this method
                    // return true on the next poll.
                    if (FileLoadWait() != false)
                    {
                        m_scene.OneMoreLoad();
                        return true;
                    }
                    break;
                case 2:
                    if (m_save.IsDone(2) != false)
                    {
                        m_scene.OneMoreLoad();
                        return true;
                    }
                    break;
                case 3:
                    if (m_setting.IsDone(3) != false)
                    {
                        m_scene.OneMoreLoad();
                        return true;
                    }
                    break;
                case 4:
                    if (m_log.IsDone(4) != false)
                    {
                        m_scene.OneMoreLoad();
                        return true;
                    }
                    break;
                case 5:
                    if (m_end.IsDone(5) != false)
                    {
                        m_scene.OneMoreLoad();
                        return true;
                    }
                    break;
                case 6:
                    if (m_dictionary.IsDone(6) != false)
                    {
                        return true;
                    }
                    break;
            }
            return false;
        }
        /// <summary>
        /// 初期化
        /// </summary>
        public override void Init()
        {
            byte count = m_scene.GetLoadCount();
            switch (count)
            {
                case 0:
                    // 読込が全部終了している
                    break;
                // A load count of 1 means one load is still pending, so playback is started
                // through ScriptLoad; a script that failed to load stays in Error.
                case 1:
                    // The engine is null here when the script file failed to load.
                    if (m_script != null)
                    {
                        m_mainFunc = new CommonFunc(ScriptLoad);
                    }
                    break;
            }
        }
        /// <summary>
        /// 実行
        /// </summary>
        public override void Proc()
        {
            if (m_mainFunc != null)
            {
                m_mainFunc();
            }
        }
        /// <summary>
        /// シナリオロード
        /// </summary>
        private void ScriptLoad()
        {
            m_fade.Speed(0);
            // With m_type 0, playback fades in straight away. With m_type 1, ScriptDataReturn is
            // called first, and ScriptWait is polled until the engine's ScriptDataFlg turns true.
            if (m_type == 0)
            {
                m_mainFunc = new CommonFunc(FadeInStart);                
            }
            else if (m_type == 1)
            {
                m_script.ScriptDataReturn();
                m_mainFunc = new CommonFunc(ScriptWait);
            }
        }
        /// <summary>
        /// スクリプトの初期化待ち
        /// </summary>
        private void ScriptWait()
        {
            // The engine is driven each frame until its data flag is set. m_type then becomes 0
            // and playback moves on to the fade-in.
            if (m_script.ErrorFlg() == false)
            {
                m_script.Proc();
                if (m_script.ScriptDataFlg() != false)
                {
                    m_type = 0;
                    m_mainFunc = new CommonFunc(FadeInStart);                    
                }
            }
            else
            {                
                // Load type 1 lets Error resume Main once the error clears; with 0, Error leaves
                // the story.
                m_loadType = 1;
                m_mainFunc = new CommonFunc(Error);
            }
        }
        /// <summary>
        /// フェードイン開始
        /// </summary>
        private void FadeInStart()
        {
            m_fade.FadeIn(0, false);
            m_mainFunc = new CommonFunc(FadeInEnd);
        }
        /// <summary>
        /// フェードイン終了
        /// </summary>
        private void FadeInEnd()
        {
            // Playback moves to Main once EndFlg reports false; until then this step runs again
            // each frame.
            if (m_fade.EndFlg() == false)
            {
                m_mainFunc = new CommonFunc(Main);
            }
        }
        /// <summary>
        /// セーブ
        /// </summary>
        private void Save()
        {
			// The dialog is driven each frame. Only a Yes result closes it and resumes playback;
			// any other result keeps it open.
			if (m_save != null)
			{
            	m_save.Proc();
                if (m_save.Result == PrileLin.DialogBase.emResult.Yes)
                {
                    m_save.Close();
					// Main reads MenuKnd on every frame, so the menu kind is reset before
					// returning there. Then the play data's flg is set to 0, its tag data is
					// cleared, and the engine's data flag is set, the same reset that each dialog
					// performs on closing.
					m_script.resetMenuKnd();
                    m_menuFlg = false;					
                    GameState.GetScriptPlayData().flg = 0;
                    GameState.GetScriptPlayData().tagData.Clear();
                    m_script.SetScriptDataFlg();       
                    m_mainFunc = new CommonFunc(Main);
                }
			}
        }
        /// <summary>
        /// 終了メニュー
        /// </summary>
        private void End()
        {
            if (m_end != null)
            {
                m_end.Proc();
                // Yes leaves the story with m_menuFlg still true, so FadeOutEnd takes the menu
                // route back to the story screens. No resumes playback with the usual dialog
                // reset.
                if (m_end.Result == PrileLin.DialogBase.emResult.Yes)
                {
                    m_end.Close();
                    m_mainFunc = new CommonFunc(FadeOutStart);
                }
                else if (m_end.Result == PrileLin.DialogBase.emResult.No)
                {
                    m_end.Close();
                    m_script.resetMenuKnd();
                    m_menuFlg = false;
                    GameState.GetScriptPlayData().flg = 0;
                    GameState.GetScriptPlayData().tagData.Clear();
                    m_script.SetScriptDataFlg();
                    m_mainFunc = new CommonFunc(Main);
                }
            }
        }
        /// <summary>
        /// オプション
        /// </summary>
        private void Option()
        {
            if (m_setting != null)
            {
                m_setting.Proc();
                // Closes with the same sequence as Save, plus a call to SetMsgSpeed on the engine
                // before returning to Main.
                if (m_setting.Result == PrileLin.DialogBase.emResult.Yes)
                {
                    m_setting.Close();
					m_script.resetMenuKnd();
                    m_menuFlg = false;					
                    GameState.GetScriptPlayData().flg = 0;
                    GameState.GetScriptPlayData().tagData.Clear();
                    m_script.SetScriptDataFlg();
                    m_script.SetMsgSpeed();
                    m_mainFunc = new CommonFunc(Main);
                }
			}
        }
        /// <summary>
        /// 履歴
        /// </summary>
        private void History()
        {
            if(m_log != null)
            {
                m_log.Proc();
                // Only a Yes result closes the log.
                if(m_log.Result == PrileLin.DialogBase.emResult.Yes)
                {
                    m_log.Close();
                    m_script.resetMenuKnd();
                    m_menuFlg = false;
                    GameState.GetScriptPlayData().flg = 0;
                    GameState.GetScriptPlayData().tagData.Clear();
                    m_script.SetScriptDataFlg();
                    m_mainFunc = new CommonFunc(Main);
                }
            }
        }

        /// <summary>
        /// 用語集
        /// </summary>
        private void Dictionary()
        {
            if (m_dictionary != null)
            {
                m_dictionary.Proc();
                // Either result closes the glossary and returns to Main. m_dicFlg is raised only
                // for Yes, and Main acts on it at the end of its next call.
                if (m_dictionary.Result == PrileLin.DialogBase.emResult.No || m_dictionary.Result == PrileLin.DialogBase.emResult.Yes)
                {
                    m_dictionary.Close();
                    m_script.resetMenuKnd();
                    m_menuFlg = false;
                    GameState.GetScriptPlayData().flg = 0;
                    GameState.GetScriptPlayData().tagData.Clear();
                    m_script.SetScriptDataFlg();
                    m_mainFunc = new CommonFunc(Main);
                    if (m_dictionary.Result == PrileLin.DialogBase.emResult.Yes)
                    {
                        // 詳細表示(用語集シーンへ遷移する)
                        m_dicFlg = true;
                    }
                }
            }
        }

        /// <summary>
        /// メインの処理
        /// </summary>
        private void Main()
        {
            // The error check comes before Proc, so a failed asset is reported without running the
            // script further. CheckFile trims the version list for the failed file's kind.
            if (m_script.ErrorFlg() != false)
            {
                CheckFile(m_script.ErrorFile());
                SetErrorType(HKADefine.emErrorType.NetTexture, HKADefine.emErrorProcType.Loading);
                m_mainFunc = new CommonFunc(Error);
                return;
            }
            m_script.Proc();
            // End flags 2 and 3 both lead to a fade-out, and other values keep playback going. The
            // menu checks below still run in this frame and can replace FadeOutStart with a dialog
            // step.
            switch (m_script.EndFlg())
            {
                case 2:
                    m_mainFunc = new CommonFunc(FadeOutStart);
                    break;
                case 3:
                    m_mainFunc = new CommonFunc(FadeOutStart);
                    break;
            }
            // Each dialog button raises m_menuFlg and saves the script state with FileSave before
            // opening its dialog. MenuKnd is reset only when that dialog closes.
            if (m_script.MenuKnd() == (byte)NAScript.ScriptMsgWin.Button.Save)
            {
                m_menuFlg = true;
                m_script.FileSave();
                m_save.Open();
                m_mainFunc = new CommonFunc(Save);
            }
            else if (m_script.MenuKnd() == (byte)NAScript.ScriptMsgWin.Button.Option)
            {
                m_menuFlg = true;
                m_script.FileSave();
                m_setting.Open();
                m_mainFunc = new CommonFunc(Option);
            }
            else if (m_script.MenuKnd() == (byte)NAScript.ScriptMsgWin.Button.End)
            {
                m_menuFlg = true;
                m_script.FileSave();
                m_end.Open();
                m_mainFunc = new CommonFunc(End);
            }
            else if(m_script.MenuKnd() == (byte)NAScript.ScriptMsgWin.Button.Skip)
            {
                // Skip toggles without leaving Main or opening a dialog, so the menu kind is reset
                // immediately. For example, the first press turns skip on and the second turns it
                // off.
                m_skipFlg = m_skipFlg ? false : true;
                m_script.SetSkipFlag(m_skipFlg);
                m_script.resetMenuKnd();
                m_menuFlg = false;
            }
            else if (m_script.MenuKnd() == (byte)NAScript.ScriptMsgWin.Button.Hist)
            {
                m_menuFlg = true;
                m_script.FileSave();
                        
                m_log.InitLog();
                m_log.Open();
                m_mainFunc = new CommonFunc(History);
            }
            else if (m_script.getDictionayMode())
            {
                // 用語集モードへ
                m_menuFlg = true;
                m_script.FileSave();

                // The term to show comes from the engine. m_menuFlg is raised here as it is for
                // the other dialogs.
                m_dictionary.setTerm(m_script.getDictionayTerm());
                m_dictionary.Open();
                m_mainFunc = new CommonFunc(Dictionary);
            }

            // Checked last, so once the glossary has closed with Yes, this overrides any step
            // chosen above in the same frame.
            if(m_dicFlg)
            {
                m_mainFunc = new CommonFunc(FadeOutStart);
            }
        }
        /// <summary>
        /// ファイル処理
        /// </summary>
        private void FileProc()
        {
            // Waits until the connection state turns true. It then releases any existing engine,
            // builds a new one from the two materials and the loaded bytes, and goes straight to
            // Main. A non-empty error text or null bytes lead to Error instead.
            if (m_file.ConectState() != false)
            {
                if (m_file.Error().CompareTo(String.Empty) == 0 && m_file.GetByteData() != null)
                {
                    if (m_script != null)
                    {
                        m_script.Release();
                        m_script = null;
                    }
                    UnityEngine.Material[] mate = new UnityEngine.Material[2];
                    for (int i = 0; i < 2; i++)
                    {
                        m_fileMng.SetSelect(i);
                        mate[i] = m_fileMng.GetMaterial();
                    }
                    m_script = new NAScript.ScriptEngine(mate[0], mate[1]);
                    m_script.Load(m_file.GetByteData());
                    m_file.Release();
                    m_file = null;

                    m_mainFunc = new CommonFunc(Main);
                }
                else
                {
                    SetErrorType(HKADefine.emErrorType.NetBinary, HKADefine.emErrorProcType.IsDone);
                    m_mainFunc = new CommonFunc(Error);
                }
            }
        }
        /// <summary>
        /// フェードアウト開始
        /// </summary>
        private void FadeOutStart()
        {
            // Fade-out uses speed 30, whereas ScriptLoad set speed 0 before the fade-in.
            m_fade.Speed(30);
            m_fade.FadeOut(0);
            m_mainFunc = new CommonFunc(FadeOutEnd);
        }
        /// <summary>
        /// フェードアウト終了
        /// </summary>
        private void FadeOutEnd()
        {
            // Runs once the fade reports finished. The routes are checked in order, so a glossary
            // request wins over both the result scene and the menu route.
            if (m_fade.EndFlg() == false)
            {
                // 用語集へ遷移
                if (m_dicFlg)
                {
                    // スクリプトのセーブデータを保存
                    m_script.FileSave();
                    m_scene.ChangeScene(new SceneDictionary(m_scene, m_gachaInfo, false));
                    return;
                }

                // With m_menuFlg false, this step was reached through the script's end flags. The
                // play data is cleared, and the result scene follows with the same gacha info and
                // result flag.
                if (!m_menuFlg)
                {
                    GameState.ScriptDataClear();
                    m_scene.ChangeScene(new ScriptResult(m_scene, m_gachaInfo, m_bFromResult));
                    return;
                }
                else
                {
                    // メニューを開いていて閉じずにスクリプトのタイトルへ戻る場合は
                    // ロード前のスクリプトの状態に戻る
                    m_mainFunc = null;
                    GameState.ScriptDataClear();
                    // The destination is chosen in this order: the memories screen if the play
                    // data came from memories; the story screens for Story, MainVolume and Extra;
                    // the gacha scenes for Mini or Sample when gacha info exists; otherwise story
                    // selection.
                    COMMDefine.StoryType StoryType = PrileLin.NAUtil.CheckStoryType(GameState.GetScriptPlayData().label);
                    if (GameState.GetScriptPlayData().fromMemories == true)
                    {
                        StoryInfo info = DataBase.Inst().StoryInfo().StoryInfo(GameState.GetScriptPlayData().label);
                        m_scene.ChangeScene(new SceneMemories(m_scene, StoryType, (COMMDefine.StoryPurchase)info.possessiontype, GameState.GetScriptPlayData().label));
                    }
                    else if (StoryType == COMMDefine.StoryType.Story
                        || StoryType == COMMDefine.StoryType.MainVolume
                        || StoryType == COMMDefine.StoryType.Extra)
                    {
                        StoryInfo info = DataBase.Inst().StoryInfo().StoryInfo(GameState.GetScriptPlayData().label);
                        m_scene.ChangeScene(new SceneExplainStory(m_scene, StoryType, (COMMDefine.StoryPurchase)info.possessiontype, GameState.GetScriptPlayData().label));
                    }
                    else
                    {
                        if ((StoryType == COMMDefine.StoryType.Mini
                            || StoryType == COMMDefine.StoryType.Sample)
                            && m_gachaInfo != null)
                        {
                            // m_bFromResult chooses between the gacha result screen and the mini
                            // collection screen.
                            if (m_bFromResult)
                            {
                                m_scene.ChangeScene(new SceneGachaResult(m_scene, m_gachaInfo.id, true, 2, m_gachaInfo));
                            }
                            else
                            {
                                m_scene.ChangeScene(new SceneGacha_minicolle(m_scene, m_gachaInfo));
                            }
                        }
                        else
                        {
                            m_scene.ChangeScene(new SceneSelectStory(m_scene, StoryType, StoryType == COMMDefine.StoryType.MainVolume
                                || StoryType == COMMDefine.StoryType.Extra));
                        }
                    }
                    // BGM is stopped only on this menu route.
                    PrileLin.CommonBGM.Inst().Stop();
                }
            }
        }
        /// <summary>
        /// 接続終了後の処理
        /// </summary>
        public override void EndConnect()
        {
            // Progress is recorded only when m_menuFlg is false.
            if (m_menuFlg == false)
            {
                String label = GameState.GetScriptPlayData().label;
                System.Collections.Generic.List<StoryMst> storyMst = DataBase.Inst().Master().Story();
                StoryMst story = null;
                COMMDefine.StoryType type = PrileLin.NAUtil.CheckStoryType(label);
                // Uses the first master entry whose storytype matches the type derived from the
                // label.
                for (int i = 0; i < storyMst.Count; i++)
                {
                    if (storyMst[i].storytype == (int)type)
                    {
                        story = storyMst[i];
                        break;
                    }
                }
                // Example: with chaptercnt 5 and partcnt 3, the story is recorded only at No 5,
                // Part 3. For MainVolume, when the label's entry has a label field of 3, reaching
                // the last chapter at Part 1 is enough.
                int lastNo = story.storyList[label].chaptercnt;
                int lastPart = story.storyList[label].partcnt;
                if (type == COMMDefine.StoryType.MainVolume)
                {
                    if (GameState.GetScriptPlayData().No == lastNo && story.storyList[label].label == 3)
                    {
                        lastPart = 1;
                    }
                }
                if (GameState.GetScriptPlayData().No == lastNo && GameState.GetScriptPlayData().Part == lastPart)
                {
                    // Story and MainVolume pass the play data's state; all other types pass the
                    // last chapter number.
                    if (type == COMMDefine.StoryType.Story
                        || type == COMMDefine.StoryType.MainVolume)
                    {
                        DataBase.Inst().StoryRead().Command(label, GameState.GetScriptPlayData().state);
                    }
                    else
                    {
                        DataBase.Inst().StoryRead().Command(label, lastNo);
                    }
                    DataBase.Inst().Access(DataBase.Type.StoryRead, true);
                }
            }
        }
        /// <summary>
        /// ファイルロード
        /// </summary>
        private void FileLoad()
        {
            string path = string.Empty;
            // Type 0 builds the path from the play data. Example with chara C and kind K: No 0
            // with Part 2 gives C/K/CK_sample_02, and Part 0 or 1 gives C/K/CK_sample.
            if (m_loadType == 0)
            {
                if (GameState.GetScriptPlayData().No == 0)
                {
                    path = COMMDefine.ScriptChara[(int)GameState.GetScriptPlayData().Heroine] + "/";
                    path += COMMDefine.ScriptKind[(int)GameState.GetScriptPlayData().Kind] + "/";
                    path += COMMDefine.ScriptChara[(int)GameState.GetScriptPlayData().Heroine]
                            + COMMDefine.ScriptKind[(int)GameState.GetScriptPlayData().Kind]
                            + "_sample" + (GameState.GetScriptPlayData().Part <= 1 ? string.Empty : "_" + GameState.GetScriptPlayData().Part.ToString("D2"));
                    // The built path is passed to GameState.ScriptFile before the read starts.
                    GameState.ScriptFile(path);
                }
                else
                {
                    // For numbered scripts, No 3 with Part 2 gives C/K/CK_03_02 followed by the
                    // branch suffix from ScriptType. Only Part 0 drops the part segment, unlike
                    // the sample case, where Part 1 also drops it.
                    path = COMMDefine.ScriptChara[(int)GameState.GetScriptPlayData().Heroine] + "/";
                    path += COMMDefine.ScriptKind[(int)GameState.GetScriptPlayData().Kind] + "/";
                    path += COMMDefine.ScriptChara[(int)GameState.GetScriptPlayData().Heroine]
                            + COMMDefine.ScriptKind[(int)GameState.GetScriptPlayData().Kind]
                            + "_" + GameState.GetScriptPlayData().No.ToString("D2")
                            + (GameState.GetScriptPlayData().Part == 0 ? string.Empty : "_" + GameState.GetScriptPlayData().Part.ToString("D2"))
                            + COMMDefine.ScriptType[(int)GameState.GetScriptPlayData().Branch];
                    GameState.ScriptFile(path);
                }
            }
            else
            {
                path = GameState.GetScriptPlayData().scriptFile;
            }
            NADebug.Log("file:" + path + "/" + GameState.GetScriptPlayData().Branch);
            // パス作成
            String alllPath = UnityEngine.Application.persistentDataPath + "/";
            // nasb
            m_file = new PrileLin.NAFile();
            // The full path is persistentDataPath/script/<path>.nasb, and the bare path is passed
            // as the second argument.
            m_file.LocalNet(alllPath + "script/" + path + ".nasb", path);
        }
        /// <summary>
        /// ファイルロード待ち
        /// </summary>
        /// <returns>true:終了</returns>
        private bool FileLoadWait()
        {
            // Polled by IsDone stage 1. Returns false until m_file exists and its connection state
            // is true.
            if (m_file != null && m_file.ConectState() != false)
            {
                if (m_file.Error().CompareTo(String.Empty) == 0 && m_file.GetByteData() != null)
                {
                    UnityEngine.Material[] mate = new UnityEngine.Material[2];
                    for (int i = 0; i < 2; i++)
                    {
                        m_fileMng.SetSelect(i);
                        mate[i] = m_fileMng.GetMaterial();
                    }
                    m_script = new NAScript.ScriptEngine(mate[0], mate[1]);
                    // m_type reaches the engine through ScriptPlay before the bytes are loaded.
                    m_script.ScriptPlay(m_type);
                    m_script.Load(m_file.GetByteData());
                    m_file.Release();
                    m_file = null;
                    // Set only on success; it stays 0 when the read fails.
                    m_loadType = 1;
                    return true;
                }
                else
                {
                    // A read error or empty data sends playback to Error, which goes back to the
                    // story once the error is answered, because m_loadType is still 0.
                    SetErrorType(HKADefine.emErrorType.NetBinary, HKADefine.emErrorProcType.IsDone);
                    m_mainFunc = new CommonFunc(Error);
                }
            }
            return false;
        }
        /// <summary>
        /// エラー時の処理
        /// </summary>
        private void Error()
        {
            // Waits on each frame while IsError stays true. ErrorUnlock is called on the engine
            // before Main runs again.
            if (m_loadType == 1)
            {
                if (IsError() == false)
                {
                    m_script.ErrorUnlock();
                    m_mainFunc = new CommonFunc(Main);
                }
            }
            else if (IsError() == false)
            {
                // No script was loaded: leave as quitting from the menu does.
                m_menuFlg = true;
                m_mainFunc = new CommonFunc(FadeOutStart);
            }
        }

        private void CheckFile(string file)
        {
            // Reloads the version list, then keeps only the first '_' token of the file name
            // without its directory or extension. For example, texture_unique_03 gives "texture"
            // and chara/emotion00 gives "emotion00".
            PrileLin.NAFileSave.Inst().VersionListLoad();
            file = System.IO.Path.GetFileNameWithoutExtension(file);
            string[] fileParts = file.Split(new char[] { '_' });
            // The list is walked from the end, so RemoveAt does not shift entries that have not
            // been visited yet.
            for (int i = PrileLin.NAFileSave.Inst().VersionList().master.Count - 1; i >= 0; i--)
            {
                string entry = PrileLin.NAFileSave.Inst().VersionList().master[i];
                string[] check = entry.Split(new char[] { '_' });
                // Each file prefix removes the entries whose own first token names the matching
                // kind: bg removes bg, m or emotion00 remove chara, s removes subchara and mob, i
                // removes item, and st removes still. BGM and SE remove entries whose first token
                // starts with bgm or se.
                if (fileParts[0].CompareTo("bg") == 0)
                {
                    if (check[0].CompareTo("bg") == 0)
                    {
                        PrileLin.NAFileSave.Inst().VersionList().master.RemoveAt(i);
                    }
                }
                else if (fileParts[0].CompareTo("m") == 0 || fileParts[0].CompareTo("emotion00") == 0)
                {
                    if (check[0].CompareTo("chara") == 0)
                    {
                        PrileLin.NAFileSave.Inst().VersionList().master.RemoveAt(i);
                    }
                }
                else if (fileParts[0].CompareTo("s") == 0)
                {
                    if (check[0].CompareTo("subchara") == 0)
                    {
                        PrileLin.NAFileSave.Inst().VersionList().master.RemoveAt(i);
                    }
                    else if (check[0].CompareTo("mob") == 0)
                    {
                        PrileLin.NAFileSave.Inst().VersionList().master.RemoveAt(i);
                    }
                }
                else if (fileParts[0].CompareTo("i") == 0)
                {
                    if (check[0].CompareTo("item") == 0)
                    {
                        PrileLin.NAFileSave.Inst().VersionList().master.RemoveAt(i);
                    }
                }
                else if (fileParts[0].CompareTo("st") == 0)
                {
                    if (check[0].CompareTo("still") == 0)
                    {
                        PrileLin.NAFileSave.Inst().VersionList().master.RemoveAt(i);
                    }
                }
                else if (fileParts[0].CompareTo("BGM") == 0)
                {
                    if (check[0].IndexOf("bgm") == 0)
                    {
                        PrileLin.NAFileSave.Inst().VersionList().master.RemoveAt(i);
                    }
                }
                else if (fileParts[0].CompareTo("SE") == 0)
                {
                    if (check[0].IndexOf("se") == 0)
                    {
                        PrileLin.NAFileSave.Inst().VersionList().master.RemoveAt(i);
                    }
                }
                else if (fileParts[0].CompareTo("v") == 0)
                {
                    // A v prefix lowers by one the version of the story entry named by the current
                    // label, runs the file check, and then leaves the loop, so this happens at
                    // most once per call. For example, ver "4" becomes "3". int.Parse throws if
                    // ver is not an integer.
                    for (int j = 0; j < PrileLin.NAFileSave.Inst().VersionList().story.Count; j++)
                    {
                        if (PrileLin.NAFileSave.Inst().VersionList().story[j].name.CompareTo(GameState.GetScriptPlayData().label) == 0)
                        {
                            int version = int.Parse(PrileLin.NAFileSave.Inst().VersionList().story[j].ver);
                            version -= 1;
                            PrileLin.NAFileSave.Inst().VersionList().story[j].ver = version.ToString();
                            break;
                        }
                    }
                    PrileLin.NACheckFile.Inst().FileCheck();
                    break;
                }
                else if (check[0].CompareTo("Texture") == 0)
                {
                    PrileLin.NAFileSave.Inst().VersionList().master.RemoveAt(i);
                }
            }
        }
    }
}
