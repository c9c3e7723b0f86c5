/*
 * Lets the player type a transfer code on the touch keyboard and submit it through NAHsp. Proc
 * dispatches on m_proc_type: Wait runs the layout, KeyBoad polls the keyboard and validates its
 * text into m_code, TransferKeyWait polls the HSP request, and CommonDialog waits for OK on a
 * message. Every message returns to Wait when it is closed. A successful transfer sets m_result to
 * Yes, closes the dialog and is reported by transfer_success.
 */
using UnityEngine;

namespace PrileLin{
	public class TransferDialog : DialogBase {

		private enum ProcType{
			Wait		= 0,//更新処理中.
			KeyBoad		= 1,//キーボード入力.
			TransferKeyWait	= 2,//HSP:引継ぎコード認証待ち.
			CommonDialog= 3,//コモンダイアログ表示中.
		};


		/// <summary>
		/// Longest accepted code: 8 characters pass, 9 or more are rejected.
		/// </summary>
		const int TRANSFER_SEND_MAX			= 8;


		string									m_code				= string.Empty;
		TouchScreenKeyboard						m_keyboard			= null;

		NATextMesh								m_titleTextMesh		= null;

		/// <summary>
		/// Set only after NAHsp reports success, and cleared when a new code is sent.
		/// </summary>
		private bool 							m_transfer_success	= false;

		private ProcType 						m_proc_type 		= ProcType.Wait;

		//-----------------------------------------------------------
		//			
		/// @brief  コンストラクタ
		/// @param  None.
		/// @retval None.
		//
		//-----------------------------------------------------------
		public TransferDialog()
		{
			// m_parent has to exist already, since it is named here at construction.
			m_parent.name			= typeof(TransferDialog).Name + "_parent";
		}

		public override void Load( byte count )
		{
			m_layout		= new NALayOut();
			m_layout.FileLoad( "ui/dialog/dialog_transfer", OnButton ,false );
		}

		public override bool IsDone( byte count )
		{
			m_layout.Proc();
			return m_layout.FileWait();
		}

		public override void Init()
		{
			// 引継ぎコード
			m_code						= string.Empty;

			base.Init();

			m_layout.SetParent( m_parent ,5.0f );

			m_layout.GetButton( (int)layOut_dialog_transfer.btn_dialog_m0 ).TextDraw( "とじる" );
			m_layout.GetButton( (int)layOut_dialog_transfer.btn_dialog_m0 ).TextColor( 0 );

			SetEntryText();

			// The title mesh is built once; later Init calls reuse it and only reset its size and
			// text.
			if  ( m_titleTextMesh == null ) {
				m_titleTextMesh	= new NATextMesh();
				m_titleTextMesh.Anchor(  ( int )NATextMesh.Anchor_Type.LEFT );
				m_titleTextMesh.SetPositionToNAMesh(
					m_layout.GetMesh( (int)layOut_dialog_transfer.txtbox_title ),
					NATextMesh.AnchorType.CENTER_MID ,true );
				m_titleTextMesh.FontSize( 15.0f );
			}

			// テキスト.
			m_titleTextMesh.FontSize( 15.0f );	// サイズリセット.
			m_titleTextMesh.Draw( "引継ぎコードを入力" );

			m_layout.GetButton( (int)layOut_dialog_transfer.txtbox_btn_m ).TextDraw( m_code );
			m_layout.GetButton( (int)layOut_dialog_transfer.txtbox_btn_m ).setAnchor( NATextMesh.AnchorType.LEFT_MID );
			m_layout.GetButton( (int)layOut_dialog_transfer.txtbox_btn_m ).TextFontSize( 15.0f );
			m_layout.GetButton( (int)layOut_dialog_transfer.txtbox_btn_m ).SetTextOffset( new Vector2( 15.0f ,0.0f ) );

			// Starts hidden until Open.
			Close();
		}

		/// Open時の初期化処理.
		private void Open_Init()
		{
			// Each Open discards the previous code and empties the input box.
			m_code = string.Empty;
			m_layout.GetButton( (int)layOut_dialog_transfer.txtbox_btn_m ).SetValid( false );
			m_layout.GetButton( (int)layOut_dialog_transfer.txtbox_btn_m ).TextDraw( m_code );
			SetEntryText();
		}

