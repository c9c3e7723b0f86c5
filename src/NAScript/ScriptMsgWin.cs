/*
 * Runs the message window. Load builds a background mesh, a name-box mesh and one button per
 * Button value under a single parent object, using atlas rects chosen by the window type. Each
 * Proc clears the last button ID unless a tap is held or dictionary mode was set, runs the
 * buttons, whose callbacks OnTap and OnButton write a new ID, and then runs any pending shake
 * step. A NAME_EFFECT tag queues a shake that tweens the whole parent along a path, and EndFlg
 * stays false until that tween completes.
 */
using UnityEngine;
using PrileLin;
using System;

namespace NAScript
{
	public class ScriptMsgWin
	{
		/// <summary>
		/// Order matters: each value indexes ButtonPos and ButtonRect and is the id stored with
		/// SetVarInt, while MAX sizes the button array and is the id OnTap reports.
		/// </summary>
		public enum Button{
			Send,		// 送り
			Fold,		// たたみ
			Menuopen,	// メニュー解放

			Menuclose,	// メニューロック
			Save,		// セーブ
			Option,		// オプション
			End,		// お試し版保存

			Skip,		// スキップ
			Hist,		// ヒストリー

			MAX
		}

		private float PRIORITY = 7;
		/// <summary>
		/// Indexed by window type, then by mesh: the background first, then the name box.
		/// </summary>
		private Vector2[][] WinPos = new Vector2[][]
		{
			new Vector2[]{
				new Vector2(125,488),
				new Vector2(125,449)
			},
			new Vector2[]{
				new Vector2(125,488),
				new Vector2(125,449)
			}
		};
		/// <summary>
		/// Menuopen and Menuclose share one spot, and showMenu makes only one of them visible at a
		/// time.
		/// </summary>
		private Vector2[] ButtonPos = new Vector2[]
		{
			new Vector2(931,450),	// 送りボタン
			new Vector2(802,450),	// たたみボタン
			new Vector2(931,542),	// メニュー解放ボタン
			new Vector2(931,542),	// メニューロックボタン
			new Vector2(931,358),	// セーブボタン
			new Vector2(931,266),	// オプションボタン
			new Vector2(931,174),	// 保存ボタン
			new Vector2(931,82),	// スキップボタン
			new Vector2(155,575),	// ヒストリーボタン
		};
		/// <summary>
		/// Atlas rects per window type; their width and height also size the meshes.
		/// </summary>
		private Rect[][] WinRect = new Rect[][]
		{
			new Rect[]{
				new Rect(1,   833, 805, 144),//背景
				new Rect(623, 197, 269,  47),//名前欄
			},
			new Rect[]{
				new Rect(1,   833, 805, 144),//背景
				new Rect(623, 197, 269,  47),//名前欄
			}
		};
		/// <summary>
		/// For each button, slots 0 and 1 go to NAButtonTap in that order, and slot 2 becomes the
		/// NG look.
		/// </summary>
		private Rect[][] ButtonRect = new Rect[][]
		{
			new Rect[]
			{ // 送りボタン
				new Rect(529, 099, 91,  91),	// Tap
				new Rect(529,   1, 91,  91),	// Off
				new Rect(529, 197, 91,  91),	// NG
			},
			new Rect[]
			{
				// たたみボタン
				new Rect(783,  68, 116,  34),	// Tap
				new Rect(783,   3, 116,  34),	// Off
				new Rect(783, 134, 116,  34),	// NG
			},
			new Rect[]
			{
				// メニュー解放ボタン
				new Rect(433,  99, 91,  91),	// Tap
				new Rect(433,   1, 91,  91),	// Off
				new Rect(433, 197, 91,  91),	// NG
			},
			new Rect[]
			{
				// メニューロックボタン
				new Rect(929,  99, 91,  91),	// Tap
				new Rect(929,   1, 91,  91),	// Off
				new Rect(929, 197, 91,  91),	// NG
			},
			new Rect[]
			{
				// セーブボタン
				new Rect(929, 835, 91,  91),	// Off
				new Rect(929, 737, 91,  91),	// Tap
				new Rect(929, 933, 91,  91),	// NG
			},
			new Rect[]
			{
				// オプションボタン
				new Rect(833, 835, 91,  91),	// Off
				new Rect(833, 737, 91,  91),	// Tap
				new Rect(833, 933, 91,  91),	// NG
			},
			new Rect[]
			{
				// 保存ボタン
				new Rect(929, 539, 91,  91),	// Off
				new Rect(929, 441, 91,  91),	// Tap
				new Rect(929, 637, 91,  91),	// NG
			},
			new Rect[]
			{
				// スキップボタン
				new Rect(857, 539, 68,  91),	// Off
				new Rect(857, 441, 68,  91),	// Tap
				new Rect(857, 637, 68,  91),	// NG
			},
			new Rect[]
			{
				// ヒストリーボタン
				new Rect(720, 248, 96,  40),	// Off
				new Rect(624, 248, 96,  40),	// Tap
				new Rect(816, 248, 96,  40),	// NG
			},
		};

