/*
 * Shows a scrolling glossary of the dictionary master entries. The left list reuses eleven text
 * meshes as the rows scroll, and the right side shows the selected entry's word, reading and
 * explanation. The scroll offset m_cellStart is kept in pixels, and the first visible row is
 * m_cellStart divided by the 48-pixel row height. Dragging the list scrolls at twice the finger's
 * speed, while touching the scroll thumb maps the finger's y onto the whole range. Entries whose
 * bWord is false are drawn unindented and cannot be selected. The back button fades out, then goes
 * to the menu top or returns to the script scene.
 */
namespace MilaLia
{
	using System.Collections.Generic;
	using UnityEngine;
	using PrileLin;

	public class SceneDictionary : Scene
	{
		private NALayOut	m_layout;
		private NAMesh	  m_select_waku;
		private NAButton	m_scroll_bar;
		/// <summary>
		/// Set by the thumb's tap callback and cleared on touch up; while it is true, move events
		/// go to SlidProc instead of the list drag.
		/// </summary>
		private bool		m_scrollBarFlg;
	
		private string	  m_strWord;
		private string	  m_strExplanation;
		/// <summary>
		/// Index of the master entry shown in the first list mesh, always m_cellStart / m_cellSize
		/// after a move.
		/// </summary>
		private int		 m_row;
		private int		 m_rowMax;
		/// <summary>
		/// Largest pixel offset, (rows - 10) * 48; for example 25 entries give 15 * 48 = 720. With
		/// 10 rows or fewer it is zero or negative.
		/// </summary>
		private int		 m_scrollMax;
		/// <summary>
		/// Row height in pixels; it also sets the height of the touch hit rectangle.
		/// </summary>
		private int		 m_cellSize = 48;
		private int		 m_cellWidth = 275;
	
		private float	   m_prevSlideY;
		private float	   m_ySlide;
		/// <summary>
		/// True from a touch down that did not hit the thumb until the touch is released.
		/// </summary>
		private bool		m_flgSlide;
		/// <summary>
		/// Pixel scroll offset, clamped to 0..m_scrollMax on every move.
		/// </summary>
		private int		 m_cellStart;
		private int		 m_maxCellVisible;
		/// <summary>
		/// Index into the master list of the highlighted entry; it starts at 0.
		/// </summary>
		private int		 m_selectedIdx;
	
		/// <summary>
		/// m_maxCellVisible takes this count of 11, while m_scrollMax and the scroll-bar checks use
		/// one less, 10.
		/// </summary>
		private NATextMesh[] m_textL = new NATextMesh[11];
		private NATextMesh[] m_textR = new NATextMesh[2];
		private NATextMesh   m_titleTextMesh;

        /// <summary>
        /// True sends back to the menu top; false returns to the script scene after dropping the
        /// newest script log entry.
        /// </summary>
        private bool m_changeFlg;

        private GachaInfo m_gachaInfo;
	
		public SceneDictionary(SceneMng scene, GachaInfo gachaInfo, bool changeFlg)
		{
			m_scene = scene;
			m_gachaInfo = gachaInfo;
			m_flgSlide = false;
			m_ySlide = 0;
			m_maxCellVisible = m_textL.Length;
			m_strWord = string.Empty;
			m_strExplanation = string.Empty;
            m_changeFlg = changeFlg;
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
					m_layout.FileLoad("ui/story_menu/dictionary", OnButton, false);
					break;
			}
		}
	
		public override bool IsDone(byte count)
		{
			switch(count)
			{
				case 0:
				{
					if(m_layout.FileWait())
					{
						return true;
					}
				}
				break;
			}
		
			return false;
		}
	