		public override void Release()
		{
			base.Release();
			// Base cleanup runs first; for the keyboard only the reference is dropped.
			if( m_titleTextMesh != null ) {
				m_titleTextMesh.Release();
				m_titleTextMesh	= null;
			}

			if( m_keyboard != null ) {
				m_keyboard		= null;
			}
		}

		/// @brief		更新処理.
		/// @note  		常時呼ばれます.
		public override void Proc()
		{
			switch( m_proc_type ) {
				case ProcType.Wait :
					WaitProc();
					break;

				case ProcType.KeyBoad :			//HSP ： キーボード入力待ち.
					AddressInputWait();
					break;
				case ProcType.TransferKeyWait :		//HSP :　引継ぎコード認証完了待ち.
					TransferKeyWait();
					break;
				case ProcType.CommonDialog :	//コモンダイアログ表示中.
					CoomonDialogWait();
					break;
			}
		}

		private void WaitProc()
		{
			if( m_layout != null ) {
				m_layout.Proc();
			}
			base.Proc();
		}

		private bool isOneByteChar( string str )
		{
			// UTF-8 uses one byte per character only for U+0000 to U+007F, so equal lengths mean
			// every character is ASCII. Example: "ab12" is 4 bytes for 4 characters, giving true;
			// "aé" is 3 bytes for 2 characters, giving false.
			byte[] dst		= System.Text.Encoding.UTF8.GetBytes( str );
			if( dst.Length == str.Length	)	{	return true;	}
			return false;
		}

		///引継ぎコードの入力待ち
		private void AddressInputWait()
		{
			// Runs once the keyboard is done or dismissed; each check below shows a message and
			// returns, leaving m_code and the input box unchanged.
			if( m_keyboard.done == true ||
				m_keyboard.active == false ) {
				m_keyboard.active = false;

				if( m_keyboard.text.Length > TRANSFER_SEND_MAX		)	{	///文字列の長さ判定.
					CommonDialog.Inst().Open( CommonDialog.emType.OK ,CommonDialog.emSize.Small );
					CommonDialog.Inst().SetText( "入力された引継ぎコードは\n送信できません。" );
					m_proc_type = ProcType.CommonDialog;

					return;
				}

				// A true result from NAUtil.Is_PrintStr on the UTF-8 bytes counts as invalid
				// input.
				if( NAUtil.Is_PrintStr( System.Text.Encoding.UTF8.GetBytes( m_keyboard.text ) ) )	{
					CommonDialog.Inst().Open( CommonDialog.emType.OK ,CommonDialog.emSize.Small );
					CommonDialog.Inst().SetText( "無効な文字列が含まれています。" );
					m_proc_type = ProcType.CommonDialog;

					return;
				}

				if( !isOneByteChar( m_keyboard.text )	)	{	//1バイト文字判別.
					CommonDialog.Inst().Open( CommonDialog.emType.OK ,CommonDialog.emSize.Small );
					CommonDialog.Inst().SetText( "無効な文字列が含まれています。" );
					m_proc_type = ProcType.CommonDialog;

					return;
				}

				m_code = m_keyboard.text;
				// Empty input clears the box instead of drawing an empty string.
				if( m_code.Length > 0 ) {
					m_layout.GetButton( (int)layOut_dialog_transfer.txtbox_btn_m ).TextDraw( m_code );
					m_layout.GetButton( (int)layOut_dialog_transfer.txtbox_btn_m ).setAnchor( NATextMesh.AnchorType.LEFT_MID );
					m_layout.GetButton( (int)layOut_dialog_transfer.txtbox_btn_m ).TextFontSize( 15.0f );
					m_layout.GetButton( (int)layOut_dialog_transfer.txtbox_btn_m ).SetTextOffset( new Vector2( 15.0f ,0.0f ) );
				} else {
					m_layout.GetButton( (int)layOut_dialog_transfer.txtbox_btn_m ).TextClear();
				}


				m_proc_type = ProcType.Wait;
			}
		}

