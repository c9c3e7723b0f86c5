/*
 * Shows download progress with a title, a percent text, a gauge, a rotating tip and one button.
 * Load and IsDone load the layout and run Init once. The owner then calls Proc(percent) every
 * frame, and while in the Update state this redraws the gauge, changes tips and, at exactly 100,
 * switches to Complete and relabels the button. A press during Update gives No, meaning cancel,
 * and a press after Complete gives Yes; the owner reads Result. Text switches the title and button
 * style between downloading, unzipping and done.
 */
namespace PrileLin
{
	using System.Collections.Generic;
	
	public class DownLoadDialog : DialogBase
	{
		public enum emState
		{
			Update,
			Complete,
			Num,
		}
		
		public enum emType
		{
			FirstTime,
			Normal,
			Num,
		}
		
		/// <summary>
		/// Seconds between tip changes.
		/// </summary>
		private const int TIPS_COUNT = 13;

		private NAButton m_okButton;
		private NAMesh	 m_textBox;
		private NAMesh	 m_textBoxTitle;
		private NAMesh	 m_textBoxPercent;
		private NAMesh	 m_gauge;
	
		private NATextMesh m_text;
		private NATextMesh m_textTitle;
		private NATextMesh m_textPercent;
	
		/// <summary>
		/// Percent from the previous frame; the gauge is redrawn only when the percent changes.
		/// </summary>
		private int m_beforePercent;
		private int m_currentPercent;
		/// <summary>
		/// Full gauge width taken from the layout UV at Init; 100 percent maps onto it.
		/// </summary>
		private float m_gaugeWidth;
		private emType m_type;

		/// <summary>
		/// Seconds since the last tip change.
		/// </summary>
		private float m_tipsCount;
		/// <summary>
		/// -1 means no tip yet, so the first pick may be any index.
		/// </summary>
		private int m_tipsIndex;
	
		private emState m_state;
	
		public DownLoadDialog(emType type)
		{
			// Stays -1 until a button is pressed.
			m_id = -1;
			m_type = type;
			m_tipsIndex = -1;
			// Keeps the screen awake during the download. It is restored when the player presses
			// Cancel or, after completion, OK.
			UnityEngine.Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;;
		}
	
		/// <summary>
		/// 最初の設定
		/// </summary>
		public override void Load(byte count)
		{
			switch(count)
			{
				case 0:
					m_layout = new NALayOut();
					m_layout.FileLoad("ui/download/download", OnButton, true);
					break;
			}
		}
	
		public override bool IsDone(byte count)
		{
			m_layout.Proc();
		
			if(m_layout.FileWait())
			{
				Init();
				return true;
			}
		
			return false;
		}
	
		/// <summary>
		/// 初期化
		/// </summary>
		public override void Init()
		{
			base.Init();
		
			m_okButton = m_layout.GetButton((int)layOut_download.btn_ok);
			m_okButton.TextDraw("キャンセル");
		
			if(m_type == emType.FirstTime)
			{
				// A first-time download hides the button from the start, so it cannot be
				// cancelled.
				m_okButton.Visible(false);
			}
		
			m_textBox = m_layout.GetMesh((int)layOut_download.txtarea_mame);
		
			m_textBoxTitle = m_layout.GetMesh((int)layOut_download.txtarea_title);
			m_textBoxPercent = m_layout.GetMesh((int)layOut_download.txtarea_dl);
		
			m_gauge = m_layout.GetMesh((int)layOut_download.bar_in);
			m_gaugeWidth = m_gauge.UV().width;
		
			m_textTitle = new NATextMesh();
			m_textTitle.SetPositionToNAMesh(m_textBoxTitle, NATextMesh.AnchorType.CENTER_MID);

			m_textTitle.Draw("ダウンロード中");
			m_currentPercent = 0;
			m_beforePercent  = m_currentPercent;

			m_textPercent = new NATextMesh();
			m_textPercent.SetPositionToNAMesh(m_textBoxPercent, NATextMesh.AnchorType.CENTER_MID);

			m_textPercent.Draw(m_currentPercent.ToString() + " / 100");
		
			m_text = new NATextMesh();
			m_text.SetPositionToNAMesh(m_textBox, NATextMesh.AnchorType.CENTER_MID);

			setTips();
			
			//ゲージ
			UnityEngine.Rect rect = m_gauge.UV();
			// The gauge starts at zero width.
			rect.Set(rect.xMin, rect.yMin, 0, rect.height);
			m_gauge.Size(rect);

			m_tipsCount = 0;
			m_state = emState.Update;
		}
	