		public override void Init()
        {
            // Everything is built only on load pass 0.
            if(m_scene.GetLoadCount() == 0)
			{
				m_titleTextMesh = new NATextMesh();
				m_titleTextMesh.SetPositionToNAMesh(m_layout.GetMesh((int)layOut_dictionary.txtarea_title), NATextMesh.AnchorType.LEFT_UP);
				m_titleTextMesh.Align(PrileLin.TextAlign.Left);
				m_titleTextMesh.FontSize(18);
				m_titleTextMesh.Draw("用語辞典");
			
				for(int j = 0; j < m_textL.Length; j++)
				{
					m_textL[j] = new NATextMesh();
					m_textL[j].Align(PrileLin.TextAlign.Left);
					m_textL[j].ColorNo(0);
					m_textL[j].FontSize(13);
				}
			
				for(int j = 0; j < m_textR.Length; j++)
				{
					m_textR[j] = new NATextMesh();
					m_textR[j].SetPositionToNAMesh(m_layout.GetMesh((int)layOut_dictionary.txt_upper + j), NATextMesh.AnchorType.LEFT_UP);
					m_textR[j].Align(PrileLin.TextAlign.Left);
					m_textR[j].ColorNo(0);
					m_textR[j].FontSize(13);
				}
			
				m_select_waku  = m_layout.GetMesh((int)layOut_dictionary.select_waku);
				m_scroll_bar   = m_layout.GetButton((int)layOut_dictionary.scroll_bar);
				m_scroll_bar.TapCallBack(TapButtonScrl);
				m_scrollBarFlg = false;

				PrileLin.CommonBGM.Inst().Play(CommonBGM.BGM_TYPE.BGM_008);
		
				m_mainFunc = FadeIn;

				COMMDefine.StoryType type = NAUtil.CheckStoryType(GameState.GetScriptPlayData().label);
				
                // InitDictionary uses the meshes, select frame and scroll bar created above, so it
                // must come last.
                InitDictionary();
			}
		}
	
		public override void Release()
		{
			if(m_layout != null)
			{
				m_layout.Release();
				m_layout = null;
			}
			for(int j = 0; j < m_textL.Length; j++)
			{
				m_textL[j].Release();
				m_textL[j] = null;
			}
			for(int j = 0; j < m_textR.Length; j++)
			{
				m_textR[j].Release();
				m_textR[j] = null;
			}
			if(m_titleTextMesh != null)
			{
				m_titleTextMesh.Release();
				m_titleTextMesh = null;
			}
		}
	
		private void FadeIn()
		{
			m_fade.FadeIn(0, true);
			m_mainFunc = FadeInWait;
		}
	
		private void FadeInWait()
		{
			if(!m_fade.EndFlg())
			{
				m_mainFunc = Main;
			}
		}
	
		private void FadeOut()
		{
			m_fade.FadeOut(0);
			m_mainFunc = FadeOutWait;
		}
	
		private void FadeOutWait()
		{
			if(!m_fade.EndFlg())
			{
				m_mainFunc = null;
                if(m_changeFlg){
                    m_scene.ChangeScene(new SceneMenuTop(m_scene));
                }else
                {
                    CommonBGM.Inst().Stop();
                    int lastIndex = PrileLin.NAFileSave.Inst().ScriptSave().log.Count - 1;
                    // The newest script log entry is removed before the Script scene is entered
                    // again.
                    PrileLin.NAFileSave.Inst().ScriptSave().log.RemoveAt(lastIndex);
                    m_scene.ChangeScene(SceneMng.emSceneNo.Script);
                }
			}
		}
	
		public override void Proc()
		{	
			if(m_mainFunc != null)
			{
				m_mainFunc();
			}
		}
	