		/// HSPの認証処理完了待ち
		private void TransferKeyWait()
		{
			// Polls until the HSP request stops; the loading overlay turned on in OnButton is
			// removed either way.
			if( NAHsp.TransferKeyProgress() == false )
			{
				Loading.Inst().OFF();
				if( NAHsp.TransferKeySuccess() == true )
				{
					m_transfer_success	= true;
					m_result			= emResult.Yes;
					Close();
				}
				else
				{
					CommonDialog.Inst().Open( CommonDialog.emType.OK ,CommonDialog.emSize.Small );
					// The failure text comes from NAHsp, and closing it returns to Wait so the
					// code can be edited and sent again.
					CommonDialog.Inst().SetText( NAHsp.TransferKeyResult() );
					m_proc_type		= ProcType.CommonDialog;
				}
			}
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
			// Base handling runs first, then the button id is stored in m_id for the dispatch
			// below.
			base.OnButton( button );

			m_id			= button.GetVarInt();

			//押したボタンに応じてSEを再生する.
			if( m_id == (int)layOut_dialog_transfer.btn_dialog_m0 ) {		//とじるボタン
				// SEを再生する.
				CommonSE.Inst().Play( CommonSE.SE_TYPE.SE005 );
			} else {				//引継ぎボタン.
				// SEを再生する.
				CommonSE.Inst().Play( CommonSE.SE_TYPE.SE001 );
			}

			switch( m_id ) {
				case (int)layOut_dialog_transfer.btn_dialog_m0 :		///閉じるボタン
					m_result		= emResult.Yes;

					Close();
					break;
				case (int)layOut_dialog_transfer.txtbox_btn_m :		///キーボード起動ボタン
					// The keyboard opens with the current code prefilled, and Proc polls it in the
					// KeyBoad phase.
					m_keyboard		= TouchScreenKeyboard.Open( m_code ,TouchScreenKeyboardType.Default );
					m_proc_type		= ProcType.KeyBoad;
					break;
				case (int)layOut_dialog_transfer.btn_dialog_m3 :		///引継ぎを実施するボタン
					// An empty code shows a prompt instead of contacting HSP.
					if( m_code != null && m_code.Length > 0	 ) {
						m_transfer_success		= false;

						// HSPと通信.
						NAHsp.TransferKey( m_code );
						Loading.Inst().ON( true ,true ,false );

						m_proc_type = ProcType.TransferKeyWait;
					} else {

						CommonDialog.Inst().Open( CommonDialog.emType.OK ,CommonDialog.emSize.Small );
						CommonDialog.Inst().SetText( "入力フォームに引継ぎコードを\n入力してから登録してください。" );
						m_proc_type = ProcType.CommonDialog;
					}
					break;
			}
		}

		private void CoomonDialogWait()
		{
			CommonDialog.Inst().Proc();
			DialogBase.emResult	reslut = CommonDialog.Inst().Result;

			// CommonDialogの終了チェック.
			if( reslut == emResult.Yes ) {
				// Only a Yes result closes the message and resumes Wait.
				CommonDialog.Inst().Close();

				m_proc_type = ProcType.Wait;
			}
		}

		///入力エリアと引継ぎを実施するボタンのテキスト設定
		private void SetEntryText()
		{
			// Shared by Init and Open_Init: empties the input box and labels the transfer button.
			m_layout.GetButton( (int)layOut_dialog_transfer.txtbox_btn_m ).TextClear();

			m_layout.GetButton( (int)layOut_dialog_transfer.btn_dialog_m3 ).TextDraw( "データの引継ぎをする" );
			m_layout.GetButton( (int)layOut_dialog_transfer.btn_dialog_m3 ).TextFontSize( 8.0f );
			m_layout.GetButton( (int)layOut_dialog_transfer.btn_dialog_m3 ).TextColor( 0 );
			m_layout.GetButton( (int)layOut_dialog_transfer.btn_dialog_m3 ).TextAlign( (int)NATextMesh.Alignment_Type.CENTER );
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

		/// <summary>
		/// The phase and code are reset before base.Open so no state from an earlier use remains.
		/// </summary>
		public override void Open()
		{
			// 状態初期化処理.
			m_proc_type = ProcType.Wait;
			Open_Init();

			// 別の効果音再生するため、CommonDialogの再生を止める.
			m_stop_se		= true;

			base.Open();
		}

		/// <summary>
		/// Reports whether the last code sent was accepted; it is reset only when a new code is
		/// sent.
		/// </summary>
		public bool transfer_success()
		{
			return m_transfer_success;
		}
	}
}
