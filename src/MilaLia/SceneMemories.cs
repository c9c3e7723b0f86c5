/*
 * Builds a paged list of one story's chapter parts and starts replay of the part the player picks.
 * The constructor walks the story master's chapters and existing route branches into
 * m_listMemories. SetupPage then shows six entries per page, as three rows of two buttons with one
 * chapter caption per row. Proc calls whatever m_mainFunc holds: FadeIn, FadeInWait, SetupPage,
 * then Update, which feeds layout input to OnButton. OnButton either re-pages or fades out into
 * change, which opens SceneExplainStory or, through changeScene, a download scene or ScriptStart.
 * Load and IsDone must finish before Init, because Init reads buttons and meshes from the loaded
 * layout.
 */
using UnityEngine;

namespace MilaLia
{
    //思い出画面
    public class SceneMemories : Scene
    {
        private string m_storyID;
        private COMMDefine.StoryPurchase m_Type;
        private COMMDefine.StoryType m_StoryType;

        /// <summary>
        /// Last pressed button value, set in OnButton: 1 returns to the explain scene, 8 and 9 page
        /// up and down, and changeScene treats any other value as a slot on the page offset by 2.
        /// </summary>
        private int m_id = -1;
        /// <summary>
        /// Buttons per page. Each row pairs two buttons under one caption, so m_textStory gets
        /// m_btnNum / 2 meshes.
        /// </summary>
        private int m_btnNum = 6;
        private PrileLin.NALayOut m_layout;
        private PrileLin.NAButton[] m_startButton;  //選択用のボタン
        private PrileLin.NAButton m_upButton;		   //上矢印ボタン
        private PrileLin.NAButton m_downButton;		//下矢印ボタン

        private PrileLin.NATextMesh m_titleTextMesh;
        private PrileLin.NATextMesh[] m_textStory;	//この話

        private int m_maxStory = 0;
        private int m_maxPart = 0;
        private int m_label = 0;

        private int m_maxPage = 0;
        private int m_page = 0;

        /// <summary>
        /// One replayable entry. part -1 with branch -1 marks a filler entry that only keeps row
        /// pairing and is never shown as a button.
        /// </summary>
        private class MemoriesList
        {
            public int no;
            public int part;
            public int branch;
        };

        private System.Collections.Generic.List<MemoriesList> m_listMemories = new System.Collections.Generic.List<MemoriesList>();
        /// <summary>
        /// Needs a master row whose storytype matches storyType; without one, storyMst stays null
        /// and the storyList access below throws a NullReferenceException.
        /// </summary>
        public SceneMemories(SceneMng scene, COMMDefine.StoryType storyType, COMMDefine.StoryPurchase purchaseType, string storyID)
        {
            m_scene = scene;
            m_StoryType = storyType;
            m_Type = purchaseType;
            m_storyID = storyID;

            //章最大数を取得
            System.Collections.Generic.List<StoryMst> listStoryMst = DataBase.Inst().Master().Story();
            StoryMst storyMst = null;
            for (int count = 0; count < listStoryMst.Count; count++)
            {
                if (listStoryMst[count].storytype == (int)m_StoryType) {
                    storyMst = listStoryMst[count];
                    break;
                }
            }
            string name = storyMst.storyList[m_storyID].scriptfile;
            m_maxStory = storyMst.storyList[m_storyID].chaptercnt;
            m_maxPart = storyMst.storyList[m_storyID].partcnt;
            m_label = storyMst.storyList[m_storyID].label;

            int no = 0;
            int lastbranch = -1;
            int init = storyMst.storyList[m_storyID].chapterinit; //章の初期値を取得

            // Chapters run from chapterinit through chaptercnt inclusive.
            for (int cnt = init; cnt <= m_maxStory; cnt++)
            {
                int maxpart = m_maxPart;
                // In a main volume whose label is Final, the last chapter lists a single part.
                if (iSEndingFinal(cnt)) maxpart = 1;

                lastbranch = -1;
                // Branches 0 to 4 are probed for each chapter, and only those with a saved route
                // produce entries.
                for (int branch = 0; branch <= 4; branch++)
                {
                    //対象の話数とブランチが存在する
                    if (PrileLin.NAFileSave.Inst().isExistRoute(cnt, branch) == true)
                    {
                        for (int progress = 1; progress <= maxpart; progress++)
                        {
                            // When isDustData excludes a chapter/branch, no part entries are added
                            // for it, and no filler entry either.
                            if (isDustData(m_storyID, cnt, branch) == false)
                            {
                                MemoriesList data = new MemoriesList();
                                data.no = cnt;
                                data.part = progress;
                                data.branch = branch;

                                m_listMemories.Add(data);
                            }
                        }

                        // A single-part chapter adds one real entry and one filler, so it fills a
                        // whole two-button row. For example, with maxpart 1 a chapter gives
                        // entries (no, 1, branch) and (no, -1, -1).
                        if (maxpart == 1 && isDustData(m_storyID, cnt, branch) == false)
                        {
                            //単シナリオはもう一個追加
                            MemoriesList data = new MemoriesList();
                            data.no = cnt;
                            data.part = -1;
                            data.branch = -1;

                            m_listMemories.Add(data);
                        }

                        lastbranch = branch;
                        no = cnt;
                    }
                }
            }

            // One caption mesh per row of two buttons.
            m_textStory = new PrileLin.NATextMesh[m_btnNum / 2];

            // Page count is a ceiling division. For example, 13 entries give 12 / 6 + 1 = 3 pages,
            // and an empty list gives -1 / 6 + 1 = 1 page, because integer division truncates
            // toward zero.
            m_maxPage = (m_listMemories.Count - 1) / m_btnNum + 1;
            m_page = 1;
        }

