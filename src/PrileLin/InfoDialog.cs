/*
 * Shows a notice dialog with two views, each built from its own layout file: a list of up to three
 * notices from the master data, and a detail view that shows either one picked notice or the
 * urgent notice. Load and IsDone read the two layouts in phases 0 and 1, and Init then builds both
 * views, so Init must run only after both loads are done. Open chooses the list or urgent view,
 * and button callbacks switch between views by changing m_proc_type. Proc reads m_proc_type each
 * frame and calls the matching handler: polling a layout, a banner's network step, a common dialog
 * or the login bonus dialog.
 */
using MilaLia;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PrileLin {
	public class InfoDialog : DialogBase {
		private const float BTN_RIGHT_OFFSET = 128.0f; // 詳細時ボタンの位置オフセット

		public enum Info_Type {
			Normal = 0, // 通常の開き方
			Emergency = 1, // 緊急時の開き方
		};

		private enum ProcType {
			NewProc = 0,
			DetailProc,
			Emergency,
			DBIsDone,
			CommonDialogWait,
			BannerFadeWait,
			BonusDialogWait
		};

		private const int INFO_NEW_MAX = 3; // New側情報表示の最大数
		private const int LOGIN_BONUS_ID = 13; // ログインボーナス確認ボタン

		List<NATextMesh> m_dayTextMeshs; // 日付テキスト用
		NATextMesh m_titleTextMesh; // タイトルテキスト用
		NAMsgTag m_msg; // タグによる文字表示
		NALayOut m_detail; // 詳細側のレイアウトファイル用
		GameObject m_detail_parent; // 詳細側の親を一つ別に用意しておく

		/// <summary>
		/// Set by OnButton to 0, 1 or 2 for the tapped row, then read by DetailOpen and the detail
		/// link button; it can point past the end of the master list, so every reader checks it
		/// against info.Count.
		/// </summary>
		int m_info_index; // INFOテーブルから情報を参照するときのインデックス
		ProcType	m_proc_type;

		List<BannerButton> m_bannerButton; // バナーボタン
		SceneMng m_scene;

		/// <summary>
		/// The title mesh gets font size 15 here once, and the detail root object is created now so
		/// that Detail_Init can parent the detail layout to it. m_parent comes from DialogBase and
		/// is only renamed here.
		/// </summary>
		public InfoDialog(ref SceneMng scene)
		{
			m_dayTextMeshs = new List<NATextMesh>();
			m_titleTextMesh = new NATextMesh();
			m_titleTextMesh.FontSize(15.0f);
			m_bannerButton = new List<BannerButton>();
			m_detail_parent = new GameObject();
			m_detail_parent.name = "detail_parent";
			m_detail_parent.layer = 16;
			m_parent.name = typeof(InfoDialog).Name + "_parent";
			m_scene = scene;
		}

		/// <summary>
		/// Phase 0 loads the list layout with OnButton as its handler, and phase 1 loads the detail
		/// layout with OnButtonDetail.
		/// </summary>
		public override void Load(byte count)
		{
			switch (count)
			{
				case 0:
					m_layout = new NALayOut();
					m_layout.FileLoad("ui/dialog/dialog_info_new", OnButton, false);
					break;
				case 1:
					m_detail = new NALayOut();
					m_detail.FileLoad("ui/dialog/dialog_info", new NAButtonFunc(OnButtonDetail), false);
					break;
			}
		}

		/// <summary>
		/// Each call pumps the layout for the given phase and reports whether its file has finished
		/// loading; any other phase number reports false.
		/// </summary>
		public override bool IsDone(byte count)
		{
			switch (count)
			{
				case 0:
					m_layout.Proc();
					return m_layout.FileWait();
				case 1:
					m_detail.Proc();
					return m_detail.FileWait();
				default:
					return false;
			}
		}

		/// <summary>
		/// m_stop_se is set before base.Open() runs, and only for the urgent case, which plays
		/// SE004 itself. For Emergency the list view is hidden before the urgent view is built. Any
		/// other type value opens no view, but the title is still made visible.
		/// </summary>
		public void Open(InfoDialog.Info_Type type, LoginBonusDialog dialog)
		{
			//------------------------
			// ログインボーナスボタンを表示するか
			m_bonusDialog = dialog;
			// The login bonus button is hidden in New_Init and only made visible here, when
			// getRound() returns true. It is never hidden again in this class.
			if (m_bonusDialog.getRound())
			{
				m_layout.GetButton(LOGIN_BONUS_ID).Visible(true);
			}
			//------------------------

			if (type == Info_Type.Emergency)
			{
				m_stop_se = true;
			}
			base.Open();
			if (type == Info_Type.Normal)
			{
				NewOpen();
			}
			else if (type == Info_Type.Emergency)
			{
				CommonSE.Inst().Play(CommonSE.SE_TYPE.SE004);

				NewClose();
				Emergency_Open();
			}
			m_titleTextMesh.Visible(true);
		}
		/// <summary>
		/// Same as the typed overload with Info_Type.Normal, except that m_stop_se is left
		/// unchanged.
		/// </summary>
		public void Open(LoginBonusDialog dialog)
		{
			//------------------------
			// ログインボーナスボタンを表示するか
			m_bonusDialog = dialog;
			if (m_bonusDialog.getRound())
			{
				m_layout.GetButton(LOGIN_BONUS_ID).Visible(true);
			}
			//------------------------

			base.Open();
			NewOpen();
			m_titleTextMesh.Visible(true);
		}
		/// <summary>
		/// Resets the title to the list heading, shows the date texts and sets the state back to
		/// NewProc. The three row buttons sit at txtarea_list_01 plus 0, 2 and 4, and all three get
		/// text color 2, the color NewProc uses for untouched rows.
		/// </summary>
		private void NewOpen()
		{
			m_titleTextMesh.Draw("お知らせ");

			for (int i = 0; i < m_dayTextMeshs.Count; i++)
			{
				m_dayTextMeshs[i].Visible(true);
			}
			m_proc_type = ProcType.NewProc;
			Visible(true);

			int offset = 0;
			for( int i=0; i<INFO_NEW_MAX; i++ )
			{
				m_layout.GetButton((int)layOut_dialog_info_new.txtarea_list_01 + offset).TextColor(2);
				offset += 2;
			}

			// 配信が禁止されていれば隠しとく
			InvcodeMstr info = DataBase.Inst().Master().Invcode();
			// A missing record counts as dispflg 0, so the past-notices button stays hidden unless
			// the master gives a nonzero flag.
			int dispflg = 0;
			if( info != null )
			{
				dispflg = info.dispflg;
			}
			if( dispflg == 0 )
			{
				m_layout.GetButton((int)layOut_dialog_info_new.btn_dialog_info).Visible(false);
			}
		}
		private void NewClose()
		{
			for (int i = 0; i < m_dayTextMeshs.Count; i++)
			{
				m_dayTextMeshs[i].Visible(false);
			}
			Visible(false);
		}

		/// <summary>
		/// 詳細を開く
		/// </summary>
		void DetailOpen()
		{
			// When m_detail is null, only the state changes to DetailProc.
			if (m_detail != null)
			{
				m_detail_parent.SetActiveRecursively(true);

				List<InfomationMst> info = DataBase.Inst().Master().Info();
				string titleStr = string.Empty;
				string detailStr = string.Empty;
				bool hasUrl = false;

				// If the tapped row has no matching record (for example index 2 with only 2
				// notices), the title and text stay empty and no link button is shown.
				if (m_info_index < info.Count)
				{
					titleStr = info[m_info_index].title;
					detailStr = info[m_info_index].caption;
					if (info[m_info_index].url.Length > 0)
					{
						hasUrl = true;
					}
				}

				// 表示関係
				m_titleTextMesh.Draw(titleStr);
				// The plain text area is hidden because the notice text is drawn with m_msg, which
				// supports tags. The area is still used below as the anchor rectangle.
				m_detail.GetButton((int)layOut_dialog_info.txtarea_con).Visible(false);
				// Created only once and reused on later openings, so size and spacing are set only
				// here.
				if (m_msg == null)
				{
					m_msg = new NAMsgTag();
					m_msg.Size(13.0f);
					m_msg.Spacing(29f);
				}
				m_msg.SetMessage(detailStr);
				m_msg.Pos(new Vector3(240.0f, 212.0f, 10.0f));

				{
					// 先に展開しないとuv値が取れない
					NAMesh button = m_detail.GetButton((int)layOut_dialog_info.txtarea_con).GetMesh();
					if (button != null)
					{
						Rect rect = new Rect(
							button.Pos().x,
							button.Pos().y,
							button.Scale().x,
							button.Scale().y);
						m_msg.Anchor(NATextMesh.AnchorType.LEFT_UP, rect);
					}
				}

				m_msg.Visible(true);
				m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m2).TextDraw("もどる");
				m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m2).TextColor(0);
				m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m3).TextDraw("とじる");
				m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m3).TextColor(0);

				// With a link, the three-button set is shown (back, close and link, labelled in
				// Detail_Init). Without one, only the two-button set m2/m3 is shown, with back and
				// close labels.
				if (hasUrl)
				{
					m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m).Visible(true);
					m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m0).Visible(true);
					m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m1).Visible(true);

					m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m2).Visible(false);
					m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m3).Visible(false);
				}
				else
				{
					m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m).Visible(false);
					m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m0).Visible(false);
					m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m1).Visible(false);

					m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m2).Visible(true);
					m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m3).Visible(true);
				}
			}
			m_proc_type = ProcType.DetailProc;
		}
		/// <summary>
		/// メンテ情報を開く
		/// </summary>
		void Emergency_Open()
		{
			// Urgent text is written straight into the layout's text area, not through m_msg. With
			// no urgent record, nothing is shown and m_proc_type keeps its previous value.
			UrgentInfoMst info = DataBase.Inst().Master().UrgentInfo();
			bool hasUrl = false;
			if (info != null)
			{
				string titleStr = info.title;
				string detailStr = info.caption;
				string httpStr = info.url;
				NADebug.Log("title:" + titleStr);
				NADebug.Log("text:" + detailStr);
				NADebug.Log("url:" + httpStr);
				m_detail_parent.SetActiveRecursively(true);

				if (httpStr.Length > 0)
				{
					hasUrl = true;
				}

				m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m).Visible(false);
				m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m0).Visible(false);
				m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m1).Visible(false);

				// In this view, m2 and m3 mean OK and link. OnButtonDetail tells them apart from
				// the detail meanings by checking m_proc_type.
				m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m2).TextDraw("ＯＫ");
				m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m2).TextColor(0);
				m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m3).TextDraw("詳細");
				m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m3).TextColor(0);

				if (hasUrl)
				{
					m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m2).Visible(true);
					m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m3).Visible(true);
				}
				else
				{
					// Without a link, OK is moved right by BTN_RIGHT_OFFSET (128) to take the
					// place of the hidden link button. DetailClose moves it back.
					m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m2).Visible(true);
					m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m2).SetOffset(new Vector2(BTN_RIGHT_OFFSET, 0.0f));
					m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m3).Visible(false);
				}

				// 表示関係
				m_titleTextMesh.Draw(titleStr);
				m_detail.GetButton((int)layOut_dialog_info.txtarea_con).TextFontSize(13.0f);
				m_detail.GetButton((int)layOut_dialog_info.txtarea_con).TextDraw(detailStr);

				m_proc_type = ProcType.Emergency;
			}
		}

		/// <summary>
		/// The OK button's position is reset only while the state is still Emergency, so this must
		/// run before anything changes m_proc_type. Close keeps that order because it does not
		/// touch the state.
		/// </summary>
		void DetailClose()
		{
			if (m_detail != null)
			{
				m_detail_parent.SetActiveRecursively(false);
			}
			if (m_msg != null)
			{
				m_msg.Visible(false);
			}
			if (m_proc_type == ProcType.Emergency)
			{
				m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m2).SetDefaultPos();
			}
		}
		void New_Init()
		{
			// All three rows start hidden and not valid. Only rows with a master record and a
			// non-empty title are shown again below.
			base.Init();

			m_layout.SetParent(m_parent, 5.0f);
			m_layout.GetMesh((int)layOut_dialog_info_new.txtarea_title).Visible(false);

			int offset = 0;
			for( int i=0; i<INFO_NEW_MAX; i++ )
			{
				m_layout.GetButton((int)layOut_dialog_info_new.txtarea_list_01 + offset).Visible(false);
				m_layout.GetButton((int)layOut_dialog_info_new.txtarea_list_01 + offset).SetValid(false);
				m_layout.GetMesh((int)layOut_dialog_info_new.txtarea_day_01 + offset).Visible(false);
				offset += 2;
			}
			
			{
				NAMesh mesh = m_layout.GetMesh((int)layOut_dialog_info_new.txtarea_title);
				// The title text is placed over the title mesh, which is itself hidden. Its size
				// is the mesh UV size times its scale, and its z is 0.01 above the mesh.
				m_titleTextMesh.setPosition(
					mesh.Pos().x,
					mesh.Pos().y,
					mesh.UV().width * mesh.Scale().x,
					mesh.UV().height * mesh.Scale().y,
					NATextMesh.AnchorType.CENTER_MID);
				m_titleTextMesh.ColorNo(0);
				m_titleTextMesh.PosZ(mesh.PosZ()+0.01f);
				m_titleTextMesh.Draw("お知らせ");
				m_titleTextMesh.Visible(false);
			}

			// お知らせ情報をマスタから展開
			List<InfomationMst> info = DataBase.Inst().Master().Info();
			{
				// Date meshes and row buttons both step by 2 ids, so notice i uses txtarea_day_01
				// + 2i and txtarea_list_01 + 2i. m_dayTextMeshs ends with min(info.Count, 3)
				// entries.
				int base_index = (int)layOut_dialog_info_new.txtarea_day_01;//お知らせ文章
				int colm = 0;
				int button_base = (int)layOut_dialog_info_new.txtarea_list_01;//お知らせ詳細ボタン
				for( int i=0; i<INFO_NEW_MAX; i++ )
				{
					// INFO_NEW_MAXに対して不足していたらボタンを無効化
					if (i >= info.Count) {
						// Reached at the first row that has no notice; it sets that single row's
						// button valid and stops the loop.
						m_layout.GetButton(button_base).SetValid(true);
						break;
					}

					NAMesh mesh = m_layout.GetMesh(base_index);

					m_dayTextMeshs.Add(new NATextMesh());
					m_dayTextMeshs[colm].setPosition(
						mesh.Pos().x,
						mesh.Pos().y,
						mesh.UV().width * mesh.Scale().x,
						mesh.UV().height * mesh.Scale().y,
						NATextMesh.AnchorType.LEFT_UP);
					m_dayTextMeshs[colm].ColorNo(0);
					m_dayTextMeshs[colm].PosZ(mesh.PosZ()+0.01f);
					m_dayTextMeshs[colm].Draw(info[i].data);

					// A row with an empty title stays invisible, so it cannot be tapped.
					if( info[i].title.Length > 0)
					{
						m_layout.GetButton(button_base).Visible(true);
					}
					m_layout.GetButton(button_base).TextDraw(info[i].title);
					m_layout.GetButton(button_base).TextColor(0);
					m_layout.GetButton(button_base).setAnchor(NATextMesh.AnchorType.LEFT_UP);

					//--------------------------------
					// ログインボーナス：確認ボタン
					m_layout.GetButton(LOGIN_BONUS_ID).TextDraw("ログインボーナス\n確認");
					m_layout.GetButton(LOGIN_BONUS_ID).TextColor(0);
					m_layout.GetButton(LOGIN_BONUS_ID).TextScale(new Vector2(0.8f, 0.8f));
					m_layout.GetButton(LOGIN_BONUS_ID).Visible(false);
					//--------------------------------

					//--------------------------------
					// とじるボタン
					m_layout.GetButton((int)layOut_dialog_info_new.btn_dialog_close).TextDraw("とじる");
					m_layout.GetButton((int)layOut_dialog_info_new.btn_dialog_close).TextColor(0);
					//--------------------------------

					//--------------------------------
					// 過去のお知らせボタン
					m_layout.GetButton((int)layOut_dialog_info_new.btn_dialog_info).TextDraw("過去の\nお知らせ");
					m_layout.GetButton((int)layOut_dialog_info_new.btn_dialog_info).TextColor(0);
					m_layout.GetButton((int)layOut_dialog_info_new.btn_dialog_info).TextScale(new Vector2(0.7f, 0.7f));
					m_layout.GetButton((int)layOut_dialog_info_new.btn_dialog_info).TextAlign(NATextMesh.AlignType.CENTER);
					//--------------------------------

					base_index += 2;
					colm++;
					button_base += 2;
				}
			}
			// バナー展開
			SetBanner();
			// Banner index 0 wraps button 11 and index 1 button 12, the buttons whose taps drive them.
			m_bannerButton.Add(new BannerButton(m_layout.GetButton((int)layOut_dialog_info_new.banner_01)));
			m_bannerButton.Add(new BannerButton(m_layout.GetButton((int)layOut_dialog_info_new.banner_02)));

			// Only banner records with no == 2 are used, given in order to the two wrappers until
			// both are filled. Example: records whose no values are 1, 2, 3, 2 put the second
			// record into wrapper 0 and the fourth into wrapper 1.
			List<BannerMst> bannerData = DataBase.Inst().Master().Banner();
			int bannerButtonCount = 0;
			for (int i = 0; i < bannerData.Count; ++i)
			{
				if (bannerData[i].no == 2)
				{
					if (m_bannerButton[bannerButtonCount] != null)
					{
						m_bannerButton[bannerButtonCount].BannerData = bannerData[i];
					}
					bannerButtonCount++;
				}
				if (bannerButtonCount >= m_bannerButton.Count)
				{
					break;
				}
			}
			// The dialog starts hidden after setup. Close also sets m_result to Yes.
			Close();
		}


		/// <summary>
		/// Labels all five detail buttons once. DetailOpen and Emergency_Open only change which
		/// ones are visible, and sometimes relabel m2 and m3. The text area's placeholder label is
		/// overwritten before it is shown.
		/// </summary>
		void Detail_Init()
		{
			m_detail.SetParent(m_detail_parent, 5.0f);

			m_detail.GetButton((int)layOut_dialog_info.txtarea_title).Visible(false);
			m_detail.GetButton((int)layOut_dialog_info.txtarea_con).Visible(false);

			//--------------------------------
			// もどるボタンを標準表示から移動
			m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m).TextDraw("もどる");
			m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m).TextColor(0);
			//--------------------------------
			//--------------------------------
			// とじるボタンを標準表示から移動
			m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m0).TextDraw("とじる");
			m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m0).TextColor(0);
			//--------------------------------
			//--------------------------------
			// 詳細ボタンを標準表示から移動
			m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m1).TextDraw("詳細");
			m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m1).TextColor(0);
			//--------------------------------

			//--------------------------------
			m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m2).TextDraw("もどる");
			m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m2).TextColor(0);
			//--------------------------------
			//--------------------------------
			m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m3).TextDraw("とじる");
			m_detail.GetButton((int)layOut_dialog_info.btn_dialog_m3).TextColor(0);
			//--------------------------------
			//--------------------------------
			m_detail.GetButton((int)layOut_dialog_info.txtarea_con).TextDraw("ダミー");
			m_detail.GetButton((int)layOut_dialog_info.txtarea_con).TextColor(0);
			//--------------------------------

			DetailClose();
		}
		/// <summary>
		/// While a row is touched, its text turns to color 5, and back to color 2 when released,
		/// using the same +2 id stride as NewOpen.
		/// </summary>
		void NewProc()
		{
			base.Proc();
			if (m_layout != null)
			{
				m_layout.Proc();

				int offset = (int)layOut_dialog_info_new.txtarea_list_01;
				for( int i=0; i<INFO_NEW_MAX; i++ )
				{
					if( m_layout.GetButton(offset).TouchFlag() )
					{
						m_layout.GetButton(offset).TextColor(5);
					}
					else
					{
						m_layout.GetButton(offset).TextColor(2);
					}
					offset += 2;
				}
			}
		}
		void DetailProc()
		{
			if (m_detail != null)
			{
				m_detail.Proc();
			}
		}
		void EmergencyProc()
		{
			if (m_detail != null)
			{
				m_detail.Proc();
			}
		}
		/// <summary>
		/// List setup must come first: it ends with Close(), which calls DetailClose, and that
		/// needs m_detail to exist.
		/// </summary>
		public override void Init()
		{
			New_Init();
			Detail_Init();
		}
		/// <summary>
		/// Each resource is nulled after release, so a second call skips it. The list of date
		/// meshes is emptied as well.
		/// </summary>
		public override void Release()
		{
			base.Release();
			for (int i = 0; i < m_dayTextMeshs.Count; i++)
			{
				if (m_dayTextMeshs[i] != null)
				{
					m_dayTextMeshs[i].Release();
					m_dayTextMeshs[i] = null;
				}
			}
			m_dayTextMeshs.Clear();

			if (m_titleTextMesh != null)
			{
				m_titleTextMesh.Release();
				m_titleTextMesh = null;
			}
			if (m_msg != null)
			{
				m_msg.Release();
				m_msg = null;
			}
			if (m_detail != null)
			{
				m_detail.Release();
				m_detail = null;
			}
			if (m_detail_parent != null)
			{
				GameObject.Destroy(m_detail_parent);
				m_detail_parent = null;
			}
		}
		/// <summary>
		/// Banner slot 1 gets material 1 and slot 2 gets material 2 from CommonBanner.
		/// </summary>
		public void SetBanner()
		{
			m_layout.GetButton((int)layOut_dialog_info_new.banner_01).ChangeMaterial(CommonBanner.Ins().GetMaterial(1));
			m_layout.GetButton((int)layOut_dialog_info_new.banner_02).ChangeMaterial(CommonBanner.Ins().GetMaterial(2));
		}

		/// <summary>
		/// The state chosen by the button handlers decides what is pumped each frame. Only one of
		/// the list layout, detail layout, banner, common dialog or bonus dialog is processed at a
		/// time.
		/// </summary>
		public override void Proc()
		{
			switch( m_proc_type )
			{
				case ProcType.NewProc:
					NewProc();
					break;
				case ProcType.DetailProc:
					DetailProc();
					break;
				case ProcType.Emergency:
					EmergencyProc();
					break;
				case ProcType.DBIsDone:
				waitBanner();
				break;
				case ProcType.CommonDialogWait:
				CommonDialogWait();
				break;
				case ProcType.BannerFadeWait:
				bannerFadeOutWait();
				break;
			case ProcType.BonusDialogWait:
				bonusDialogWait();
				break;
			}
		}

		/// <summary>
		/// Polls the touched banner's network step until it leaves CommunicateWait. Success starts
		/// a fade and error opens an OK dialog with the database error message. Any other phase
		/// keeps polling on later frames.
		/// </summary>
		void waitBanner()
		{
			m_bannerButton[m_touch_banner_index].WaitCommunicate();
			if (m_bannerButton[m_touch_banner_index].Type == BannerButton.enPhaseType.CommunicateWait)
			{
				return;
			}
			if (m_bannerButton[m_touch_banner_index].Type == BannerButton.enPhaseType.CommunicateSuccess)
			{
				//遷移アニメ終了待ち
				m_bannerButton[m_touch_banner_index].FadeOut(m_scene);
				m_proc_type = ProcType.BannerFadeWait;
			}
			else if (m_bannerButton[m_touch_banner_index].Type == BannerButton.enPhaseType.Error)
			{
				CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Large);
				CommonDialog.Inst().SetText("エラー", DataBase.Inst().ErrorMsg());
				m_proc_type = ProcType.CommonDialogWait;
			}
		}
		/// <summary>
		/// Nothing in this class moves the state out of BannerFadeWait; each frame only forwards
		/// the scene to the banner.
		/// </summary>
		void bannerFadeOutWait()
		{
			//遷移アニメ終了待ち
			m_bannerButton[m_touch_banner_index].FadeOutWait(m_scene);
		}
		/// <summary>
		/// ログインボーナスダイアログの待ち受け
		/// </summary>
		void bonusDialogWait()
		{
			m_bonusDialog.Proc();

			DialogBase.emResult result = m_bonusDialog.Result;

			// OKだったら終了
			if (result == DialogBase.emResult.Yes)
			{
				m_bonusDialog.Close();
				m_proc_type = ProcType.NewProc;
			}
		}
		/// <summary>
		/// Same pattern as bonusDialogWait, for the error dialog opened by waitBanner.
		/// </summary>
		void CommonDialogWait()
		{
			CommonDialog.Inst().Proc();

			CommonDialog.emResult result = CommonDialog.Inst().Result;

			if (result == CommonDialog.emResult.Yes)
			{
				CommonDialog.Inst().Close();
				m_proc_type = ProcType.NewProc;
			}
		}
		/// <summary>
		/// If the banner needs no network wait, it jumps at once and the list keeps running.
		/// Otherwise waitBanner polls it in the DBIsDone state.
		/// </summary>
		void TouchBanner(int index)
		{
			if (m_bannerButton[index].JumpSceneCheck() != BannerButton.enPhaseType.CommunicateWait)
			{
				m_bannerButton[index].JumpScene(m_scene);
				m_proc_type = ProcType.NewProc;
			}
			else
			{
				m_proc_type = ProcType.DBIsDone;
			}
		}
		/// <summary>
		/// Shared between OnButton, which sets it to 0 or 1, and the banner wait states, which
		/// index m_bannerButton with it.
		/// </summary>
		int m_touch_banner_index;

		/// <summary>
		/// Set by Open and used by the login bonus button and the BonusDialogWait state; Open must
		/// be called before either is reached.
		/// </summary>
		LoginBonusDialog	m_bonusDialog;
		
		protected override void OnButton(NAButton button)
		{
			base.OnButton(button);
			m_id = button.GetVarInt();

			// Only the close button plays SE005; every other list button, banners included, plays
			// SE001.
			if( m_id == (int)layOut_dialog_info_new.btn_dialog_close )
			{
				CommonSE.Inst().Play( CommonSE.SE_TYPE.SE005 );
			}
			else
			{
				CommonSE.Inst().Play( CommonSE.SE_TYPE.SE001 );
			}

			// An id inside this range that matches none of the three rows leaves m_info_index
			// unchanged but still opens the detail view.
			if ((int)layOut_dialog_info_new.txtarea_list_01 <= m_id && m_id <= (int)layOut_dialog_info_new.txtarea_list_03)
			{
				if (m_id == (int)layOut_dialog_info_new.txtarea_list_01)
				{
					m_info_index = 0;
				}
				else if (m_id == (int)layOut_dialog_info_new.txtarea_list_02)
				{
					m_info_index = 1;
				}
				else if (m_id == (int)layOut_dialog_info_new.txtarea_list_03)
				{
					m_info_index = 2;
				}

				NewClose();
				DetailOpen(); // 詳細を開く
			}
			else if (m_id == (int)layOut_dialog_info_new.btn_dialog_close)
			{
				Close();
			}
			else if (m_id == (int)layOut_dialog_info_new.btn_dialog_info) // 過去のお知らせ
			{
				// Webviewのお知らせ一覧を遷移
				NAHsp.WebView("http://hsp.touch.hangame.co.jp/help/disp/index.nhn?bbsid=2460&docid=7780462");
			}
			else if (m_id == (int)layOut_dialog_info_new.banner_01)
			{
				m_touch_banner_index = 0;
				TouchBanner(m_touch_banner_index);
			}
			else if (m_id == (int)layOut_dialog_info_new.banner_02)
			{
				m_touch_banner_index = 1;
				TouchBanner(m_touch_banner_index);
			}
			//------------------------
			// ログインボーナス_確認ボタン
			else if (m_id == LOGIN_BONUS_ID)
			{
				// オープンアニメ無しでオープン
				m_bonusDialog.OpenNoAnimation();
				m_proc_type = ProcType.BonusDialogWait;
			}
			//------------------------
		}
		/// <summary>
		/// m, m0 and m1 are handled in both detail and urgent states. The meaning of m2 and m3
		/// depends on m_proc_type. Because back calls NewOpen, which sets NewProc, a tap handled in
		/// the DetailProc block cannot also match the Emergency block.
		/// </summary>
		private void OnButtonDetail(NAButton button)
		{
			m_id = button.GetVarInt();

			if (m_id == (int)layOut_dialog_info.btn_dialog_m) // Newに戻る
			{
				CommonSE.Inst().Play( CommonSE.SE_TYPE.SE003 );

				DetailClose();
				NewOpen();
			}
			else if (m_id == (int)layOut_dialog_info.btn_dialog_m0) // とじる
			{
				CommonSE.Inst().Play( CommonSE.SE_TYPE.SE005 );
				Close();
			}
			else if (m_id == (int)layOut_dialog_info.btn_dialog_m1)	// 公式へ
			{
				CommonSE.Inst().Play( CommonSE.SE_TYPE.SE001 );

				//公式へとぶんじゃーーーーー
				List<InfomationMst> info = DataBase.Inst().Master().Info();
				string httpStr = string.Empty;
				// An out-of-range index passes an empty string to the web view.
				if( m_info_index < info.Count )
				{
					httpStr = info[ m_info_index ].url;
				}
				NAHsp.WebView(httpStr);
			}
			
			if( m_proc_type == ProcType.DetailProc )
			{
				if (m_id == (int)layOut_dialog_info.btn_dialog_m2)
				{
					CommonSE.Inst().Play( CommonSE.SE_TYPE.SE003 );

					DetailClose();
					NewOpen();
				}
				else if (m_id == (int)layOut_dialog_info.btn_dialog_m3)
				{
					CommonSE.Inst().Play( CommonSE.SE_TYPE.SE005 );
					Close();
				}
			}

			if( m_proc_type == ProcType.Emergency )
			{
				if( m_id == (int)layOut_dialog_info.btn_dialog_m2 )
				{
					CommonSE.Inst().Play( CommonSE.SE_TYPE.SE005 );
					Close();
				}
				else if( m_id == (int)layOut_dialog_info.btn_dialog_m3)
				{
					CommonSE.Inst().Play( CommonSE.SE_TYPE.SE001 );
					//公式へとぶんじゃーーーーー
					UrgentInfoMst info = DataBase.Inst().Master().UrgentInfo();
					string httpStr = string.Empty;
					// With no urgent record, the web view gets an empty string.
					if( info != null )
					{
						httpStr = info.url;
					}
					NAHsp.WebView(httpStr);
				}
			}
		}
		/// <summary>
		/// m_result is set before base.Close. Both views and the title are hidden, and m_proc_type
		/// is left as it was, so DetailClose can still see Emergency.
		/// </summary>
		public override void Close()
		{
			m_result = emResult.Yes; // Yesフラグを立てる
			base.Close();
			NewClose();
			DetailClose();
			m_titleTextMesh.Visible(false);
		}
	}
}//namespace PrileLin
