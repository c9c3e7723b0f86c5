using PrileLin;

namespace MilaLia
{
    /// <summary>
    /// The title screen (layout "ui/title/title", layOut_title): start goes to the menu, the opening
    /// plays the opening again, help opens HSP's help page, renew deletes the downloaded data
    /// (TEXTDefine.DATA_RENEW; the play data stays) and starts again, and the spare button goes to
    /// the debug scene. The HSP button has nothing to do and stays hidden.
    /// </summary>
    public class SceneTitle : Scene
    {
        private NALayOut m_layout;
        private NATextMesh m_verText;
        private NATextMesh m_idText;
        private Scene m_next;

        public SceneTitle(SceneMng scene)
            : base(scene)
        {
        }

        public override void Load(byte count)
        {
            m_layout = new NALayOut();
            m_layout.FileLoad("ui/title/title", OnButton);
        }

        public override bool IsDone(byte count)
        {
            return m_layout.FileWait();
        }

        public override void Init()
        {
            m_layout.GetButton((int)layOut_title.btn_hsp).Visible(false);

            m_verText = new NATextMesh();
            m_verText.SetPositionToNAMesh(m_layout.GetMesh((int)layOut_title.txt_ver), NATextMesh.AnchorType.LEFT_MID);
            m_verText.Draw("Ver." + DeviceMemory.BundleVersion());
            m_idText = new NATextMesh();
            m_idText.SetPositionToNAMesh(m_layout.GetMesh((int)layOut_title.txt_id), NATextMesh.AnchorType.LEFT_MID);
            m_idText.Draw("ID:" + DataBase.Inst().User().User().id);

            m_mainFunc = FadeIn;
        }

        public override void Release()
        {
            if (m_verText != null)
            {
                m_verText.Release();
                m_verText = null;
            }
            if (m_idText != null)
            {
                m_idText.Release();
                m_idText = null;
            }
            if (m_layout != null)
            {
                m_layout.Release();
                m_layout = null;
            }
        }

        public override void Proc()
        {
            if (m_mainFunc != null)
            {
                m_mainFunc();
            }
        }

        private void FadeIn()
        {
            m_fade.FadeIn(0, true);
            m_mainFunc = FadeInWait;
        }

        private void FadeInWait()
        {
            if (!m_fade.EndFlg())
            {
                m_mainFunc = Update;
            }
        }

        private void Update()
        {
            m_layout.Proc();
        }

        private void FadeOut()
        {
            m_fade.FadeOut(0);
            m_mainFunc = FadeOutWait;
        }

        private void FadeOutWait()
        {
            if (!m_fade.EndFlg())
            {
                m_scene.ChangeScene(m_next);
                m_mainFunc = null;
            }
        }

        /// <summary>Yes deletes the downloads and starts again from the splash scene.</summary>
        private void RenewDialogWait()
        {
            CommonDialog.Inst().Proc();
            if (CommonDialog.Inst().Result == DialogBase.emResult.Yes)
            {
                CommonDialog.Inst().Close();
                SceneAppInit.DeleteLocalData(true);
                m_scene.ChangeScene(SceneMng.emSceneNo.Splash);
                m_mainFunc = null;
            }
            else if (CommonDialog.Inst().Result == DialogBase.emResult.No)
            {
                CommonDialog.Inst().Close();
                m_mainFunc = Update;
            }
        }

        private void OnButton(NAButton button)
        {
            CommonSE.Inst().Play(CommonSE.SE_TYPE.SE001);
            switch (button.GetVarInt())
            {
                case (int)layOut_title.btn_start:
                    m_next = new SceneMenuTop(m_scene);
                    m_mainFunc = FadeOut;
                    break;
                case (int)layOut_title.btn_op:
                    m_next = new SceneOpening(m_scene);
                    m_mainFunc = FadeOut;
                    break;
                case (int)layOut_title.btn_yobi:
                    m_next = new DebugScene(m_scene);
                    m_mainFunc = FadeOut;
                    break;
                case (int)layOut_title.btn_renew:
                    CommonDialog.Inst().Open(CommonDialog.emType.YesNo, CommonDialog.emSize.Large);
                    CommonDialog.Inst().SetTextDirect(string.Empty, TEXTDefine.DATA_RENEW);
                    m_mainFunc = RenewDialogWait;
                    break;
                case (int)layOut_title.btn_help:
                    NAHsp.HspHelp();
                    break;
            }
        }
    }
}