		private void Main()
		{
			if(m_layout != null)
			{
				m_layout.Proc();
			
				if(NATouch.GetAction(0) == TOUCH_ACTION.TOUCH_ACTION_DOWN)
				{
					// m_scrollBarFlg is set by the thumb's tap callback, and while it is set a
					// list drag cannot start.
					m_prevSlideY = NATouch.GetPos(0).y;
					if(!m_scrollBarFlg)
					{
						m_flgSlide = true;
					}
				
					// Hit-tests only the rows that are on screen and stops at the end of the data.
					for( int i = 0; i < m_maxCellVisible; i++ )
					{
						int cell = i + m_row;
						if( cell >= m_rowMax )
						{
							break;
						}
					
						// The rectangle starts 8 pixels above the text because rows are drawn 8
						// pixels below their cell top.
						Rect rectCell = new Rect(m_textL[i].Pos().x
												, m_textL[i].Pos().y - 8
												, m_cellWidth, m_cellSize);
					
						if(PrileLin.Colision.CollisionPointRect(NATouch.GetPos(0), rectCell))
						{
							// 選択候補の見えない画面外に持って行けない
							if( NATouch.GetPos(0).y >= 97 && NATouch.GetPos(0).y <= 574 )
							{
								// A hit counts only when the touch y lies within 97..574. A row
								// with bWord false is still hit but changes nothing, and the loop
								// ends at that first hit.
								List<DictionaryMst> ary = DataBase.Inst().Master().DictionaryData();
								if(ary[cell].bWord)
								{
									m_selectedIdx = cell;
									m_strWord = ary[m_selectedIdx].word + ary[m_selectedIdx].hiragana;
									m_strExplanation = ary[m_selectedIdx].explanation;
									m_textR[0].Draw(m_strWord);
									m_textR[1].Draw(m_strExplanation);
									// The frame moves to the hit cell's top-left corner.
									m_select_waku.Pos(new Vector2(rectCell.x, rectCell.y));
								}
								break;
							}
						}
					}
				}
				else if(NATouch.GetAction(0) == PrileLin.TOUCH_ACTION.TOUCH_ACTION_MOVE)
				{
					int NOW_CELL_START = m_cellStart;	// 前回のスクロール位置
					List<DictionaryMst> ary = DataBase.Inst().Master().DictionaryData();
				
					if(m_scrollBarFlg)
					{// スクロールバー
						SlidProc();	// スライド一行ずつ
					}
					else if(m_flgSlide)
					{// スライド　ｙ軸移動量に二倍してスライド
						m_ySlide = NATouch.GetPos(0).y - m_prevSlideY;
						// The cast applies before the doubling, so a move of 10.7 pixels down
						// becomes 10 and lowers m_cellStart by 20, moving the list toward its top.
						m_cellStart -= (int)m_ySlide * 2;
						m_prevSlideY = NATouch.GetPos(0).y;
					}
				
					// When m_scrollMax is negative (fewer than 10 rows), the first clamp sets that
					// negative value and the second resets it to 0, so the list never scrolls.
					if(m_cellStart > m_scrollMax)
					{
						m_cellStart = m_scrollMax;
					}
					if(m_cellStart < 0)
					{
						m_cellStart = 0;
					}
				
					// スクロール位置をペイントに渡す : パネルもついてくる
					m_row = m_cellStart / m_cellSize;
					// Rows are refilled from m_row. For example, m_cellStart 100 gives row 2 and a
					// remainder of 4, so mesh 0 sits at y 96 - 4 + 8 = 100 and mesh 1 at y 148.
					int n = 0;
					for(int i = m_row; i < m_rowMax; i++)
					{
						m_textL[n].Draw((ary[i].bWord ? " " : string.Empty) + ary[i].word);
						m_textL[n].Pos(new Vector2(129, 96 - (m_cellStart - m_row * m_cellSize) + m_cellSize * n + 8));
						m_textL[n].PosZ(3);
						n++;
						if(n >= m_maxCellVisible)
						{
							break;
						}
					}
					// Meshes left over past the last entry are blanked.
					for( ; n < m_maxCellVisible; n++)
					{
						m_textL[n].Draw(string.Empty);
					}
					// 426 is the thumb's travel in pixels, divided over m_scrollMax, which is
					// above zero only when there are more than 10 rows.
					if(m_rowMax > m_maxCellVisible-1)
					{
						// スライドバーの位置
						// 先頭判定 768 - 342 = 426
						m_scroll_bar.SetPos(new Vector2(405, 97 + (426 * m_cellStart / m_scrollMax)));
					}
					// The frame moves by the same pixel change as the list, so it stays on its
					// entry.
					Vector2 posSelect = m_select_waku.Pos();
					posSelect.y -= (m_cellStart - NOW_CELL_START);
					m_select_waku.Pos(posSelect);
				}
				else if(NATouch.GetAction(0) == PrileLin.TOUCH_ACTION.TOUCH_ACTION_UP)
				{
					// Releasing the touch ends both the list drag and thumb mode.
					m_flgSlide = false;
					m_ySlide = 0;
					m_scrollBarFlg = false;
				}
			}
		}
		
