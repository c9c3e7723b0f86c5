namespace MilaLia
{
	using PrileLin;

	/// <summary>
	/// The option dialog: the message speed (Option().msg, 0 slow .. 3 no wait), kept in the option
	/// save. Closing gives Yes.
	/// </summary>
	public class SettingDialog : DialogBase
	{
		/// <summary>The speed buttons, slow to no wait, as layout parts (layOut_setting_dialog).</summary>
		private static readonly int[] SpeedButton =
		{
			(int)layOut_setting_dialog.btn_low,
			(int)layOut_setting_dialog.btn_normal,
			(int)layOut_setting_dialog.btn_quick,
			(int)layOut_setting_dialog.btn_fast,
		};
		private static readonly string[] SpeedName = { "おそい", "ふつう", "はやい", "瞬間" };

		private NAScript.ScriptEngine m_script;
		private NATextMesh m_title;

		public SettingDialog()
		{
		}

		/// <summary>In the story: the new speed is given to the script at once.</summary>
		public SettingDialog(NAScript.ScriptEngine script)
		{
			m_script = script;
		}

		public override void Load(byte count)
		{
			m_layout = new NALayOut();
			m_layout.FileLoad("ui/dialog/setting_dialog", OnButton, false);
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
			m_parent.name = "オプション";

			m_title = new NATextMesh();
			m_title.SetPositionToNAMesh(m_layout.GetMesh((int)layOut_setting_dialog.txtarea_title), NATextMesh.AnchorType.CENTER_MID, true);
			m_title.Draw("オプション");

			m_layout.GetButton((int)layOut_setting_dialog.btn_dialog_m0).TextDraw("とじる");
			m_layout.GetButton((int)layOut_setting_dialog.btn_dialog_m0).TextColor(0);
			for (int i = 0; i < SpeedButton.Length; i++)
			{
				m_layout.GetButton(SpeedButton[i]).TextDraw(SpeedName[i]);
				m_layout.GetButton(SpeedButton[i]).TextColor(0);
			}
			base.Close();
		}

		public override void Release()
		{
			base.Release();
			if (m_title != null)
			{
				m_title.Release();
				m_title = null;
			}
		}

		public override void Open()
		{
			SpeedDraw();
			base.Open();
		}

		public override void Proc()
		{
			base.Proc();
			if (m_layout != null)
			{
				m_layout.Proc();
			}
		}

		protected override void OnButton(NAButton button)
		{
			base.OnButton(button);
			int id = button.GetVarInt();
			if (id == (int)layOut_setting_dialog.btn_dialog_m0)
			{
				CommonSE.Inst().Play(CommonSE.SE_TYPE.SE005);
				m_result = emResult.Yes;
				return;
			}
			for (int i = 0; i < SpeedButton.Length; i++)
			{
				if (id == SpeedButton[i])
				{
					CommonSE.Inst().Play(CommonSE.SE_TYPE.SE001);
					NAFileSave.Inst().Option().msg = (byte)i;
					NAFileSave.Inst().FileSave(NAFileSave.Type.Option);
					if (m_script != null)
					{
						m_script.SetMsgSpeed();
					}
					SpeedDraw();
				}
			}
		}

		/// <summary>The button of the speed in use is shown pressed.</summary>
		private void SpeedDraw()
		{
			for (int i = 0; i < SpeedButton.Length; i++)
			{
				m_layout.GetButton(SpeedButton[i]).ButtonType((byte)(NAFileSave.Inst().Option().msg == i ? NAButton.Type.On : NAButton.Type.Off));
			}
		}
	}
}