		/// <summary>
		/// 解放
		/// </summary>
		public override void Release()
		{
			ResourceManager.setFix(COMMDefine.TEX_PATH_LIST[0] + ".png", true);
			ResourceManager.setFix(COMMDefine.TEX_PATH_LIST[0] + ".unity3d", true);
			base.Release();
			if(m_text != null)
			{
				m_text.Release();
				m_text = null;
			}
			if(m_textTitle != null)
			{
				m_textTitle.Release();
				m_textTitle = null;
			}
			if(m_textPercent != null)
			{
				m_textPercent.Release();
				m_textPercent = null;
			}
		}
	
		public void Proc(int percent)
		{
			base.Proc();
			if(m_layout != null)
			{
				m_layout.Proc();
			}
		
			// Once Complete, the percent is ignored and the gauge stays as it is.
			if(m_state == emState.Update)
			{
				update(percent);
			}
		}
		
		protected override void OnButton(NAButton button)
		{
			base.OnButton(button);
			m_id = button.GetVarInt();
		
			// During Update the button acts as cancel; after completion it acts as OK.
			if(m_state == emState.Update)
			{
				m_result = emResult.No;
                CommonSE.Inst().Play(CommonSE.SE_TYPE.SE003);
			}
			else
			{
				m_result = emResult.Yes;
	            CommonSE.Inst().Play(CommonSE.SE_TYPE.SE008);
			}
			UnityEngine.Screen.sleepTimeout = UnityEngine.SleepTimeout.SystemSetting;;
		}
	
		/// <summary>
		/// 閉じるの時アニメーション
		/// </summary>
		public override void Close()
		{
			base.Close();
		}
	
		public override void Open()
		{
			base.Open();
		}
	
		/// <summary>
		/// 表示するテキストの指定
		/// </summary>
		/// <param name="type">TYPE</param>
		public void Text(byte type)
		{
			switch(type)
			{
				case 0:
				{
					//ダウンロード中			
					m_textTitle.Draw("ダウンロード中");
					break;
				}
				case 1:
				{
					//解凍中
					m_textTitle.Draw("解凍中");
					// Unzipping re-enables the button with the NG style, and completion disables
					// it with the default style.
					m_okButton.SetValid(true);
					m_okButton.ButtonType((int)ButtonBase.ButtonType.NG);
					break;
				}
				case 2:
				{
					//完了
					m_textTitle.Draw("完了");
					m_okButton.SetValid(false);
					m_okButton.ButtonType((int)ButtonBase.ButtonType.DEFAULT);
					break;
				}
			}
		}
	
		/// <summary>
		/// ヒントの設定
		/// </summary>
		void setTips()
		{
			List<TipsMst> tipsList = DataBase.Inst().Master().Tips();
			int tips = 0xff;
			
			do
			{
				// Draws again while the pick equals the tip now shown, so two tips in a row always
				// differ.
				tips = NAUtil.GetRandamInt(0, tipsList.Count);
			}
			while(m_tipsIndex == tips);
			
			m_tipsIndex = tips;
			
			m_text.Draw(tipsList[tips].caption);
		}
		
		/// <summary>
		/// ゲージの更新
		/// </summary>
		private void updateGauge()
		{
			//ゲージ
			if(m_beforePercent == m_currentPercent)
			{
				return;
			}

			// Reached only when the percent has changed since the last frame.
			NADebug.Log(m_currentPercent.ToString() + "%");
			
			// A negative percent is drawn as 0.
			if(m_currentPercent < 0)
			{
				m_currentPercent = 0;
			}
			
			UnityEngine.Rect rect = m_gauge.UV();
			// For example, a width of 400 at 37 percent gives 148; both the UV and the size get
			// this same rectangle.
			float width = m_currentPercent * (m_gaugeWidth / 100f);
			rect.Set(rect.xMin, rect.yMin, width, rect.height);
			m_gauge.UV(rect);
			
			m_gauge.Size(rect);
			
			m_textPercent.Draw(m_currentPercent.ToString() + " / 100");
		}

		private void update(int percent)
		{
			m_beforePercent = m_currentPercent;
			m_currentPercent = percent;

			updateGauge();
			
			m_tipsCount += UnityEngine.Time.deltaTime;
			// For example, m_tipsCount 12.2 gives minute 0 and sec (int)13.1 = 13, which reaches
			// TIPS_COUNT, so tips change after about 12.1 seconds. The reset keeps minute at 0.
			int minute = (int)(m_tipsCount / 60);
			int sec = (int)(m_tipsCount + 0.9f);
			sec -= minute * 60;
		
			if(sec >= TIPS_COUNT)
			{
				m_tipsCount = 0;
				setTips();
			}
		
			// Only a percent exactly equal to 100 ends the Update state.
			if(m_currentPercent == 100)
			{
				m_state = emState.Complete;
				m_okButton.TextDraw("ＯＫ");
				m_okButton.TextColor(0);
			}
		}
	}
}
