using PrileLin;

namespace MilaLia
{
    /// <summary>
    /// A banner of the notices dialog (InfoDialog): its button and the master banner (BannerMst) it
    /// stands for. The banner's transitionno says where a tap goes: 1 the story explanation of the
    /// story its id names, once getStoryInfo has brought the story's purchase state; 2 the web page
    /// extraprm names; any other number nowhere.
    /// </summary>
    public class BannerButton
    {
        public enum enPhaseType
        {
            None,
            CommunicateWait,
            CommunicateSuccess,
            Error,
        }

        private const int TRANSITION_STORY = 1;
        private const int TRANSITION_WEB = 2;

        private NAButton m_button;
        private BannerMst m_data;
        private enPhaseType m_type = enPhaseType.None;

        public BannerButton(NAButton button)
        {
            m_button = button;
        }

        public BannerMst BannerData
        {
            set { m_data = value; }
        }

        public enPhaseType Type
        {
            get { return m_type; }
        }

        /// <summary>
        /// CommunicateWait when the jump needs the server first (the request is sent here); None
        /// when JumpScene can go at once.
        /// </summary>
        public enPhaseType JumpSceneCheck()
        {
            m_type = enPhaseType.None;
            if (m_data != null && m_data.transitionno == TRANSITION_STORY)
            {
                DataBase.Inst().StoryInfo().Command(0);
                DataBase.Inst().Access(DataBase.Type.StoryInfo, true);
                m_type = enPhaseType.CommunicateWait;
            }
            return m_type;
        }

        public void WaitCommunicate()
        {
            if (DataBase.Inst().IsDone(true))
            {
                m_type = DataBase.Inst().ErrorCode() == 0 ? enPhaseType.CommunicateSuccess : enPhaseType.Error;
            }
        }

        /// <summary>The jump that needs no server: the banner's web page.</summary>
        public void JumpScene(SceneMng scene)
        {
            if (m_data != null && m_data.transitionno == TRANSITION_WEB)
            {
                NAHsp.WebView(m_data.extraprm);
            }
        }

        public void FadeOut(SceneMng scene)
        {
            scene.Fade.FadeOut(0);
        }

        /// <summary>Once the fade has ended, goes to the banner's story.</summary>
        public void FadeOutWait(SceneMng scene)
        {
            if (!scene.Fade.EndFlg() && m_type == enPhaseType.CommunicateSuccess)
            {
                StoryInfo info = DataBase.Inst().StoryInfo().StoryInfo(m_data.id);
                scene.ChangeScene(new SceneExplainStory(scene, NAUtil.CheckStoryType(m_data.id), (COMMDefine.StoryPurchase)info.possessiontype, m_data.id));
                m_type = enPhaseType.None;
            }
        }
    }
}
