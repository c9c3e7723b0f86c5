/*
 * A debug scene that picks a script by character, kind, number, part and type, then starts it.
 * Load and IsDone run four counted steps: login, master and user database access, then common BGM.
 * After each database step that ends without error, IsDone asks the scene for one more load; on an
 * error it flags a login error instead. Init builds the labels and buttons only at load count 3,
 * then m_mainFunc runs fade in, then button polling, and the confirm button leads to fade out and
 * a change to ScriptStart. Each button press redraws the scene ID and writes the chosen file ID
 * and position into GameState and the save data.
 */
using System;
using UnityEngine;
using PrileLin;

namespace MilaLia
{
	public class TestScript : Scene
	{
		/// <summary>
		/// Indices 0 to 9 form left/right pairs for the five selection fields, and index 10 is the
		/// confirm button. These indices are the values OnButton switches on.
		/// </summary>
		private string[] ButtonName = new string[]{"←", "→", "←", "→", "←", "→", "←", "→", "←", "→", "決定"};
		//ファイルIDテーブル
		private System.Collections.Generic.Dictionary<string, string> TypeTable = new System.Collections.Generic.Dictionary<string, string>(){
			//op miroku panel
			{"GRPPRL", "GJ_ST00000"},
			//chapter1
			{"GRPHON", "GJ_ST01000"},
			{"YKRHON", "GJ_ST01010"},
			{"AOIHON", "GJ_ST01020"},
			{"RKJHON", "GJ_ST01030"},
			{"TKYHON", "GJ_ST01040"},
			{"YUGHON", "GJ_ST01050"},
			{"TTJHON", "GJ_ST01060"},
			//particular
			{"YMTMIN", "GJ_ST05000"},
			{"NRKZAOMIN", "GJ_ST05010"},
			{"YUFKNGMIN", "GJ_ST05020"},
			{"STKMIN", "GJ_ST05030"},
			{"GRPMIN", "GJ_ST05040"},
			//bangai
			{"GRPBAN01", "GJ_ST04011"},
			{"GRPBAN02", "GJ_ST04021"},
			{"GRPBAN03", "GJ_ST04031"},
			{"GRPBAN04", "GJ_ST04041"},
			{"GRPBAN05", "GJ_ST04051"},
			{"GRPBAN06", "GJ_ST04061"},
			{"GRPBAN07", "GJ_ST04071"},
			{"GRPBAN08", "GJ_ST04081"},
			{"GRPBAN09", "GJ_ST04091"},
			{"GRPBAN10", "GJ_ST04101"},
			{"GRPBAN11", "GJ_ST04111"},
			{"GRPBAN12", "GJ_ST04121"},
			{"GRPBAN13", "GJ_ST04131"},
			{"GRPBAN14", "GJ_ST04141"},
			{"GRPBAN15", "GJ_ST04151"},
			{"GRPBAN16", "GJ_ST04161"},
			{"GRPBAN17", "GJ_ST04171"},
			{"GRPBAN18", "GJ_ST04181"},
			{"GRPBAN19", "GJ_ST04191"},
			{"GRPBAN20", "GJ_ST04201"},
			{"GRPBAN21", "GJ_ST04211"},
			{"GRPBAN22", "GJ_ST04221"},
			{"GRPBAN23", "GJ_ST04231"},
			{"GRPBAN24", "GJ_ST04241"},
			{"GRPBAN25", "GJ_ST04251"},
			{"GRPBAN26", "GJ_ST04261"},
			{"GRPBAN27", "GJ_ST04271"},
			{"GRPBAN28", "GJ_ST04281"},
			{"GRPBAN29", "GJ_ST04291"},
			{"GRPBAN30", "GJ_ST04301"}
		};
		/// <summary>
		/// Used only when kind is 1 and the number passes that character's count in
		/// ChaptercntTable. For example, GRPHON with m_no 8 is past its count of 7, so it resolves
		/// to the GRPHON entry here instead of the one in TypeTable.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, string> TypeTable2 = new System.Collections.Generic.Dictionary<string, string>(){
			//chapter2
			{"GRPHON", "GJ_ST01001"},
			{"YKRHON", "GJ_ST01011"},
			{"AOIHON", "GJ_ST01021"},
			{"RKJHON", "GJ_ST01031"},
			{"TKYHON", "GJ_ST01041"},
			{"YUGHON", "GJ_ST01051"},
			{"TTJHON", "GJ_ST01061"},
		};
		private System.Collections.Generic.Dictionary<string, int> ChaptercntTable = new System.Collections.Generic.Dictionary<string, int>(){
			//chapter1
			{"GRPHON", 7},
			{"YKRHON", 6},
			{"AOIHON", 5},
			{"RKJHON", 5},
			{"TKYHON", 5},
			{"YUGHON", 7},
			{"TTJHON", 6}
		};

