namespace PrileLin
{
    /// <summary>
    /// The shared pop-up (one instance): a message, with a title on the large frame, and OK, Yes/No
    /// or Close. OK and Yes answer Yes; No and Close answer No. The caller calls Proc each frame,
    /// reads Result and closes it. Layout "ui/dialog/common_dialog", parts in the order of
    /// layOut_common_dialog; it loads on first use (a layout loads at once).
    /// </summary>
    public class CommonDialog : DialogBase
    {
        public enum emType
        {
            OK,
            YesNo,
            CLOSE,
        }

        public enum emSize
        {
            Small,
            Large,
        }

        /// <summary>Characters a line holds before SetText breaks it, by emSize.</summary>
        static readonly int[] LINE_MAX = { 16, 18 };

        static CommonDialog s_inst;

        NATextMesh m_title;
        NATextMesh[] m_msg = new NATextMesh[2];     // by emSize
        emType m_type;
        emSize m_size;
        string m_titleStr = string.Empty;
        string m_msgStr = string.Empty;
        bool m_open;

        public static CommonDialog Inst()
        {
            if (s_inst == null)
            {
                s_inst = new CommonDialog();
                s_inst.Load(0);
                s_inst.IsDone(0);
            }
            return s_inst;
        }

        CommonDialog()
        {
            m_parent.name = "CommonDialog";
        }

        public override void Load(byte count)
        {
            m_layout = new NALayOut();
            m_layout.FileLoad("ui/dialog/common_dialog", OnButton, false);
        }

        public override bool IsDone(byte count)
        {
            if (m_layout.FileWait())
            {
                Init();
                return true;
            }
            return false;
        }

        public override void Init()
        {
            base.Init();
            m_title = new NATextMesh();
            m_title.SetPositionToNAMesh(m_layout.GetMesh((int)layOut_common_dialog.txtarea_title), NATextMesh.AnchorType.CENTER_MID, true);
            m_msg[(int)emSize.Large] = new NATextMesh();
            m_msg[(int)emSize.Large].SetPositionToNAMesh(m_layout.GetMesh((int)layOut_common_dialog.txtarea_txt), NATextMesh.AnchorType.CENTER_MID, true);
            m_msg[(int)emSize.Small] = new NATextMesh();
            m_msg[(int)emSize.Small].SetPositionToNAMesh(m_layout.GetMesh((int)layOut_common_dialog.txt_area), NATextMesh.AnchorType.CENTER_MID, true);
            for (int i = 0; i < m_msg.Length; i++)
            {
                m_msg[i].Align((int)NATextMesh.Alignment_Type.CENTER);
            }
            m_layout.GetButton((int)layOut_common_dialog.btn_dialog_01).TextDraw(TEXTDefine.OK);
            m_layout.GetButton((int)layOut_common_dialog.btn_dialog_02).TextDraw(TEXTDefine.YES);
            m_layout.GetButton((int)layOut_common_dialog.btn_dialog_03).TextDraw(TEXTDefine.NO);
            m_layout.GetButton((int)layOut_common_dialog.btn_dialog_04).TextDraw(TEXTDefine.CLOSE);
            Show();
        }

        /// <summary>Opens with no text; the large frame unless a size is given.</summary>
        public void Open(emType type, emSize size = emSize.Large)
        {
            m_type = type;
            m_size = size;
            m_titleStr = string.Empty;
            m_msgStr = string.Empty;
            m_open = true;
            base.Open();
            Show();
        }

        public override void Close()
        {
            m_open = false;
            base.Close();
        }

        public void SetText(string msg)
        {
            SetText(string.Empty, msg);
        }

        /// <summary>Sets the title and the message, breaking message lines that are too long.</summary>
        public void SetText(string title, string msg)
        {
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            foreach (string line in msg.Split('\n'))
            {
                for (int i = 0; i < line.Length; i += LINE_MAX[(int)m_size])
                {
                    if (i > 0)
                    {
                        text.Append('\n');
                    }
                    text.Append(line.Substring(i, System.Math.Min(LINE_MAX[(int)m_size], line.Length - i)));
                }
                text.Append('\n');
            }
            SetTextDirect(title, text.ToString(0, text.Length - 1));
        }

        /// <summary>Sets the title and the message as they are.</summary>
        public void SetTextDirect(string title, string msg)
        {
            m_titleStr = title;
            m_msgStr = msg;
            Show();
        }

        public override void Proc()
        {
            m_layout.Proc();
        }

        protected override void OnButton(NAButton button)
        {
            switch (button.GetVarInt())
            {
                case (int)layOut_common_dialog.btn_dialog_01:
                case (int)layOut_common_dialog.btn_dialog_02:
                    m_result = emResult.Yes;
                    CommonSE.Inst().Play(CommonSE.SE_TYPE.SE001);
                    break;
                case (int)layOut_common_dialog.btn_dialog_03:
                case (int)layOut_common_dialog.btn_dialog_04:
                    m_result = emResult.No;
                    CommonSE.Inst().Play(CommonSE.SE_TYPE.SE005);
                    break;
            }
        }

        /// <summary>Shows the parts of the type and size opened, with the text set.</summary>
        void Show()
        {
            Visible(m_open);
            bool large = m_size == emSize.Large;
            m_layout.GetMesh((int)layOut_common_dialog.dialog_L).Visible(large);
            m_layout.GetMesh((int)layOut_common_dialog.dialog_s).Visible(!large);
            m_layout.GetButton((int)layOut_common_dialog.btn_dialog_01).Visible(m_type == emType.OK);
            m_layout.GetButton((int)layOut_common_dialog.btn_dialog_02).Visible(m_type == emType.YesNo);
            m_layout.GetButton((int)layOut_common_dialog.btn_dialog_03).Visible(m_type == emType.YesNo);
            m_layout.GetButton((int)layOut_common_dialog.btn_dialog_04).Visible(m_type == emType.CLOSE);
            m_title.Draw(large ? m_titleStr : string.Empty);
            m_msg[(int)emSize.Large].Draw(large ? m_msgStr : string.Empty);
            m_msg[(int)emSize.Small].Draw(large ? string.Empty : m_msgStr);
        }
    }
}