		/// <summary>
		/// Pending shake step: Proc calls it, and a shake that starts clears it, so it runs only
		/// once.
		/// </summary>
		private CommonFunc		m_stepFunc;
		private GameObject		m_parent;
		private NAMesh[]		m_mesh = new NAMesh[2];
		private NAButton[]		m_button = new NAButton[(int)Button.MAX];

		private GoTween 		m_tweens;
		/// <summary>
		/// Parent position when the shake began, restored by CompleteEnd.
		/// </summary>
		private Vector3			m_pos;

		/// <summary>
		/// True while no shake tween is running; returned by EndFlg.
		/// </summary>
		private bool			m_flg;
		/// <summary>
		/// Window type index, 0 or 1, used for WinPos and WinRect.
		/// </summary>
		private int				m_type;
		/// <summary>
		/// Shake amplitude, repeat count and seconds per repeat, all read from NAME_EFFECT.
		/// </summary>
		private float			m_width;
		private byte			m_cnt;
		private float			m_speed;

		/// <summary>
		/// -1 means nothing was pressed, MAX means a tap reported by OnTap, and any other value is
		/// the pressed Button.
		/// </summary>
		private int				m_buttonID;
		/// <summary>
		/// Set by OnTap and cleared when touch 0 is released; while set, it keeps m_buttonID from
		/// being reset.
		/// </summary>
		private bool			m_tapFlg;

		private bool			m_dicFlg;
		private string			m_strTerm;

		private bool			m_menuFlg;

		public ScriptMsgWin()
		{
			m_flg = true;
			m_width = 0;
			m_cnt = 0;
			m_speed = 0.0f;

			m_buttonID = -1;
			m_tapFlg = false;

			m_dicFlg = false;

			m_menuFlg = false;
		}

		/// <summary>
		/// Tears down in the reverse order of Load: the tween, then the buttons, then the meshes,
		/// and the parent object last.
		/// </summary>
		public void Release()
		{
			if(m_tweens!=null)
			{
				m_tweens.complete();
				m_tweens.destroy();
				m_tweens = null;
			}
			for(int i=0;i<m_button.Length;i++)
			{
				if(m_button[i]!=null)
				{
					m_button[i].Release();
					m_button[i] = null;
				}
			}
			for(int i=0;i<m_mesh.Length;i++)
			{
				if(m_mesh[i]!=null)
				{
					m_mesh[i].Release();
					m_mesh[i] = null;
				}
			}
			if(m_parent!=null)
			{
				UnityEngine.Object.Destroy(m_parent);
				m_parent = null;
			}
		}