		/// <summary>
		/// Upper bound for both m_no and m_part, which wrap around when stepped past either end.
		/// </summary>
		private int NO_MAX = 25;

		public TestScript( SceneMng scene ) : base( scene )
		{
		}

		//ロード
		public override void Load( byte count )
		{
			// count is the load step index, and IsDone reads the result of the same step.
			switch( count )
			{
			case 0:
				DataBase.Inst().Login().Command( 0 );
				DataBase.Inst().Access( DataBase.Type.Login, true );
				break;

			case 1:
				DataBase.Inst().Master().Command( 0 );
				DataBase.Inst().Access( DataBase.Type.Master, true );
				break;

			case 2:
				DataBase.Inst().User().Command( 0 );
				DataBase.Inst().Access( DataBase.Type.User, true );
				break;
			case 3:
				CommonBGM.Inst().Load();
				break;
			}
		}

		//ロード
		public override bool IsDone( byte count )
		{
			// No step reports done until the database reports done. Step 3 also waits for the BGM
			// load.
			if( DataBase.Inst().IsDone( true ) )
			{
				switch( count )
				{
				case 0:
					if( DataBase.Inst().Error() == "" && DataBase.Inst().ErrorCode() == 0 )
					{
						// Requests the next load pass, which is how counts 1, 2 and 3 are reached.
						m_scene.OneMoreLoad();
					}
					else
						SetErrorType( HKADefine.emErrorType.NetTop, HKADefine.emErrorProcType.Login );
					// Returns true on failure as well, so the step is treated as finished and the
					// error type set above handles the rest.
					return true;
				case 1:
					if( DataBase.Inst().Error() == "" && DataBase.Inst().ErrorCode() == 0 )
					{
						m_scene.OneMoreLoad();
					}
					else
						SetErrorType( HKADefine.emErrorType.NetTop, HKADefine.emErrorProcType.Login );
					return true;
				case 2:
					if( DataBase.Inst().Error() == "" && DataBase.Inst().ErrorCode() == 0 )
					{
						m_scene.OneMoreLoad();
					}
					else
						SetErrorType( HKADefine.emErrorType.NetTop, HKADefine.emErrorProcType.Login );
					return true;
				case 3:
					if( CommonBGM.Inst().IsDone() )
					{
						CommonBGM.Inst().Init();
						return true;
					}
					break;
				}
			}
			return false;
		}

		private int m_id;
		private int m_kind;
		private int m_no;
		private int m_part;
		private int m_type;
		NATextMesh[] m_text = new NATextMesh[6];
		NAFile m_file;
		Material m_mat;
		NAButton[] m_button;

