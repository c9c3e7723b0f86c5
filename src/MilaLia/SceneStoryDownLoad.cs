using PrileLin;

namespace MilaLia
{
    /// <summary>
    /// Fetches a story's pack as SceneVoiceDownLoad fetches a voice pack: the server's getDL gives
    /// the zip's URL (it holds the scripts and files, and the voices when the voiced edition is
    /// owned), the download dialog shows the progress. OK records the story's version and starts the
    /// story with its title card; cancel goes back to the story's page.
    /// </summary>
    public class SceneStoryDownLoad : Scene
    {
        DownLoadDialog m_downloadDialog;
        NAFileUpData m_fileDownload;
        COMMDefine.StoryType m_storyType;
        COMMDefine.StoryPurchase m_purchaseType;
        string m_storyID;
        GachaInfo m_gachaInfo;
        bool m_bFromResult;
        bool m_bCancel = false;

        public SceneStoryDownLoad(SceneMng scene, COMMDefine.StoryType storyType, COMMDefine.StoryPurchase purchaseType, string storyID, GachaInfo gachaInfo = null, bool bFromResult = false)
            : base(scene)
        {
            m_storyType = storyType;
            m_purchaseType = purchaseType;
            m_storyID = storyID;
            m_gachaInfo = gachaInfo;
            m_bFromResult = bFromResult;
        }

        public override void Load(byte count)
        {
            m_downloadDialog = new DownLoadDialog(DownLoadDialog.emType.Normal);
            m_downloadDialog.Load(0);
        }

        public override bool IsDone(byte count)
        {
            return m_downloadDialog.IsDone(0);
        }

        public override void Init()
        {
            m_fileDownload = new NAFileUpData();
            // A story pack is asked for by the story ID (type 0: neither film, voice nor CD).
            DataBase.Inst().GetDL().Command(0, m_storyID);
            DataBase.Inst().Access(DataBase.Type.GetDL);
            m_mainFunc = waitCommunicateGetDownLoadPath;
        }

        public override void Release()
        {
            if (m_downloadDialog != null)
            {
                m_downloadDialog.Release();
                m_downloadDialog = null;
            }
            if (m_fileDownload != null)
            {
                m_fileDownload.Release();
                m_fileDownload = null;
            }
        }

        void waitCommunicateGetDownLoadPath()
        {
            if (DataBase.Inst().IsDone())
            {
                if (DataBase.Inst().ErrorCode() == 0)
                {
                    m_mainFunc = FadeIn;
                }
                else
                {
                    // Refused (not owned) or failed: OK goes back to the story's page.
                    CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Large);
                    CommonDialog.Inst().SetText("エラー", "通信に失敗しました。");
                    m_mainFunc = errorDialogWait;
                }
            }
        }

        void errorDialogWait()
        {
            CommonDialog.Inst().Proc();
            if (CommonDialog.Inst().Result == DialogBase.emResult.Yes)
            {
                CommonDialog.Inst().Close();
                m_bCancel = true;
                m_mainFunc = change;
            }
        }

        void FadeIn()
        {
            m_fade.FadeIn(0);
            m_mainFunc = FadeInWait;
        }

        void FadeInWait()
        {
            if (!m_fade.EndFlg())
            {
                m_fileDownload.LoadZipStart(DataBase.Inst().GetDL().Url());
                m_mainFunc = waitDialog;
            }
        }

        void waitDialog()
        {
            m_fileDownload.Proc();
            m_downloadDialog.Proc((int)m_fileDownload.Progress());
            if (m_fileDownload.ZipFlg())
            {
                m_downloadDialog.Text(1);
            }
            else if (m_fileDownload.EndFlg())
            {
                m_downloadDialog.Text(2);
            }

            DialogBase.emResult result = m_downloadDialog.Result;
            if (result == DialogBase.emResult.Yes)
            {
                // The story's version: a new entry, or the stored one (lowered by the story's
                // page to force this download) set anew.
                FileData data = null;
                for (int i = 0; i < NAFileSave.Inst().VersionList().story.Count; i++)
                {
                    if (NAFileSave.Inst().VersionList().story[i].name.CompareTo(m_storyID) == 0)
                    {
                        data = NAFileSave.Inst().VersionList().story[i];
                    }
                }
                if (data == null)
                {
                    data = new FileData();
                    data.name = m_storyID;
                    NAFileSave.Inst().VersionList().story.Add(data);
                }
                data.ver = DataBase.Inst().GetDL().Ver();
                NAFileSave.Inst().VersionListSave();
                m_mainFunc = FadeOut;
            }
            else if (result == DialogBase.emResult.No)
            {
                m_fileDownload.DLCancel();
                m_bCancel = true;
                m_mainFunc = FadeOut;
            }
        }

        void FadeOut()
        {
            m_fade.FadeOut(0);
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
            if (m_bCancel)
            {
                m_scene.ChangeScene(new SceneExplainStory(m_scene, m_storyType, m_purchaseType, m_storyID));
            }
            else
            {
                m_scene.ChangeScene(new ScriptStart(m_scene, m_gachaInfo, m_bFromResult));
            }
            m_mainFunc = null;
        }
    }
}
