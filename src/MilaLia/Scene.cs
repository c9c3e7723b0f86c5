using PrileLin;

namespace MilaLia
{
    /// <summary>
    /// Base of every screen. SceneMng runs its load steps (Load(n), then IsDone(n) each frame until
    /// true, then Init; OneMoreLoad asks for step n+1), then Proc and Gui once a frame, and EndConnect
    /// and Release when it changes to another scene. An error set with SetErrorType is shown by
    /// SceneMng; IsError stays true until the player has answered it.
    /// </summary>
    public class Scene
    {
        protected SceneMng m_scene;
        protected CommonFunc m_mainFunc;
        /// <summary>The scene manager's fade; SceneMng sets it when the scene starts.</summary>
        protected internal NAWipe m_fade;

        HKADefine.emErrorType m_errorType = HKADefine.emErrorType.NON;
        /// <summary>What FadeIn hands over to once the fade has ended, and where FadeOut goes.</summary>
        CommonFunc m_fadeInNext;
        Scene m_fadeOutNext;

        public Scene()
        {
        }

        public Scene(SceneMng scene)
        {
            m_scene = scene;
        }

        public virtual void Load(byte count)
        {
        }

        public virtual bool IsDone(byte count)
        {
            return true;
        }

        public virtual void Init()
        {
        }

        /// <summary>Runs the current step function.</summary>
        public virtual void Proc()
        {
            if (m_mainFunc != null)
            {
                m_mainFunc();
            }
        }

        public virtual void Gui()
        {
        }

        public virtual void Release()
        {
        }

        /// <summary>Called as the scene ends, before Release: the last report to the server.</summary>
        public virtual void EndConnect()
        {
        }

        /// <summary>Steps from the next Proc on: a fade in, then next each frame once it has ended.</summary>
        protected void FadeIn(CommonFunc next)
        {
            m_fadeInNext = next;
            m_mainFunc = FadeInStart;
        }

        void FadeInStart()
        {
            m_fade.FadeIn(0, true);
            m_mainFunc = FadeInWait;
        }

        void FadeInWait()
        {
            if (!m_fade.EndFlg())
            {
                m_mainFunc = m_fadeInNext;
            }
        }

        /// <summary>Steps from the next Proc on: a fade out, then the change to next once it has ended.</summary>
        protected void FadeOut(Scene next)
        {
            m_fadeOutNext = next;
            m_mainFunc = FadeOutStart;
        }

        void FadeOutStart()
        {
            m_fade.FadeOut(0);
            m_mainFunc = FadeOutWait;
        }

        void FadeOutWait()
        {
            if (!m_fade.EndFlg())
            {
                m_scene.ChangeScene(m_fadeOutNext);
                m_mainFunc = null;
            }
        }

        /// <summary>A text mesh at a layout part, anchored at the given point of it.</summary>
        protected static NATextMesh Text(NAMesh mesh, NATextMesh.AnchorType anchor = NATextMesh.AnchorType.LEFT_MID, float size = 18)
        {
            NATextMesh text = new NATextMesh();
            text.SetPositionToNAMesh(mesh, anchor, true);
            text.FontSize(size);
            return text;
        }

        /// <summary>Releases the text mesh, if there is one, and forgets it.</summary>
        protected static void ReleaseText(ref NATextMesh text)
        {
            if (text != null)
            {
                text.Release();
                text = null;
            }
        }

        /// <summary>
        /// Sets (or with NON clears) the scene's error. SceneMng shows it; the phase it happened in
        /// (procType) does not change what the player sees.
        /// </summary>
        public void SetErrorType(HKADefine.emErrorType type, HKADefine.emErrorProcType procType)
        {
            m_errorType = type;
        }

        public HKADefine.emErrorType GetErrorType()
        {
            return m_errorType;
        }

        public bool IsError()
        {
            return m_errorType != HKADefine.emErrorType.NON;
        }
    }
}
