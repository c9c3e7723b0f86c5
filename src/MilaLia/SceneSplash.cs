using UnityEngine;
using EVDANO.Hsp;
using PrileLin;

namespace MilaLia
{
    /// <summary>
    /// The first scene (SceneMng.emSceneNo.Splash). It starts HSP and logs in, then runs the start-up
    /// commands in turn (Login, Master, User, StoryInfo; each one only after the one before it
    /// succeeded), loads the common BGM and goes on to the opening. A failed step sets the network
    /// error, whose dialog starts this scene again.
    /// </summary>
    public class SceneSplash : Scene
    {
        /// <summary>The object HSP's native side sends its callbacks to.</summary>
        private const string HSP_OBJECT = "HSPCallbackObject";

        /// <summary>The last load step.</summary>
        private const byte LOAD_END = 5;

        private bool m_bgmInit;

        public SceneSplash(SceneMng scene)
            : base(scene)
        {
        }

        public override void Load(byte count)
        {
            switch (count)
            {
                case 0:
                    // HSP is started once a run; a later splash (after an error or SceneAppInit)
                    // only logs in.
                    if (HSPCore.GetInstance() == null)
                    {
                        GameObject obj = new GameObject(HSP_OBJECT);
                        HSPUnityPlugin.ObjectName = obj.name;
                        NAHsp.Init();
                    }
                    NAHsp.Login(false);
                    break;
                case 1:
                    DataBase.Inst().Login().Command(0);
                    DataBase.Inst().Access(DataBase.Type.Login, true);
                    break;
                case 2:
                    DataBase.Inst().Master().Command(0);
                    DataBase.Inst().Access(DataBase.Type.Master, true);
                    break;
                case 3:
                    DataBase.Inst().User().Command(0);
                    DataBase.Inst().Access(DataBase.Type.User, true);
                    break;
                case 4:
                    DataBase.Inst().StoryInfo().Command(0);
                    DataBase.Inst().Access(DataBase.Type.StoryInfo, true);
                    break;
                case LOAD_END:
                    // The BGM is loaded once a run, so a later splash does not start a second one.
                    if (!CommonBGM.Inst().IsDone())
                    {
                        CommonBGM.Inst().Load();
                        m_bgmInit = true;
                    }
                    break;
            }
        }

        public override bool IsDone(byte count)
        {
            switch (count)
            {
                case 0:
                    if (!NAHsp.LoginFlg())
                    {
                        return false;
                    }
                    // LoginSuccessFlg(true) also keeps the member number in the save data.
                    if (NAHsp.LoginSuccessFlg(true))
                    {
                        m_scene.OneMoreLoad();
                    }
                    else
                    {
                        SetErrorType(HKADefine.emErrorType.NetTop, HKADefine.emErrorProcType.Login);
                    }
                    return true;
                case LOAD_END:
                    if (!CommonBGM.Inst().IsDone())
                    {
                        return false;
                    }
                    if (m_bgmInit)
                    {
                        CommonBGM.Inst().Init();
                    }
                    return true;
                default:
                    if (!DataBase.Inst().IsDone(true))
                    {
                        return false;
                    }
                    if (DataBase.Inst().Error() == "" && DataBase.Inst().ErrorCode() == 0)
                    {
                        m_scene.OneMoreLoad();
                    }
                    else
                    {
                        SetErrorType(HKADefine.emErrorType.NetTop, HKADefine.emErrorProcType.Login);
                    }
                    return true;
            }
        }

        public override void Init()
        {
            if (m_scene.GetLoadCount() == LOAD_END)
            {
                m_mainFunc = Change;
            }
        }

        private void Change()
        {
            m_scene.ChangeScene(new SceneOpening(m_scene));
            m_mainFunc = null;
        }
    }
}