		public void Load(Material mat)
		{
			// TagType, showMenu, SendButton, MenuButton and Visible all use what this creates, so
			// Load runs first.
			m_parent = new GameObject("メッセージウィンドウ");

			// メッセージウインドウ
			for (int i = 0; i < m_mesh.Length; ++i)
			{
				m_mesh[i] = new NAMesh();
				m_mesh[i].SetMesh(mat, WinRect[m_type][i].width, WinRect[m_type][i].height);
				m_mesh[i].UV(WinRect[m_type][i]);
				m_mesh[i].Pos(WinPos[m_type][i]);
				// Depth offsets: the meshes sit at 0 and 0.01, and the buttons at (i+3)*0.01, so
				// 0.03 for Send up to 0.11 for Hist.
				m_mesh[i].PosZ(i * 0.01f);
				m_mesh[i].Parent(m_parent);
			}

			// ボタン
			for (int i = 0; i < m_button.Length; ++i)
			{
				m_button[i] = new NAButton();
				m_button[i].NAButtonTap(string.Empty, mat, ButtonPos[i], 
					ButtonRect[i][0], ButtonRect[i][1], 
					OnTap, OnButton);
				m_button[i].ButtonNG(ButtonRect[i][2]);
				m_button[i].SetVarInt(i);
				// 送りボタンはAnimLockしておく
				if(i == (int)Button.Send)
				{
					m_button[i].AnimLock(true);
				}

				m_button[i].PosZ((i+3) * 0.01f);
				m_button[i].Parent(m_parent);
			}

			// Tween用
			m_parent.transform.localPosition = new Vector3(0,0,PRIORITY);

			// メニュー初期化
			showMenu(false);
		}

		public void TagType( int type, string[] text)
		{
			switch(type)
			{
			// ウィンドウ変更
			case (int)ScriptEngine.TAG_TYPE.WINDOW_CHANGE:
				// Switches the window type and reapplies size, atlas rect and position to both
				// meshes.
				m_type = int.Parse(text[1]);
				for(int i = 0;i < m_mesh.Length;i++)
				{
					m_mesh[i].Size( new Rect(0,0,WinRect[m_type][i].width,WinRect[m_type][i].height));
					m_mesh[i].UV(WinRect[m_type][i]);
					m_mesh[i].Pos(WinPos[m_type][i]);
				}
				break;
			// ウィンドウ表示切替
			case (int)ScriptEngine.TAG_TYPE.WINDOW_VISIBLE:
			{
				// Only the value 1 shows the window; any other number hides it.
				bool flg = byte.Parse(text[1]) == 1 ? true : false;
				m_parent.SetActiveRecursively(flg);
				break;
			}
			// 名前欄表示切り替え
			case (int)ScriptEngine.TAG_TYPE.WINDOW_NAME_VISIBLE:
			{
				bool flg = byte.Parse(text[1]) == 1 ? true : false;

				m_mesh[1].Visible(flg);
				break;
			}
			// EffectType only queues the step, which runs on the next Proc, so it sees the width,
			// count and speed set just after it. A type above 2 keeps the previous step.
			case (int)ScriptEngine.TAG_TYPE.NAME_EFFECT:
				EffectType(byte.Parse(text[1]));
				m_width = float.Parse(text[2]);
				m_cnt = byte.Parse(text[3]);
				m_speed = float.Parse(text[4]);
				break;
			}
		}

		public bool EndFlg()
		{
			return m_flg;
		}

		/*======================================================*/

		public bool MenuFlg()
		{
			return m_menuFlg;
		}

		// ボタンID取得
		public int ButtonID()
		{
			return m_buttonID;
		}

		/// <summary>
		/// For the menu buttons, SetValid always gets the opposite of the Visible value, so each
		/// shown button gets false and each hidden one true, apart from the save exception below.
		/// </summary>
		public void showMenu(bool bShow)
		{
			m_menuFlg = bShow;

			// メニューが表示されている場合は、メニュー解放ボタンを表示しない
			m_button[(int)Button.Menuopen].Visible(!bShow);
			m_button[(int)Button.Menuopen].SetValid(bShow);
			// メニューボタン表示/非表示
			m_button[(int)Button.Menuclose].Visible(bShow);
			m_button[(int)Button.Menuclose].SetValid(!bShow);
			// セーブ・オプション・保存・スキップ
			for (int i = (int)Button.Save; i <= (int)Button.Skip; ++i)
			{
				// メニューボタン表示/非表示
				if (i == (int)Button.Skip)
				{ 
					m_button[i].Visible(false);
					m_button[i].SetValid(true);
				}
				else
				{
					m_button[i].Visible(bShow);
					m_button[i].SetValid(!bShow);
				}

				if (bShow && (i == (int)Button.Save))
				{
					// The save button is made invalid for memories, ticket play and mini, sample or
					// extra stories.
					COMMDefine.StoryType type = NAUtil.CheckStoryType( GameState.GetScriptPlayData().label );

					if( GameState.GetScriptPlayData().fromMemories ||
						GameState.GetScriptPlayData().ticketType ||
						type == COMMDefine.StoryType.Mini ||
						type == COMMDefine.StoryType.Sample ||
						type == COMMDefine.StoryType.Extra)
					{
						m_button[i].SetValid( true );
						m_button[i].ButtonType((byte)NAButton.Type.On );
					}
				}
			}

			// Skip stays hidden whatever bShow is.
			m_button[(int)Button.Skip].Visible(false);
			m_button[(int)Button.Skip].SetValid(true);
		}