		//初期化
		public override void Init()
		{
			// Init builds the screen only at count 3, after the BGM step.
			if( m_scene.GetLoadCount() == 3 )
			{
				//キャラ
				m_id		= 0;
				m_kind		= 0;
				// m_no runs from 1 to NO_MAX, while m_part runs from 0 to NO_MAX, where 0 drops
				// the part suffix from the ID.
				m_no		= 1;
				m_part		= 1;
				m_type		= 0;
				m_text[0] = new NATextMesh();
				m_text[0].ColorNo( 1 );
				m_text[0].Anchor( 1 );
				m_text[0].Pos( new Vector2( 390f, 35f ) );
				m_text[0].PosZ( 8f );
				m_text[0].Draw( "キャラ" );
				m_text[1] = new NATextMesh();
				m_text[1].ColorNo( 1 );
				m_text[1].Anchor( 1 );
				m_text[1].Pos( new Vector2( 390f, 105f ) );
				m_text[1].PosZ( 8f );
				m_text[1].Draw( "種類" );
				m_text[2] = new NATextMesh();
				m_text[2].ColorNo( 1 );
				m_text[2].Anchor( 1 );
				m_text[2].Pos( new Vector2( 390f, 170f ) );
				m_text[2].PosZ( 8f );
				m_text[2].Draw( "No." );
				m_text[3] = new NATextMesh();
				m_text[3].ColorNo( 1 );
				m_text[3].Anchor( 1 );
				m_text[3].Pos( new Vector2( 390f, 240f ) );
				m_text[3].PosZ( 8f );
				m_text[3].Draw( "Part." );
				m_text[4] = new NATextMesh();
				m_text[4].ColorNo( 1 );
				m_text[4].Anchor( 1 );
				m_text[4].Pos( new Vector2( 390f, 300f ) );
				m_text[4].PosZ( 8f );
				m_text[4].Draw( "枝番" );

				//SceneID
				m_text[5] = new NATextMesh();
				m_text[5].ColorNo( 1 );
				m_text[5].Anchor( 1 );
				m_text[5].Pos( new Vector2( 390f, 370f ) );
				m_text[5].PosZ( 8f );
				// Builds the ID as chara + kind + "_" + two-digit number + optional "_" +
				// two-digit part + type. With m_no 1 and m_part 1 the middle becomes "_01_01", and
				// with m_part 0 it becomes "_01".
				m_text[5].Draw("" + COMMDefine.ScriptChara[m_id] + COMMDefine.ScriptKind[m_kind] + "_" + m_no.ToString("D2") + ( m_part == 0 ? "" : "_" + m_part.ToString("D2") ) + COMMDefine.ScriptType[m_type]);

				//ファイルハンドル
				m_file = new NAFile();
				m_mat = m_file.LoadMaterial( "Texture/Common/common" );

				//ボタン
				int max = this.ButtonName.Length;
				// One slot more than ButtonName holds, so the back button can go at index 11.
				m_button = new NAButton[max + 1];
				for( var i = 0; i < max - 1; ++i )
				{
					m_button[i] = new NAButton();
					// i % 2 picks the column and i / 2 picks the row. For example, i = 5 gives x =
					// 120 + 370 = 490 and y = 20 + 2 * 66 = 152. Both rects come from the common
					// material, one per button state.
					m_button[i].NAButtonTap( ButtonName[i], m_mat, new Vector2( 120 + ( i % 2 ) * 370, 20 + ( i / 2 ) * 66 ), new Rect( 518, 88, 168, 66 ), new Rect( 518, 14, 168, 66 ), null, OnButton );
					m_button[i].SetVarInt( i );
				}
				m_button[max - 1] = new NAButton();
				// The confirm button is placed apart from the grid, offset from the screen center.
				m_button[max - 1].NAButtonTap( ButtonName[max - 1], m_mat, new Vector2( NAUtil.ScreenWidth() / 2.0f - 259, 410 ), new Rect( 518, 88, 168, 66 ), new Rect( 518, 14, 168, 66 ), null, OnButton );
				m_button[max - 1].SetVarInt( max - 1 );
				//戻る
				m_button[max] = new NAButton();
				// Index 11 matches no case in OnButton, so it falls to the default branch and
				// returns to DebugScene.
				m_button[max].NAButtonTap( "back", m_mat, new Vector2( 88, NAUtil.ScreenHeight() - 66 ), new Rect( 518, 88, 168, 66 ), new Rect( 518, 14, 168, 66 ), null, OnButton );
				m_button[max].SetVarInt( max );

				//リセット（ここでセットしないと呼ばれないので作成OKなのにINDEXで見れない）
				m_mainFunc = FadeIn;
			}
		}

		//解放
		public override void Release()
		{
			// Each reference is null-checked, so Release also works when Init never built
			// anything.
			int i;
			if( m_button != null )
			{
				for( i = 0; i < m_button.Length; ++i )
				{
					if( m_button[i] != null )
					{
						m_button[i].Release();
						m_button[i] = null;
					}
				}
			}

			if( m_file != null )
			{
				//各種データ破棄
				m_file.Release();
				m_file = null;
			}

			for( i = 0 ; i < m_text.Length ; ++i )
			{
				if( m_text[i] != null )
				{
					m_text[i].Release();
					m_text[i] = null;
				}
			}
		}

		//フェードイン
		public void FadeIn()
		{
			m_fade.FadeIn( 10, true );

			m_mainFunc = FadeInWait;
		}

		//フェードウェイト
		public void FadeInWait()
		{
			// Advances to button polling once EndFlg returns false.
			if( !m_fade.EndFlg() )
			{
				m_mainFunc = Button;
			}
		}

		//ボタン
		public void Button()
		{
			// Proc on each button invokes OnButton when that button is tapped.
			for( var i = 0; i < m_button.Length; ++i )
			{
				m_button[i].Proc();
			}
		}

		//フェードアウト
		public void FadeOut()
		{
			//フェードアウト
			m_fade.FadeOut( 10 );

			m_mainFunc = FadeOutWait;
		}

		//フェードウェイト
		public void FadeOutWait()
		{
			if( !m_fade.EndFlg() )
			{
				m_mainFunc = Change;
			}
		}

