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

            m_verText = Text(m_layout.GetMesh((int)layOut_title.txt_ver), NATextMesh.AnchorType.LEFT_MID, 12);
            m_verText.Draw("Ver." + DeviceMemory.BundleVersion());
            m_idText = Text(m_layout.GetMesh((int)layOut_title.txt_id), NATextMesh.AnchorType.LEFT_MID, 12);
            m_idText.Draw("ID:" + DataBase.Inst().User().User().id);

            FadeIn(Update);
        }

        public override void Release()
        {
            ReleaseText(ref m_verText);
            ReleaseText(ref m_idText);
            if (m_layout != null)
            {
                m_layout.Release();
                m_layout = null;
            }
        }

        private void Update()
        {
            m_layout.Proc();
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
                    FadeOut(new SceneMenuTop(m_scene));
                    break;
                case (int)layOut_title.btn_op:
                    FadeOut(new SceneOpening(m_scene));
                    break;
                case (int)layOut_title.btn_yobi:
                    FadeOut(new DebugScene(m_scene));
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
