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

        public virtual void Proc()
        {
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