		//チェンジ
		void Change()
		{
			// Clearing m_mainFunc stops Proc from calling anything further in this scene.
			m_scene.ChangeScene( new ScriptStart( m_scene, null, false ) );
			m_mainFunc = null;
		}

		//処理
		public override void Proc()
		{
			if( m_mainFunc != null )
			{
				m_mainFunc();
			}
		}

		//ボタン押下処理
		private void OnButton( NAButton button )
		{
			// Each pair steps a field down or up with wraparound. For example, m_no 1 decremented
			// becomes 25, and m_id past the last character returns to 0.
			switch( button.GetVarInt() )
			{
			case 0:	//キャラも変更
				m_id--;
				if( m_id < 0 ) m_id = COMMDefine.ScriptChara.Length - 1;
				break;
			case 1:	//キャラも変更
				m_id++;
				if( m_id > COMMDefine.ScriptChara.Length - 1 ) m_id = 0;
				break;

			case 2:	//種類も変更
				m_kind--;
				if( m_kind < 0 ) m_kind = COMMDefine.ScriptKind.Length - 1;
				break;
			case 3:	//種類も変更
				m_kind++;
				if( m_kind > COMMDefine.ScriptKind.Length - 1 ) m_kind = 0;
				break;

			case 4:	//NO
				m_no--;
				if( m_no < 1 ) m_no = NO_MAX;
				break;
			case 5:	//NO
				m_no++;
				if( m_no > NO_MAX) m_no = 1;
				break;

			case 6:	//PART FILE-ID
				m_part--;
				// Part wraps from 0 back to NO_MAX, unlike m_no, which never reaches 0.
				if( m_part < 0 ) m_part = NO_MAX;
				break;
			case 7:	//PART FILE-ID
				m_part++;
				if( m_part > NO_MAX ) m_part = 0;
				break;

			case 8:	//TYPE
				m_type--;
				if( m_type < 0 ) m_type = COMMDefine.ScriptType.Length - 1;
				break;
			case 9:	//TYPE
				m_type++;
				if( m_type > COMMDefine.ScriptType.Length - 1 ) m_type = 0;
				break;

			// Only sets the next state here. The title, file ID and save updates below still run
			// with the current selection.
			case 10:	//FADEOUT
				m_mainFunc = FadeOut;
				break;

			default:
				// The back button and any other unmatched index land here. The code after the
				// switch still runs afterwards.
				m_scene.ChangeScene( new DebugScene( m_scene ) );
				break;
			}

			// Same format as the label built in Init, rebuilt from the updated indices.
			string title = COMMDefine.ScriptChara[m_id] + COMMDefine.ScriptKind[m_kind] + "_" + m_no.ToString("D2") + ( m_part == 0 ? "" : "_" + m_part.ToString("D2") ) + COMMDefine.ScriptType[m_type];

			m_text[5].Draw( "" + title );

			// The lookup key is character plus kind, with no number. When TypeTable has no entry,
			// fileId stays empty.
			string searchName = COMMDefine.ScriptChara[m_id] + COMMDefine.ScriptKind[m_kind];
			string fileId = "";
			if( TypeTable.ContainsKey( searchName ) )
			{
				fileId = TypeTable[searchName];
			}
			// This is the chapter 2 switch for kind 1: a number above the chapter 1 count selects
			// the chapter 2 table.
			if( m_kind == 1 && m_no > ChaptercntTable[searchName] && TypeTable2.ContainsKey( searchName ) )
			{
				fileId = TypeTable2[searchName];
			}

			//ここでスクリプトのファイルIDの設定
			GameState.ScriptFileID( fileId, (byte)m_id, (byte)m_kind, (byte)m_no, (byte)m_part, (byte)m_type );

			//セーヴファイルを読み込み
			NAFileSave.Inst().ScriptLoad( GameState.GetScriptPlayData().label );
			
			//チェック用
			NAFileSave.Inst().ScriptMemoryLoad( GameState.GetScriptPlayData().label );

			//指定場所をセット
			GameState.GetScriptPlayData().No = (byte)m_no;
			// Both values are cast to byte, and the largest of them, NO_MAX, is 25, which fits.
			GameState.GetScriptPlayData().Part = (byte)m_part;

			//毎回最初から始まるようにセットしときます
			NAFileSave.Inst().ScriptSave().scriptData.flg = 0;

			//毎回文字スクロールのように変更
			GameState.GetScriptPlayData().voiceType = true;
			// Copies the flag into the save's script data so the play data and the save hold the
			// same value.
			NAFileSave.Inst().ScriptSave().scriptData.voiceType = GameState.GetScriptPlayData().voiceType;
		}
	}
}