		public void Proc()
		{
			// Order matters: the ID is cleared first, buttons then write a new one through their
			// callbacks, and the dictionary flag is dropped last, so that flag protects the ID for
			// exactly one Proc.
			if(NATouch.GetAction(0)==(byte)TouchState.RELEASE)
			{
				m_tapFlg = false;
			}

			if( (!m_tapFlg && !m_dicFlg) )
			{
				m_buttonID = -1;
			}

			// ボタン
			for(int i = 0;i < m_button.Length;i++)
			{
				if(m_button[i]!=null)
				{
					m_button[i].Proc();
				}
			}

			// 演出
			if(m_stepFunc!=null)
			{
				m_stepFunc();
			}

			//処理終わったら辞書をfalse
			m_dicFlg =false;

		}

		public void SendButton(byte type)
		{
			m_button[(int)Button.Send].ButtonType(type);
		}

		public void MenuButton(bool flg)
		{
			// A closed menu unlocks the open button with type Off; an open menu locks it with type
			// On.
			if(flg==false)
			{
				m_button[(int)Button.Menuopen].AnimLock(false);
				m_button[(int)Button.Menuopen].ButtonType((byte)NAButton.Type.Off);
			}
			else
			{
				m_button[(int)Button.Menuopen].AnimLock(true);
				m_button[(int)Button.Menuopen].ButtonType((byte)NAButton.Type.On);
			}
		}

		// 表示切替
		//　true:表示
		//　false:非表示
		public void Visible(bool flg)
		{
			m_parent.SetActiveRecursively(flg);
		}

		/*=====================================================*/
		private void EffectType(byte type)
		{
			// Values other than 0, 1 and 2 leave m_stepFunc unchanged.
			switch(type)
			{
			case 0:
				m_stepFunc = ShakeRundom;
				break;
			case 1:
				m_stepFunc = ShakeLeftRight;
				break;
			case 2:
				m_stepFunc = ShakeUpDown;
				break;
			}
		}

		// 演出
		// 演出スクリプトを変える時は、
		// プロセスを変える処理もここでやってしまう
		// 終了後にイベント番号をインクリメントしておくこと
		// ここでイベント番号を変えてはいけない。

		// ランダムに震える
		private void ShakeRundom()
		{
			// With speed 0, the step logs and returns but stays queued, so the check repeats on
			// each Proc.
			if(m_speed==0)
			{
				NADebug.Log("スピード0は無理です");
				return;
			}

			m_flg = false;

			// Builds CNT random points plus a final return to the start. For example, m_cnt 2
			// gives CNT 5 and six points, and a speed of 0.1 gives a 0.2 s tween.
			int CNT = 3 * m_cnt - 1;

			// Only x and y are kept; every path point uses the PRIORITY depth.
			Vector2 pos = m_parent.transform.localPosition;
			Vector3[] p = new Vector3[CNT + 1];
			for(int i=0;i<CNT;i++)
			{
				p[i].Set( 	pos.x + UnityEngine.Random.Range(-m_width,m_width),
							pos.y + UnityEngine.Random.Range(-m_width,m_width),
							PRIORITY);
			}
			p[CNT].Set(pos.x,pos.y,PRIORITY);
			m_pos = new Vector3(pos.x,pos.y,PRIORITY);

			GoSpline spline = new GoSpline(p);
			m_tweens = new GoTween(m_parent.transform,m_speed * m_cnt,
													 new GoTweenConfig()
													 .setEaseType(GoEaseType.Linear)
													 .positionPath(spline)
													 .onComplete(new Action<AbstractGoTween>(CompleteEnd)));
			Go.addTween(m_tweens);

			// Cleared so that the shake starts only once.
			m_stepFunc = null;
		}

