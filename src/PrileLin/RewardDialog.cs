/*
 * Shows a reward dialog for a mission or campaign reward looked up by mission id, a login bonus,
 * or an unlocked story memory, and claims it from the server. Each Open overload fills the text
 * meshes, picks the visible buttons and crops the character image, then leaves the dialog in Wait
 * so the layout runs. OnButton sends a reward command through DataBase and switches to
 * CommunicateWait, which Proc then polls once per call. On success the cached user data for the
 * reward is updated and the request released. On failure an error dialog is shown and local clear
 * records are written instead. m_result becomes Yes when the dialog is finished.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PrileLin
{
	public class RewardDialog : DialogBase
	{
		/// <summary>
		/// Number of text meshes built in Init; the setText methods draw into indices 0 to 2.
		/// </summary>
		byte MESSAGE_NUM_MAX = 4;

		const int TEXTURE_OFFSET				= 2;		/// アイコンを設定するメッシュのインデックス開始位置
		const int ICON_COLUMN_MAX				= 5;		/// テクスチャ内の１行のアイコン数

		//キャラ画像の切り出し用定数
		const int CHARA_TEXTURE_RECT_Y			= 432;
		/// <summary>
		/// Pixel step between cells of the character sheet: each cell is CHARA_TEXTURE_RECT_X wide
		/// and CHARA_TEXTURE_RECT_Y tall, with CHARA_COLUMN_MAX cells per row; changeCharaTexture
		/// traces an example.
		/// </summary>
		const int CHARA_TEXTURE_RECT_X			= 223;
		const int CHARA_COLUMN_MAX				= 4;		/// テクスチャ内の１行のキャラ画像数

		/// <summary>
		/// Applied as a negative x offset, so the later button moves left when it is the only
		/// campaign button shown.
		/// </summary>
		const float BTN_RIGHT_OFFSET            = 128f;     /// ボタンを右にオフセットさせる量.

		List< NATextMesh >			m_textMeshs;

		private enum Phase
		{
			Nothing,
			Wait,
			CommunicateWait,
			ErrorDialogWait,
			HspLogin,
			FadeOutWait,

			Num,
		};
		/// <summary>
		/// Current step of the Proc state machine; Nothing and FadeOutWait do no work in Proc.
		/// </summary>
		Phase						m_pahseType;

		enum BonusType
		{
			Nothing,
			LoginBonus,         /// ログインボーナス.
			MissionBonus,       /// ミッションボーナス.
			CampaignBonus,      /// キャンペーンボーナス.

			Num,
		};
		/// <summary>
		/// Set by the Open overloads: mission ids below 9000 become MissionBonus and others
		/// CampaignBonus, the login overload sets LoginBonus, and the story overload leaves
		/// whatever value was there before.
		/// </summary>
		BonusType					m_bonusType		= BonusType.Nothing;

		int							m_missionID 	= 0;
		/// <summary>
		/// Stamp count and bonus id of the login bonus, stored by setText(LoginBonusInfo) and sent
		/// with the login form of the reward command.
		/// </summary>
		int							m_stampCount	= 0;
		int							m_bonusid 		= 0;
		/// <summary>
		/// Key of the shown login bonus in the first LoginInfo's list; it is removed from that list
		/// after a successful claim.
		/// </summary>
		int							m_bonusIndex	= 0;
        /// <summary>
        /// When true, a failed claim still adds the mission id to the saved clear list.
        /// </summary>
        bool m_isReadEnd        = false;

		/// <summary>
		/// Set by the later button; together with a network failure it selects the shorter error
		/// message.
		/// </summary>
		bool m_entry_after			= false;
		/// <summary>
		/// Story mode: NEXT finishes the dialog without any server request.
		/// </summary>
		bool m_memory_get			= false;
		/// <summary>
		/// Marks that the open error dialog came from a failed HSP login, so closing it returns to
		/// Wait instead of finishing.
		/// </summary>
		bool m_error_hsp			= false;

		MilaLia.SceneMng			m_scene				= null;

		/// <summary>
		/// The scene manager is kept for FadeOutWait's scene change.
		/// </summary>
		public RewardDialog( ref MilaLia.SceneMng scene )
		{
			m_scene				= scene;
		}

		public override void Load( byte count )
		{
			m_layout		= new NALayOut();
			// Starts loading the layout with OnButton as the tap callback; IsDone has to be polled
			// until it reports true before Init runs.
			m_layout.FileLoad( "ui/menuinfo/dialog_ll", OnButton ,false );
		}

		public override bool IsDone( byte count )
		{
			// Proc is called on every poll so the load can advance; the result is true once
			// FileWait reports it.
			m_layout.Proc();
			if( m_layout.FileWait() )		{ return true; }

			return false;
		}

		public override void Init()
		{
			m_parent.name			= typeof(RewardDialog).Name + "_parent";
			m_layout.SetParent( m_parent ,5.0f );

			m_pahseType				= Phase.Wait;

			m_bonusType				= BonusType.Nothing;


			// The meshes are built only while the list is null, so repeated Init calls reuse the
			// same ones with left alignment.
			if( m_textMeshs == null ) {
				m_textMeshs		=	new List< NATextMesh >();
				for( int i = 0; i < MESSAGE_NUM_MAX; i++ ) {
					m_textMeshs.Add( new NATextMesh() );
					m_textMeshs[i].Align( (int)NATextMesh.Alignment_Type.LEFT );
				}
			}

			// Closes so the dialog stays hidden until an Open overload is called.
			Close();
		}

		public override void Release()
		{
			// Each mesh is released and its slot nulled before the list is cleared, then the base
			// cleanup runs.
			if( m_textMeshs != null ) {
				for( int i = 0; i < m_textMeshs.Count; i++ ) {
					if( m_textMeshs[i] != null ) {
						m_textMeshs[i].Release();
						m_textMeshs[i] = null;
					}
				}
				m_textMeshs.Clear();
			}
			base.Release();
		}

		/// <summary>
		/// Entry for mission and campaign rewards; readEnd is kept for the failure path of
		/// waitCommunicate.
		/// </summary>
		public void Open( int missionID ,bool readEnd = false )
		{
			m_pahseType			= Phase.Wait;

			m_missionID			= missionID;
            m_isReadEnd         = readEnd;

			// Example: id 5012 gives MissionBonus, id 9003 gives CampaignBonus.
			if( m_missionID < 9000 ) {
				m_bonusType		= BonusType.MissionBonus;
			} else {
				m_bonusType		= BonusType.CampaignBonus;
			}

			m_entry_after = false;

			// チュートリアルミッション開始時は通信せずに起動する。
			if( m_bonusType == BonusType.MissionBonus &&
				( m_missionID >= 6000 &&
				  m_missionID <= 6999 )) {
				// The claim is sent at once and the phase set to CommunicateWait, so Proc polls
				// the server while the background, frame, character images and all three buttons
				// are hidden and the title and caption meshes are drawn empty.
				DataBase.Inst().Reward().Command( 0 ,m_missionID ,0 );
				DataBase.Inst().Access( DataBase.Type.Reward ,true );
				m_pahseType = Phase.CommunicateWait;

				Open();

				// レイアウトを調整
				// マスクテクスチャ
				m_layout.GetMesh( (int)layOut_dialog_ll.bg_black ).Visible( false );
				// 画像テクスチャ
				m_layout.GetMesh( (int)layOut_dialog_ll.dialog_L ).Visible( false );

				// NEXTボタン
				m_layout.GetButton( (int)layOut_dialog_ll.btn_dialog_m0 ).Visible( false );
				// 今応募ボタン
				m_layout.GetButton( (int)layOut_dialog_ll.btn_dialog_m2 ).Visible( false );
				// 後でボタン
				m_layout.GetButton( (int)layOut_dialog_ll.btn_dialog_m3 ).Visible( false );

				// タイトルテキスト
				m_textMeshs[ 0 ].SetPositionToNAMesh(
					m_layout.GetMesh( (int)layOut_dialog_ll.txtarea_title ),
					NATextMesh.AnchorType.CENTER_MID, true );
				m_textMeshs[ 0 ].Draw( string.Empty );
				m_textMeshs[ 0 ].Parent( m_parent );

				m_layout.GetMesh( (int)layOut_dialog_ll.img_tme ).Visible( false );
				m_layout.GetMesh( (int)layOut_dialog_ll.img_tme02 ).Visible( false );
				m_layout.GetMesh( (int)layOut_dialog_ll.ui_hukidashi ).Visible( false );

				// Caption1テキスト
				m_textMeshs[ 1 ].SetPositionToNAMesh(
					m_layout.GetMesh( (int)layOut_dialog_ll.txtarea_01 ),
					NATextMesh.AnchorType.LEFT_UP, true );
				m_textMeshs[ 1 ].Draw( string.Empty );
				m_textMeshs[ 1 ].Parent( m_parent );

				// Caption2テキスト
				m_textMeshs[ 2 ].SetPositionToNAMesh(
					m_layout.GetMesh( (int)layOut_dialog_ll.txtarea_02 ),
					NATextMesh.AnchorType.LEFT_UP, true );
				m_textMeshs[ 2 ].Draw( string.Empty );
				m_textMeshs[ 2 ].Parent( m_parent );
			}
			// チュートリアルミッション開始時以外は通信して起動する。
			else {
				// レイアウトを調整
				// マスクテクスチャ
				m_layout.GetMesh( (int)layOut_dialog_ll.bg_black ).Visible( true );
				// 画像テクスチャ
				m_layout.GetMesh( (int)layOut_dialog_ll.dialog_L ).Visible( true );
				// キャラ画像テクスチャ
				m_layout.GetMesh( (int)layOut_dialog_ll.img_tme ).Visible( true );
				// changeCharaTexture below may swap these two visibilities when the image id is in
				// the flipped range.
				m_layout.GetMesh( (int)layOut_dialog_ll.img_tme02 ).Visible( false );
				m_layout.GetMesh( (int)layOut_dialog_ll.ui_hukidashi ).Visible( true );


				// The mission has to be in the user's mission dictionary; setText relies on
				// m_bonusType set above to choose the buttons, then the first reward's image id
				// picks the character crop.
				MissionDictionary missions	= DataBase.Inst().User().Mission();
				MissionInfo mission			= missions[missionID];
				setText( mission );

				//トリミングテクスチャ変更
				changeCharaTexture( mission.rewardList[ 0 ].image );

				// 別の効果音再生するため、CommonDialogの再生を止める.
				m_stop_se		= true;

				Open();

				// SEを再生する.
				CommonSE.Inst().Play( CommonSE.SE_TYPE.SE011 );
			}
		}

		/// <summary>
		/// Login bonus entry: the index is the key removed from the login list after a successful
		/// claim; unlike the other overloads it neither sets m_stop_se nor plays SE011.
		/// </summary>
		public void Open( LoginBonusInfo bonusinfo ,int bonusuIndex )
		{
			m_pahseType			= Phase.Wait;

			m_bonusType			= BonusType.LoginBonus;

			m_bonusIndex		= bonusuIndex;

			setText( bonusinfo );

			//トリミングテクスチャ変更
			changeCharaTexture( bonusinfo.charaimg );

			Open();
		}

		/// <summary>
		/// Story memory entry: sets m_memory_get so NEXT closes without a request, and always crops
		/// character id "7", which is row 1, column 3, giving the UV origin (669, 432).
		/// </summary>
		public void Open( COMMDefine.StoryType type ,StoryList story ,int branch )
		{
			m_memory_get			= true;

			m_pahseType				= Phase.Wait;

			m_entry_after			= false;

			m_layout.GetMesh( (int)layOut_dialog_ll.bg_black ).Visible( true );
			m_layout.GetMesh( (int)layOut_dialog_ll.dialog_L ).Visible( true );
			m_layout.GetMesh( (int)layOut_dialog_ll.img_tme ).Visible( true );
			m_layout.GetMesh( (int)layOut_dialog_ll.img_tme02 ).Visible( false );
			m_layout.GetMesh( (int)layOut_dialog_ll.ui_hukidashi ).Visible( true );

			// 別の効果音再生するため、CommonDialogの再生を止める.
			m_stop_se				= true;

			//トリミングテクスチャ変更
			changeCharaTexture( "7" );

			setText( type ,story ,branch );

			Open();

			// SEを再生する.
			CommonSE.Inst().Play( CommonSE.SE_TYPE.SE011 );
		}

		//-----------------------------------------------------------
		//			
		/// @brief  閉じる処理.
		/// @param  None.
		/// @retval None.
		//
		//-----------------------------------------------------------
		public override void Close()
		{
			base.Close();
		}

		//-----------------------------------------------------------
		//			
		/// @brief  更新処理.
		/// @param  None.
		/// @retval None.
		//
		//-----------------------------------------------------------
		public override void Proc()
		{
			// Only Wait advances the layout; the other phases each poll one pending operation per
			// call.
			switch( m_pahseType ) {
			case Phase.Wait:
				if( m_layout != null ) {
					m_layout.Proc();
				}

				break;
			case Phase.CommunicateWait:		///	通信待ち.
				waitCommunicate();

				break;
			case Phase.ErrorDialogWait:		/// エラーダイアログ待ち.
				waitErrorDialog();

				break;
			case Phase.HspLogin:			///	HSPログイン待ち.
				HspLoginWait();

				break;
			case Phase.FadeOutWait:
				break;
			}
		}

		/// <summary>
		/// Public form of the success bookkeeping for a given mission id: it derives the bonus type
		/// from the id as Open does, copies ticket or point for itemtype 7 or updates the item
		/// cache, then drops the mission, its clear entries and the saved clear id, or the login
		/// bonus entry, and finally releases the reward request. Unlike the private updateCache it
		/// accepts a null reward item and a missing mission key, and does nothing for itemtype 8.
		/// </summary>
		public void updateCache( int missionID )
		{
			m_missionID = missionID;
			if( m_missionID < 9000 ) {
				m_bonusType = BonusType.MissionBonus;
			} else {
				m_bonusType	= BonusType.CampaignBonus;
			}

			RewardInfo rewardInfo	= DataBase.Inst().Reward().Item();
			if( rewardInfo != null && rewardInfo.item != null ) {

				if( rewardInfo.item.itemtype == 7 )	{
					UserInfo		user			= DataBase.Inst().User().User();
					// Item id "0" selects the ticket total and any other id the point total; both
					// are copied from the response, not added to.
					if( rewardInfo.item.itemid == 0.ToString() )	{
						NADebug.Log( "ticket:" + rewardInfo.user.ticket );
						user.ticket					= rewardInfo.user.ticket;
					}	else	{
						NADebug.Log( "ticket:" + rewardInfo.user.point );
						user.point					= rewardInfo.user.point;
					}

				} else {
					NADebug.Log( "itemtype:" + rewardInfo.item.itemtype );
					NADebug.Log( "itemid:" + rewardInfo.item.itemid );

					// The response's update_item_cache decides whether the local item count is
					// raised.
					if( rewardInfo.update_item_cache == true ) {

						NADebug.Log( "アイテムのキャッシュを更新" );
						// ユーザーを持っているアイテム数を 1 増やす.
						UIUtil.UpdateUserItemCache(
							rewardInfo.item.itemtype ,
							rewardInfo.item.itemid );

					} else {
						NADebug.Log( "アイテムのキャッシュを更新をスキップ" );
					}
				}
			}


			// ミッションボーナスおよびキャンペーンボーナスのとき
			// ターゲットのミッションをキャッシュから消す.
			if( m_bonusType == BonusType.MissionBonus ||
				m_bonusType == BonusType.CampaignBonus ) {
				if( DataBase.Inst().User().Mission().ContainsKey( m_missionID ) ) {
					DataBase.Inst().User().Mission()[m_missionID].Release();
					DataBase.Inst().User().Mission()[m_missionID] = null;
					DataBase.Inst().User().Mission().Remove( m_missionID );
				}
				 
				//ミッションクリア情報削除.
				ClearDictionary clears = DataBase.Inst().User().Clear();
				if( clears != null ) {
					// Only the first ClearInfo whose id matches is removed; -1 means no match was
					// found.
					int removeKey = -1;
					foreach( int key in clears.Keys ) {
						if( clears[key].id == m_missionID ) {
							removeKey = key;
							break;
						}
					}
					if( removeKey != -1 ) {
						clears.Remove( removeKey );
					}
				}

                // The saved clear list loses only the first occurrence of the id, and it is
                // written to storage only when something was removed.
                if (NAFileSave.Inst().ClerInfo().Count > 0)
                {
                    bool enable = false;
                    int removeIndex = 0;
                    for (int i = 0; i < NAFileSave.Inst().ClerInfo().Count; i++)
                    {
                        if (m_missionID == NAFileSave.Inst().ClerInfo()[i])
                        {
                            enable = true;
                            removeIndex = i;
                            break;
                        }
                    }

                    if (enable == true)
                    {
                        NAFileSave.Inst().ClerInfo().RemoveAt(removeIndex);
                        NAFileSave.Inst().FileSave(NAFileSave.Type.CLER_INFO);
                    }
                }
			} else {
				//ログインボーナスの場合:ボーナスキャッシュ削除
				List< LoginInfo > loginInfos = DataBase.Inst().User().Login();
				// Only the first LoginInfo's list is consulted.
				if( loginInfos[0].list.Count > 0 ) {
					if( loginInfos[0].list.ContainsKey( m_bonusIndex ) ) {
						loginInfos[0].list.Remove( m_bonusIndex );
					}
				}
			}
			
			// 報酬受け取  終了の報告.
			DataBase.Inst().Reward().Release();
		}

		//-----------------------------------------------------------
		//			
		/// @brief  ボタンを押したときのコールバック.
		/// @param  None.
		/// @retval None.
		//
		//-----------------------------------------------------------
		protected override void OnButton( NAButton button )
		{
			// The same click sound plays for every button before dispatch.
			CommonSE.Inst().Play( CommonSE.SE_TYPE.SE001 );

			switch( button.GetVarInt() ) {

			case (int)layOut_dialog_ll.btn_dialog_m0:			/// NEXTボタン.

				//報酬受け取り.
				if( m_memory_get == true ) {
					// Story mode finishes here with no server request.
					m_result	= emResult.Yes;
					m_pahseType	= Phase.Nothing;
					return;
				}

				// Any type other than MissionBonus sends the login form, command 1 with the stamp
				// count and bonus id.
				if( m_bonusType == BonusType.MissionBonus ) {			///ミッションクリアボーナス.
					DataBase.Inst().Reward().Command( 0 ,m_missionID ,0 );
				} else {												///ログインボーナス.
					DataBase.Inst().Reward().Command( 1 ,m_stampCount ,m_bonusid );
				}

				DataBase.Inst().Access( DataBase.Type.Reward ,true );
				// The request starts, and Proc then polls waitCommunicate on each call.
				m_pahseType = Phase.CommunicateWait;

				break;

			case (int)layOut_dialog_ll.btn_dialog_m2:				/// 今応募ボタン.

				// When the game is paused, an HSP login runs first and HspLoginWait continues the
				// claim; otherwise the reward URL opens in the web view and the claim is sent
				// right away. OpenCamUrl reads the mission from the cache, so it runs before the
				// claim can succeed and updateCache removes it.
				if( GameState.GetPause() == true ) {
					Loading.Inst().ON( true, true ,false);
					m_pahseType				= Phase.HspLogin;

					NAHsp.Login( true );

				} else {
					OpenCamUrl();

					DataBase.Inst().Reward().Command( 0 ,m_missionID ,0 );
					DataBase.Inst().Access( DataBase.Type.Reward ,true );
					m_pahseType = Phase.CommunicateWait;
				}

				break;

			case (int)layOut_dialog_ll.btn_dialog_m3:			/// 後でボタン.
				// Claims the reward like the apply button but without opening the URL; the flag
				// only changes the error text.
				m_entry_after = true;

				DataBase.Inst().Reward().Command( 0 ,m_missionID ,0 );
				DataBase.Inst().Access( DataBase.Type.Reward ,true );
				m_pahseType = Phase.CommunicateWait;

				break;

			}
		}

		///	HSPログイン復帰待ち
		private void HspLoginWait()
		{
			// Waits until NAHsp reports the login finished; until then the loading overlay stays
			// on.
			if( NAHsp.LoginFlg() == true ) {
				Loading.Inst().OFF();

				if( NAHsp.LoginSuccessFlg( true ) == true ) {
					// On success the pause is cleared and the same steps as the unpaused apply
					// button follow.
					GameState.SetPause( false );

					OpenCamUrl();
					DataBase.Inst().Reward().Command( 0 ,m_missionID ,0 );
					DataBase.Inst().Access( DataBase.Type.Reward ,true );
					m_pahseType = Phase.CommunicateWait;
				}
				else {
					// On failure no claim is sent, and closing the error returns the dialog to
					// Wait so a button can be chosen again.
					m_error_hsp		= true;

					CommonDialog.Inst().Open( CommonDialog.emType.OK ,CommonDialog.emSize.Large );
					CommonDialog.Inst().SetTextDirect( "エラー" ,"通信に失敗しました。" );
					m_pahseType		= Phase.ErrorDialogWait;
				}
			}
		}

		///黒画面のフェードアウト待ち
		private void FadeOutWait()
		{
			// Changes to a new SceneAppInit built on the same scene manager as soon as the fade's
			// EndFlg reads false.
			if( m_scene.Fade.EndFlg() == false )
			{
				m_scene.ChangeScene(new MilaLia.SceneAppInit(m_scene));
			}
		}

		///報酬のURLをWebViewで開きます
		private void OpenCamUrl()
		{
			// Uses the first reward of the current mission; the title and captions are only logged
			// and the URL goes to NAHsp.WebView.
			MissionDictionary missions	= DataBase.Inst().User().Mission();
			string title 				= missions[ m_missionID ].rewardList[ 0 ].title;
			string cap1 				= missions[ m_missionID ].rewardList[ 0 ].caption1;
			string cap2 				= missions[ m_missionID ].rewardList[ 0 ].caption2;
			string url 					= missions[ m_missionID ].rewardList[ 0 ].url;

			NADebug.Log( "title:" + title );
			NADebug.Log( "cap1:" + cap1 );
			NADebug.Log( "cap2:" + cap2 );
			NADebug.Log( "url:" + url );

			NAHsp.WebView( url );
		}

		private void setText( MissionInfo info )
		{

			// With an empty reward list the text meshes keep their previous contents, but the
			// buttons are still set below.
			if( info.rewardList.Count > 0 ) {

				m_textMeshs[ 0 ].SetPositionToNAMesh(
					m_layout.GetMesh( (int)layOut_dialog_ll.txtarea_title ),
					NATextMesh.AnchorType.CENTER_MID, true );
				m_textMeshs[ 0 ].Draw( info.rewardList[ 0 ].title );
				m_textMeshs[ 0 ].FontSize( 15.0f );
				m_textMeshs[ 0 ].Parent( m_parent );

				m_textMeshs[ 1 ].SetPositionToNAMesh(
					m_layout.GetMesh( (int)layOut_dialog_ll.txtarea_01 ),
					NATextMesh.AnchorType.LEFT_UP, true );
				m_textMeshs[ 1 ].Draw( info.rewardList[ 0 ].caption1 );
				m_textMeshs[ 1 ].FontSize( 13.0f );
				m_textMeshs[ 1 ].Parent( m_parent );

				m_textMeshs[ 2 ].SetPositionToNAMesh(
					m_layout.GetMesh( (int)layOut_dialog_ll.txtarea_02 ),
					NATextMesh.AnchorType.LEFT_UP, true );
				m_textMeshs[ 2 ].Draw( info.rewardList[ 0 ].caption2 );
				m_textMeshs[ 2 ].FontSize( 13.0f );
				m_textMeshs[ 2 ].Parent( m_parent );
			}

			// The later button goes back to its layout position on every call, so the left shift
			// below applies only in the single-button campaign case.
			m_layout.GetButton( (int)layOut_dialog_ll.btn_dialog_m3 ).SetDefaultPos();

			//ミッションボーナス.
			if( m_bonusType == BonusType.MissionBonus ) {
				m_layout.GetButton( (int)layOut_dialog_ll.btn_dialog_m0 ).Visible( true );
				m_layout.GetButton( (int)layOut_dialog_ll.btn_dialog_m2 ).Visible( false );
				m_layout.GetButton( (int)layOut_dialog_ll.btn_dialog_m3 ).Visible( false );

				m_layout.GetButton( (int)layOut_dialog_ll.btn_dialog_m0 ).TextDraw( "ＯＫ" );
				m_layout.GetButton( (int)layOut_dialog_ll.btn_dialog_m0 ).TextColor( (int)NAMesh.TextColor.BLACK );
			} else {
			//キャンペーンボーナス.
				m_layout.GetButton( (int)layOut_dialog_ll.btn_dialog_m0 ).Visible( false );

				// A campaign reward without a URL shows only the later button, labelled OK and
				// shifted left by BTN_RIGHT_OFFSET; with a URL, both the apply-now and later
				// buttons are shown.
				string url = info.rewardList[ 0 ].url;

				if( string.IsNullOrEmpty( url ) == true ) {
					m_layout.GetButton( (int)layOut_dialog_ll.btn_dialog_m2 ).Visible( false );
					m_layout.GetButton( (int)layOut_dialog_ll.btn_dialog_m3 ).Visible( true );
					m_layout.GetButton( (int)layOut_dialog_ll.btn_dialog_m3 ).SetOffset(
						new Vector2( -BTN_RIGHT_OFFSET ,0f ) );

					m_layout.GetButton( (int)layOut_dialog_ll.btn_dialog_m3 ).TextDraw( "ＯＫ" );
					m_layout.GetButton( (int)layOut_dialog_ll.btn_dialog_m3 ).TextColor( (int)NAMesh.TextColor.BLACK );
				} else {
					m_layout.GetButton( (int)layOut_dialog_ll.btn_dialog_m2 ).Visible( true );
					m_layout.GetButton( (int)layOut_dialog_ll.btn_dialog_m3 ).Visible( true );

					m_layout.GetButton( (int)layOut_dialog_ll.btn_dialog_m2 ).TextDraw( "今応募" );
					m_layout.GetButton( (int)layOut_dialog_ll.btn_dialog_m2 ).TextColor( (int)NAMesh.TextColor.BLACK );
					m_layout.GetButton( (int)layOut_dialog_ll.btn_dialog_m3 ).TextDraw( "後で" );
					m_layout.GetButton( (int)layOut_dialog_ll.btn_dialog_m3 ).TextColor( (int)NAMesh.TextColor.BLACK );
				}
			}
		}

		private void setText( LoginBonusInfo bonusinfo )
		{
			if( bonusinfo != null ) {
				// Kept for the login form of the reward command sent by NEXT.
				m_stampCount = bonusinfo.stampcnt;
				m_bonusid    = bonusinfo.bonusid;

				m_textMeshs[ 0 ].SetPositionToNAMesh(
					m_layout.GetMesh( (int)layOut_dialog_ll.txtarea_title ),
					NATextMesh.AnchorType.CENTER_MID, true );
				m_textMeshs[ 0 ].Draw( bonusinfo.title );
				m_textMeshs[ 0 ].Parent( m_parent );

				m_textMeshs[ 1 ].SetPositionToNAMesh(
					m_layout.GetMesh( (int)layOut_dialog_ll.txtarea_01 ),
					NATextMesh.AnchorType.LEFT_UP, true );
				m_textMeshs[ 1 ].Draw( bonusinfo.caption1 );
				m_textMeshs[ 1 ].Parent( m_parent );

				m_textMeshs[ 2 ].SetPositionToNAMesh(
					m_layout.GetMesh( (int)layOut_dialog_ll.txtarea_02 ),
					NATextMesh.AnchorType.LEFT_UP, true );
				m_textMeshs[ 2 ].Draw( bonusinfo.caption2 );
				m_textMeshs[ 2 ].Parent( m_parent );
			}

			// The buttons are set even for a null bonus: only NEXT is shown, labelled OK.
			m_layout.GetButton( (int)layOut_dialog_ll.btn_dialog_m0 ).Visible( true );
			m_layout.GetButton( (int)layOut_dialog_ll.btn_dialog_m2 ).Visible( false );
			m_layout.GetButton( (int)layOut_dialog_ll.btn_dialog_m3 ).Visible( false );

			m_layout.GetButton( (int)layOut_dialog_ll.btn_dialog_m0 ).TextDraw( "ＯＫ" );
			m_layout.GetButton( (int)layOut_dialog_ll.btn_dialog_m0 ).TextColor( (int)NAMesh.TextColor.BLACK );

		}
		
		private void setText( COMMDefine.StoryType type ,StoryList story ,int branch )
		{
			if( story != null ) {

				// テキストに表示する内容
				string storyStr			= string.Empty;
				string titleStr			= story.title;
				string routeStr			= string.Empty;
				string partStr			= ( type == COMMDefine.StoryType.Prologue ? "プロローグ" : "本編" );

				//本編後編の場合.
				if( story.label == 3 ) {
					// For label 3 the route name from COMMDefine.ScriptType[branch] goes on a
					// second title line and is kept for the unlock line.
					routeStr				= "ルート" + COMMDefine.ScriptType[ branch ];
					titleStr				= titleStr + "\n" + routeStr;
				}

				// タイトルテキスト
				m_textMeshs[ 0 ].SetPositionToNAMesh(
					m_layout.GetMesh( (int)layOut_dialog_ll.txtarea_title ),
					NATextMesh.AnchorType.CENTER_MID, true );
				m_textMeshs[ 0 ].Draw( "思い出開放" );
				m_textMeshs[ 0 ].FontSize( 15.0f );
				m_textMeshs[ 0 ].Parent( m_parent );

				// セリフテキスト
				storyStr = string.Format( "思い出が開放されました。\n{0}から確認してみてくださいね。" ,partStr );
				// The dialog line uses partStr before the half suffix is added below, so it names
				// only the prologue or main story part.
				m_textMeshs[ 1 ].SetPositionToNAMesh(
					m_layout.GetMesh( (int)layOut_dialog_ll.txtarea_01 ),
					NATextMesh.AnchorType.LEFT_UP, true );
				m_textMeshs[ 1 ].Draw( storyStr );
				m_textMeshs[ 1 ].FontSize( 13.0f );
				m_textMeshs[ 1 ].Parent( m_parent );

				// Example: a main-story label 3 story gives 本編・後編 and any other main-story label
				// gives 本編・前編; the prologue stays unchanged.
				if( type != COMMDefine.StoryType.Prologue ) {
					partStr = partStr + "・" + ( story.label == 3 ? "後編" : "前編" );
				}

				//内容テキスト
				storyStr = string.Format(	"クリア：\n{0}　読了\n\n開放：\n{1}思い出　{2}" ,
											titleStr ,partStr ,routeStr );
				

				m_textMeshs[ 2 ].SetPositionToNAMesh(
					m_layout.GetMesh( (int)layOut_dialog_ll.txtarea_02 ),
					NATextMesh.AnchorType.LEFT_UP, true );
				m_textMeshs[ 2 ].Draw( storyStr );
				m_textMeshs[ 2 ].FontSize( 13.0f );
				m_textMeshs[ 2 ].Parent( m_parent );

			}

			// NEXTボタンのみ表示する.
			m_layout.GetButton( (int)layOut_dialog_ll.btn_dialog_m0 ).Visible( true );
			m_layout.GetButton( (int)layOut_dialog_ll.btn_dialog_m2 ).Visible( false );
			m_layout.GetButton( (int)layOut_dialog_ll.btn_dialog_m3 ).Visible( false );

			m_layout.GetButton( (int)layOut_dialog_ll.btn_dialog_m0 ).TextDraw( "ＯＫ" );
			m_layout.GetButton( (int)layOut_dialog_ll.btn_dialog_m0 ).TextColor( (int)NAMesh.TextColor.BLACK );

		}

		/// <summary>
		/// Does nothing until DataBase reports the request done; an error code of 0 counts as
		/// success, and any other code takes the error path.
		/// </summary>
		private void waitCommunicate()
		{
			// 通信が完了したかどうか.
			if( DataBase.Inst().IsDone( true ) == true ) {
				//通信結果.
				if( DataBase.Inst().ErrorCode() == 0 ) {			//正常終了.
					updateCache();
					m_result = DialogBase.emResult.Yes;
					m_pahseType = Phase.Nothing;
				} else {																		//エラー.

					//リワード受け取り未になっていないか判定.
					if( NAFileSave.Inst().Menu().menu.ContainsKey( (int)MenuDialog.emMenuList.RewardGet ) == false ){
						// The RewardGet menu entry is added as false only if it is missing, so an
						// existing value stays as it is, and the menu file is saved either way.
						NAFileSave.Inst().Menu().menu.Add( (int)MenuDialog.emMenuList.RewardGet , false );
					}
					NAFileSave.Inst().FileSave( NAFileSave.Type.Menu );

					string msg = DataBase.Inst().ErrorMsg();
					// Only a network failure (-1) replaces the server's message; the "later" text
					// is its campaign form.
					if( DataBase.Inst().ErrorCode() == -1 ) {
						msg = "通信に失敗しました。\n通信状態の良い場所でメニュ\n"
							+ "ー画面の「報酬再受取ボタン\n"
							+ "」を押して受け取ってくださ\n"
							+ "い。";
					}

					if( m_entry_after == true && DataBase.Inst().ErrorCode() == -1 ) {
						msg = "通信に失敗しました。\n後で再度ダイアログが\n表示されます。";
					}

					// The error dialog opens before the bookkeeping below, which runs in the same
					// call.
					CommonDialog.Inst().Open( CommonDialog.emType.OK ,CommonDialog.emSize.Large );
					CommonDialog.Inst().SetTextDirect( "エラー" ,msg );
					m_pahseType		= Phase.ErrorDialogWait;

                    //報酬受け取りに失敗した場合でも、ミッションクリア済みフラグを入れる処理.
                    if (m_isReadEnd == true)
                    {
                        // Adds the mission id to the saved clear list once; if it is already
                        // there, nothing is added or saved.
                        bool enable = true;

                        for (int i = 0; i < NAFileSave.Inst().ClerInfo().Count; i++)
                        {
                            if (m_missionID == NAFileSave.Inst().ClerInfo()[i])
                            {
                                enable = false;
                                break;
                            }
                        }

                        if (enable == true)
                        {
                            NAFileSave.Inst().ClerInfo().Add(m_missionID);
                            NAFileSave.Inst().FileSave(NAFileSave.Type.CLER_INFO);
                        }
                    }

					//キャンペーンボーナスじゃない時.
					if( m_bonusType != BonusType.CampaignBonus ) {
						//ミッションがクリア済みのとき.
						bool isClear = true;
						// isClear stays true only when no ClearInfo already has this mission id,
						// so at most one entry per mission is added here.
						foreach( ClearInfo clear in DataBase.Inst().User().Clear().Values ) {
							if( clear.id == m_missionID ) {
								isClear = false;
								break;
							}
						}

						if( isClear == true ) {
							var clearInfo			= new ClearInfo();
							clearInfo.id			= m_missionID;

							// Earlier claims may have removed entries, so the first unused key from
							// Count up is taken.
							int key = DataBase.Inst().User().Clear().Count;
							// Example: keys 0, 2 and 3 give Count 3; key 3 is taken, so 4 is used.
							while( DataBase.Inst().User().Clear().ContainsKey( key ) ) {
								key++;
							}
							DataBase.Inst().User().Clear().Add( key ,clearInfo );
						}
					}
				}
			}
		}

		private void waitErrorDialog()
		{
			// Drives the common dialog; only a Yes result ends the wait, and any other result
			// keeps polling.
			CommonDialog.Inst().Proc();
			DialogBase.emResult res = CommonDialog.Inst().Result;

			switch( res ) {
				case DialogBase.emResult.Yes :
					CommonDialog.Inst().Close();
					
					if( m_error_hsp == true )	{
						m_error_hsp					= false;
						// After an HSP login error the reward dialog stays open in Wait.
						m_pahseType = Phase.Wait;
						return;
					}

					m_result	= emResult.Yes;
					m_pahseType = Phase.Nothing;
					break;
			}
		}

		///キャッシュの更新
		private void updateCache()
		{
			// Private success path used by waitCommunicate; it expects a reward item and the
			// mission in the cache. Itemtype 8 adds cnt to tryalcnt and then also goes through the
			// item-cache branch below, because the next test singles out only itemtype 7.
			RewardInfo rewardInfo	= DataBase.Inst().Reward().Item();

			if( rewardInfo.item.itemtype == 8	)	{
				UserInfo		user			= DataBase.Inst().User().User();
				user.tryalcnt					+=  rewardInfo.item.cnt;
			}

			if( rewardInfo.item.itemtype == 7 )	{
				UserInfo		user			= DataBase.Inst().User().User();
				if( rewardInfo.item.itemid == 0.ToString() )	{
					NADebug.Log( "ticket:" + rewardInfo.user.ticket );
					user.ticket					= rewardInfo.user.ticket;
				}	else	{
					NADebug.Log( "ticket:" + rewardInfo.user.point );
					user.point					= rewardInfo.user.point;
				}

			} else
			{
				NADebug.Log( "itemtype:" + rewardInfo.item.itemtype );
				NADebug.Log( "itemid:" + rewardInfo.item.itemid );

				if( rewardInfo.update_item_cache == true ) {

					NADebug.Log( "アイテムのキャッシュを更新" );
					// ユーザーを持っているアイテム数を 1 増やす.
					UIUtil.UpdateUserItemCache(
						rewardInfo.item.itemtype ,
						rewardInfo.item.itemid
					);

				} else {
					NADebug.Log( "アイテムのキャッシュを更新をスキップ" );
				}
			}

			// Mission and campaign claims drop the cached mission, its ClearInfo and its saved
			// clear id, as updateCache(int) does; login claims drop the bonus entry.
			if( m_bonusType == BonusType.MissionBonus ||
				m_bonusType == BonusType.CampaignBonus ) {
				//ミッションクリアボーナス
				//ミッションキャッシュ削除.
				DataBase.Inst().User().Mission()[m_missionID].Release();
				DataBase.Inst().User().Mission()[m_missionID] = null;
				DataBase.Inst().User().Mission().Remove( m_missionID );

				//ミッションクリア情報削除.
				ClearDictionary clears = DataBase.Inst().User().Clear();

				if( clears != null ) {
					int removeKey = -1;
					foreach( int key in clears.Keys ) {
						if( clears[key].id == m_missionID ) {
							removeKey = key;
							break;
						}
					}

					if( removeKey != -1 ) {
						clears.Remove( removeKey );
					}
				}

                if (NAFileSave.Inst().ClerInfo().Count > 0)
                {
                    bool enable = false;
                    int removeIndex = 0;
                    for (int i = 0; i < NAFileSave.Inst().ClerInfo().Count; i++)
                    {
                        if (m_missionID == NAFileSave.Inst().ClerInfo()[i])
                        {
                            enable = true;
                            removeIndex = i;
                            break;
                        }
                    }

                    if (enable == true)
                    {
                        NAFileSave.Inst().ClerInfo().RemoveAt(removeIndex);
                        NAFileSave.Inst().FileSave(NAFileSave.Type.CLER_INFO);
                    }
                }
			} else {
				//ログインボーナスの場合:ボーナスキャッシュ削除
				List< LoginInfo > loginInfos = DataBase.Inst().User().Login();
				if( loginInfos[0].list.Count > 0 ) {
					if( loginInfos[0].list.ContainsKey( m_bonusIndex ) ) {
						loginInfos[0].list.Remove( m_bonusIndex );
					}
				}
			}
			
			// 報酬受け取  終了の報告.
			DataBase.Inst().Reward().Release();
		}
		
		/// @brief		トリミングキャラクター
		/// @note  		0{00,01,02,03} 1{10,11,12,13}.
		private void changeCharaTexture( string textureID )
		{
			// Non-numeric ids fall back to 1. Ids of 8 and up draw on img_tme02 after 8 is
			// subtracted, and lower ids draw on img_tme. The cell origin is column * 223, row *
			// 432, with four columns. Example: "6" gives row 1, column 2, origin (446, 432) on
			// img_tme; "9" becomes 1, origin (223, 0) on img_tme02. Width and height keep the
			// mesh's current UV size.
			bool	isFlip			= false;
			Rect	uv				= m_layout.GetMesh( (int)layOut_dialog_ll.img_tme ).UV();

			int		charaNo;
			if( !int.TryParse( textureID ,out charaNo) ) {
				charaNo = 1;
			}

			if( charaNo >= 8	) {			/// 後ろを向いている画像
				isFlip				= true;
				charaNo				-= 8;
			}

			int		row				= charaNo / CHARA_COLUMN_MAX;
			int		column			= charaNo % CHARA_COLUMN_MAX;

			int		posX			= column * CHARA_TEXTURE_RECT_X;

			int		posY			= row * CHARA_TEXTURE_RECT_Y;

			uv.Set( posX ,posY ,uv.width ,uv.height );

			// Afterwards exactly one of the two image meshes is visible, which overrides any
			// visibility set before the call.
			if( isFlip				)	{
				// 切り取られた画像.右
				m_layout.GetMesh( (int)layOut_dialog_ll.img_tme ).Visible( false );
				m_layout.GetMesh( (int)layOut_dialog_ll.img_tme02 ).Visible( true );
				m_layout.GetMesh( (int)layOut_dialog_ll.img_tme02 ).UV( uv );
			}
			else	{
				// 切り取られた画像.左
				m_layout.GetMesh( (int)layOut_dialog_ll.img_tme02 ).Visible( false );
				m_layout.GetMesh( (int)layOut_dialog_ll.img_tme ).Visible( true );
				m_layout.GetMesh( (int)layOut_dialog_ll.img_tme ).UV( uv );
			}
		}
	}
}
