using UnityEngine;
using PrileLin;

namespace MilaLia
{
    /// <summary>
    /// "あなたの情報" (layout "ui/other/you_info", layOut_you_info), entered from the other menu: the
    /// player's ID and names. A name box takes its text from the keyboard and OK sends both names
    /// (setName; TEXTDefine.NAME_* rules: both needed, at most four characters each). Mail takes an
    /// address from the keyboard and sends it (setAddress; an empty one cancels the registration).
    /// The transfer button shows HSP's transfer code. Back returns to the other menu.
    /// </summary>
    public class SceneYouInfo : Scene
    {
        /// <summary>Longest name (TEXTDefine.NAME_ERROR_OVER_STR: five characters or more are refused).</summary>
        private const int NAME_MAX = 4;

        private NALayOut m_layout;
        private NATextMesh m_titleText;
        private NATextMesh m_idText;
        private TouchScreenKeyboard m_keyboard;
        /// <summary>The part the keyboard's text goes to, or btn_ok while the names are sent.</summary>
        private int m_input;
        /// <summary>Last and first name as typed.</summary>
        private string[] m_name = new string[2];
        private string m_mail = string.Empty;
        /// <summary>What the dialog says when the command in flight succeeds.</summary>
        private string m_successText;

        public SceneYouInfo(SceneMng scene)
            : base(scene)
        {
        }

        public override void Load(byte count)
        {
            m_layout = new NALayOut();
            m_layout.FileLoad("ui/other/you_info", OnButton);
        }

        public override bool IsDone(byte count)
        {
            return m_layout.FileWait();
        }

        public override void Init()
        {
            UserInfo user = DataBase.Inst().User().User();
            m_name[0] = user.lastname;
            m_name[1] = user.firstname;

            m_titleText = Text(m_layout.GetMesh((int)layOut_you_info.txtbox_title));
            m_titleText.Draw(TEXTDefine.YOU_INFO_STR);
            m_idText = Text(m_layout.GetMesh((int)layOut_you_info.txt_id), NATextMesh.AnchorType.LEFT_MID, 12);
            m_idText.Draw("ID:" + user.id);

            m_layout.GetButton((int)layOut_you_info.t_box_00).TextDraw(m_name[0]);
            m_layout.GetButton((int)layOut_you_info.t_box_01).TextDraw(m_name[1]);
            m_layout.GetButton((int)layOut_you_info.btn_ok).TextDraw(TEXTDefine.OK);
            m_layout.GetButton((int)layOut_you_info.btn_mail).TextDraw(TEXTDefine.MAIL_ENTRY_STR);
            m_layout.GetButton((int)layOut_you_info.btn_silver).TextDraw(TEXTDefine.YOU_INFO_TRANSFER_BTN_STR);

            FadeIn(Update);
        }

        public override void Release()
        {
            ReleaseText(ref m_titleText);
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

        /// <summary>The keyboard is finished when it is done or dismissed; its text goes to m_input.</summary>
        private void InputWait()
        {
            if (!m_keyboard.done && m_keyboard.active)
            {
                return;
            }
            m_keyboard.active = false;
            if (m_input == (int)layOut_you_info.btn_mail)
            {
                m_mail = m_keyboard.text;
                m_successText = m_mail.Length > 0 ? TEXTDefine.MAIL_ENTRY_DIALOG_STR : TEXTDefine.MAIL_CANCEL_DIALOG_STR;
                DataBase.Inst().SetAddress().Command(m_mail, 0);
                DataBase.Inst().Access(DataBase.Type.SetAddress, true);
                m_mainFunc = CommunicateWait;
                return;
            }
            m_name[m_input - (int)layOut_you_info.t_box_00] = m_keyboard.text;
            m_layout.GetButton(m_input).TextDraw(m_keyboard.text);
            m_mainFunc = Update;
        }

        /// <summary>Sends the names when both are there and short enough; says what is wrong otherwise.</summary>
        private void SendName()
        {
            if (m_name[0].Length == 0 || m_name[1].Length == 0)
            {
                OpenDialog(TEXTDefine.NAME_ERROR_NULL_STR);
                return;
            }
            if (m_name[0].Length > NAME_MAX || m_name[1].Length > NAME_MAX)
            {
                OpenDialog(TEXTDefine.NAME_ERROR_OVER_STR);
                return;
            }
            m_input = (int)layOut_you_info.btn_ok;
            m_successText = TEXTDefine.NAME_ENTRY_END;
            DataBase.Inst().SetName().Command(m_name[0], m_name[1], string.Empty);
            DataBase.Inst().Access(DataBase.Type.SetName, true);
            m_mainFunc = CommunicateWait;
        }

        private void CommunicateWait()
        {
            if (!DataBase.Inst().IsDone(true))
            {
                return;
            }
            if (DataBase.Inst().ErrorCode() != 0)
            {
                OpenDialog(DataBase.Inst().ErrorCode() < 0 ? TEXTDefine.DB_ERROR_CONNECT : DataBase.Inst().ErrorMsg());
                return;
            }
            if (m_input == (int)layOut_you_info.btn_ok)
            {
                UserInfo user = DataBase.Inst().User().User();
                user.lastname = m_name[0];
                user.firstname = m_name[1];
            }
            OpenDialog(m_successText);
        }

        /// <summary>Shows the transfer code once HSP has issued it (or why it could not).</summary>
        private void DispCodeWait()
        {
            if (NAHsp.DispKeyProgress())
            {
                return;
            }
            Loading.Inst().OFF();
            OpenDialog(NAHsp.DispKeySuccess() ? string.Format(TEXTDefine.TRANSFER_CODE_OUTPUT, NAHsp.DispKey()) : NAHsp.DispKeyResult());
        }

        private void OpenDialog(string text)
        {
            CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Small);
            CommonDialog.Inst().SetText(text);
            m_mainFunc = DialogWait;
        }

        private void DialogWait()
        {
            CommonDialog.Inst().Proc();
            if (CommonDialog.Inst().Result == DialogBase.emResult.Yes)
            {
                CommonDialog.Inst().Close();
                m_mainFunc = Update;
            }
        }

        private void OnButton(NAButton button)
        {
            int id = button.GetVarInt();
            CommonSE.Inst().Play(id == (int)layOut_you_info.btn_back ? CommonSE.SE_TYPE.SE003 : CommonSE.SE_TYPE.SE001);
            switch (id)
            {
                case (int)layOut_you_info.btn_back:
                    FadeOut(new SceneOther(m_scene));
                    break;
                case (int)layOut_you_info.t_box_00:
                case (int)layOut_you_info.t_box_01:
                    m_input = id;
                    m_keyboard = TouchScreenKeyboard.Open(m_name[id - (int)layOut_you_info.t_box_00], TouchScreenKeyboardType.Default);
                    m_mainFunc = InputWait;
                    break;
                case (int)layOut_you_info.btn_mail:
                    m_input = id;
                    m_keyboard = TouchScreenKeyboard.Open(m_mail, TouchScreenKeyboardType.EmailAddress);
                    m_mainFunc = InputWait;
                    break;
                case (int)layOut_you_info.btn_ok:
                    SendName();
                    break;
                case (int)layOut_you_info.btn_silver:
                    Loading.Inst().ON(true, true, false);
                    NAHsp.DispCode();
                    m_mainFunc = DispCodeWait;
                    break;
            }
        }
    }
}
