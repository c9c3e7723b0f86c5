using System.Collections.Generic;
using PrileLin;

namespace MilaLia
{
    /// <summary>
    /// The story list of one story type: the master's stories in seq order, six a page, turned with
    /// the arrows. A story opens SceneExplainStory with what the player owns of it; back goes to the
    /// menu.
    /// </summary>
    public class SceneSelectStory : Scene
    {
        /// <summary>
        /// Six story buttons make a page; slot i uses btn_chara_00 + i and the new and buy icons
        /// indexed from the same slot.
        /// </summary>
        const int PAGE_NUM = 6;

        COMMDefine.StoryType m_storyType;
        NALayOut m_layout;
        List<StoryList> m_list = new List<StoryList>();
        int m_page = 0;
        int m_id = -1;          // the button pressed
        NATextMesh m_pageText;

        /// <summary>
        /// The callers pass true on the main and extra story paths and false after the prologue and
        /// for the other types; nothing on this screen depends on it.
        /// </summary>
        public SceneSelectStory(SceneMng scene, COMMDefine.StoryType storyType, bool flg)
            : base(scene)
        {
            m_storyType = storyType;
        }

        public override void Load(byte count)
        {
            m_layout = new NALayOut();
            m_layout.FileLoad("ui/story/story_choice", new NAButtonFunc(OnButton));
        }

        public override bool IsDone(byte count)
        {
            return m_layout.FileWait();
        }

        public override void Init()
        {
            List<StoryMst> story = DataBase.Inst().Master().Story();
            for (int i = 0; i < story.Count; ++i)
            {
                if (story[i].storytype == (int)m_storyType)
                {
                    m_list.AddRange(story[i].storyList.Values);
                }
            }
            // Several masters of the same type add their lists here, so sorting by seq gives one
            // order across them; List.Sort is not stable, so stories with equal seq may come in
            // any order.
            m_list.Sort((a, b) => a.seq.CompareTo(b.seq));

            m_layout.GetButton((int)layOut_story_choice.btn_pro).Visible(false);
            m_layout.GetButton((int)layOut_story_choice.btn_event).Visible(false);
            m_layout.GetMesh((int)layOut_story_choice.ui_pop).Visible(false);
            m_layout.GetMesh((int)layOut_story_choice.ui_pop_icon).Visible(false);
            m_layout.GetMesh((int)layOut_story_choice.ui_new_left).Visible(false);
            m_layout.GetMesh((int)layOut_story_choice.ui_new_right).Visible(false);

            m_pageText = new NATextMesh();
            m_pageText.SetPositionToNAMesh(m_layout.GetMesh((int)layOut_story_choice.txtbox_pagea), NATextMesh.AnchorType.CENTER_MID, true);

            SetupPage();
            CommonBGM.Inst().Play(CommonBGM.BGM_TYPE.BGM_002);
            FadeIn(Update);
        }

        /// <summary>Shows the page's stories: title, the new mark, and the bought or for-sale mark.</summary>
        void SetupPage()
        {
            // Rounds up: 13 stories give (13 + 5) / 6 = 3 pages. An empty list gives 0 pages, so
            // every slot and both arrows hide and the text shows "1/1".
            int pageMax = (m_list.Count + PAGE_NUM - 1) / PAGE_NUM;
            for (int i = 0; i < PAGE_NUM; ++i)
            {
                int no = m_page * PAGE_NUM + i;
                bool show = no < m_list.Count;
                NAButton button = m_layout.GetButton((int)layOut_story_choice.btn_chara_00 + i);
                button.Visible(show);
                if (show)
                {
                    button.TextDraw(m_list[no].title);
                }
                // An empty slot gets a null info, which hides both buy marks.
                StoryInfo info = show ? DataBase.Inst().StoryInfo().StoryInfo(m_list[no].id) : null;
                m_layout.GetMesh((int)layOut_story_choice.ui_new_00 + i).Visible(show && m_list[no].newflg == 1);
                // The buy icons sit two ids apart per slot, so slot 2 uses icon_buy_00 + 4. This
                // is the bought mark, shown when the story is owned with voice on or off.
                m_layout.GetMesh((int)layOut_story_choice.icon_buy_00 + i * 2).Visible(info != null && (info.possessiontype == (int)COMMDefine.StoryPurchase.VoiceOn || info.possessiontype == (int)COMMDefine.StoryPurchase.VoiceOff));
                // This is the for-sale mark, shown only when the story is not owned and has at
                // least one entry in info.list.
                m_layout.GetMesh((int)layOut_story_choice.icon_buy_n_00 + i * 2).Visible(info != null && info.possessiontype == (int)COMMDefine.StoryPurchase.None && info.list.Count > 0);
            }
            m_layout.GetButton((int)layOut_story_choice.arr_left).Visible(m_page > 0);
            m_layout.GetButton((int)layOut_story_choice.arr_right).Visible(m_page < pageMax - 1);
            m_pageText.Draw((m_page + 1).ToString() + "/" + System.Math.Max(pageMax, 1).ToString());
        }

        public override void Release()
        {
            ReleaseText(ref m_pageText);
            if (m_layout != null)
            {
                m_layout.Release();
                m_layout = null;
            }
        }

        void Update()
        {
            m_layout.Proc();
        }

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

        void change()
        {
            if (m_id == (int)layOut_story_choice.btn_back)
            {
                m_scene.ChangeScene(new SceneMenuTop(m_scene));
            }
            else
            {
                // For example, page 1 with the third story button gives m_list[6 + 2] = m_list[8].
                // Any id that is not btn_back is taken for a story button here.
                StoryList story = m_list[m_page * PAGE_NUM + m_id - (int)layOut_story_choice.btn_chara_00];
                StoryInfo info = DataBase.Inst().StoryInfo().StoryInfo(story.id);
                m_scene.ChangeScene(new SceneExplainStory(m_scene, m_storyType, (COMMDefine.StoryPurchase)info.possessiontype, story.id));
            }
            // Cleared so the scene change is asked for only once.
            m_mainFunc = null;
        }

        void OnButton(NAButton button)
        {
            // m_id is kept after the fade starts, because change() reads it to pick the next
            // scene.
            m_id = button.GetVarInt();
            if (m_id == (int)layOut_story_choice.arr_left || m_id == (int)layOut_story_choice.arr_right)
            {
                CommonSE.Inst().Play(CommonSE.SE_TYPE.SE001);
                // The arrows are shown only while a page exists on that side, so m_page stays from
                // 0 to pageMax - 1.
                m_page += (m_id == (int)layOut_story_choice.arr_left) ? -1 : 1;
                SetupPage();
                return;
            }
            CommonSE.Inst().Play(m_id == (int)layOut_story_choice.btn_back ? CommonSE.SE_TYPE.SE003 : CommonSE.SE_TYPE.SE001);
            m_mainFunc = FadeOut;
        }
    }
}