		private void OnButton(NAButton button)
		{
            // Back plays SE003 and any other button plays SE001; only back changes state.
            if (button.GetVarInt() == (int)layOut_dictionary.btn_back)
            {
                CommonSE.Inst().Play(CommonSE.SE_TYPE.SE003);
            }
            else
            {
                CommonSE.Inst().Play(CommonSE.SE_TYPE.SE001);
            }
			
			switch(button.GetVarInt())
			{
				case (int)layOut_dictionary.btn_back:
				{
					m_mainFunc = FadeOut;
					break;
				}
			}
		}
		
		/// <summary>
		/// 辞書初期化
		/// </summary>
		public void InitDictionary()
		{
			// When the master list is null, the frame and bar are hidden and the list stays empty.
			List<DictionaryMst> ary = DataBase.Inst().Master().DictionaryData();
			if(ary == null)
			{
				m_select_waku.Visible(false);
				m_scroll_bar.Visible(false);
				return;
			}
		
			m_rowMax = ary.Count;	// 単語
			m_row = 0;
			m_scrollMax = (m_rowMax - (m_maxCellVisible-1)) * m_cellSize;
			m_cellStart = 0;
		
			int i = m_row;
			for(int n = 0; n < m_textL.Length; n++)
			{
				if(i < m_rowMax)
				{
					m_textL[n].Draw((ary[i].bWord ? " " : string.Empty) + ary[i].word);
				}
				else
				{
					m_textL[n].Draw(string.Empty);
				}
				// m_cellStart and m_row are both 0 here, so mesh n sits at y 104 + 48n, the same
				// layout Main uses at the top.
				m_textL[n].Pos(new Vector2(129, 96 + m_cellStart - m_row * m_cellSize + m_cellSize * n + 8));
				m_textL[n].PosZ(3);
				i++;
			}
		
			// The bar is shown only with more than 10 rows, which is also when m_scrollMax is
			// positive for the division below.
			if(m_rowMax <= m_maxCellVisible-1)
			{
				m_scroll_bar.Visible(false);
			}
			else
			{
				m_scroll_bar.SetPos(new Vector2(405, 97 + (426 * m_cellStart/ m_scrollMax)));
				m_scroll_bar.Visible(true);
			}
		
			// Skips entries with bWord false, moving forward from m_selectedIdx. If it reaches the
			// end, it sets 0 and stops. The frame moves only on skipped steps and is placed on the
			// list mesh at that index, so when entry 0 is already a word the frame keeps its
			// layout position.
			while(!ary[m_selectedIdx].bWord)
			{
				m_selectedIdx++;
				if( m_selectedIdx == m_rowMax)
				{
					m_selectedIdx = 0;
					break;
				}
				m_select_waku.Pos(new Vector2(m_textL[m_selectedIdx].Pos().x, m_textL[m_selectedIdx].Pos().y - 8));
			}
		
			m_strWord = ary[m_selectedIdx].word + ary[m_selectedIdx].hiragana;
			m_strExplanation = ary[m_selectedIdx].explanation;
			m_textR[0].Draw(m_strWord);
			m_textR[1].Draw(m_strExplanation);
		}
	
		/// <summary>
		/// Returns early with fewer than 9 rows. Otherwise the touch y is clamped to 97..523 and
		/// mapped linearly; for example, with m_scrollMax 720, y 310 gives 720 * 213 / 426 = 360.
		/// </summary>
		private void SlidProc()
		{
			if(m_rowMax < m_maxCellVisible-1)
			{
				return;
			}
			
			float ty = NATouch.GetPos(0).y;
			if(ty < 97)
			{
				ty = 97;
			}
			else if(ty > 97+426)
			{
				ty = 97+426;
			}
			
			m_cellStart = (int)(m_scrollMax * (ty - 97) / 426);
		}
	
		private void TapButtonScrl(PrileLin.NAButton button)
		{
			// This only switches move handling to SlidProc until the touch is released.
			m_scrollBarFlg = true;
		}
	}
}
