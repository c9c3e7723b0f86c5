/*
 * Runs the in-app purchase dialog for the game's gold currency as a phase machine that Proc
 * advances once per call. Load and IsDone load the layout and run Init, which builds the five
 * gold-amount and five price labels and leaves the dialog closed. Open runs an age check, then
 * fetches the product list and copies the store's prices and amounts onto the labels before
 * showing the dialog. A panel button starts a chain of checks and a login, then the store
 * purchase, then an item-delivery request; on success the chosen amount is added to the cached
 * user silver. Most errors show a CommonDialog and end in ErrorDialogWait, which closes this
 * dialog with a Yes result.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

namespace PrileLin
{
	/// <summary>
	/// 金購入ダイヤログクラス.
	/// </summary>
	public class PurchaseGameMoneyDialog : DialogBase
	{
		/// <summary>
		/// タイプ.
		/// </summary>
		public enum emType
		{
			/// <summary>
			/// Only Open reads this value, and it only changes the explanation text: Shortage shows
			/// a not-enough-gold notice, and any other value shows the plain selection prompt.
			/// </summary>
			Normal,		// 通常時.
			Shortage,	// 金が足りない.                                                                     
			Num,
		};
		
		/// <summary>
		/// タイトルのテキストメッシュ.
		/// </summary>
		NATextMesh m_titleTextMesh;

		/// <summary>
		/// 説明用のテキストメッシュ.
		/// </summary>
		NATextMesh m_explanationTextMesh;

		/// <summary>
		/// タイプ.
		/// </summary>
		emType m_type;

		/// <summary>
		/// 使い回し用テキストボックスリスト.
		/// </summary>
		List<NAMesh> m_gTextBoxs = new List<NAMesh>();

		/// <summary>
		/// 使い回し用のNAMeshの配列(金の数表示).
		/// </summary>
		readonly int[] m_gTextBoxsID = {
			(int)layOut_dialog_silver.txtarea_g_01,
			(int)layOut_dialog_silver.txtarea_g_02,
			(int)layOut_dialog_silver.txtarea_g_03,
			(int)layOut_dialog_silver.txtarea_g_04,
			(int)layOut_dialog_silver.txtarea_g_05
		};

		/// <summary>
		/// 商品説明テキストメッシュのリスト.
		/// </summary>
		List<NATextMesh> m_gTextMeshs = new List<NATextMesh>();

		/// <summary>
		/// 使い回しテキストボックスのメッシュリスト.
		/// </summary>
		List<NAMesh> m_moneyTextBoxs = new List<NAMesh>();

		/// <summary>
		/// 使い回しテキストボックスの配列.
		/// </summary>                             
		readonly int[] m_moneyTextBoxsID = {
			(int)layOut_dialog_silver.txtarea_price_01,
			(int)layOut_dialog_silver.txtarea_price_02,
			(int)layOut_dialog_silver.txtarea_price_03,
			(int)layOut_dialog_silver.txtarea_price_04,
			(int)layOut_dialog_silver.txtarea_price_05
		};

		/// <summary>
		/// 値段表示用のテキストメッシュのリスト.
		/// </summary>
		List<NATextMesh> m_moneyTextMeshs = new List<NATextMesh>();

		/// <summary>
		/// Proc dispatches on this value each frame. The main path is CheckArertView,
		/// StartCommunicate, StartCommunicateWait, PurchaseValidationCommunicateWait and Wait. A
		/// selected product then runs HspReturnLogin, HspReturnWait, PurchaseCommunicateWait,
		/// StartItemDelivery and ItemDeliveryWait. Nothing, HspLogin and Num have no case in Proc,
		/// so they do nothing there.
		/// </summary>
		enum Phase
		{
			Nothing,			// 処理無し.
			Wait,				// 入力待ち.
			StartCommunicate,	// 通信開始.
			StartCommunicateWait,//通信待ち.
			ErrorDialogWait,	// エラーダイヤログ待ち
			HspLogin,			// HSPログイン
			HspReturn,			// 戻り通信開始.
			HspReturnLogin,		//戻りログイン.
			HspReturnWait,		// 戻り通信待ち.
			DialogInit,			// ダイヤログ.
			FadeOutWait,		// フェードアウト待ち.
			PurchaseValidationCommunicateWait,//購入許可の問い合わせの通信待ち
			PurchaseCommunicateWait,  //購入通信待ち.
			StartItemDelivery,        // アイテム配信開始.		
			ItemDeliveryWait,         // アイテム配信結果待ち.	
			CheckArertView,			// CheckArertView.
			Num,
		};

		/// <summary>
		/// 今の操作.
		/// </summary>
		Phase m_phaseType;

		/// <summary>
		/// 選択中のどの購入商品か.
		/// </summary>
		int m_selectedPurchaseIndex;

		/// <summary>
		/// 購入金額リスト
		/// </summary>
		int[] m_gList;

		/// <summary>
		/// 値段のリスト
		/// </summary>
		int[] m_priceList;

		/// <summary>
		/// シーンマネージャー.
		/// </summary>
		MilaLia.SceneMng m_scene;

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public PurchaseGameMoneyDialog( ref MilaLia.SceneMng scene )
		{
			// Gives the parent object held by the base class a name taken from this type, which
			// makes it "PurchaseGameMoneyDialog_parent".
			m_parent.name = typeof(PurchaseGameMoneyDialog).Name + "_parent";
			m_scene = scene;
		}

		/// <summary>
		/// 読み込み.
		/// </summary>
		public override void Load( byte count )
		{
			// All layout loading happens on count 0; any other count does nothing. Loading
			// finishes in IsDone.
			switch( count )
			{
			case 0:
				m_layout = new NALayOut();
				m_layout.FileLoad( "ui/dialog/dialog_silver", OnButton );
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// 読み込み待ち.終わったらTrueを返す.
		/// </summary>
		public override bool IsDone( byte count )
		{
			// The layout is advanced on every poll. The first poll where FileWait reports true
			// runs Init, so GetMesh and GetButton are only used after the file has loaded.
			m_layout.Proc();

			if( m_layout.FileWait() == true )
			{
				Init();
				return( true );
			}
			return( false );
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		public override void Init()
		{
			// レイアウトの初期化.
			base.Init();
			// The layout is attached under m_parent before any text mesh is placed against its
			// meshes.
			m_layout.SetParent( m_parent, 5.0f );
			// テキストメッシュの作成.
			m_titleTextMesh = new NATextMesh();
			m_titleTextMesh.SetPositionToNAMesh( m_layout.GetMesh((int)layOut_dialog_silver.txtarea_title), NATextMesh.AnchorType.CENTER_MID );
			m_titleTextMesh.FontSize( 15.0f );
			m_titleTextMesh.Draw( "金購入" );

			m_explanationTextMesh= new NATextMesh();
			m_explanationTextMesh.SetPositionToNAMesh( m_layout.GetMesh((int)layOut_dialog_silver.txtarea_txt), NATextMesh.AnchorType.CENTER_MID );
			m_explanationTextMesh.Align( (int)NATextMesh.emAlign.Center );
			m_explanationTextMesh.FontSize( 12.0f );
			m_explanationTextMesh.Draw( "購入したい金を選んでください。" );

			// 所持金表示.
			UserInfo userInfo = DataBase.Inst().User().User();
			// Shows the user's current silver on its button. Open redraws it, because the balance
			// can change after Init, for example through updateCache.
			NAButton silverButton = m_layout.GetButton( (int)layOut_dialog_silver.btn_silver );
			silverButton.TextDraw( userInfo.silver.ToString() );
			silverButton.TextColor( (int)NAFont.Color0.Brown );
			silverButton.ButtonType( (int)NAButton.emType.Effect );
			silverButton.SetValid( true );

			m_layout.GetButton((int)layOut_dialog_silver.btn_dialog_close).TextDraw( "とじる" );
			m_layout.GetButton((int)layOut_dialog_silver.btn_dialog_close).TextColor( (int)NAFont.Color0.Brown );
			m_layout.GetButton((int)layOut_dialog_silver.btn_dialog_info).TextDraw( "特定商取引法\nの表記" );
			m_layout.GetButton((int)layOut_dialog_silver.btn_dialog_info).TextColor( (int)NAFont.Color0.Brown );
			m_layout.GetButton((int)layOut_dialog_silver.btn_dialog_info).TextFontSize( 6.4f );
			m_layout.GetButton((int)layOut_dialog_silver.btn_dialog_info_01).TextDraw( "資金決済法\nに基づく表示" );
			m_layout.GetButton((int)layOut_dialog_silver.btn_dialog_info_01).TextColor( (int)NAFont.Color0.Brown );
			m_layout.GetButton((int)layOut_dialog_silver.btn_dialog_info_01).TextFontSize( 6.4f );

			// Both panel loops index these arrays with i from 0 to 4, so PRICE_LIST must hold at
			// least five entries. Each list is a copy, because the store's values replace them.
			m_gList = (int[])COMMDefine.PRICE_LIST.Clone();
			// 各パネルのパーツの初期化.
			for(int i = 0; i < m_gTextBoxsID.Length; i++)
			{
				// テキストボックス.
				m_gTextBoxs.Add( m_layout.GetMesh( m_gTextBoxsID[i] ) );
				// The layout's own box is hidden, and only the text mesh anchored at its centre
				// shows the amount. Slot i here lines up with purchase index i in OnButton and
				// updateCache.
				m_gTextBoxs[i].Visible( false );
				// 金表示テキストメッシュ.
				NATextMesh gTextMesh = new NATextMesh();
				gTextMesh.SetPositionToNAMesh( m_gTextBoxs[i], NATextMesh.AnchorType.CENTER_MID );
				// Until the store answers, the label shows the PRICE_LIST value with the "金"
				// suffix. For example, an entry of 100 is drawn as "100金".
				gTextMesh.Draw( m_gList[i].ToString() + "金" );
				gTextMesh.Parent( base.m_parent );
				m_gTextMeshs.Add( gTextMesh );
			}
		
			// 各値段パネル等のパーツの初期化.
			m_priceList = (int[])COMMDefine.PRICE_LIST.Clone();
			// The price panels use the same pattern as the gold panels, with five slots indexed in
			// the same order.
			for(int i = 0; i < m_moneyTextBoxsID.Length; i++)
			{
				// テキストボックス.
				m_moneyTextBoxs.Add( m_layout.GetMesh( m_moneyTextBoxsID[i] ) );
				m_moneyTextBoxs[i].Visible( false );
				// 値段表示テキストメッシュ.
				NATextMesh moneyTextMesh = new NATextMesh();
				moneyTextMesh.SetPositionToNAMesh( m_moneyTextBoxs[i], NATextMesh.AnchorType.CENTER_MID );
				// Prices are drawn with a yen sign in front, so 120 becomes "¥120".
				// waitPurchaseValidationCommunicate redraws them with store values.
				moneyTextMesh.Draw( "¥" + m_priceList[i].ToString() );
				moneyTextMesh.Parent( base.m_parent );
				m_moneyTextMeshs.Add( moneyTextMesh );
			}

			// 閉じた状態で初期化する.
			Close();
		}

		/// <summary>
		/// 開放.
		/// </summary>
		public override void Release()
		{
			// The base release runs first; then each text mesh this class created is released. The
			// mesh lists are only cleared, because those meshes come from the layout. After this,
			// every list field is null, so Init cannot be run again on the same instance.
			base.Release();

			// テキストメッシュの開放.
			if( m_titleTextMesh != null )
			{
				m_titleTextMesh.Release();
				m_titleTextMesh = null;
			}
			
			// 説明用のテキストメッシュの開放.
			if( m_explanationTextMesh != null )
			{
				m_explanationTextMesh.Release();
				m_explanationTextMesh = null;
			}

			// Entries are nulled one by one before Clear, and the null checks let Release run
			// safely a second time.
			if( m_gTextMeshs != null )
			{
				for(int i = 0; i < m_gTextMeshs.Count; i++)
				{
					if( m_gTextMeshs[i] != null )
					{
						m_gTextMeshs[i].Release();
						m_gTextMeshs[i] = null;
					}
				}
				m_gTextMeshs.Clear();
				m_gTextMeshs = null;
			}
			if( m_gTextBoxs != null )
			{
				m_gTextBoxs.Clear();
				m_gTextBoxs = null;
			}
			if( m_moneyTextMeshs != null )
			{
				for(int i = 0; i < m_moneyTextMeshs.Count; i++)
				{
					if( m_moneyTextMeshs[i] != null )
					{
						m_moneyTextMeshs[i].Release();
						m_moneyTextMeshs[i] = null;
					}
				}
				m_moneyTextMeshs.Clear();
				m_moneyTextMeshs = null;
			}
			if( m_moneyTextBoxs != null )
			{
				m_moneyTextBoxs.Clear();
				m_moneyTextBoxs = null;
			}
		}

		/// <summary>
		/// 更新.
		/// </summary>
		public override void Proc()
		{
			base.Proc();
			// Phases without a case here, such as Nothing, leave the dialog idle. Only Wait passes
			// input to the layout, so buttons respond only while the dialog is waiting.
			switch( m_phaseType )
			{
			// The layout's Proc is what fires OnButton through the callback given to FileLoad in
			// Load.
			case Phase.Wait:
				if( m_layout != null )
				{
					m_layout.Proc();
				}
				break;
			case Phase.StartCommunicate:
				startCommunicate();
				break;
			case Phase.StartCommunicateWait:
				waitCommunicate();
				break;
			case Phase.ErrorDialogWait:
				waitErrorDialog();
				break;
			case Phase.HspReturn:
				HspReturn();
				break;
			case Phase.HspReturnLogin:
				HspReturnLogin();
				break;
			case Phase.HspReturnWait:
				HspReturnWait();
				break;
			case Phase.DialogInit:
				DialogAppInit();
				break;
			case Phase.FadeOutWait:
				FadeOutWait();
				break;
			case Phase.PurchaseValidationCommunicateWait:
				waitPurchaseValidationCommunicate();
				break;
			case Phase.PurchaseCommunicateWait:
				waitPurchaseCommunicate();
				break;
			case Phase.StartItemDelivery:
				itemDeliveryCommunicateStart();
				break;
			case Phase.ItemDeliveryWait:
				waitCommunicateDelivery();
				break;
			case Phase.CheckArertView:
				CheckArertView();
				break;
			}
		}

		/// <summary>
		/// ボタンが押された時の処理.
		/// </summary>
		protected override void OnButton( NAButton button )
		{
			base.OnButton( button );

			// The button's integer var is kept in m_id, the same id space as the layout enum
			// values used in the cases below.
			m_id = button.GetVarInt();
			
			switch( m_id )
			{
			case (int)layOut_dialog_silver.btn_dialog_close:		//とじる.
				m_result = emResult.Yes;
				CommonSE.Inst().Play(CommonSE.SE_TYPE.SE005);
				break;
			default:
				CommonSE.Inst().Play(CommonSE.SE_TYPE.SE001);
				switch( m_id )
				{
				// Button ids 27 to 31 map in order to purchase indices 0 to 4. That index then
				// picks the product in CheckSNO and the amount in updateCache. HspReturn is called
				// at once instead of waiting for the next Proc.
				case 27:	//金購入_小.
					m_selectedPurchaseIndex = 0;
					HspReturn();
					break;
				case 28:	//金購入_中.
					m_selectedPurchaseIndex = 1;
					HspReturn();
					break;
				case 29:	//金購入_大.
					m_selectedPurchaseIndex = 2;
					HspReturn();
					break;
				case 30:	//金購入_特大.
					m_selectedPurchaseIndex = 3;
					HspReturn();
					break;
				case 31:	//金購入_激大.
					m_selectedPurchaseIndex = 4;
					HspReturn();
					break;
				case (int)layOut_dialog_silver.btn_dialog_info:		//特定商取引法の表記.
					// Each of the two info buttons opens an external page in a web view; neither
					// one changes the phase.
					NAHsp.WebView( "http://static.portal.example/anipani/help/legal.html" );
					break;
				case (int)layOut_dialog_silver.btn_dialog_info_01:		//資金決済法に基づく表示.
					NAHsp.WebView( "http://hsp.touch.portal.example/help/disp/index.nhn?bbsid=2028&docid=8679197" );
					break;
				}
				break;
			}
		}

		/// <summary>
		/// 閉じる操作.
		/// </summary>
		public override void Close()
		{
			// The fetched product data is released on every close, including the one at the end of
			// Init. Open therefore always fetches products again before the dialog is shown.
			DataBase.Inst().Product().Release();
			base.Close();
		}

		/// <summary>
		/// 開く操作.
		/// </summary>
		public void Open( emType type = emType.Normal )
		{
			// The result and the last button id are reset so that callers do not see values from
			// an earlier opening.
			m_result = emResult.None;
			m_type = type;
			m_id = -1;

			UserInfo userInfo = DataBase.Inst().User().User();

			NAButton silverButton = m_layout.GetButton( (int)layOut_dialog_silver.btn_silver );
			silverButton.TextDraw( userInfo.silver.ToString() );
			silverButton.SetValid( true );

			if( m_type == emType.Shortage )
			{
				m_explanationTextMesh.Align( (int)NATextMesh.emAlign.Center );
				m_explanationTextMesh.Draw( "金が不足しています。購入してください。\n（未成年者の方は、購入前に保護者の許可を得てください。）" );
			}
			else
			{
				m_explanationTextMesh.Draw( "購入したい金を選んでください。" );
			}

			// Starts the age check and then polls for its outcome in CheckArertView; the dialog
			// itself is not opened until the prices arrive.
			NAHsp.AlertView();
			m_phaseType = Phase.CheckArertView;
		}

		private void CheckArertView()
		{
			// The requirement is read every frame, but it is only acted on once IS_CHECKEND_AGE is
			// set.
			HSPUtil.HSPAgeRequirement ageRequirement = NAHsp.AgeReuirement();
			if( NAHsp.IS_CHECKEND_AGE == true )
			{
				//この処理をしないと、引き継ぐ前の画面に戻ってしまう.
				NAHsp.IS_CHECKEND_AGE = false;

				UnityEngine.Debug.Log("ageRequirement:" + ageRequirement);
				// A Stop result closes the dialog with Yes and never shows the purchase screen.
				// Any other result goes on to fetch products.
				if( ageRequirement == HSPUtil.HSPAgeRequirement.Stop )
				{
					m_result = emResult.Yes;
					m_phaseType = Phase.Wait;
					Close();
				}
				else
				{
		
					m_phaseType = Phase.StartCommunicate;
				}
			}
		}

		// 通信開始.
		private void startCommunicate()
		{
			// Queues product command 0 and starts the Product access. waitCommunicate then polls
			// for completion.
			DataBase.Inst().Product().Command( 0 );
			DataBase.Inst().Access( DataBase.Type.Product );
			m_phaseType = Phase.StartCommunicateWait;
		}

		// 通信待ち.
		private void waitCommunicate()
		{
			// An error code of -1 replaces the server message with a generic communication-failure
			// text. Any other non-zero code shows the server's own message.
			if( DataBase.Inst().IsDone(true) == true )
			{
				if( DataBase.Inst().ErrorCode() == 0 )
				{
					//ローディング表示
					Loading.Inst().ON( true, true, false );

					startPurchaseCommunicate();
				}
				else
				{
					string msg = DataBase.Inst().ErrorMsg();
					if( DataBase.Inst().ErrorCode() == -1 )
					{
						msg = "通信に失敗しました。";
					}
					CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Large);
					CommonDialog.Inst().SetText( "エラー", msg );
					m_phaseType = Phase.ErrorDialogWait;
				}
			}
		}

		//ストアへ購入可否の通信.
		private void startPurchaseCommunicate()
		{
			// The product fetch has already finished, so this only moves on; the next Proc copies
			// the fetched prices.
			m_phaseType = Phase.PurchaseValidationCommunicateWait;
		}

		// エラーダイヤログ処理待ち.
		private void waitErrorDialog()
		{
			CommonDialog.Inst().Proc();
			// Only a Yes from the common dialog closes it and this dialog with a Yes result. Any
			// other result keeps polling.
			switch( CommonDialog.Inst().Result )
			{
			case emResult.Yes:
				CommonDialog.Inst().Close();
				
				m_result = emResult.Yes;
				Close();
				break;
			case emResult.No:
				break;
			}
		}

		//購入有無通信待ち.
		private void waitPurchaseValidationCommunicate()
		{
			// Hides the loading indicator that waitCommunicate turned on.
			Loading.Inst().OFF();

			// Store prices and gold amounts are copied by position. If the store returns fewer
			// products than m_priceList holds, the later slots keep their earlier value and a log
			// line is written.
			List<int> priceList = DataBase.Inst().Product().PriceList();
			List<int> gList = DataBase.Inst().Product().GList();
			for(int i = 0; i < m_priceList.Length; i++)
			{
				if( priceList.Count > i )
				{
					m_priceList[i] = priceList[i];
					m_gList[i] = gList[i];
				}
				else
				{
					NADebug.Log("price_index is over");
				}
			}
			
			// 商品説明用のテキストメッシュの書き換え.
			for(int i = 0; i < m_gTextMeshs.Count; i++)
			{
				// Every label is redrawn from the arrays, so slots the store did not fill still
				// show their PRICE_LIST values.
				m_gTextMeshs[i].Draw( m_gList[i].ToString() + "金" );
			}

			// ストアから取得した値段のテキストメッシュの書き換え.
			for(int i = 0; i < m_moneyTextMeshs.Count; i++)
			{
				m_moneyTextMeshs[i].Draw( "¥" + m_priceList[i].ToString() );
			}
			// Suppresses the base class's sound effect for this open before the dialog is shown.
			m_stop_se = true;
			base.Open();	//ダイヤログを開く.
			m_phaseType = Phase.Wait;
		}

		//購入通信待ち.
		private void waitPurchaseCommunicate()
		{
			// Both states are polled each frame. While neither matches a branch below, the phase
			// stays the same and polling goes on.
			NAHspPaymentController.emPurchaseState purchase_state = NAHspPaymentController.GetPurchaseState();
			NAHspPaymentController.emDeliveryState delivery_state = NAHspPaymentController.GetDeliveryState();
			
			// Delivery is started only when both the purchase and the delivery state report
			// success. A failure in either one shows the purchase-failed message.
			if( purchase_state == NAHspPaymentController.emPurchaseState.Success &&
				delivery_state == NAHspPaymentController.emDeliveryState.Success )
			{
				m_phaseType = Phase.StartItemDelivery;
			}
			else if( purchase_state == NAHspPaymentController.emPurchaseState.notloggedin )
			{
				//エラー.
				CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Large);
				CommonDialog.Inst().SetText( "エラー", "ストアに接続できませんでした。\nストアのアカウントをご確認ください。" );
				m_phaseType = Phase.ErrorDialogWait;
			}
			else if( purchase_state == NAHspPaymentController.emPurchaseState.Failure ||
					delivery_state == NAHspPaymentController.emDeliveryState.Failure )
			{
				//エラー.
				CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Large);
				CommonDialog.Inst().SetText( "エラー", "購入に失敗しました。" );
				m_phaseType = Phase.ErrorDialogWait;
			}
			else if( purchase_state == NAHspPaymentController.emPurchaseState.Cancel )
			{
				// A cancelled purchase goes back to Wait with the dialog still open, so the user
				// can choose again.
				m_phaseType = Phase.Wait;
			} 
			else if (purchase_state == NAHspPaymentController.emPurchaseState.deferred) 
			{
				//エラー.
				CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Large);
				CommonDialog.Inst().SetText( "エラー", "親の承認待ちです。" );
				m_phaseType = Phase.ErrorDialogWait;
			} else if (purchase_state == NAHspPaymentController.emPurchaseState.duplicated) 
			{
				//エラー.
				CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Large);
				CommonDialog.Inst().SetText( "エラー", "既に親へ購入申請しています。" );
				m_phaseType = Phase.ErrorDialogWait;
			}
		}

		//アイテム配信開始.
		void itemDeliveryCommunicateStart()
		{
			// The store's transaction id is sent with the ItemDelivery command, so the server
			// request refers to this purchase.
			DataBase.Inst().ItemDelivery().Command( NAHspPaymentController.GetTransactionId() );
			DataBase.Inst().Access( DataBase.Type.ItemDelivery );
			m_phaseType = Phase.ItemDeliveryWait;
		}

		//アイテム配信待ち.
		void waitCommunicateDelivery()
		{
			if( DataBase.Inst().IsDone(true) == true )
			{
				if( DataBase.Inst().ErrorCode() == 0 )
				{
					// The local cache is updated only after the server reports error code 0.
					// m_result Yes then tells the caller that the purchase finished.
					updateCache();
					m_result = emResult.Yes;
					m_phaseType = Phase.Wait;
				}
				else
				{
					CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Large);
					CommonDialog.Inst().SetText( "エラー", "通信に失敗しました。" );
					m_phaseType = Phase.ErrorDialogWait;
				}
			}
		}

		//選択した金額での更新.
		private void updateCache()
		{
			// Indices 0 to 4 pick the matching m_gList entry, which holds the store amount if one
			// was copied. Any other index leaves cnt at 0, so silver does not change.
			int cnt = 0;
			switch( m_selectedPurchaseIndex )
			{
			case 0:
				cnt = m_gList[0];
				break;
			case 1:
				cnt = m_gList[1];
				break;
			case 2:
				cnt = m_gList[2];
				break;
			case 3:
				cnt = m_gList[3];
				break;
			case 4:
				cnt = m_gList[4];
				break;
			}
			// For example, with 300 silver and a slot amount of 100, the cached balance becomes
			// 400. Only the in-memory user record is changed here.
			DataBase.Inst().User().User().silver += cnt;
		}

		void HspReturn()
		{
			ProdsellctrlMst prodsellctrlmst = DataBase.Inst().Master().Prodsell();
			
			// A flg of 0 in the sales-control master blocks purchases and shows its msg with no
			// title.
			if( prodsellctrlmst.flg == 0 )
			{
				CommonDialog.Inst().Open( CommonDialog.emType.OK, CommonDialog.emSize.Small );
				CommonDialog.Inst().SetText( string.Empty, prodsellctrlmst.msg);
				m_phaseType = Phase.ErrorDialogWait;
				return ;
			}
			
			// The maintenance check runs after the sales flag, and either check stops the flow
			// before any login.
			if( NAHsp.isMainte() == true )
			{
				//エラー.
				CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Large);
				CommonDialog.Inst().SetText( "エラー", "メンテナンス中です。" );
				m_phaseType = Phase.ErrorDialogWait;
				return ;
			}

			m_phaseType = Phase.HspReturnLogin;
		}
		
		void HspReturnLogin()
		{
			//ローディング表示
			Loading.Inst().ON( true, true, false );

			// Turns on the loading indicator and starts the login; HspReturnWait polls for the
			// outcome.
			NAHsp.Login( false );
						
			m_phaseType = Phase.HspReturnWait;
		}
		
		void HspReturnWait()
		{
			// LoginFlg marks that the login attempt has finished, and LoginSuccessFlg(true) then
			// tells success from failure.
			if( NAHsp.LoginFlg() == true )
			{
				//ローディング非表示
				Loading.Inst().OFF();

				if( NAHsp.LoginSuccessFlg( true ) == true )
				{
					CheckSNO();
				}
				else
				{
					//エラー.
					CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Large);
					CommonDialog.Inst().SetText( "エラー", "通信に失敗しました。" );
					m_phaseType = Phase.ErrorDialogWait;
				}
			}
		}
		
		void CheckSNO()
		{
			// If the member number differs from the stored one, the delete flag is set and the app
			// restarts through DialogInit instead of going on with the purchase.
			if( GameState.GetBeforeSno() != NAHsp.GetMemberNo() )
			{
				GameState.SetAllDeleteFlag(true);
				
				CommonDialog.Inst().Open( CommonDialog.emType.OK, CommonDialog.emSize.Small );
				CommonDialog.Inst().SetText( "アカウントが初期化\nされました。\nアプリを再起動します" );
				m_phaseType = Phase.DialogInit;
				
				NADebug.Log("SNO更新有り");
			}
			else
			{
				// The product is taken from the fetched DataList by the selected index, so the
				// list must still hold that entry from the fetch in Open.
				NAHspPaymentController.ProductPurchase( DataBase.Inst().Product().DataList()[m_selectedPurchaseIndex], NAHsp.GetMemberNo(), "" );
				m_phaseType = Phase.PurchaseCommunicateWait;
				
				NADebug.Log("SNO更新無し");
			}
		}
		
		void DialogAppInit()
		{
			CommonDialog.Inst().Proc();
			if( CommonDialog.Inst().Result == emResult.Yes )
			{
				CommonDialog.Inst().Close();
				
				// After the restart notice is confirmed, a fade-out starts, and FadeOutWait
				// changes to SceneAppInit.
				m_scene.Fade.FadeOut( 0 );
				m_phaseType = Phase.FadeOutWait;
			}
		}
		
		void FadeOutWait()
		{
			// The scene change is requested on each poll for which EndFlg returns false.
			if( m_scene.Fade.EndFlg() == false )
			{
				m_scene.ChangeScene( new MilaLia.SceneAppInit( m_scene ) );
			}
		}
	}
}
