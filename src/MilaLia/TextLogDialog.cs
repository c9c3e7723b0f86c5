namespace MilaLia
{
	using System.Collections.Generic;
	using UnityEngine;
	using PrileLin;

	/// <summary>
	/// The history of the story being read (NAFileSave ScriptSave().log, one entry a page): opens on
	/// the newest entries and scrolls an entry at a time by dragging. Closing gives Yes.
	/// </summary>
	public class TextLogDialog : DialogBase
	{
		private const int ROW = 4;		// entries on screen

		private NATextMesh[] m_text = new NATextMesh[ROW];
		private int m_top;				// first entry on screen
		private float m_pitch;			// height of an entry
		private float m_slideY;

		public override void Load(byte count)
		{
			m_layout = new NALayOut();
			m_layout.FileLoad("ui/story_menu/dialog_txtlog", OnButton, false);
		}

		public override bool IsDone(byte count)
		{
			m_layout.Proc();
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
			m_parent.name = "ヒストリー";

			// The entries share the text frame, top to bottom.
			NAMesh frame = m_layout.GetMesh((int)layOut_dialog_txtlog.ui_txt_waku);
			m_pitch = frame.UV().height * frame.Scale().y / ROW;
			for (int i = 0; i < ROW; i++)
			{
				m_text[i] = new NATextMesh();
				m_text[i].setPosition(frame.Pos().x, frame.Pos().y + m_pitch * i, frame.UV().width * frame.Scale().x, m_pitch, NATextMesh.AnchorType.LEFT_UP);
				m_text[i].Align(TextAlign.Left);
				m_text[i].ColorNo(0);
				m_text[i].FontSize(12);
				m_text[i].PosZ(frame.PosZ() + 0.01f);
				m_text[i].Parent(m_parent);
			}
			m_layout.GetButton((int)layOut_dialog_txtlog.btn_dialog_m0).TextDraw("とじる");
			m_layout.GetButton((int)layOut_dialog_txtlog.btn_dialog_m0).TextColor(0);
			base.Close();
		}

		public override void Release()
		{
			base.Release();
			for (int i = 0; i < ROW; i++)
			{
				if (m_text[i] != null)
				{
					m_text[i].Release();
					m_text[i] = null;
				}
			}
		}

		/// <summary>Takes the history as it is now, the newest entries on screen.</summary>
		public void InitLog()
		{
			List<string> log = NAFileSave.Inst().ScriptSave().log;
			m_top = log.Count > ROW ? log.Count - ROW : 0;
			LogDraw();
		}

		public override void Proc()
		{
			base.Proc();
			if (m_layout == null)
			{
				return;
			}
			m_layout.Proc();
			if (NATouch.GetAction(0) == TOUCH_ACTION.TOUCH_ACTION_DOWN)
			{
				m_slideY = NATouch.GetPos(0).y;
			}
			else if (NATouch.GetAction(0) == TOUCH_ACTION.TOUCH_ACTION_MOVE)
			{
				// Dragging down shows older entries, one for each entry height moved.
				int move = (int)((NATouch.GetPos(0).y - m_slideY) / m_pitch);
				if (move != 0)
				{
					m_slideY += move * m_pitch;
					m_top -= move;
					List<string> log = NAFileSave.Inst().ScriptSave().log;
					if (m_top > log.Count - ROW)
					{
						m_top = log.Count - ROW;
					}
					if (m_top < 0)
					{
						m_top = 0;
					}
					LogDraw();
				}
			}
		}

		protected override void OnButton(NAButton button)
		{
			base.OnButton(button);
			if (button.GetVarInt() == (int)layOut_dialog_txtlog.btn_dialog_m0)
			{
				CommonSE.Inst().Play(CommonSE.SE_TYPE.SE005);
				m_result = emResult.Yes;
			}
		}

		private void LogDraw()
		{
			List<string> log = NAFileSave.Inst().ScriptSave().log;
			for (int i = 0; i < ROW; i++)
			{
				m_text[i].Draw(m_top + i < log.Count ? log[m_top + i] : string.Empty);
			}
		}
	}
}
