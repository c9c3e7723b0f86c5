using System.Collections.Generic;
using PrileLin;

namespace MilaLia
{
    /// <summary>
    /// The login bonus card the notices dialog (InfoDialog) opens from its login bonus button: the
    /// running round of the master's login bonus (its number, description and stamps) and the
    /// bonuses waiting for the player. Layout "ui/dialog/dialog_login" (layOut_dialog_login); OK
    /// answers Yes.
    /// </summary>
    public class LoginBonusDialog : DialogBase
    {
        /// <summary>
        /// Stamp meshes follow ui_stamp_01 as consecutive layOut_dialog_login values.
        /// </summary>
        private const int STAMP_MAX = 16;

        private LoginBonusMst m_round;
        private NATextMesh m_title;
        private NATextMesh m_text;

        public LoginBonusDialog()
        {
            m_parent.name = typeof(LoginBonusDialog).Name + "_parent";
        }

        public override void Load(byte count)
        {
            m_layout = new NALayOut();
            m_layout.FileLoad("ui/dialog/dialog_login", OnButton, false);
        }

        public override bool IsDone(byte count)
        {
            return m_layout.FileWait();
        }

        public override void Init()
        {
            base.Init();
            m_title = new NATextMesh();
            m_title.SetPositionToNAMesh(m_layout.GetMesh((int)layOut_dialog_login.txtbox_title), NATextMesh.AnchorType.CENTER_MID);
            m_title.ColorNo(0);
            m_text = new NATextMesh();
            m_text.SetPositionToNAMesh(m_layout.GetMesh((int)layOut_dialog_login.txtbox_01), NATextMesh.AnchorType.LEFT_UP);
            m_text.ColorNo(0);
            m_layout.GetButton((int)layOut_dialog_login.btn_dialog_m0).TextDraw(TEXTDefine.OK);
            m_layout.GetMesh((int)layOut_dialog_login.ui_complete).Visible(false);
            // Starts hidden; OpenNoAnimation shows it.
            Close();
        }

        public override void Release()
        {
            base.Release();
            if (m_title != null)
            {
                m_title.Release();
                m_title = null;
            }
            if (m_text != null)
            {
                m_text.Release();
                m_text = null;
            }
        }

        /// <summary>Takes the master's running round (its first); false when no round runs.</summary>
        public bool getRound()
        {
            m_round = null;
            Dictionary<int, LoginBonusMst> rounds = DataBase.Inst().Master().LoginBonus();
            if (rounds != null)
            {
                // Takes the first value the dictionary enumerates and stops there.
                foreach (LoginBonusMst round in rounds.Values)
                {
                    m_round = round;
                    break;
                }
            }
            return m_round != null;
        }

        /// <summary>Shows the round's card at once, without the opening sound.</summary>
        public void OpenNoAnimation()
        {
            // Set before Open so Open skips its sound.
            m_stop_se = true;
            Open();
            // Needs getRound to have returned true first, or m_round is null here.
            m_title.Draw(string.Format(TEXTDefine.LOGIN_BONUS_TITLE, m_round.round));
            string text = m_round.desc;
            // Assumes User().Login() has an entry 0; an empty list leaves only the description.
            foreach (LoginBonusInfo bonus in DataBase.Inst().User().Login()[0].list.Values)
            {
                // One line per bonus, the two captions split by an ideographic space (U+3000).
                text += "\n" + bonus.caption1 + "\u3000" + bonus.caption2;
            }
            m_text.Draw(text);
            for (int i = 0; i < STAMP_MAX; i++)
            {
                // Shows stamps 1 to roundsize: a roundsize of 7 shows 7 stamps, and any value
                // above 16 shows all 16.
                m_layout.GetMesh((int)layOut_dialog_login.ui_stamp_01 + i).Visible(i < m_round.roundsize);
            }
        }

        public override void Proc()
        {
            m_layout.Proc();
        }

        protected override void OnButton(NAButton button)
        {
            if (button.GetVarInt() == (int)layOut_dialog_login.btn_dialog_m0)
            {
                CommonSE.Inst().Play(CommonSE.SE_TYPE.SE005);
                // Only sets the answer; the owner reads Yes and closes the card.
                m_result = emResult.Yes;
            }
        }
    }
}
