using PrileLin;

namespace MilaLia
{
    /// <summary>
    /// Runs one scene at a time. A new scene's load steps come first: Load(n), then IsDone(n) each
    /// frame until true, then Init with GetLoadCount() = n; when IsDone asked OneMoreLoad, step n+1
    /// follows. After the last step Proc runs once a frame. ChangeScene takes effect at the end of
    /// the frame: the old scene gets EndConnect and Release, and once the server has answered the
    /// new scene starts and the change is logged as "[Scene] ClassName".
    /// </summary>
    public class SceneMng
    {
        public enum emSceneNo
        {
            Splash,
            Script,
        }

        Scene m_now;
        Scene m_next;
        byte m_loadCount;
        bool m_oneMore;
        bool m_loading;
        bool m_errorOpen;
        NAWipe m_fade;

        GachaInfo m_gachaInfo;
        bool m_bFromResult;

        /// <summary>The fade every scene shares (a scene's m_fade).</summary>
        public NAWipe Fade
        {
            get { return m_fade; }
        }

        public void Init(emSceneNo no)
        {
            m_fade = new NAWipe();
            ChangeScene(no);
        }

        public void Release()
        {
            if (m_now != null)
            {
                m_now.Release();
                m_now = null;
            }
            if (m_fade != null)
            {
                m_fade.Release();
                m_fade = null;
            }
        }

        public void ChangeScene(Scene scene)
        {
            m_next = scene;
        }

        public void ChangeScene(emSceneNo no)
        {
            switch (no)
            {
                case emSceneNo.Splash:
                    ChangeScene(new SceneSplash(this));
                    break;
                case emSceneNo.Script:
                    ChangeScene(new SceneScript(this, m_gachaInfo, m_bFromResult));
                    break;
            }
        }

        /// <summary>What the script scene (emSceneNo.Script) is built with.</summary>
        public void setGachaInfo(GachaInfo gachaInfo, bool bFromResult)
        {
            m_gachaInfo = gachaInfo;
            m_bFromResult = bFromResult;
        }

        /// <summary>Asks for one more load step after the current one.</summary>
        public void OneMoreLoad()
        {
            m_oneMore = true;
        }

        /// <summary>The load step just loaded (the one Init follows).</summary>
        public byte GetLoadCount()
        {
            return m_loadCount;
        }

        public void Proc()
        {
            if (m_now != null)
            {
                if (m_loading)
                {
                    if (m_now.IsDone(m_loadCount))
                    {
                        m_now.Init();
                        if (m_oneMore)
                        {
                            m_oneMore = false;
                            m_loadCount++;
                            m_now.Load(m_loadCount);
                        }
                        else
                        {
                            m_loading = false;
                        }
                    }
                }
                else
                {
                    m_now.Proc();
                }
                ErrorProc();
            }
            m_fade.Proc();

            if (m_next != null)
            {
                Start();
            }
        }

        public void Gui()
        {
            if (m_now != null && !m_loading)
            {
                m_now.Gui();
            }
        }

        void Start()
        {
            if (m_now != null)
            {
                m_now.EndConnect();
                m_now.Release();
                m_now = null;
            }
            // The new scene starts once the old one's last report (EndConnect) is answered.
            if (!DataBase.Inst().IsDone(true))
            {
                return;
            }
            m_now = m_next;
            m_next = null;
            m_now.m_fade = m_fade;
            m_loadCount = 0;
            m_oneMore = false;
            m_loading = true;
            NADebug.Log("[Scene] " + m_now.GetType().Name);
            m_now.Load(0);
        }

        /// <summary>
        /// Shows the scene's error in the common dialog. OK clears it; a NetTop error then goes back
        /// to the start.
        /// </summary>
        void ErrorProc()
        {
            if (!m_errorOpen)
            {
                if (m_now.IsError())
                {
                    CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Large);
                    if (m_now.GetErrorType() == HKADefine.emErrorType.NetTop)
                    {
                        CommonDialog.Inst().SetTextDirect(TEXTDefine.DB_ERROR_TITLE, TEXTDefine.DB_ERROR_BACK);
                    }
                    else
                    {
                        CommonDialog.Inst().SetTextDirect(TEXTDefine.NET_ERROR_TITLE, TEXTDefine.NET_ERROR_MSG);
                    }
                    m_errorOpen = true;
                }
                return;
            }
            CommonDialog.Inst().Proc();
            if (CommonDialog.Inst().Result == DialogBase.emResult.Yes)
            {
                CommonDialog.Inst().Close();
                m_errorOpen = false;
                if (m_now.GetErrorType() == HKADefine.emErrorType.NetTop)
                {
                    ChangeScene(emSceneNo.Splash);
                }
                m_now.SetErrorType(HKADefine.emErrorType.NON, HKADefine.emErrorProcType.Loading);
            }
        }
    }
}