		//　左右に揺れる
		private void ShakeLeftRight()
		{
			if(m_speed==0)
			{
				NADebug.Log("スピード0は無理です");
				return;
			}

			m_flg = false;

			Vector2 pos = m_parent.transform.localPosition;
			// Three points per repeat: right by m_width, left by m_width, then back to the start;
			// m_cnt 2 gives 6 points ending at the start.
			Vector3[] p = new Vector3[3 * m_cnt];
			for(int i=0;i<m_cnt;i++)
			{
				p[i*3+0].Set(pos.x + m_width,
							 pos.y,
							 PRIORITY);
				p[i*3+1].Set(pos.x - m_width,
							 pos.y,
							 PRIORITY);
				p[i*3+2].Set(pos.x,
							 pos.y,
				 			 PRIORITY);
			}
			m_pos = new Vector3(pos.x,pos.y,PRIORITY);

			GoSpline spline = new GoSpline(p);
			m_tweens = new GoTween(m_parent.transform,m_speed * m_cnt,
													 new GoTweenConfig()
													 .setEaseType(GoEaseType.Linear)
													 .positionPath(spline)
													 .onComplete(new Action<AbstractGoTween>(CompleteEnd)));
			Go.addTween(m_tweens);

			m_stepFunc = null;
		}

		//　上下に揺れる
		private void ShakeUpDown()
		{
			if(m_speed==0)
			{
				NADebug.Log("スピード0は無理です");
				return;
			}

			m_flg = false;

			Vector2 pos = m_parent.transform.localPosition;
			// Same pattern as the left-right shake, but on the y axis.
			Vector3[] p = new Vector3[3 * m_cnt];
			for(int i=0;i<m_cnt;i++)
			{
				p[i*3+0].Set(pos.x,
							 pos.y + m_width,
							 PRIORITY);
				p[i*3+1].Set(pos.x,
							 pos.y - m_width,
							 PRIORITY);
				p[i*3+2].Set(pos.x,
							 pos.y,
				 			 PRIORITY);
			}
			m_pos = new Vector3(pos.x,pos.y,PRIORITY);

			GoSpline spline = new GoSpline(p);
			m_tweens = new GoTween(m_parent.transform,m_speed * m_cnt,
													 new GoTweenConfig()
													 .setEaseType(GoEaseType.Linear)
													 .positionPath(spline)
													 .onComplete(new Action<AbstractGoTween>(CompleteEnd)));
			Go.addTween(m_tweens);

			m_stepFunc = null;
		}

		// tween終了処理
		private void CompleteEnd( AbstractGoTween state)
		{
			// Marks the shake done and puts the parent back at its start point.
			m_flg = true;
			m_parent.transform.position = m_pos;
		}

		/*=======================================================*/
		// タップ
		private void OnTap( NAButton button )
		{
			m_tapFlg = true;
			m_buttonID = (int)Button.MAX;	// ボタンスルーとして処理
		}

		// ボタン
		private void OnButton( NAButton button )
		{
			// ボタンID取得
			m_buttonID = button.GetVarInt();

			// たたみボタンではSEを出さない
			if (m_buttonID != (int)Button.Fold)
			{
				// The id read above is the Button value that Load stored with SetVarInt.
				CommonSE.Inst().Play(CommonSE.SE_TYPE.SE001);
			}
		}

		/*============================================*/
		// 辞書モードのセット
		public void setDictionaryMode( string strTerm )
		{
			// Makes the next Proc keep m_buttonID; getDictionayMode returns true only until that
			// Proc ends.
			m_dicFlg = true;
			m_strTerm = strTerm;

			PrileLin.CommonSE.Inst().Play( PrileLin.CommonSE.SE_TYPE.SE001 );
		}

		// 辞書モードかどうかの取得
		public bool getDictionayMode()
		{
			return m_dicFlg;
		}
		// 辞書単語のセット
		public string getTerm()
		{
			return m_strTerm;
		}
	}
}
