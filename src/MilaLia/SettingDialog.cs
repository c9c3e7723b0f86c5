namespace MilaLia
{
	using PrileLin;
	using UnityEngine;

	/// <summary>
	/// The option dialog: the message speed (Option().msg, 0 slow .. 3 no wait) and the volumes of
	/// the music, the voice and the sound effects (Option().bgm/voice/se, 0 .. 1, set by dragging a
	/// knob along its bar), kept in the option save. Closing gives Yes.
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
		/// <summary>The volume bars and their knobs: music, voice, sound effects.</summary>
		private static readonly int[] VolumeBar =
		{
			(int)layOut_setting_dialog.bg_bar_01,
			(int)layOut_setting_dialog.bg_bar_02,
			(int)layOut_setting_dialog.bg_bar_03,
		};
		private static readonly int[] VolumeKnob =
		{
			(int)layOut_setting_dialog.btn_maru_01,
			(int)layOut_setting_dialog.btn_maru_02,
			(int)layOut_setting_dialog.btn_maru_03,
		};

		private NAScript.ScriptEngine m_script;
		private NATextMesh m_title;
		private bool m_drag;    // a knob is being dragged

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
			for (int i = 0; i < VolumeKnob.Length; i++)
			{
				VolumeDraw(i);
			}
			base.Open();
		}

		public override void Proc()
		{
			base.Proc();
			if (m_layout != null)
			{
				m_layout.Proc();
				VolumeDrag();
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

		/// <summary>
		/// A knob pressed and held follows the finger along its bar and sets its volume, which the
		/// music and the story's sounds playing now take; letting go saves it.
		/// </summary>
		private void VolumeDrag()
		{
			for (int i = 0; i < VolumeKnob.Length; i++)
			{
				if (m_layout.GetButton(VolumeKnob[i]).TouchFlag())
				{
					Rect bar = m_layout.GetMesh(VolumeBar[i]).ScreenRect();
					float volume = Mathf.Clamp01((NATouch.GetPos(0).x - bar.x) / bar.width);
					NAFileSave.OptionData option = NAFileSave.Inst().Option();
					if (i == 0)
					{
						option.bgm = volume;
					}
					else if (i == 1)
					{
						option.voice = volume;
					}
					else
					{
						option.se = volume;
					}
					VolumeDraw(i);
					CommonBGM.Inst().Volume();
					if (m_script != null)
					{
						m_script.SetVolume();
					}
					m_drag = true;
					return;
				}
			}
			if (m_drag)
			{
				m_drag = false;
				NAFileSave.Inst().FileSave(NAFileSave.Type.Option);
			}
		}

		/// <summary>The knob sits on its bar where its volume is: the left end 0, the right end 1.</summary>
		private void VolumeDraw(int i)
		{
			NAFileSave.OptionData option = NAFileSave.Inst().Option();
			float volume = i == 0 ? option.bgm : i == 1 ? option.voice : option.se;
			Rect bar = m_layout.GetMesh(VolumeBar[i]).ScreenRect();
			NAButton knob = m_layout.GetButton(VolumeKnob[i]);
			Rect rect = knob.GetMesh().ScreenRect();
			knob.SetPos(new Vector2(bar.x + bar.width * volume - rect.width / 2, rect.y));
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