        /// <summary>
        /// Returns true only for one chapter on branch 0 in each of the two listed story IDs; every
        /// other chapter and branch is kept.
        /// </summary>
        bool isDustData(string storyID, int no, int branch)
        {
            if (storyID.Equals("GJ_ST01011"))
            {
                if ((no == 11) && (branch == 0))
                {
                    return true;
                }
            }

            if (storyID.Equals("GJ_ST01021"))
            {
                if ((no == 8) && (branch == 0))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Step 0 starts the layout load and registers OnButton as its click callback. IsDone step
        /// 0 polls for that load to finish.
        /// </summary>
        public override void Load(byte count)
        {
            switch (count)
            {
                case 0:
                    m_layout = new PrileLin.NALayOut();
                    m_layout.FileLoad("ui/story/story_memories", OnButton, false);
                    break;
            }
        }


        public override bool IsDone(byte count)
        {
            switch (count)
            {
                case 0:
                    if (m_layout.FileWait() == true) {
                        return true;
                    }
                    break;
            }

            return false;
        }

        /// <summary>
        /// Fetches buttons and text meshes from the layout, so it must run after IsDone reports
        /// step 0 done.
        /// </summary>
        public override void Init()
        {
            base.Init();

            // サウンド再生
            PrileLin.CommonBGM.Inst().Play(PrileLin.CommonBGM.BGM_TYPE.BGM_002);

            m_startButton = new PrileLin.NAButton[m_btnNum];

            //スタートボタンの作成
            for (int button_count = 0; button_count < m_startButton.Length; button_count++)
            {
                // Button slots are taken from consecutive layout ids starting at btn_start_01.
                m_startButton[button_count] = m_layout.GetButton((int)PrileLin.layOut_story_memories.btn_start_01 + button_count);
            }

            m_upButton = m_layout.GetButton((int)PrileLin.layOut_story_memories.btn_up);		// 上下の矢印ボタン
            m_downButton = m_layout.GetButton((int)PrileLin.layOut_story_memories.btn_down);

            for (int count = 0; count < m_btnNum / 2; count++)
            {
                //章
                m_textStory[count] = new PrileLin.NATextMesh();
                m_textStory[count].SetPositionToNAMesh(m_layout.GetMesh((int)PrileLin.layOut_story_memories.txtbox_story1 + count), PrileLin.NATextMesh.AnchorType.CENTER_MID, true);
                m_textStory[count].ColorNo((int)NSDefine.color.BLACK);
                m_textStory[count].Align((int)NSDefine.align.CENTER);
                m_textStory[count].Anchor((int)NSDefine.anchor.LE);
                m_textStory[count].Draw("");
            }

            // The title is drawn now, but the list is first drawn by SetupPage after the fade-in.
            setText();
            m_mainFunc = FadeIn;
        }

        /// <summary>
        /// Releases every owned mesh and button and drops the entry list, so the scene cannot be
        /// used again afterwards.
        /// </summary>
        public override void Release()
        {
            for (int count = 0; count < m_startButton.Length; count++)
            {
                if (m_startButton[count] != null)
                {
                    m_startButton[count].Release();
                    m_startButton[count] = null;
                }
            }
            if (m_titleTextMesh != null) {
                m_titleTextMesh.Release();
                m_titleTextMesh = null;
            }
            if (m_layout != null) {
                m_layout.Release();
                m_layout = null;
            }
            m_listMemories.Clear();
            m_listMemories = null;

            for (int i = 0; i < m_textStory.Length; i++)
            {
                if (m_textStory[i] != null)
                {
                    m_textStory[i].Release();
                    m_textStory[i] = null;
                }
            }
        }

        public override void Proc()
        {
            if (m_mainFunc != null) {
                m_mainFunc();
            }
        }

        /// <summary>
        /// True only for the main volume's last chapter when the story label is Final. It reads
        /// m_maxStory and m_label, which the constructor sets before calling it.
        /// </summary>
        bool iSEndingFinal(int StoryNo)
        {
            if (m_StoryType == COMMDefine.StoryType.MainVolume &&
                StoryNo == m_maxStory &&
                m_label == (int)COMMDefine.ScriptProgress.Final
                ) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Within this file, SetValid(true) goes with hidden slots and SetValid(false) with active
        /// ones. On page 1 the up arrow gets SetValid(true) and NORMAL_UP_FLAT, and on the last
        /// page the down arrow does; a one-page list gets both.
        /// </summary>
        void SetupPage()
        {
            //上下ボタンの処理
            m_upButton.Visible(true);
            m_upButton.SetValid(false);
            m_upButton.ButtonType((int)NSDefine.button.NORMAL_FLAT);
            m_downButton.Visible(true);
            m_downButton.SetValid(false);
            m_downButton.ButtonType((int)NSDefine.button.NORMAL_FLAT);

            if (m_page == 1)
            {
                m_upButton.ButtonType((int)NSDefine.button.NORMAL_UP_FLAT);
                m_upButton.SetValid(true);
            }

            if (m_page == m_maxPage)
            {
                m_downButton.ButtonType((int)NSDefine.button.NORMAL_UP_FLAT);
                m_downButton.SetValid(true);
            }

            // Index of the first entry on this page. For example, page 2 starts at (2 - 1) * 6 =
            // 6.
            int cnt = (m_page - 1) * m_btnNum;

            for (int i = 0; i < m_btnNum / 2; i++)
            {
                // Clears every caption first, so rows past the end of the list stay blank.
                m_textStory[i].Draw("");
            }

            for (int count = 0; count < m_startButton.Length; count++)
            {
                string name;
                if (cnt < m_listMemories.Count)
                {
                    // 章
                    if ((count % 2) == 0)
                    {
                        //最終章の表示
                        name = "";
                        // Unlike iSEndingFinal, this caption check does not test the story type;
                        // it compares only the chapter number and the label.
                        if (m_maxStory == m_listMemories[cnt].no && m_label == (int)COMMDefine.ScriptProgress.Final)
                        {
                            name = "最終話";
                        }
                        else
                        {
                            name = string.Format("第{0}話", m_listMemories[cnt].no);
                        }
                        // Filler entries have branch -1 and get no suffix; real entries append the
                        // ScriptType text for their branch.
                        if (m_listMemories[cnt].branch >= 0)
                        {
                            name += COMMDefine.ScriptType[m_listMemories[cnt].branch];
                        }

                        m_textStory[count / 2].Draw(name);
                    }

                    m_startButton[count].Visible(true);
                    // Real entries show a part label, while filler entries (part -1) are hidden so
                    // the row keeps its shape.
                    if (m_listMemories[cnt].part >= 1)
                    {
                        name = string.Format("パート{0}", m_listMemories[cnt].part);
                        m_startButton[count].TextDraw(name);
                        //ボタンフォントのサイズ調整
                        m_startButton[count].TextFontSize(8.8f);
                        m_startButton[count].ButtonType((int)NSDefine.button.NORMAL_FLAT);
                        m_startButton[count].SetValid(false);
                    }
                    else
                    {
                        m_startButton[count].Visible(false);
                        m_startButton[count].SetValid(true);
                    }
                    m_startButton[count].TextColor((int)NSDefine.color.BLACK);
                }
                else
                {
                    // Slots beyond the last entry are hidden.
                    m_startButton[count].Visible(false);
                    m_startButton[count].SetValid(true);
                }

                cnt++;
            }
            // Once the page is drawn, control returns to per-frame layout processing.
            m_mainFunc = Update;
        }

        void FadeIn()
        {
            m_fade.FadeIn(COMMDefine.FadeType.Normal, true);
            m_mainFunc = FadeInWait;
        }

        /// <summary>
        /// Moves on to SetupPage once EndFlg returns false.
        /// </summary>
        void FadeInWait()
        {
            if (m_fade.EndFlg() == false)
            {
                m_mainFunc = SetupPage;
            }
        }

        private void Update()
        {
            if (m_layout != null) {
                m_layout.Proc();
            }
        }

        void FadeOut()
        {
            m_fade.FadeOut(COMMDefine.FadeType.Normal);
            m_mainFunc = FadeOutWait;
        }

        void FadeOutWait()
        {
            if (m_fade.EndFlg() == false)
            {
                m_mainFunc = change;
            }
        }
        /// <summary>
        /// Runs once, then clears m_mainFunc, so Proc does nothing more in this scene.
        /// </summary>
        void change()
        {
            switch (m_id)
            {
                case 1:
                    m_scene.ChangeScene(new SceneExplainStory(m_scene, m_StoryType, m_Type, m_storyID));
                    break;
                default:
                    changeScene();
                    break;
            }

            m_mainFunc = null;
        }

        /// <summary>
        /// Paging changes m_page and redraws through SetupPage without a fade. The arrow state set
        /// in SetupPage is the only guard on the page range. Any other value plays a sound and
        /// fades out before change acts on m_id.
        /// </summary>
        void OnButton(PrileLin.NAButton button)
        {
            m_id = button.GetVarInt();

            if (m_id == 1)
            {
                PrileLin.CommonSE.Inst().Play(PrileLin.CommonSE.SE_TYPE.SE003);
            }
            else
            {
                PrileLin.CommonSE.Inst().Play(PrileLin.CommonSE.SE_TYPE.SE001);
                if (m_id == 8)
                {
                    m_page--;
                    m_mainFunc = SetupPage;
                    return;
                }
                if (m_id == 9)
                {
                    m_page++;
                    m_mainFunc = SetupPage;
                    return;
                }
            }

            m_mainFunc = FadeOut;
        }

        /// <summary>
        /// Finds the same master row as the constructor and draws the story title after a fixed
        /// prefix in the layout's title box.
        /// </summary>
        void setText()
        {
            //章タイトル
            System.Collections.Generic.List<StoryMst> listStoryMst = DataBase.Inst().Master().Story();
            StoryMst storyMst = null;
            for (int count = 0; count < listStoryMst.Count; count++)
            {
                if (listStoryMst[count].storytype == (int)m_StoryType)
                {
                    storyMst = listStoryMst[count];
                    break;
                }
            }

            m_titleTextMesh = new PrileLin.NATextMesh();
            m_titleTextMesh.SetPositionToNAMesh(m_layout.GetMesh((int)PrileLin.layOut_story_memories.txtbox_title), PrileLin.NATextMesh.AnchorType.LEFT_UP, true);
            m_titleTextMesh.Align((int)NSDefine.align.LEFT);
            //フォントサイズの調整
            m_titleTextMesh.FontSize(17f);
            m_titleTextMesh.Draw("思い出" + "　" + storyMst.storyList[m_storyID].title);
        }

        void errorDialogWait()
        {
            PrileLin.CommonDialog.Inst().Proc();
        }

        /// <summary>
        /// Resolves the chosen entry into script play data, then picks the next scene. It goes to
        /// SceneStoryDownLoad if the chapter file, the version entry or, for voice stories, the
        /// voice folder is missing, and to ScriptStart otherwise.
        /// </summary>
        void changeScene()
        {
            //布石
            System.Collections.Generic.List<StoryMst> listStoryMst = DataBase.Inst().Master().Story();
            StoryMst storyMst = null;
            for (int count = 0; count < listStoryMst.Count; count++)
            {
                if (listStoryMst[count].storytype == (int)m_StoryType)
                {
                    storyMst = listStoryMst[count];
                    break;
                }
            }
            //スクリプトファイルのファイル名
            string name = storyMst.storyList[m_storyID].scriptfile;
            //キャラ篩い分けidの取得
            string charaStr = name.Substring(0, 3);
            string dir = "";

            // Extra stories take five characters from index 3, which gives "defgh" in the example
            // above. Other stories take the last three, giving "hij". A name shorter than 8 or 3
            // characters makes Substring throw ArgumentOutOfRangeException.
            if (m_StoryType == COMMDefine.StoryType.Extra) {
                dir = name.Substring(3, 5);
            }
            else {
                dir = name.Substring(name.Length - 3, 3);
            }

            int chara_id = PrileLin.NAUtil.GetScriptCharaID(charaStr);
            int kind_type = PrileLin.NAUtil.GetScriptKindID(dir);
            int branch = 0;
            charaStr = PrileLin.NAUtil.GetScriptCharaName(chara_id);
            PrileLin.NAFileMng fmng = new PrileLin.NAFileMng();

            bool isNeedDownLoad = false;
            StoryInfo distribStoryInfo = DataBase.Inst().StoryInfo().StoryInfo(m_storyID);

            GameState.GetScriptPlayData().fromMemories = true;
            GameState.GetScriptPlayData().ticketType = false;

            // Torr possession turns voice off and any other possession type turns it on. The
            // result is also copied into the script save data.
            if (distribStoryInfo.possessiontype == (int)COMMDefine.StoryHave.Torr)
            {
                GameState.GetScriptPlayData().voiceType = false;
            }
            else
            {
                GameState.GetScriptPlayData().voiceType = true;
            }
            PrileLin.NAFileSave.Inst().ScriptSave().scriptData.voiceType = GameState.GetScriptPlayData().voiceType;

            //該当箇所を探す
            int Memoriesno = (m_page - 1) * m_btnNum + (m_id - 2);
            int no = m_listMemories[Memoriesno].no;
            int part = m_listMemories[Memoriesno].part;
            branch = m_listMemories[Memoriesno].branch;

            // Clears the save's flag and its selection list, so the replay starts without earlier
            // choices.
            PrileLin.NAFileSave.Inst().ScriptSave().scriptData.flg = 0;
            PrileLin.NAFileSave.Inst().ScriptSave().param.sel.Clear();

            // The selected entry is narrowed to bytes. Filler entries would give -1, but their
            // buttons are hidden.
            GameState.ScriptFileID(m_storyID, (byte)chara_id, (byte)kind_type,
                (byte)no, (byte)part, (byte)branch);
            ///////////////////////////////////////////////////////////

            string filename = GameState.CreateScriptFileName((byte)chara_id, (byte)kind_type, (byte)no, (byte)(1), (byte)(0));

            // Checks only the chapter's file for part 1 and branch 0, not the chosen part's own
            // file.
            if (fmng.CheckFile("script/" + charaStr + "/"+ dir + "/"+filename, 5) == false) {
                isNeedDownLoad = true;
            }

            // Searches the saved version list for an entry named with this story ID; without one,
            // a download is forced.
            int versionIndex = -1;
            for (int count = 0; count < PrileLin.NAFileSave.Inst().VersionList().story.Count; count++) {
                if (PrileLin.NAFileSave.Inst().VersionList().story[count].name.CompareTo(m_storyID) == 0) {
                    versionIndex = count;
                    break;
                }
            }

            //バージョンファイルの情報が合致しなかったとき
            if (versionIndex < 0)
            {
                isNeedDownLoad = true;
            }

            // For voice-owned stories, a missing voice folder lowers the stored version by one,
            // saves the list and forces a download. int.Parse throws if the stored version is not
            // an integer.
            if (distribStoryInfo.possessiontype == (int)COMMDefine.StoryHave.Voice)
            {
                string Voicedir = "sound/voice/" + COMMDefine.ScriptChara[chara_id] + "/";

                Voicedir = Voicedir + COMMDefine.ScriptKind[kind_type] + COMMDefine.ScriptVoiceFolder[m_label];

                //ディレクトリの存在確認
                if (!fmng.CheckDir(Voicedir))
                {
                    if (versionIndex >= 0)
                    {
                        int storyVer = int.Parse(PrileLin.NAFileSave.Inst().VersionList().story[versionIndex].ver);
                        storyVer--;
                        PrileLin.NAFileSave.Inst().VersionList().story[versionIndex].ver = storyVer.ToString();
                        PrileLin.NAFileSave.Inst().VersionListSave();
                    }
                    isNeedDownLoad = true;
                }
            }

            // Both branches release the file manager right after requesting the scene change.
            if (isNeedDownLoad == true) {
                m_scene.ChangeScene(new SceneStoryDownLoad(m_scene, m_StoryType, m_Type, m_storyID, null, false));
                fmng.Release();
            }
            else {
                m_scene.ChangeScene(new ScriptStart(m_scene, null, false));
                fmng.Release();
            }
        }



    };
}
