/*
 * Runs the detail page for one story: title, text, caption and character art, the purchase options
 * still open (voiced, unvoiced, ticket), and the move to the script player, download, memories or
 * story list scene. Loading runs in five Load/IsDone stages, and Init then builds the page. From
 * there Proc calls whatever m_mainFunc points to, and each step hands control on by reassigning
 * it. OnButton stores the pressed id in m_id and picks the next step; change reads m_id again
 * after the fade-out. setMenuButton and then setParchaseButton rebuild buttons and prices from
 * m_Type, the server's StoryInfo list and the save data.
 */
#define NDEBUG
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MilaLia
{
    /// <summary>
    /// A Scene whose lifetime is constructor, Load/IsDone for counts 0 to 4, Init, repeated Proc,
    /// then Release; m_scene, m_fade and m_mainFunc are not declared here, so they come from the
    /// Scene base.
    /// </summary>
    public class SceneExplainStory : Scene
    {
        /// <summary>
        /// Id of the last pressed button, taken from the button's var int, and -1 until the first
        /// press. OnButton branches on it at once, and change switches on it again after the
        /// fade-out.
        /// </summary>
        private int m_id = -1;

        /// <summary>
        /// Purchase state of this story. setMenuButton picks its button set by it, and
        /// waitcommunicate replaces it with the server's possessiontype after a purchase.
        /// </summary>
        private COMMDefine.StoryPurchase m_Type;
        /// <summary>
        /// Selects the StoryMst whose storytype matches; change maps None to MainVolume before
        /// returning to the story list.
        /// </summary>
        private COMMDefine.StoryType     m_StoryType;

        /// <summary>
        /// Layout loaded in Load stage 0; every button and mesh on the page is fetched from it by
        /// layOut_story_explanation index.
        /// </summary>
        private PrileLin.NALayOut m_layout = null;
        private PrileLin.NAMesh m_bg = null;
        /// <summary>
        /// Label of this story from its master record. Code paths treat 0 and 1 as a first part and
        /// anything else, checked as 3, as the second part; 3 also selects the second sample clip
        /// and a later chapter start.
        /// </summary>
        private int m_label = 0;
        /// <summary>
        /// Filled only when m_bHon is set: the story id with its last character replaced by '0'. It
        /// stays empty otherwise, and the Length &gt; 0 tests in Init and changeScene rely on that.
        /// </summary>
        private string m_prevstoryID;
        private string m_prevTitle;
        private bool m_bPrevFinished;
        /// <summary>
        /// Same derivation as m_prevstoryID but ending in '1'; its finish flag decides which
        /// dialogs the start and ticket buttons show.
        /// </summary>
        private string m_nextstoryID;
        private bool m_bNextFinished;
        private string m_storyID;
        /// <summary>
        /// Finish flag of this story's own save, read in Init; it chooses between the continue
        /// button and the finished button.
        /// </summary>
        private bool m_bFinished;
        /// <summary>
        /// False locks the page behind the panel that asks the reader to finish the previous part
        /// first; set in Init and read in setParchaseButton.
        /// </summary>
        private bool m_bOpened = true;
        #region Button
        /// <summary>
        /// References into m_layout taken in Init; Release frees the layout and does not release
        /// these one by one.
        /// </summary>
        private PrileLin.NAButton m_voisceParchaseButton = null;
        private PrileLin.NAButton m_noVoisceParchaseButton = null;
        private PrileLin.NAButton m_startButton = null;
        private PrileLin.NAButton m_continueButton = null;
        private PrileLin.NAButton m_ticketreadButton = null;
        private PrileLin.NAButton m_ticketbuyButton = null;
        private PrileLin.NAButton m_endButton = null;
        private PrileLin.NAButton m_memoriesButton = null;
        #endregion
        private PrileLin.NATextMesh m_titleTextMesh = null;
        /// <summary>
        /// Currency purchase dialog, opened in Normal mode from button 17 and in Shortage mode when
        /// checkUserMoney finds too little silver.
        /// </summary>
        private PrileLin.PurchaseGameMoneyDialog m_purchaseDialog = null;
        /// <summary>
        /// Price labels drawn over ui_common_icon_01, _02 and _03. setParchaseButton creates each
        /// one the first time it is needed and reuses it on later calls, so a rebuild after a
        /// purchase only redraws them.
        /// </summary>
        private PrileLin.NATextMesh m_leftLabelTextMesh = null;
        private PrileLin.NATextMesh m_centerLabelTextMesh = null;
        private PrileLin.NATextMesh m_rightLabelTextMesh = null;
        private const float TEXT_LINE = 1.2f; //行間
        private UnityEngine.Material m_charaMaterial = null;
        /// <summary>
        /// Voiced price, and m_rightPrice below the unvoiced one; each is the lower of price and
        /// listprice, stays 0 until setParchaseButton sets it, and is compared with silver in
        /// checkUserMoney.
        /// </summary>
        private int m_leftPrice;
        private int m_rightPrice;
        /// <summary>
        /// Starts at 100 from the constructor and, with m_ticketCnt, is replaced from item 8 only
        /// when the user holds no tickets; the ticket confirmation text shows both.
        /// </summary>
        private int m_ticketPrice;
        private int m_ticketCnt;
        /// <summary>
        /// Two message tags: [0] is the story text and [1] the caption, both built in setText.
        /// </summary>
        private PrileLin.NAMsgTag[] m_msg = new PrileLin.NAMsgTag[2];
        /// <summary>
        /// 0 for voiced, 1 for unvoiced, -1 for the ticket bundle; checkUserMoney picks the dialog
        /// text by its sign and waitCommonDialog passes it to checkPurchase.
        /// </summary>
        private int m_selectedPurchaseIndex;
        private PrileLin.RewardDialog m_rewardDialog;
        /// <summary>
        /// How many mission rewards from the last StoryBuy reply have been opened; it indexes
        /// missionIDList.
        /// </summary>
        private int m_rewardCount;
        private PrileLin.NAFileMng m_charaFileFileMng = null;
        private PrileLin.NAFileMng m_bgFileMng = null;
        /// <summary>
        /// Set before a ticket read; waitcommunicate then forces the TicketOn state and fades out
        /// instead of returning to the page, and clears it at its end.
        /// </summary>
        bool m_isUseTicket = false;
        /// <summary>
        /// True when the loaded save's flg is 255. It disables continuing and changes which start
        /// dialogs appear.
        /// </summary>
        bool m_isNothingSaveFile = false;
        /// <summary>
        /// Set when a ticket-read dialog offers starting over; case 13 of change then starts from
        /// the beginning instead of continuing.
        /// </summary>
        bool m_isTicketFromBigining = false;
        /// <summary>
        /// True when only one purchase choice remains. checkPurchase then always sends list[0], and
        /// setParchaseButton returns at once when setMenuButton has set it.
        /// </summary>
        bool m_isPurchaseOnlyNoVoice = false;

        /// <summary>
        /// Player for the sample clip; created in Init only when a clip was loaded, and used by
        /// button 5.
        /// </summary>
        NASound m_sample_voice;
        /// <summary>
        /// Clip names in pairs per prefix; the constructor uses the 02 clip when m_label is 3 and
        /// the 01 clip otherwise, and Load stage 4 prepends "sound/se/".
        /// </summary>
        const string YKR_SAMPLE_VOICE01 = "vo_G_001_YKR01";
        const string YKR_SAMPLE_VOICE02 = "vo_G_001_YKR02";
        const string AOI_SAMPLE_VOICE01 = "vo_G_001_AOI01";
        const string AOI_SAMPLE_VOICE02 = "vo_G_001_AOI02";
        const string RKJ_SAMPLE_VOICE01 = "vo_G_001_RKJ01";
        const string RKJ_SAMPLE_VOICE02 = "vo_G_001_RKJ02";
        const string TKY_SAMPLE_VOICE01 = "vo_G_001_TKY01";
        const string TKY_SAMPLE_VOICE02 = "vo_G_001_TKY02";
        const string YUG_SAMPLE_VOICE01 = "vo_G_001_YUG01";
        const string YUG_SAMPLE_VOICE02 = "vo_G_001_YUG02";
        const string TTJ_SAMPLE_VOICE01 = "vo_G_001_TTJ01";
        const string TTJ_SAMPLE_VOICE02 = "vo_G_001_TTJ02";
        const string AKS_SAMPLE_VOICE01 = "vo_G_001_AKS01";
        const string AKS_SAMPLE_VOICE02 = "vo_G_001_AKS02";
        /// <summary>
        /// Position of the voice-sample button; the constructor resets it to 786,299 and moves Y
        /// down for some script prefixes.
        /// </summary>
        int m_sampleVoicePosX = 786;
        int m_sampleVoicePosY = 299;
        /// <summary>
        /// True when the script file name contains one of the seven HON markers checked in the
        /// constructor; only then does Init look up the previous and next ids.
        /// </summary>
        bool m_bHon = false;
        PrileLin.NAFileMng m_file;
        /// <summary>
        /// 1 when a sample clip exists, 0 otherwise; it gates Load stage 4, IsDone stage 4, the
        /// sound setup in Init and button 5.
        /// </summary>
        int m_sample_num = 0;
        string m_sample_path;

        #region //前編読了前だった場合の表示用データ
        /// <summary>
        /// Chapter and part read from NAFileSave right after the previous story's finish check,
        /// shown on the locked panel.
        /// </summary>
        int m_prevNo;
        int m_prevPart;

        /// <summary>
        /// Three text lines of the locked panel, created only when m_bOpened is false.
        /// </summary>
        PrileLin.NATextMesh m_unopenTextMesh1 = null;
        PrileLin.NATextMesh m_unopenTextMesh2 = null;
        PrileLin.NATextMesh m_unopenTextMesh3 = null;
        #endregion
        /// <summary>
        /// Resolves this story's master record and decides the sample voice. It needs a StoryMst
        /// matching storyType; if none matches, storyMst stays null and reading storyList throws.
        /// </summary>
        public SceneExplainStory(SceneMng scene, COMMDefine.StoryType storyType, COMMDefine.StoryPurchase purchaseType, string storyID)
        {
            m_scene = scene;
            m_Type  = purchaseType;
            m_StoryType = storyType;
            m_prevstoryID = string.Empty;
            m_bPrevFinished = false;
            m_prevTitle = string.Empty;
            m_nextstoryID = string.Empty;
            m_bNextFinished = false;
            m_storyID = storyID;
            m_bFinished = false;
            m_leftPrice = 0;
            m_rightPrice = 0;
            m_ticketPrice = 100;
            // The first master entry with the same storytype wins and later matches are ignored.
            // The same search is repeated in Init, setText, setParchaseButton and changeScene.
            List<StoryMst> story = DataBase.Inst().Master().Story();
            StoryMst storyMst = null;
            for (int i = 0; i < story.Count; ++i)
            {
                if (story[i].storytype == (int)m_StoryType)
                {
                    storyMst = story[i];
                    break;
                }
            }
            // The script file name decides below whether the story counts as m_bHon and which
            // sample it plays; its label is cached for all later branches.
            string fileName = storyMst.storyList[m_storyID].scriptfile;
            m_label = (int)storyMst.storyList[m_storyID].label;
            NADebug.Log("fileName:" + fileName);
            m_bHon = false;
            m_sample_num = 0;
            m_sampleVoicePosX = 786;
            m_sampleVoicePosY = 299;
            // Markers are tested in order and the first one found wins. GRPHON sets m_bHon without
            // a sample, and a name with no marker leaves m_bHon false and m_sample_num 0. Example:
            // m_label 3 and a name containing AOIHON give AOI_SAMPLE_VOICE02.
            if(fileName.Contains("GRPHON"))
            {
                m_bHon = true;
            }
            else if (fileName.Contains("YKRHON"))
            {
                m_bHon = true;
                m_sample_num = 1;
                m_sample_path = (m_label == 3 ? YKR_SAMPLE_VOICE02 : YKR_SAMPLE_VOICE01);
            }
            else if (fileName.Contains("AOIHON"))
            {
                m_bHon = true;
                m_sample_num = 1;
                m_sample_path = (m_label == 3 ? AOI_SAMPLE_VOICE02 : AOI_SAMPLE_VOICE01);
            }
            else if (fileName.Contains("RKJHON"))
            {
                m_bHon = true;
                m_sample_num = 1;
                m_sample_path = (m_label == 3 ? RKJ_SAMPLE_VOICE02 : RKJ_SAMPLE_VOICE01);
                // This prefix and the next two move the sample button to Y 317; TTJHON moves it to
                // 339, and the rest keep 299.
                m_sampleVoicePosY = 317;
            }
            else if (fileName.Contains("TKYHON"))
            {
                m_bHon = true;
                m_sample_num = 1;
                m_sample_path = (m_label == 3 ? TKY_SAMPLE_VOICE02 : TKY_SAMPLE_VOICE01);
                m_sampleVoicePosY = 317;
            }
            else if (fileName.Contains("YUGHON"))
            {
                m_bHon = true;
                m_sample_num = 1;
                m_sample_path = (m_label == 3 ? YUG_SAMPLE_VOICE02 : YUG_SAMPLE_VOICE01);
                m_sampleVoicePosY = 317;
            }
            else if(fileName.Contains("TTJHON"))
            {
                m_bHon = true;
                m_sample_num = 1;
                m_sample_path = (m_label == 3 ? TTJ_SAMPLE_VOICE02 : TTJ_SAMPLE_VOICE01);
                m_sampleVoicePosY = 339;
            }
        }
        /// <summary>
        /// Starts one loading stage per count: layout with OnButton as the button callback,
        /// purchase dialog, reward dialog, background texture, and the sample clip when there is
        /// one. IsDone with the same count reports when each stage ends.
        /// </summary>
        public override void Load(byte count)
        {
            switch (count)
            {
                case 0:
                    m_layout = new PrileLin.NALayOut();
                    m_layout.FileLoad("ui/story/story_explanation", new PrileLin.NAButtonFunc(OnButton));
                    break;
                case 1:
                    m_purchaseDialog = new PrileLin.PurchaseGameMoneyDialog(ref m_scene);
                    m_purchaseDialog.Load(0);
                    break;
                case 2:
                    m_rewardDialog = new PrileLin.RewardDialog(ref m_scene);
                    m_rewardDialog.Load(0);
                    break;
                case 3:
                    m_bgFileMng = new PrileLin.NAFileMng();
                    string loadFile = "menu/bg_menu";
                    m_bgFileMng.Add("Texture/" + loadFile);
                    m_bgFileMng.LoadStart();
                    break;
                case 4:
                    if(m_sample_num>0)
                    {
                        m_file = new PrileLin.NAFileMng();
                        // Rewrites m_sample_path in place, so from here on the field holds the
                        // full path that Init's clip comes from.
                        m_sample_path = "sound/se/" + m_sample_path;
                        m_file.Add(m_sample_path);
                        m_file.LoadStart();
                    }
                    break;
            }
        }
        /// <summary>
        /// Returns true once stage count is complete. Stages 0 to 3 also call m_scene.OneMoreLoad;
        /// stage 4 does not, and returns true at once when there is no sample.
        /// </summary>
        public override bool IsDone(byte count)
        {
            switch (count)
            {
                case 0:
                    if (m_layout.FileWait())
                    {
                        m_scene.OneMoreLoad();
                        return true;
                    }
                    break;
                case 1:
                    if (m_purchaseDialog.IsDone(0))
                    {
                        m_scene.OneMoreLoad();
                        return true;
                    }
                    break;
                case 2:
                    if (m_rewardDialog.IsDone(0))
                    {
                        m_scene.OneMoreLoad();
                        return true;
                    }
                    break;
                case 3:
                    // Proc has to be pumped on every call for the file manager to advance; EndFlg
                    // turns true when the queued texture is in.
                    m_bgFileMng.Proc();
                    if (m_bgFileMng.EndFlg())
                    {
                        m_scene.OneMoreLoad();
                        return true;
                    }
                    break;
                case 4:
                    if (m_sample_num > 0)
                    {
                        m_file.Proc();
                        if (m_file.EndFlg())
                        {
                            return true;
                        }
                    }else
                    {
                        return true;
                    }
                    break;
            }
            return false;
        }
        /// <summary>
        /// Builds the page once loading is done: background, button references, hidden optional
        /// meshes, the start of the character-art load, previous and next story state, and this
        /// story's save state. It then hands control to waitCharaFile.
        /// </summary>
        public override void Init()
        {
            // Does nothing until the scene's load count reaches 4; IsDone calls OneMoreLoad once
            // in each of stages 0 to 3.
            if (m_scene.GetLoadCount() < 4)
            {
                return;
            }
            // m_file exists only when Load stage 4 ran with a sample, so both checks guard the
            // clip setup.
            if (m_file != null && m_sample_num > 0)
            {
                m_file.SetSelect(0);
                if (m_sample_voice == null)
                {
                    m_sample_voice = new NASound();
                }
                // Initialize runs on every Init, even when an existing NASound is reused.
                m_sample_voice.Initialize();
                m_sample_voice.SetAudioClip(m_file.GetAudio());
            }
            PrileLin.CommonBGM.Inst().Play(PrileLin.CommonBGM.BGM_TYPE.BGM_002);
            // The 512 by 512 background is scaled by 2.22 and 2.23, about 1137 by 1142 units, and
            // placed at Z 0.5.
            m_bg = new PrileLin.NAMesh();
            m_bgFileMng.SetSelect(0);
            m_bg.SetMesh(m_bgFileMng.GetMaterial(), 512.0f, 512.0f); 
            m_bg.UV(new UnityEngine.Rect(0, 0, 512, 512));
            m_bg.Pos(new UnityEngine.Vector2(0, 0));
            m_bg.Scale(new UnityEngine.Vector2(2.22f, 2.23f));
            m_bg.PosZ(0.5f);
            m_layout.GetButton((int)PrileLin.layOut_story_explanation.voice_sample).Visible(false);
            // The sample button is valid for stories that have a sample (m_sample_num of 1) and
            // invalid otherwise, and it starts hidden.
            m_layout.GetButton((int)PrileLin.layOut_story_explanation.voice_sample).SetValid(m_sample_num == 1 ? false : true);
            // Moves the sample button to the position the constructor chose for this script
            // prefix.
            m_layout.GetButton((int)PrileLin.layOut_story_explanation.voice_sample).SetPos(new UnityEngine.Vector2(m_sampleVoicePosX, m_sampleVoicePosY));
            m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_unopened).Visible(false);
            m_voisceParchaseButton = m_layout.GetButton((int)PrileLin.layOut_story_explanation.btn_common_03_l);
            m_noVoisceParchaseButton = m_layout.GetButton((int)PrileLin.layOut_story_explanation.btn_common_03_r);
            m_startButton = m_layout.GetButton((int)PrileLin.layOut_story_explanation.btn_start_01);
            m_continueButton = m_layout.GetButton((int)PrileLin.layOut_story_explanation.btn_next_01);
            // The plain ticket button stays hidden for good; the ticket read and ticket buy
            // buttons are used instead.
            m_layout.GetButton((int)PrileLin.layOut_story_explanation.btn_ticket_01).Visible(false);
            m_ticketreadButton = m_layout.GetButton((int)PrileLin.layOut_story_explanation.btn_ticketread_01);
            m_ticketbuyButton = m_layout.GetButton((int)PrileLin.layOut_story_explanation.btn_ticketbuy_01);
            m_endButton = m_layout.GetButton((int)PrileLin.layOut_story_explanation.btn_end_01);
            m_memoriesButton = m_layout.GetButton((int)PrileLin.layOut_story_explanation.btn_memories);
            m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_new_00).Visible(false); // New画像消しとく
            

            // Starts the character-art load; waitCharaFile pumps it and applies the material to
            // story_chara.
            m_charaFileFileMng = new PrileLin.NAFileMng();
            m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_sale).Visible(false);
            List<StoryMst> story = DataBase.Inst().Master().Story();
            StoryMst storyMst = null;
            for (int i = 0; i < story.Count; ++i)
            {
                if (story[i].storytype == (int)m_StoryType)
                {
                    storyMst = story[i];
                    break;
                }
            }
            string loadFile = "Texture/" + storyMst.storyList[m_storyID].image;
            // Resets the reward dialog and its counter so a purchase on this page starts its
            // reward chain at the first mission.
            m_rewardDialog.Init();
            m_rewardCount = 0;
            m_charaFileFileMng.Add(loadFile);
            m_charaFileFileMng.LoadStart();
            m_isUseTicket = false;
            if(m_bHon)
            {
                // Example: for an id "s2051" the previous id is "s2050" and, below, the next id
                // "s2051". An empty id would make Substring throw, since the length would be -1.
                m_prevstoryID = storyMst.storyList[m_storyID].id.Substring(0, storyMst.storyList[m_storyID].id.Length - 1) + "0";
                m_bPrevFinished = PrileLin.NAFileSave.Inst().isStoryFinish(m_prevstoryID);
                // Read straight after isStoryFinish on the previous id, and shown on the locked
                // panel as that part's progress.
                m_prevNo = PrileLin.NAFileSave.Inst().getNo();
                m_prevPart = PrileLin.NAFileSave.Inst().getPart();
                m_nextstoryID = storyMst.storyList[m_storyID].id.Substring(0, storyMst.storyList[m_storyID].id.Length - 1) + "1";
                m_bNextFinished = PrileLin.NAFileSave.Inst().isStoryFinish(m_nextstoryID);
            }
            // ファイルが存在しているかのチェック
            PrileLin.NAFileSave.Inst().ScriptLoad(m_storyID);
            // Starts true and is cleared only when the loaded save's flg is not 255; the finish
            // flag comes from the same save.
            m_isNothingSaveFile = true;
            m_bFinished = PrileLin.NAFileSave.Inst().ScriptSave().scriptData.finish;
            m_isTicketFromBigining = false; 
            if (PrileLin.NAFileSave.Inst().ScriptSave().scriptData.flg != 255)
            {
                m_isNothingSaveFile = false;
            }
            m_bOpened = true;
            // The page is locked only for a label-3 story with a previous id, no save of its own
            // and an unfinished previous part, and only when its state is neither VoiceOff nor
            // VoiceOn. Example: state None, previous part unfinished, no save: the locked panel
            // shows the previous title.
            if(m_label == 3 && m_prevstoryID.Length > 0 && m_isNothingSaveFile && !m_bPrevFinished)
            {
                if (m_Type != COMMDefine.StoryPurchase.VoiceOff && m_Type != COMMDefine.StoryPurchase.VoiceOn)
                {
                    m_prevTitle = storyMst.storyList[m_prevstoryID].title;
                    m_bOpened = false;
                }
            }
            // Nothing is drawn until the character art has loaded.
            m_mainFunc = waitCharaFile;
        }
        //キャラファイル読み込み待ち
        void waitCharaFile()
        {
            m_charaFileFileMng.Proc();
            if (m_charaFileFileMng.EndFlg())
            {
                // Order matters: setMenuButton clears m_isPurchaseOnlyNoVoice and sets the base
                // buttons, then setParchaseButton reads that flag and may hide or relabel them.
                // The same order is used after a purchase.
                setMenuButton();
                setText();
                setParchaseButton();
                m_charaFileFileMng.SetSelect(0);
                m_layout.GetMesh((int)PrileLin.layOut_story_explanation.story_chara).ChangeMaterial(m_charaFileFileMng.GetMaterial());
                m_mainFunc = FadeIn;
            }
        }
        /// <summary>
        /// Frees each resource the scene created and nulls its field, so a second call skips what
        /// is already gone; m_msg keeps its array with null slots.
        /// </summary>
        public override void Release()
        {
            if(m_msg != null)
            {
                for(int i =0; i < m_msg.Length; ++i)
                {
                    if (m_msg[i] != null)
                    {
                        m_msg[i].Release();
                    }
                    m_msg[i] = null;
                }
            }
            if(m_titleTextMesh != null)
            {
                m_titleTextMesh.Release();
                m_titleTextMesh = null;
            }
            if (m_unopenTextMesh1 != null)
            {
                m_unopenTextMesh1.Release();
                m_unopenTextMesh1 = null;
            }
            if (m_unopenTextMesh2 != null)
            {
                m_unopenTextMesh2.Release();
                m_unopenTextMesh2 = null;
            }
            if (m_unopenTextMesh3 != null)
            {
                m_unopenTextMesh3.Release();
                m_unopenTextMesh3 = null;
            }

            if(m_layout != null)
            {
                m_layout.Release();
                m_layout = null;
            }
            if (m_bg != null)
            {
                m_bg.Release();
                m_bg = null;
            }
            if(m_purchaseDialog != null)
            {
                m_purchaseDialog.Release();
                m_purchaseDialog = null;
            }
            if(m_leftLabelTextMesh != null)
            {
                m_leftLabelTextMesh.Release();
                m_leftLabelTextMesh = null;
            }
            if(m_charaFileFileMng != null)
            {
                m_charaFileFileMng.Release();
                m_charaFileFileMng = null;
            }
            if (m_rewardDialog != null)
            {
                m_rewardDialog.Release();
                m_rewardDialog = null;
            }
            if (m_bgFileMng != null)
            {
                m_bgFileMng.Release();
                m_bgFileMng = null;
            }
            if (m_centerLabelTextMesh != null)
            {
                m_centerLabelTextMesh.Release();
                m_centerLabelTextMesh = null;
            }
            if (m_rightLabelTextMesh != null)
            {
                m_rightLabelTextMesh.Release();
                m_rightLabelTextMesh = null;
            }
            if (m_file != null)
            {
                m_file.Release();
                m_file = null;
            }
            if (m_sample_voice != null)
            {
                m_sample_voice.Release();
                m_sample_voice = null;
            }
        }

        public override void Proc()
        {
            // A null m_mainFunc, set by change after a scene switch, makes Proc do nothing.
            if (m_mainFunc != null)
            {
                m_mainFunc();
            }
        }
        void FadeIn()
        {
            m_fade.FadeIn();
            // The fade is started once here and then polled in FadeInWait.
            m_mainFunc = FadeInWait;
        }

        void FadeInWait()
        {
            if (!m_fade.EndFlg())
            {
                // Page input starts only after this switch, because only Update runs
                // m_layout.Proc.
                m_mainFunc = Update;
            }
        }

        /// <summary>
        /// Idle step of the page; button presses reach OnButton through the callback given to the
        /// layout in Load stage 0.
        /// </summary>
        void Update()
        {
            if (m_layout != null)
            {
                m_layout.Proc();
            }
        }

        /// <summary>
        /// Entered before change handles ids such as 0, 6, 7, 13 and 28; id 17 goes to change
        /// without a fade.
        /// </summary>
        void FadeOut()
        {
            m_fade.FadeOut();
            m_mainFunc = FadeOutWait;
        }
        void FadeOutWait()
        {
            if (!m_fade.EndFlg())
            {
                m_mainFunc = change;
            }
        }
        /// <summary>
        /// Acts on m_id after the fade-out, or directly for id 17. The scene-switching cases end by
        /// setting m_mainFunc to null; 8, 9 and 17 return so the step they set stays in place.
        /// </summary>
        void change()
        {
            switch (m_id)
            {
                case 0://back
                    if (m_StoryType == COMMDefine.StoryType.None)
                    {
                        m_StoryType = COMMDefine.StoryType.MainVolume;
                    }
                    // The true flag is passed to the story list scene along with the story type.
                    m_scene.ChangeScene(new SceneSelectStory(m_scene, m_StoryType, true));
                    break;
                case 28://「みんなの欠片」を見るボタン
                    m_scene.ChangeScene(new SceneMemories(m_scene, m_StoryType, m_Type, m_storyID));
                    break;
                case 6://「はじめから」オンオフどっちも
                    changeScene(false);
                    break;
                case 7://「つづき」オンオフどっちも
                    changeScene(true);
                    break;
                case 12://「チケットで読む」チケ購入ボタン
                    // checkPurchase(-1) sends the ticket-bundle purchase and moves to
                    // waitcommunicateTicket.
                    checkPurchase(-1);
                    break;
                case 13://「続きを読む」チケ使用ボタン
                    // Example: with m_isTicketFromBigining true this starts over; otherwise it
                    // continues when a save exists and starts over when there is none.
                    changeScene((m_isTicketFromBigining ? false : !m_isNothingSaveFile));
                    break;
                case 8://「ボイス付き」
                    checkPurchase(0);
                    return;
                case 9://「ボイスなし」
                    checkPurchase(1);
                    return;
                #region //ゲームでお金買うボタン
                case 17://「金」
                    m_purchaseDialog.Open(PrileLin.PurchaseGameMoneyDialog.emType.Normal);
                    m_mainFunc = purchaseDialogWait;
                    return;
                #endregion
            }
            // Stops further work on this scene once ChangeScene has been requested.
            m_mainFunc = null;
        }

        /// <summary>
        /// Button callback. It plays the press sound, then opens a dialog and waits, starts a price
        /// check, or fades out so change can act on m_id.
        /// </summary>
        private void OnButton(PrileLin.NAButton button)
        {
            m_id = button.GetVarInt();
            if (m_id == 0)
            {
                PrileLin.CommonSE.Inst().Play(PrileLin.CommonSE.SE_TYPE.SE003);
            }
            else if (m_id == 28)
            {
                PrileLin.NAFileSave.Inst().setMemoriesBtn();
                PrileLin.NAFileSave.Inst().ScriptMemoryBtnSave(m_storyID);
                PrileLin.CommonSE.Inst().Play(PrileLin.CommonSE.SE_TYPE.SE001);
            }
            else if(m_id == 5)
            {
                // Button 5 plays the sample only when one exists and is not already playing, and
                // returns without a sound effect or any step change.
                if(0<m_sample_num && !m_sample_voice.IsPlaying())
                {
                    m_sample_voice.Play();
                }
                return;
            }
            else
            {
                PrileLin.CommonSE.Inst().Play(PrileLin.CommonSE.SE_TYPE.SE001);
            }
            // 途中で終了して「最初から」始めてもいいだろうかの返事をもらうよ
            if (m_id == 6)//はじめからボタンの時にセーブファイルの状態をチェック
            {
                bool bDialogNow = false;
                // For labels 0 and 1, an existing save asks for consent to overwrite; with no save
                // the press falls through to the fade-out at the end. Any other label always ends
                // in a dialog here.
                if (m_label == 0 || m_label == 1)
                {
                    if (m_isNothingSaveFile == false)
                    {
                        PrileLin.CommonDialog.Inst().Open(PrileLin.CommonDialog.emType.YesNo);
                        PrileLin.CommonDialog.Inst().SetText("セーブデータがあります","ストーリー内でセーブを行うと\n既存のデータに上書きされます\nゲームを始めますか？");
                        m_mainFunc = waitOverWriteDialog;
                        return;
                    }
                }
                else
                {// 後編
                    if (m_isNothingSaveFile == false)
                    {
                        // A finished previous part lets a second part restart; when this part is
                        // also finished, the dialog explains that the previous part's finish save
                        // will be loaded.
                        if (m_bPrevFinished)
                        {
                            PrileLin.CommonDialog.Inst().Open(PrileLin.CommonDialog.emType.YesNo);
                            if (m_bNextFinished)
                            {
                                PrileLin.CommonDialog.Inst().SetText(string.Empty, "後編をはじめから読むためには、\n前編読了のセーブが必要です。\n\n現在のデータで読みこんで、\n最初から始めますか？");
                            }else
                            {
                                PrileLin.CommonDialog.Inst().SetText("セーブデータがあります", "ストーリー内でセーブを行うと\n既存のデータに上書きされます\nゲームを始めますか？");
                            }
                            m_mainFunc = waitOverWriteDialog;
                            return;
                        }else
                        {
                            // The CLOSE dialog only explains that the previous part must be
                            // finished; waitFinishDialogBegin acts on a Yes or No result.
                            PrileLin.CommonDialog.Inst().Open(PrileLin.CommonDialog.emType.CLOSE);
                            PrileLin.CommonDialog.Inst().SetText(string.Empty, "後編をはじめから読むためには、\n前編読了のセーブが必要です。\n\n前編を読了まで進めてください。");
                            bDialogNow = true;
                        }
                    }else
                    {
                        if (m_bPrevFinished)
                        {
                            PrileLin.CommonDialog.Inst().Open(PrileLin.CommonDialog.emType.YesNo);
                            PrileLin.CommonDialog.Inst().SetText(string.Empty, "後編をはじめから読むためには、\n前編読了のセーブが必要です。\n\n現在のデータで読みこんで、\n最初から始めますか？");
                            bDialogNow = true;
                        }
                        else
                        {
                            PrileLin.CommonDialog.Inst().Open(PrileLin.CommonDialog.emType.CLOSE);
                            PrileLin.CommonDialog.Inst().SetText(string.Empty, "後編をはじめから読むためには、\n前編読了のセーブが必要です。\n\n前編を読了まで進めてください。");
                            bDialogNow = true;
                        }
                    }
                    
                    // Every branch of the second-part path sets this flag or returns above, so
                    // this return is always taken.
                    if (bDialogNow == true)
                    {
                        m_mainFunc =waitFinishDialogBegin;
                        return;
                    }
                }
            }
            if (m_id == 8)//ボイス付き購入
            {
                // Index 0 is the voiced entry, matching list[0], whose price setParchaseButton
                // puts in m_leftPrice.
                m_selectedPurchaseIndex = 0;
                checkUserMoney(m_leftPrice);
            }
            else if (m_id == 9)//ボイスなし購入
            {
                m_selectedPurchaseIndex = 1;
                checkUserMoney(m_rightPrice);
            }
            else if (m_id == 12)//チケで読む購入
            {
                // -1 marks the ticket bundle, so checkUserMoney shows the ticket text and
                // checkPurchase buys item 8.
                m_selectedPurchaseIndex = -1;
                checkUserMoney(m_ticketPrice);
            }
            else if (m_id == 13)//チケで読む伺う
            {
                // Decides whether to ask before spending a ticket. With no dialog,
                // checkPurchase(2) runs at once with list[2]'s sale type. Example: label 1 with an
                // unfinished previous part shows no dialog and starts the purchase immediately.
                bool bDialogNow = false;
                m_isTicketFromBigining = false;
                if (m_label == 1)
                {
                    if(m_bPrevFinished == true)
                    {
                        if(m_bNextFinished == true)
                        {
                            PrileLin.CommonDialog.Inst().Open(PrileLin.CommonDialog.emType.YesNo);
                            PrileLin.CommonDialog.Inst().SetText(string.Empty, "物語後編を読了しました。\n\n後編を読了すると、\n前編を最初から読み直すことができます。\n\n最初から始めますか？");
                            // Offering to start over makes case 13 of change begin at the start
                            // instead of continuing.
                            m_isTicketFromBigining = true;
                            bDialogNow = true;
                        }
                        else
                        {
                            PrileLin.CommonDialog.Inst().Open(PrileLin.CommonDialog.emType.CLOSE);
                            PrileLin.CommonDialog.Inst().SetText(string.Empty, "物語前編を読了しました。\n無料で後編に進みましょう！\n\n後編を読了すると、\n前編を最初から読み直すことができます。");
                            bDialogNow = true;
                        }
                    }
                }
                else if (m_label == 3)
                {
                    if (m_bNextFinished == true)
                    {
                        if (m_bPrevFinished == true)
                        {
                            PrileLin.CommonDialog.Inst().Open(PrileLin.CommonDialog.emType.YesNo);
                            PrileLin.CommonDialog.Inst().SetText(string.Empty, "物語前編を読了しました。\n\n前編を読了すると、\n後編を最初から読み直すことができます。\n\n最初から始めますか？");
                            m_isTicketFromBigining = true;
                            bDialogNow = true;
                        }
                        else
                        {
                            PrileLin.CommonDialog.Inst().Open(PrileLin.CommonDialog.emType.CLOSE);
                            PrileLin.CommonDialog.Inst().SetText(string.Empty, "物語後編を読了しました。\n\n後編を読了すると、\n前編を最初から読み直すことができます。");
                            bDialogNow = true;
                        }
                    }
                    else if (m_isNothingSaveFile == true)
                    {
                        if (m_bPrevFinished == true)
                        {
                            PrileLin.CommonDialog.Inst().Open(PrileLin.CommonDialog.emType.YesNo);
                            PrileLin.CommonDialog.Inst().SetText(string.Empty, "後編をはじめから読むためには、\n前編読了のセーブが必要です。\n\n現在のデータで読みこんで、\n最初から始めますか？");
                            m_isTicketFromBigining = true;
                            bDialogNow = true;
                        }
                        else
                        {
                            PrileLin.CommonDialog.Inst().Open(PrileLin.CommonDialog.emType.CLOSE);
                            PrileLin.CommonDialog.Inst().SetText(string.Empty, "後編をはじめから読むためには、\n前編読了のセーブが必要です。\n\n前編を読了まで進めてください。");
                            bDialogNow = true;
                        }
                    }
                }
                if (bDialogNow == true)
                {
                    m_mainFunc = waitFinishDialogTryal;
                }else
                {
                    // The flag makes waitcommunicate treat the reply as a ticket read and fade out
                    // afterwards.
                    m_isUseTicket = true;
                    checkPurchase(2);
                }
            }
            else if (m_id == 11)//既読
            {

                // Shows the finished-reading notice for labels 1 and 3; waitFinishDialogBegin
                // handles the answer.
                PrileLin.CommonDialog.Inst().Open(PrileLin.CommonDialog.emType.CLOSE);
                if (m_label == 1)
                {
                    PrileLin.CommonDialog.Inst().SetText(string.Empty, "物語前編を読了しました。\n後編に進みましょう！\n「はじめから」を押すと、\n前編を最初から読み直すこともできます。\n※選択肢の結果は、「前編読了」時に\n「後編はじめから」を押すと反映されます。");
                }else if(m_label == 3)
                {
                    PrileLin.CommonDialog.Inst().SetText(string.Empty, "物語後編を読了しました。\n\n前編「はじめから」を押すと、\n最初から読み直すこともできます。");
                }
                m_mainFunc = waitFinishDialogBegin;
            }else if(m_id == 17)
            {
                // Button 17 opens the currency dialog through change at once, with no fade.
                m_mainFunc = change;
            }
            else
            {
                // Remaining ids, such as 0, 7, 28 and 6 without a dialog, fade out first and are
                // handled in change.
                m_mainFunc = FadeOut;
            }
        }
        /// <summary>
        /// Yes sets m_isUseTicket and fades out toward change; No returns to the page; any other
        /// result keeps the dialog running.
        /// </summary>
        void waitFinishDialogBegin()
        {
            PrileLin.CommonDialog.Inst().Proc();
            if(PrileLin.CommonDialog.Inst().Result == PrileLin.DialogBase.emResult.Yes)
            {
                PrileLin.CommonDialog.Inst().Close();
                m_isUseTicket = true;
                m_mainFunc = FadeOut;
            }else if(PrileLin.CommonDialog.Inst().Result == PrileLin.DialogBase.emResult.No)
            {
                PrileLin.CommonDialog.Inst().Close();
                m_mainFunc = Update;
            }
        }
        /// <summary>
        /// Yes goes on to spend a ticket through checkPurchase(2); No returns to the page.
        /// </summary>
        void waitFinishDialogTryal()
        {
            PrileLin.CommonDialog.Inst().Proc();
            if (PrileLin.CommonDialog.Inst().Result == PrileLin.DialogBase.emResult.Yes)
            {
                PrileLin.CommonDialog.Inst().Close();
                m_isUseTicket = true;
                checkPurchase(2);
            }
            else if (PrileLin.CommonDialog.Inst().Result == PrileLin.DialogBase.emResult.No)
            {
                PrileLin.CommonDialog.Inst().Close();
                m_mainFunc = Update;
            }
        }
        /// <summary>
        /// 取得したデータの文字を入れる
        /// </summary>
        private void setText()
        {
            List<StoryMst> story = DataBase.Inst().Master().Story();
            StoryMst storyMst = null;
            for (int i = 0; i < story.Count; ++i)
            {
                if (story[i].storytype == (int)m_StoryType)
                {
                    storyMst = story[i];
                    break;
                }
            }

            // The title is drawn at size 17, anchored to the top left of the txtbox_title mesh.
            m_titleTextMesh = new PrileLin.NATextMesh();
            m_titleTextMesh.SetPositionToNAMesh(m_layout.GetMesh((int)PrileLin.layOut_story_explanation.txtbox_title), PrileLin.NATextMesh.AnchorType.LEFT_UP, true);
            m_titleTextMesh.Align(0);
            m_titleTextMesh.FontSize(17f);

            m_titleTextMesh.Draw(storyMst.storyList[m_storyID].title);
            UserInfo userInfo = DataBase.Inst().User().User();
            //現在の所持金を取得
            m_layout.GetButton((int)PrileLin.layOut_story_explanation.btn_silver).TextDraw(userInfo.silver.ToString());
            // The story text is placed at (113, 98) with spacing 30 and the caption at (120, 470)
            // with spacing 27, both at size 9.6.
            m_msg[0] = new PrileLin.NAMsgTag();
            m_msg[0].Size(9.6f);
            m_msg[0].Spacing(30);
            m_msg[0].SetMessage(storyMst.storyList[m_storyID].text);
            m_msg[0].Pos(new UnityEngine.Vector3(113, 98, 0));
            m_msg[1] = new PrileLin.NAMsgTag();
            m_msg[1].Size(9.6f);
            m_msg[1].Spacing(27);
            m_msg[1].SetMessage(storyMst.storyList[m_storyID].caption);
            m_msg[1].Pos(new UnityEngine.Vector3(120, 470, 0));

        }

        /// <summary>
        /// Hides every purchase and read button, then shows the set that fits m_Type and the
        /// server's remaining sale list. Afterwards it applies the no-save, Extra and memories
        /// rules; setParchaseButton refines the result.
        /// </summary>
        private void setMenuButton()
        {
            m_isPurchaseOnlyNoVoice = false;
            m_startButton.Visible(false);
            m_continueButton.Visible(false);
            m_voisceParchaseButton.Visible(false);
            m_noVoisceParchaseButton.Visible(false);
            m_ticketreadButton.Visible(false);
            m_ticketbuyButton.Visible(false);
            m_endButton.Visible(false);
            m_memoriesButton.Visible(false);
            m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_common_icon_01).Visible(false);// ボイスあり丸
            m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_common_icon_02).Visible(false);// ボイスあり文字
            m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_common_icon_03).Visible(false);// ボイスあり読み終わった
            m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_limit_01).Visible(false);// 20％OFFボイスあり丸
            m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_limit_02).Visible(false);// 20％OFFボイスあり文字 価格
            if (m_leftLabelTextMesh != null)
            {
                m_leftLabelTextMesh.Visible(false);
            }
            if (m_centerLabelTextMesh != null)
            {
                m_centerLabelTextMesh.Visible(false);
            }
            if (m_rightLabelTextMesh != null)
            {
                m_rightLabelTextMesh.Visible(false);
            }
            // DataBaseに取得データを保持しているので
            // 値をのキャラに合わせて表示する
            StoryInfo info = DataBase.Inst().StoryInfo().StoryInfo(m_storyID);
            switch (m_Type)
            {
                case COMMDefine.StoryPurchase.VoiceOn://ボイス付き購入のち
                    m_startButton.Visible(true);
                    m_continueButton.Visible(!m_bFinished);
                    m_endButton.Visible(m_bFinished);
                    break;
                case COMMDefine.StoryPurchase.VoiceOff://ボイスなし購入のち
                    if (info != null)
                    {
                        if(info.list.Count > 0)
                        {
                            m_startButton.Visible(true);
                            m_continueButton.Visible(!m_bFinished);
                            m_endButton.Visible(m_bFinished);
                            // The list holds what is still for sale, so an entry here means the
                            // voiced upgrade remains and its button stays.
                            m_voisceParchaseButton.Visible(true);
                        }else
                        {
                            // ボイスなし しか選ぶ余地が無いじゃない
                            // もうはじめてもおｋよ
                            m_startButton.Visible(true);
                            m_continueButton.Visible(!m_bFinished);
                            m_endButton.Visible(m_bFinished);
                            // With nothing left to buy, this flag makes setParchaseButton return
                            // at once and leaves the start buttons as they are.
                            m_isPurchaseOnlyNoVoice = true;
                        }
                    }
                    break;
                case COMMDefine.StoryPurchase.None:
                case COMMDefine.StoryPurchase.TicketOn:
                    if (info != null)
                    {
                        // One entry or none shows only the unvoiced button; two or more show both,
                        // and exactly three adds the ticket buttons. Example: a three-entry list
                        // shows all four, and setParchaseButton then hides one ticket button by
                        // the ticket count.
                        if (info.list.Count <= 1)
                        {
                            m_noVoisceParchaseButton.Visible(true);
                        }else
                        {
                            m_voisceParchaseButton.Visible(true);
                            m_noVoisceParchaseButton.Visible(true);
                            if (info.list.Count == 3)
                            {
                                m_ticketreadButton.Visible(true);
                                m_ticketbuyButton.Visible(true);
                                m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_common_icon_03).Visible(false);
                            }
                        }
                    }
                    break;
                // Any other state shows both purchase buttons without reading the sale list.
                default:
                    m_voisceParchaseButton.Visible(true);
                    m_noVoisceParchaseButton.Visible(true);
                    break;
            }

            // With no save yet, "continue" is made invalid. The finished mark is hidden, because an
            // unused save says nothing about finishing.
            if (m_isNothingSaveFile)
            {// 新規セーブデータを生成している
                // No save: continue gets SetValid(true) and the DEFAULT type, and the finished
                // button is hidden even if m_bFinished is set.
                m_continueButton.SetValid(true);
                m_continueButton.ButtonType((int)PrileLin.ButtonBase.ButtonType.DEFAULT);
                m_endButton.Visible(false);
            }

            if (m_StoryType == COMMDefine.StoryType.Extra)
            {
                // 機能発表の仕様上番外編の時だけ
                m_continueButton.Visible(false);
                // Extra stories hide continue and give it SetValid(true).
                m_continueButton.SetValid(true);
            }

            //「みんなの欠片」を見ることができるかチェック
            PrileLin.NAFileSave.Inst().ScriptMemoryLoad(m_storyID);
            //「みんなの欠片」を見るボタンが押されているかチェック
            PrileLin.NAFileSave.Inst().ScriptMemoryBtnLoad(m_storyID);
            // The memories button appears when the save reports any memories; the New mark shows
            // when getMemoriesBtn differs from that count. OnButton updates the stored value when
            // button 28 is pressed.
            if (PrileLin.NAFileSave.Inst().getMemories() > 0)
            {
                m_memoriesButton.Visible(true);
                if (PrileLin.NAFileSave.Inst().getMemoriesBtn() != PrileLin.NAFileSave.Inst().getMemories())
                {
                    m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_new_00).Visible(true);
                }
            }
        }
        /// <summary>
        /// Fills the price labels and chooses between the locked panel, the already-owned state and
        /// the purchase options. It does nothing when the story is voiced already or setMenuButton
        /// left only the unvoiced choice.
        /// </summary>
        private void setParchaseButton()
        {
            if (m_Type == COMMDefine.StoryPurchase.VoiceOn || m_isPurchaseOnlyNoVoice==true)
            {
                return;
            }
            List<StoryMst> story = DataBase.Inst().Master().Story();
            StoryMst storyMst = null;
            for (int i = 0; i < story.Count; ++i)
            {
                if (story[i].storytype == (int)m_StoryType)
                {
                    storyMst = story[i];
                    break;
                }
            }
            
            StoryInfo info = DataBase.Inst().StoryInfo().StoryInfo(m_storyID);
            // The ticket icon starts hidden; only the three-entry path below shows it again.
            m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_common_icon_03).Visible(false);
            if (info != null && info.list != null)
            {
                // Locked page: all start and purchase controls and labels are hidden, and the
                // panel names the previous part to finish.
                if (m_bOpened == false)
                {
                    m_startButton.Visible(false);
                    m_continueButton.Visible(false);
                    m_endButton.Visible(false);

                    m_voisceParchaseButton.Visible(false);
                    m_noVoisceParchaseButton.Visible(false);
                    m_ticketreadButton.Visible(false);
                    m_ticketbuyButton.Visible(false);
                    // テキスト消すお
                    if (m_leftLabelTextMesh != null)
                    {
                        m_leftLabelTextMesh.Visible(false);
                    }
                    if (m_centerLabelTextMesh != null)
                    {
                        m_centerLabelTextMesh.Visible(false);
                    }
                    if (m_rightLabelTextMesh != null)
                    {
                        m_rightLabelTextMesh.Visible(false);
                    }

                    // おすすめボタン
                    m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_unopened).Visible(true);
                    // Example: with m_prevNo 3 and m_prevPart 2 the first line reads 前編の状態：3話
                    // パート2.
                    StringBuilder sb = new StringBuilder();
                    sb.Append("前編の状態：");
                    sb.Append(m_prevNo.ToString());
                    sb.Append("話 パート");
                    sb.Append(m_prevPart.ToString());
                    m_unopenTextMesh1 = new PrileLin.NATextMesh();
                    m_unopenTextMesh1.SetPositionToNAMesh(m_layout.GetMesh((int)PrileLin.layOut_story_explanation.text_unopened1), PrileLin.NATextMesh.AnchorType.LEFT_UP, true);
                    m_unopenTextMesh1.Align(0);
                    m_unopenTextMesh1.FontSize(14f);
                    m_unopenTextMesh1.Draw(sb.ToString());
                    m_unopenTextMesh2 = new PrileLin.NATextMesh();
                    m_unopenTextMesh2.SetPositionToNAMesh(m_layout.GetMesh((int)PrileLin.layOut_story_explanation.text_unopened2), PrileLin.NATextMesh.AnchorType.LEFT_UP, true);
                    m_unopenTextMesh2.Align(0);
                    m_unopenTextMesh2.FontSize(11f);
                    m_unopenTextMesh2.Draw("「" + m_prevTitle + "」");
                    m_unopenTextMesh3 = new PrileLin.NATextMesh();
                    m_unopenTextMesh3.SetPositionToNAMesh(m_layout.GetMesh((int)PrileLin.layOut_story_explanation.text_unopened3), PrileLin.NATextMesh.AnchorType.LEFT_UP, true);
                    m_unopenTextMesh3.Align(0);
                    m_unopenTextMesh3.FontSize(11f);
                    m_unopenTextMesh3.Draw("を読み終わると、読めるようになります。");
                    return;
                }
                // データが取れてるならStringBuilderでつなげてデータ量を表示する
                if (info.list.Count == 0)
                {
                    // A finished story shows "read" in place of "continue", as an owned one does.
                    m_startButton.Visible(true);
                    // Extra stories keep continue hidden, as setMenuButton left it.
                    if (m_StoryType != COMMDefine.StoryType.Extra)
                    {
                        m_continueButton.Visible(!m_bFinished);
                    }
                    m_endButton.Visible(m_bFinished);
                    m_startButton.SetValid(false);
                    m_startButton.ButtonType((int)PrileLin.ButtonBase.ButtonType.DEFAULT);
                    // Continue gets SetValid with the no-save flag as its argument, so its state
                    // follows m_isNothingSaveFile.
                    m_continueButton.SetValid(m_isNothingSaveFile);
                    m_continueButton.ButtonType((int)PrileLin.ButtonBase.ButtonType.DEFAULT);
                    m_voisceParchaseButton.Visible(false);
                    m_noVoisceParchaseButton.Visible(false);
                    m_ticketreadButton.Visible(false);
                    m_ticketbuyButton.Visible(false);
                    return;
                }
                else if (info.list.Count == 1)
                {
                    StringBuilder sb = new StringBuilder();

                    // A single entry means one option. In state None it is shown as the unvoiced
                    // price in the center and recorded as the only choice; in any other state it
                    // is shown as the voiced upgrade on the left.
                    if (m_Type == COMMDefine.StoryPurchase.None)
                    {
                        bool isSale = false;
                        // Any difference between price and listprice counts as a sale and swaps
                        // the plain icon for the limited one, while the price shown is the lower
                        // of the two. Example: listprice 500, price 400 gives 特別価格400金.
                        if (info.list[0].price != info.list[0].listprice)
                        {
                            isSale = true;
                            m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_common_icon_02).Visible(false);
                            m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_limit_02).Visible(true);
                        }
                        else
                        {
                            m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_common_icon_02).Visible(true);
                            m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_limit_02).Visible(false);
                        }
                        string label = string.Empty;
                        if (!string.IsNullOrEmpty(info.list[0].label))
                        {
                            label = info.list[0].label;
                        }
                        if (label.Length > 0)
                        {
                            sb.Append(label);
                            sb.Append(System.Environment.NewLine);
                        }
                        sb.Append("ボイス無しシナリオ");
                        sb.Append(System.Environment.NewLine);
                        m_rightPrice = info.list[0].listprice;
                        if (info.list[0].price < info.list[0].listprice)
                        {
                            m_rightPrice = info.list[0].price;
                        }
                        string priceStr = m_rightPrice.ToString();
                        if (isSale)
                        {
                            priceStr = "特別価格" + priceStr;
                        }
                        sb.Append(priceStr);
                        sb.Append("金");
                        if (m_centerLabelTextMesh == null)
                        {
                            m_centerLabelTextMesh = new PrileLin.NATextMesh();
                            m_centerLabelTextMesh.SetPositionToNAMesh(m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_common_icon_02), PrileLin.NATextMesh.AnchorType.CENTER_MID);
                        }
                        m_centerLabelTextMesh.Align(1);
                        m_centerLabelTextMesh.Pos(new UnityEngine.Vector2(92f, 32f));
                        m_centerLabelTextMesh.Visible(true);
                        m_centerLabelTextMesh.Draw(sb.ToString());
                        m_centerLabelTextMesh.FontSize(8f);
                        // Makes checkPurchase send list[0] whichever purchase button is pressed.
                        m_isPurchaseOnlyNoVoice = true;
                    }
                    else
                    {
                        bool isSale = false;
                        if (info.list[0].price != info.list[0].listprice)
                        {
                            isSale = true;
                            m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_common_icon_01).Visible(false);
                            m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_limit_01).Visible(true);
                        }
                        else
                        {
                            m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_common_icon_01).Visible(true);
                            m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_limit_01).Visible(false);
                        }
                        string label = string.Empty;
                        if (!string.IsNullOrEmpty(info.list[0].label))
                        {
                            label = info.list[0].label;
                        }
                        if (label.Length > 0)
                        {
                            sb.Append(label);
                            sb.Append(System.Environment.NewLine);
                        }
                        sb.Append("ボイス有りシナリオ");
                        sb.Append(System.Environment.NewLine);
                        m_leftPrice = info.list[0].listprice;
                        if (info.list[0].price < info.list[0].listprice)
                        {
                            m_leftPrice = info.list[0].price;
                        }
                        string priceStr = m_leftPrice.ToString();
                        if (isSale)
                        {
                            priceStr = "特別価格" + priceStr;
                        }
                        sb.Append(priceStr);
                        sb.Append("金");
                        if (m_leftLabelTextMesh == null)
                        {
                            m_leftLabelTextMesh = new PrileLin.NATextMesh();
                            m_leftLabelTextMesh.SetPositionToNAMesh(m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_common_icon_01), PrileLin.NATextMesh.AnchorType.CENTER_MID);
                        }
                        m_leftLabelTextMesh.Align(1);
                        m_leftLabelTextMesh.Pos(new UnityEngine.Vector2(92f, 32f));
                        m_leftLabelTextMesh.Visible(true);
                        m_leftLabelTextMesh.Draw(sb.ToString());
                        m_leftLabelTextMesh.FontSize(8f);
                    }
                }
                else
                {
                    // Two or more entries: list[0] is the voiced price on the left, list[1] the
                    // unvoiced one in the center, and list[2], when present, the ticket option on
                    // the right.
                    StringBuilder sb = new StringBuilder();

                    bool isSale = false;
                    if (info.list[0].price != info.list[0].listprice)
                    {
                        isSale = true;
                        m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_common_icon_01).Visible(false);
                        m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_limit_01).Visible(true);
                    }
                    else
                    {
                        m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_common_icon_01).Visible(true);
                        m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_limit_01).Visible(false);
                    }
                    string label = string.Empty;
                    if (!string.IsNullOrEmpty(info.list[0].label))
                    {
                        label = info.list[0].label;
                    }
                    if (label.Length > 0)
                    {
                        sb.Append(label);
                        sb.Append(System.Environment.NewLine);
                    }
                    sb.Append("ボイス有りシナリオ");
                    sb.Append(System.Environment.NewLine);
                    m_leftPrice = info.list[0].listprice;
                    if (info.list[0].price < info.list[0].listprice)
                    {
                        m_leftPrice = info.list[0].price;
                    }
                    string priceStr = m_leftPrice.ToString();
                    if (isSale)
                    {
                        priceStr = "特別価格" + priceStr;
                    }
                    sb.Append(priceStr);
                    sb.Append("金");
                    if (m_leftLabelTextMesh == null)
                    {
                        m_leftLabelTextMesh = new PrileLin.NATextMesh();
                        m_leftLabelTextMesh.SetPositionToNAMesh(m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_common_icon_01), PrileLin.NATextMesh.AnchorType.CENTER_MID);
                    }
                    m_leftLabelTextMesh.Align(1);
                    m_leftLabelTextMesh.Pos(new UnityEngine.Vector2(92f, 32f));
                    m_leftLabelTextMesh.Visible(true);
                    m_leftLabelTextMesh.Draw(sb.ToString());
                    m_leftLabelTextMesh.FontSize(8f);

                    // Empties the builder for the unvoiced label; the left label has already been
                    // drawn from its own string.
                    sb.Remove(0, sb.Length);

                    // Always true in this branch, since the list has at least two entries here.
                    if (info.list.Count > 1)
                    {
                        isSale = false;
                        if (info.list[1].price != info.list[1].listprice)
                        {
                            isSale = true;
                            m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_common_icon_02).Visible(false);
                            m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_limit_02).Visible(true);
                        }
                        else
                        {
                            m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_common_icon_02).Visible(true);
                            m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_limit_02).Visible(false);
                        }
                        label = string.Empty;
                        if (!string.IsNullOrEmpty(info.list[1].label))
                        {
                            label = info.list[1].label;
                        }
                        if (label.Length > 0)
                        {
                            sb.Append(label);
                            sb.Append(System.Environment.NewLine);
                        }
                        sb.Append("ボイス無しシナリオ");
                        sb.Append(System.Environment.NewLine);
                        m_rightPrice = info.list[1].listprice;
                        if (info.list[1].price < info.list[1].listprice)
                        {
                            m_rightPrice = info.list[1].price;
                        }
                        priceStr = m_rightPrice.ToString();
                        if (isSale)
                        {
                            priceStr = "特別価格" + priceStr;
                        }
                        sb.Append(priceStr);
                        sb.Append("金");
                    }
                    if (m_centerLabelTextMesh == null)
                    {
                        m_centerLabelTextMesh = new PrileLin.NATextMesh();
                        m_centerLabelTextMesh.SetPositionToNAMesh(m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_common_icon_02), PrileLin.NATextMesh.AnchorType.CENTER_MID);
                    }
                    m_centerLabelTextMesh.Align(1);
                    m_centerLabelTextMesh.Pos(new UnityEngine.Vector2(92f, 32f));
                    m_centerLabelTextMesh.Visible(true);
                    m_centerLabelTextMesh.Draw(sb.ToString());
                    m_centerLabelTextMesh.FontSize(8f);

                    if (info.list.Count >= 3)
                    {
                        sb.Remove(0, sb.Length);
                        // Tickets count only when the third entry has the TRYAL sale type;
                        // otherwise 0 is shown and the buy button appears.
                        int ticketCount = 0;
                        if (info.list[2].saletype == (int)COMMDefine.SaleType.TRYAL)
                        {
                            ticketCount = DataBase.Inst().User().User().tryalcnt;
                        }
                        sb.Append("物語券：" + ticketCount.ToString() + "枚");
                        sb.Append(System.Environment.NewLine);
                        if (m_bFinished)
                        {
                            // 「読了」の文字を出す
                            sb.Append("読了");
                        }else
                        {
                            // 「nn話パートnn」を出す
                            int No = ((byte)(m_label == 3 ? storyMst.storyList[m_storyID].chapterinit : 1));
                            int Part = 1;
                            if (m_isNothingSaveFile == false)
                            {
                                No = PrileLin.NAFileSave.Inst().ScriptSave().scriptData.No;
                                Part = PrileLin.NAFileSave.Inst().ScriptSave().scriptData.Part;
                            }
                            sb.Append(No.ToString() + "話　パート" + Part.ToString());
                        }
                        if (m_rightLabelTextMesh == null)
                        {
                            m_rightLabelTextMesh = new PrileLin.NATextMesh();
                            m_rightLabelTextMesh.SetPositionToNAMesh(m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_common_icon_03), PrileLin.NATextMesh.AnchorType.CENTER_MID);
                        }
                        m_rightLabelTextMesh.Align(1);
                        m_rightLabelTextMesh.Pos(new UnityEngine.Vector2(92f, 32f));
                        m_rightLabelTextMesh.Visible(true);
                        m_rightLabelTextMesh.Draw(sb.ToString());
                        m_rightLabelTextMesh.FontSize(8f);
                        m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_common_icon_03).Visible(true);

                        // No tickets: the buy button is shown, and the sale badge follows item 8's
                        // salestate. With tickets: the read button is shown.
                        if (ticketCount == 0)
                        {
                            m_ticketreadButton.Visible(false);
                            m_ticketreadButton.SetValid(true);
                            m_ticketbuyButton.Visible(true);
                            m_ticketbuyButton.SetValid(false);
                            ItemInfo itemInfo = DataBase.Inst().StoryInfo().ItemInfo(8);
                            // m_ticketPrice and m_ticketCnt are refreshed only in this branch;
                            // checkUserMoney uses them for button 12.
                            m_ticketPrice = itemInfo.price;
                            m_ticketCnt = itemInfo.sellcnt;
                            if (itemInfo != null)
                            {
                                if (itemInfo.salestate == (int)COMMDefine.ItemSale.SALE)
                                {//セール対象
                                    m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_sale).Visible(true);
                                }
                                else
                                {
                                    m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_sale).Visible(false);
                                }
                            }
                            else
                            {
                                m_layout.GetMesh((int)PrileLin.layOut_story_explanation.ui_sale).Visible(false);
                            }
                        }
                        else
                        {
                            m_ticketreadButton.Visible(true);
                            m_ticketreadButton.SetValid(false);
                            m_ticketbuyButton.Visible(false);
                            m_ticketbuyButton.SetValid(true);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Maps the story type to its display name; None and unknown values fall back to the
        /// main-story name.
        /// </summary>
        private string getStoryTypeText()
        {
            switch (m_StoryType)
            {
                case COMMDefine.StoryType.MainVolume:
                    return "本編";
                case COMMDefine.StoryType.Epilogue:
                    return "エピローグ";
                case COMMDefine.StoryType.Sequel:
                    return "続編";
                case COMMDefine.StoryType.Extra:
                    return "番外編";
                default:
                    return "本編";
            }
        }

        /// <summary>
        /// Ends only on the Yes result, which the comment below calls the back button. The silver
        /// shown is read again from the user info, since a purchase inside the dialog may have
        /// changed it.
        /// </summary>
        private void purchaseDialogWait()
        {
            m_purchaseDialog.Proc();
            PrileLin.DialogBase.emResult result = m_purchaseDialog.Result;
            switch (result)
            {
                case PrileLin.DialogBase.emResult.Yes://もどるボタン押下
                    {//お金情報取得しをトップの所持金更新
                        UserInfo userInfo = DataBase.Inst().User().User();
                        m_layout.GetButton((int)PrileLin.layOut_story_explanation.btn_silver).TextDraw(userInfo.silver.ToString());
                        m_purchaseDialog.Close();
                        m_mainFunc = Update;
                    }
                    break;
            }
        }

        /// <summary>
        /// Sends a purchase request and hands control to a waiting step. Index -1 buys ticket item
        /// 8 with its selltype; 0, 1 or 2 buy the story with that list entry's saletype.
        /// </summary>
        private void checkPurchase(int index)
        {
            // store buy
            if (index < 0)
            {//読書ボタン
                ItemInfo itemInfo = DataBase.Inst().StoryInfo().ItemInfo(8);
                if (itemInfo != null)
                {
                    //金でチケ買うコマンド叩く
                    DataBase.Inst().BuyItem().Command(8, itemInfo.selltype);
                    DataBase.Inst().Access(DataBase.Type.BuyItem);
                    m_mainFunc = waitcommunicateTicket;
                }else
                {
                    // With no item info nothing is sent and m_mainFunc is left as it was.
                    return;
                }
            }
            else
            {
                StoryInfo item = DataBase.Inst().StoryInfo().StoryInfo(m_storyID);
                // Example: a single unvoiced entry bought with the right button (index 1) is sent
                // as index 0, the only entry.
                if (m_isPurchaseOnlyNoVoice)
                {
                    index = 0;
                }
                DataBase.Inst().StoryBuy().Command(m_storyID, item.list[index].saletype);
                DataBase.Inst().Access(DataBase.Type.StoryBuy);
                // These buttons get SetValid(false) while the request is out; setMenuButton and
                // setParchaseButton set them again after the reply.
                m_memoriesButton.SetValid(false);
                m_startButton.SetValid(false);
                m_continueButton.SetValid(false);
                m_mainFunc = waitcommunicate;
            }
            
        }

        //チケットを購入した時の通信待ち
        private void waitcommunicateTicket()
        {
            // IsDone(true) is polled on every frame until the reply is in.
            if (DataBase.Inst().IsDone(true))
            {
                if (DataBase.Inst().ErrorCode() == 0)
                {
                    UserInfo userInfo = DataBase.Inst().User().User();
                    // 買ったチケット取得
                    userInfo.tryalcnt += DataBase.Inst().BuyItem().tryalcnt();
                    setParchaseButton();
                    userInfo.silver -= m_ticketPrice;
                    m_layout.GetButton((int)PrileLin.layOut_story_explanation.btn_silver).TextDraw(userInfo.silver.ToString());
                    m_mainFunc = Update;
                }
                else
                {
                    PrileLin.CommonDialog.Inst().Open(PrileLin.CommonDialog.emType.OK);
                    PrileLin.CommonDialog.Inst().SetText("エラー", "通信に失敗しました。");
                    m_mainFunc = errorDialogWait;
                }
            }
        }
        /// <summary>
        /// Handles the story purchase reply: sets silver and the purchase state, rebuilds the sale
        /// list and the page, then chains any mission rewards, fades out for a ticket read, or
        /// returns to the page.
        /// </summary>
        private void waitcommunicate()
        {
            if (DataBase.Inst().IsDone(true))
            {
                if (DataBase.Inst().ErrorCode() == 0)
                {
                    m_rewardCount = 0;
                    StoryBuyInterface.StoryBuyReturnValue param = DataBase.Inst().StoryBuy().Param();
                    //課金通過
                    UserInfo userInfo = DataBase.Inst().User().User();
                    // Silver is taken from the reply, not subtracted locally.
                    userInfo.silver = param.silver;
                    // 画面にあるボタン系が変わると思うの
                    // 更新をかけましょう
                    m_layout.GetButton((int)PrileLin.layOut_story_explanation.btn_silver).TextDraw(userInfo.silver.ToString());
                    StoryInfo info = DataBase.Inst().StoryInfo().StoryInfo(m_storyID);
                    // A -1 in the reply keeps the old state, and a ticket read always becomes
                    // TicketOn.
                    info.possessiontype = (param.possessiontype != -1) ? param.possessiontype : info.possessiontype;
                    if (m_isUseTicket == true)
                    {
                        info.possessiontype = (int)COMMDefine.StoryPurchase.TicketOn;
                    }
                    // For a non-ticket purchase the sale list is replaced by at most one entry
                    // from the reply, and by none when selltype or price is -1. Example: a reply
                    // with selltype 2 and price 300 leaves one entry, which setParchaseButton
                    // shows as the single remaining option.
                    if (info.possessiontype != (int)COMMDefine.StoryPurchase.TicketOn)
                    {
                        for (int i = 0; i < info.list.Count; ++i)
                        {
                            info.list[i] = null;
                        }
                        info.list.Clear();
                        if (param.selltype != -1)
                        {
                            SaleTypeList saleType = new SaleTypeList();
                            if (param.price != -1)
                            {
                                saleType.label = param.label;
                                saleType.listprice = param.listprice;
                                saleType.price = param.price;
                                saleType.saletype = param.selltype;
                                info.list.Add(saleType);
                            }
                        }
                    }
                    // The page is rebuilt from the new state in the same order as in
                    // waitCharaFile.
                    m_Type = (COMMDefine.StoryPurchase)info.possessiontype;
                    setMenuButton();
                    setParchaseButton();
                    if(param.missionIDList != null)
                    {
                        for(int i =0; i < param.missionIDList.Count; ++i)
                        {
                            NADebug.Log("mission:" + param.missionIDList[i]);
                        }
                        // Rewards are opened one at a time, and waitRewardDialog continues the
                        // chain and releases StoryBuy at its end. This path returns before
                        // m_isUseTicket is cleared and ends in Update.
                        if(param.missionIDList.Count > 0)
                        {
                            m_rewardDialog.Open(param.missionIDList[m_rewardCount]);
                            m_mainFunc = waitRewardDialog;
                            ++m_rewardCount;
                            return;
                        }
                    }
                    DataBase.Inst().StoryBuy().Release();
                    if(m_isUseTicket == true)
                    {
                        m_mainFunc = FadeOut;
                    }else
                    {
                        m_mainFunc = Update;
                    }
                    
                }
                else
                {
                    PrileLin.CommonDialog.Inst().Open(PrileLin.CommonDialog.emType.OK);
                    PrileLin.CommonDialog.Inst().SetText("エラー", "通信に失敗しました。");
                    m_mainFunc = errorDialogWait;
                }
                // Cleared after both success and error.
                m_isUseTicket = false;
            }
        }

        /// <summary>
        /// Runs the error dialog; its OK closes it and the page takes input again.
        /// </summary>
        private void errorDialogWait()
        {
            // Any result other than None closes the dialog and returns the page to Update.
            PrileLin.CommonDialog.Inst().Proc();
            if (PrileLin.CommonDialog.Inst().Result != PrileLin.DialogBase.emResult.None)
            {
                PrileLin.CommonDialog.Inst().Close();
                m_mainFunc = Update;
            }
        }

        /// <summary>
        /// Yes continues to the fade-out, so change starts over for id 6; No returns to the page.
        /// </summary>
        private void waitOverWriteDialog()
        {
            PrileLin.CommonDialog.Inst().Proc();
            PrileLin.DialogBase.emResult result = PrileLin.CommonDialog.Inst().Result;
            switch (result)
            {
                case PrileLin.DialogBase.emResult.Yes:
                    PrileLin.CommonDialog.Inst().Close();
                    m_mainFunc = FadeOut;
                    break;
                case PrileLin.DialogBase.emResult.No:
                    PrileLin.CommonDialog.Inst().Close();
                    m_mainFunc = Update;
                    break;
            }
        }

        /// <summary>
        /// Compares silver with the price and either asks for confirmation or opens the shortage
        /// dialog. Example: with silver 250 and price 300 the Shortage dialog opens; silver 300 is
        /// enough because the test is &gt;=.
        /// </summary>
        private void checkUserMoney(int price)
        {
            UserInfo userInfo = DataBase.Inst().User().User();
            // 現在の所持金と比較
            if (userInfo.silver >= price)
            {
                PrileLin.CommonDialog.Inst().Open(PrileLin.CommonDialog.emType.YesNo, PrileLin.CommonDialog.emSize.Small);
                if(m_selectedPurchaseIndex < 0)
                {//チケット消費
                    // The ticket text uses m_ticketPrice and m_ticketCnt, which setParchaseButton
                    // set from item 8.
                    PrileLin.CommonDialog.Inst().SetText(string.Empty, string.Format("{0}金を消費して\n物語券{1}枚を\n購入します", m_ticketPrice.ToString(), m_ticketCnt.ToString()));
                }else
                {
                    PrileLin.CommonDialog.Inst().SetText(string.Empty, "購入しますか？");
                }
                m_mainFunc = waitCommonDialog;
            }
            else
            {
                m_purchaseDialog.Open(PrileLin.PurchaseGameMoneyDialog.emType.Shortage);
                m_mainFunc = purchaseDialogWait;
            }

        }
        /// <summary>
        /// Yes sends the purchase chosen in OnButton; No returns to the page.
        /// </summary>
        private void waitCommonDialog()
        {
            PrileLin.CommonDialog.Inst().Proc();
            PrileLin.DialogBase.emResult result = PrileLin.CommonDialog.Inst().Result;
            switch (result)
            {
                case PrileLin.DialogBase.emResult.Yes:
                    PrileLin.CommonDialog.Inst().Close();
                    checkPurchase(m_selectedPurchaseIndex);
                    break;
                case PrileLin.DialogBase.emResult.No:
                    PrileLin.CommonDialog.Inst().Close();
                    m_mainFunc = Update;
                    break;
            }
        }

        /// <summary>
        /// Example with three mission ids: waitcommunicate opens the first and sets the count to 1.
        /// Each Yes here opens the next, and after the third the count is 3, the test fails,
        /// StoryBuy is released and the page resumes.
        /// </summary>
        private void waitRewardDialog()
        {
            m_rewardDialog.Proc();
            PrileLin.DialogBase.emResult result = m_rewardDialog.Result;
            switch(result)
            {
                case PrileLin.DialogBase.emResult.Yes:
                    {
                        m_rewardDialog.Close();
                        StoryBuyInterface.StoryBuyReturnValue param = DataBase.Inst().StoryBuy().Param();
                        if (param.missionIDList != null)
                        {
                            for (int i = 0; i < param.missionIDList.Count; ++i)
                            {
                                NADebug.Log("mission:" + param.missionIDList[i]);
                            }
                            if (m_rewardCount < param.missionIDList.Count)
                            {
                                m_rewardDialog.Open(param.missionIDList[m_rewardCount]);
                                ++m_rewardCount;
                                m_mainFunc = waitRewardDialog;
                                return;
                            }
                        }
                        DataBase.Inst().StoryBuy().Release();
                        m_mainFunc = Update;
                    }
                    break;
            }
        }

        /// <summary>
        /// Prepares GameState for the script player and switches to it, or to the download scene
        /// when the script, its version entry or the voice files are missing.
        /// </summary>
        private void changeScene(bool isContinue)
        {
            List<StoryMst> story = DataBase.Inst().Master().Story();
            StoryMst storyMst = null;
            for (int i = 0; i < story.Count; ++i)
            {
                if (story[i].storytype == (int)m_StoryType)
                {
                    storyMst = story[i];
                    break;
                }
            }
            string srcFileName = storyMst.storyList[m_storyID].scriptfile;
            // The script file name needs at least 3 characters, or 8 for Extra, or Substring
            // throws. Example: for a name "ABCDEFGHIJ" chara is "ABC" and kind is "HIJ", or
            // "DEFGH" for Extra.
            string charaStr = srcFileName.Substring(0, 3);
            string kindStr = string.Empty;
            if (m_StoryType == COMMDefine.StoryType.Extra)
            {
                kindStr = srcFileName.Substring(3, 5);
            }else
            {
                kindStr = srcFileName.Substring(srcFileName.Length - 3, 3);
            }
            int charaID = PrileLin.NAUtil.GetScriptCharaID(charaStr);
            int kindID = PrileLin.NAUtil.GetScriptKindID(kindStr);
            int branch = 0;
            // charaStr is replaced by the name mapped from the id, and that name builds the script
            // folder path below.
            charaStr = PrileLin.NAUtil.GetScriptCharaName(charaID);
            PrileLin.NAFileMng ngm = new PrileLin.NAFileMng();
            bool isNeedDownLoad = false;
            StoryInfo info = DataBase.Inst().StoryInfo().StoryInfo(m_storyID);
            GameState.GetScriptPlayData().fromMemories = false;
            // TicketOn means ticket play without voice and VoiceOff means unvoiced; any other
            // state, None included, is treated as voiced.
            if (info.possessiontype == (int)COMMDefine.StoryPurchase.TicketOn)
            {
                GameState.GetScriptPlayData().ticketType = true;
                GameState.GetScriptPlayData().voiceType = false;

            }else if(info.possessiontype == (int)COMMDefine.StoryPurchase.VoiceOff)
            {
                GameState.GetScriptPlayData().ticketType = false;
                GameState.GetScriptPlayData().voiceType = false;
            }else // voice on 
            {
                GameState.GetScriptPlayData().ticketType = false;
                GameState.GetScriptPlayData().voiceType = true;
            }
            // The voice choice is also written into the save data.
            PrileLin.NAFileSave.Inst().ScriptSave().scriptData.voiceType = GameState.GetScriptPlayData().voiceType;

            //次回から再生を始めるシーン
            int No = storyMst.storyList[m_storyID].chapterinit;
            //次回から再生を始めるパート
            int Part = 1;
            if (isContinue)
            {
                // Continuing takes chapter, part and branch from the save, and keeps chapterinit,
                // part 1 and branch 0 when the save data is null.
                if (PrileLin.NAFileSave.Inst().ScriptSave().scriptData != null)
                {
                    No = PrileLin.NAFileSave.Inst().ScriptSave().scriptData.No;
                    Part = PrileLin.NAFileSave.Inst().ScriptSave().scriptData.Part;
                    branch = PrileLin.NAFileSave.Inst().ScriptSave().scriptData.Branch;
                }
                // The byte casts keep only the low 8 bits, so No 260 would be passed as 4.
                GameState.ScriptFileID(m_storyID, (byte)charaID, (byte)kindID, (byte)No, (byte)Part, (byte)branch);

                // On the last chapter of a second part, the play state is restored from the save
                // as well.
                if (m_label == 3 && No == storyMst.storyList[m_storyID].chaptercnt)
                {
                    GameState.GetScriptPlayData().state = PrileLin.NAFileSave.Inst().ScriptSave().scriptData.state;
                }
            }
            else//「はじめから再生ボタン」
            {
                // Starting over sets flg to 0, which Init reads as an existing save, and clears
                // the stored selections. A second part whose previous part is finished then loads
                // the previous story's script save.
                PrileLin.NAFileSave.Inst().ScriptSave().scriptData.flg = 0;
                PrileLin.NAFileSave.Inst().ScriptSave().param.sel.Clear();
                if (m_label == 3 && m_prevstoryID.Length > 0 && m_bPrevFinished)
                {
                    PrileLin.NAFileSave.Inst().PrevScriptLoad(m_prevstoryID);
                }
                GameState.ScriptFileID(m_storyID, (byte)charaID, (byte)kindID, (byte)No, (byte)Part, (byte)branch);
            }
            // Existence is tested on the first chapter's part 1 script, whatever point play starts
            // from.
            string scriptName = GameState.CreateScriptFileName((byte)charaID, (byte)kindID, (byte)storyMst.storyList[m_storyID].chapterinit, 1, 0);
            if (!ngm.CheckFile("script/" + charaStr + "/" + kindStr + "/" + scriptName, 5))
            {
                isNeedDownLoad = true;
            }
            int index = -1;
            // The story must have an entry in the stored version list; without one a download is
            // forced.
            for (int i = 0; i < PrileLin.NAFileSave.Inst().VersionList().story.Count; ++i)
            {
                if (PrileLin.NAFileSave.Inst().VersionList().story[i].name.CompareTo(m_storyID) == 0)
                {
                    index = i;
                    break;
                }
            }
            if (index < 0)
            {
                isNeedDownLoad = true;
            }
            // Voiced play also needs the voice folder for this chara, kind and label; m_label is
            // used directly as the folder index.
            if (info.possessiontype == (int)COMMDefine.StoryPurchase.VoiceOn)
            {
                string folderName = "sound/voice/" + COMMDefine.ScriptChara[charaID] + "/";
                folderName += (COMMDefine.ScriptKind[kindID] + COMMDefine.ScriptVoiceFolder[m_label]);
                if (!ngm.CheckDir(folderName))
                {
                    if (index >= 0)
                    {
                        // The stored version must parse as an int or int.Parse throws; it is
                        // lowered by one and saved before the download scene starts.
                        int ver = int.Parse(PrileLin.NAFileSave.Inst().VersionList().story[index].ver);
                        ver -= 1;
                        PrileLin.NAFileSave.Inst().VersionList().story[index].ver = ver.ToString();
                        PrileLin.NAFileSave.Inst().VersionListSave();
                    }
                    isNeedDownLoad = true;
                }
            }
            if (isNeedDownLoad)
            {
                // The NAFileMng used only for the checks is released on both paths.
                m_scene.ChangeScene(new SceneStoryDownLoad(m_scene, m_StoryType, m_Type, m_storyID));
                ngm.Release();
                return;
            }
            m_scene.ChangeScene(new ScriptStart(m_scene, null, false));
            ngm.Release();
        }
    }
}
