/*
 * Builds the on-screen message one chunk at a time. TagType turns script tags into state: a name
 * tag fills the name label, each dictionary tag appends a text chunk with its own empty mesh and
 * records marked terms, and a clear tag resets the text. Proc then types the current chunk one
 * character per interval into mesh m_msg[m_no+1], because index 0 is the name label; ▽ moves to
 * the next line and ▼ ends the page. SkipProc draws every chunk at once, while showDicBar and
 * getDicHit reveal and hit-test the recorded terms.
 */
using UnityEngine;
using PrileLin;
using System.Collections.Generic;

namespace NAScript
{
	// 辞書リスト
	public class DictionaryList
	{
		/// <summary>
		/// x is the term's character column in its chunk once dictionary markers are removed, y
		/// counts dictionary tags since the last Clear starting at 0, and length is the term's
		/// character count.
		/// </summary>
		public string term;
		public int x;
		public int y;
		public int length;
		public NATextMesh dicText;
		public NATextMesh dicUnder;
	}

	public class ScriptMsgEngin
	{

		// ここからメッセージ関係

		int					m_no;
		/// <summary>
		/// Index 0 is the name label, kept for the object's life; each later entry draws the chunk
		/// at m_text[index-1].
		/// </summary>
		List<NATextMesh>	m_msg;
		List<string>		m_text;
		string				m_name;
		string				m_str;
		int					m_col;
		byte 				m_speed;
		/// <summary>
		/// The SkipFlg setter only acts while this equals 1, the value the constructor sets.
		/// </summary>
		byte				m_flg;
		/// <summary>
		/// Pixel offset along the current line where the next chunk starts; m_lineCnt times
		/// m_fontOffset gives its height.
		/// </summary>
		float				m_length;
		byte				m_lineCnt;
		bool				m_endFlg;
		bool				m_skipFlg;
		bool				m_autoFlg;

		/// <summary>
		/// Seconds gathered since the last typed character; starting at a full interval lets the
		/// first character appear on the first Proc.
		/// </summary>
		float				m_msgWait;
		int					m_msgCnt;
		Vector2				m_textPos;
		/// <summary>
		/// History text for the current page: the name plus a newline, then each chunk; on ▼ it is
		/// pushed to the save log.
		/// </summary>
		string				m_textMsg;

		List<DictionaryList> m_listDictionary;	// 辞書リスト
		int					m_dicLine;	// 辞書単語処理用（辞書単語行をカウント）

		/// <summary>
		/// Entries 0 and 1 are the surname and first-name placeholders; entries 2 and 3 open and
		/// close a dictionary term.
		/// </summary>
		string[]				Tag =
		{
			"＜■■苗字■■＞",
			"＜■■名前■■＞",
			"＜→＞",
			"＜←＞",
			"＜■■切替■■＞",
		};

		Vector2[] namePos = new Vector2[]
		{
			new Vector2(260,471),
			new Vector2(260,471),
		};

		/// <summary>
		/// Seconds per character, indexed by the message speed option; index 3 makes Proc draw
		/// everything through SkipProc.
		/// </summary>
		float[]		msgSpeed =
		{
			0.2f,
			0.1f,
			0.05f,
			0.0f,
		};

		float		m_fontPrio = 8;
		float		m_fontOffset = 37;
		float		m_fontWidth = 37.3f;

		// コンストラクタ
		public ScriptMsgEngin()
		{
			m_msg = new List<NATextMesh>();
			m_text = new List<string>();
			m_name = string.Empty;
			m_str = string.Empty;
			m_col = 0;
			m_speed = NAFileSave.Inst().Option().msg;
			m_flg = 1;
			m_textMsg = string.Empty;

			m_no = 0;
			m_msgCnt = 0;
			m_length = 0.0f;
			m_lineCnt = 0;
			m_endFlg = false;
			m_skipFlg = false;
			m_msgWait = msgSpeed[m_speed];

			NATextMesh mesh = new NATextMesh();
			mesh.Anchor((byte)TextAnchor.MiddleCenter);
			mesh.PosZ(m_fontPrio);
			mesh.Pos(namePos[0]);
			mesh.FontSize(12);
			mesh.ColorNo(0);
			mesh.Draw(string.Empty);
			m_msg.Add(mesh);

			m_listDictionary = null;	// 辞書リスト
			m_dicLine = -1;	// 辞書単語処理用（辞書単語行をカウント）
		}

		// 解放
		public void Release()
		{
			Clear();
			if(m_msg[0]!=null)
			{
				m_msg[0].Release();
				m_msg.Remove(m_msg[0]);
			}
			if(m_text!=null)
			{
				m_text.Clear();
				m_text = null;
			}
			if(m_msg!=null)
			{
				for(byte i=0;i<m_msg.Count;i++)
				{
					m_msg[i].Release();
					m_msg[i] = null;
				}
				m_msg.Clear();
				m_msg = null;
			}

			// 辞書リスト
			if (m_listDictionary != null) 
			{
				for (int i = 0; i < m_listDictionary.Count; ++i)
				{
					m_listDictionary[i].dicText.Release();
					m_listDictionary[i].dicText = null;
					m_listDictionary[i].dicUnder.Release();
					m_listDictionary[i].dicUnder = null;
				}
				m_listDictionary.Clear();
				m_listDictionary = null;
			}
		}

		// クリア
		public void Clear()
		{
			m_str = string.Empty;
			m_no = 0;
			m_msgCnt = 0;
			m_length = 0.0f;
			m_lineCnt = 0;
			m_endFlg = false;
			m_skipFlg = false;
			m_name = string.Empty;

			m_msg[0].Draw(m_name);

			for(int i=m_text.Count-1;i>=0;i--)
			{
				if(m_text[i]!=null)
				{
					m_text.Remove(m_text[i]);
				}
			}
			// Counts down to 1 so that the name label at index 0 survives.
			for(int i=m_msg.Count-1;i>=1;i--)
			{
				if(m_msg[i]!=null)
				{
					m_msg[i].Release();
					m_msg.Remove(m_msg[i]);
				}
			}
			// 辞書リスト
			if (m_listDictionary != null) 
			{
				for (int i = 0; i < m_listDictionary.Count; ++i)
				{
					m_listDictionary[i].dicText.Release();
					m_listDictionary[i].dicText = null;
					m_listDictionary[i].dicUnder.Release();
					m_listDictionary[i].dicUnder = null;
				}
				m_listDictionary.Clear();
				m_listDictionary = null;
			}

			// The dictionary branch of TagType adds to this list, so a fresh one is made here.
			m_listDictionary = new List<DictionaryList>();
			m_dicLine = -1;	// 辞書単語処理用（辞書単語行をカウント）
		}

		public void Visible(bool flg)
		{
			if(m_msg!=null)
			{
				for(int i = 0;i < m_msg.Count;i++)
				{
					m_msg[i].Visible(flg);
				}
			}
		}

		public string Name()
		{
			return m_name;
		}

		public void NamePos(int type)
		{
			m_msg[0].Pos(namePos[type]);
		}

		public void MsgPos(Vector2 pos)
		{
			m_textPos = pos;
		}

		public bool EndFlg()
		{
			return m_endFlg;
		}

		public void AutoFlg(bool flg)
		{
			m_autoFlg = flg;
		}

		public bool AutoFlg()
		{
			return m_autoFlg;
		}

		public void SkipFlg(bool skip)
		{
			if(m_flg==1)
			{
				m_skipFlg = skip;
				SkipProc();
			}
		}

		public bool SkipFlg()
		{
			return m_skipFlg;
		}

		public byte MsgSpeed()
		{
			return m_speed;
		}

		/// <summary>
		/// Rereads the speed option; resetting the wait to the full interval lets the next
		/// character show on the next Proc.
		/// </summary>
		public void SetMsgSpeed()
		{
			m_speed = NAFileSave.Inst().Option().msg;
			m_msgWait = msgSpeed[m_speed];
		}

		// 外部制御
		public void TagType(int type,string text)
		{
			switch(type)
			{
			//　名前
			case (int)ScriptEngine.TAG_TYPE.NAME_TAG:
			{
				// 名前タグを置き換え
				text = text.Replace(Tag[0], DataBase.Inst().User().User().lastname );
				text = text.Replace(Tag[1], DataBase.Inst().User().User().firstname );

				m_name = text;
				m_msg[0].Draw(text);
				m_textMsg = text + "\n";
				break;
			}
			// 辞書
			case (int)ScriptEngine.TAG_TYPE.DICTIONARY_TAG:
			{
				// 辞書単語行をカウント
				m_dicLine++;
				// Finds each ＜→＞term＜←＞ pair and records its column. In AB＜→＞CD＜←＞E, with markers
				// of 3 characters each, begin is 2 and end is 7, so the term is CD at column 2.
				// lengthPlus then grows by 6, so a later term's column leaves out the removed
				// markers.
				int startIndex = 0;
				int lengthPlus = 0;
				int begin = -1;
				int end = -1;

				begin = text.IndexOf(Tag[2], 0);
				end = text.IndexOf(Tag[3], startIndex);
				// The loop stops when a marker is missing or a close marker comes before the next
				// open marker.
				while (begin >= 0 && end > begin)
				{
					int length = end - (begin + Tag[2].Length);
					if (length >= 0)
					{
						string und = "";
						string nuTerm = "";

						DictionaryList inst = new DictionaryList();
						inst.term = text.Substring(begin + Tag[2].Length, length);
						int bx = begin - lengthPlus;	// 辞書単語行の文字数をカウント
						int by = m_dicLine;				// 辞書単語を含む行

						for (int i = 0; i < inst.term.Length; ++i)
						{
							und += "＿";
							nuTerm += "　";
						}

						inst.x = bx;
						inst.y = by;
						inst.length = inst.term.Length;

						inst.dicText = new PrileLin.NATextMesh();
						// Terms sit 24 units per column and m_fontOffset per dictionary line from
						// the message origin, and stay hidden until showDicBar.
						inst.dicText.Pos(new Vector2(m_textPos.x + 24 * bx, m_textPos.y + m_fontOffset * by));
						inst.dicText.PosZ(m_fontPrio+0.5f);
						inst.dicText.FontSize(12);
						inst.dicText.fontStyleBold();
						inst.dicText.ColorNo(2);
						inst.dicText.Draw(inst.term);
						inst.dicText.Visible(false);

						inst.dicUnder = new PrileLin.NATextMesh();
						// The underline has one full-width underscore per term character and is
						// drawn 3 units lower.
						inst.dicUnder.Pos(new Vector2(m_textPos.x + 24 * bx, m_textPos.y + 3 + m_fontOffset * by));
						inst.dicUnder.PosZ(m_fontPrio+0.5f);
						inst.dicUnder.FontSize(12);
						inst.dicUnder.ColorChange(new Color(0.75f, 0.17f, 0.17f));
						inst.dicUnder.Draw(und);
						inst.dicUnder.Visible(false);

						m_listDictionary.Add(inst);
					}

					startIndex = end + Tag[3].Length;
					begin = text.IndexOf(Tag[2], startIndex );
					end = text.IndexOf(Tag[3], startIndex );
					lengthPlus += Tag[2].Length + Tag[3].Length;	// 取り除かれる辞書タグの文字数
				}

				// 辞書用タグの置き換え
				text = text.Replace(Tag[2], string.Empty);
				text = text.Replace(Tag[3], string.Empty);

				// 名前タグを置き換え
				text = text.Replace(Tag[0], DataBase.Inst().User().User().lastname );
				text = text.Replace(Tag[1], DataBase.Inst().User().User().firstname );

				m_textMsg += text;
				// ▽▼処理
				if( m_textMsg.IndexOf("▽") > 0)
				{
					// ▽ found after the first character becomes a newline and the page keeps
					// growing; ▼ is checked only when no such ▽ exists, and it closes the page
					// into the save log.
					m_textMsg = m_textMsg.Replace("▽", "\n");
				}
				else if( m_textMsg.IndexOf("▼") > 0)
				{
					m_textMsg = m_textMsg.Replace("▼",string.Empty);
					NAFileSave.Inst().ScriptSave().log.Add(m_textMsg);
					m_textMsg = string.Empty;
				}

				// The chunk is stored without markers or placeholders, so the typed text lines up
				// with the recorded columns; its mesh starts empty and Proc or SkipProc positions
				// it.
				m_text.Add(text);
				NATextMesh mesh = new NATextMesh();
				mesh.Pos(new Vector2(m_textPos.x, m_textPos.y));
				mesh.PosZ(m_fontPrio);
				mesh.FontSize(12);
				mesh.ColorNo(m_col);
				mesh.Draw(string.Empty);
				m_msg.Add(mesh);
				break;
			}
			case (int)ScriptEngine.TAG_TYPE.CLEAR:
			{
				Clear();
				break;
			}
			default:
				break;
			}
		}

		// 処理
		public void Proc()
		{
			// Called each frame; does nothing once every stored chunk is typed, until TagType adds
			// another. With speed option 2, one character appears every 0.05 s.
			if(!m_endFlg)
			{
				if(m_text.Count==0)
				{
					return;
				}
				if(m_text.Count==m_no)
				{
					return;
				}
				if(m_speed!=3)
				{
					m_msgWait += Time.deltaTime;
					if(m_msgWait>=msgSpeed[m_speed])
					{
						// The wait restarts at zero, so at most one character appears per call.
						m_msgWait = 0;
						if(m_msgCnt<m_text[m_no].Length)
						{
							string letter = m_text[m_no][m_msgCnt].ToString();
							m_str += letter;

							m_msg[m_no+1].Pos(new Vector2(m_textPos.x + m_length,m_textPos.y + m_fontOffset * m_lineCnt));

							// ▽ ends both the chunk and the line: the next chunk starts at the
							// left edge one line lower.
							if(letter=="▽")
							{
								m_length = 0;
								m_msgCnt = 0;
								m_str = string.Empty;
								m_lineCnt++;
								m_no++;
							}
							else if(letter=="▼")
							{
								// ▼ stops typing and sets both the end flag and the skip flag.
								m_length = 0;
								m_endFlg = true;
								m_skipFlg = true;
							}
							else
							{
								m_msg[m_no+1].Draw(m_str);
								m_msgCnt++;
							}
						}
						else
						{
							// At the end of a chunk, its measured width moves the start of the
							// next chunk along the same line.
							m_length += m_msg[m_no+1].Width();
							m_msgCnt = 0;
							m_str = string.Empty;
							m_no++;
						}
					}
				}
				else
				{
					SkipProc();
					m_skipFlg = true;
				}
			}
		}

		void SkipProc()
		{
			// Lays out every chunk from the start, estimating widths as characters times
			// m_fontWidth; for example, 5 characters give 186.5 units.
			m_length = 0.0f;
			m_lineCnt = 0;
			m_no = 0;
			for(int i = 0; i < m_text.Count ;i++)
			{
				m_str = string.Empty;

				m_msg[i+1].Pos(new Vector2(m_textPos.x + m_length,m_textPos.y + m_fontOffset * m_lineCnt));

				if(m_text[i].IndexOf("▽") >= 0)
				{
					m_length = 0.0f;
					m_lineCnt++;
					m_no++;
					m_str = m_text[i].Replace("▽",string.Empty);
				}
				else if(m_text[i].IndexOf("▼") >= 0)
				{
					m_length = 0.0f;
					m_endFlg = true;
					m_str = m_text[i].Replace("▼",string.Empty);
				}
				else
				{
					m_length += m_text[i].Length * m_fontWidth;
					m_str = m_text[i];
				}
				m_msg[i+1].Draw(m_str);
			}
			// Typing goes on with the next chunk that comes, from its first character.
			m_no = m_text.Count;
			m_msgCnt = 0;
			m_str = string.Empty;
		}

		/// <summary>
		/// Returns the index of the first visible term whose box contains pos, or -1 if none does.
		/// The box is the mesh padded by 8 on the left and top and 40 high; terms stay hidden until
		/// showDicBar.
		/// </summary>
		public int getDicHit( Vector2 pos)
		{
			if (m_listDictionary != null)
			{
				for (int i = 0; i < m_listDictionary.Count; ++i)
				{
					if (m_listDictionary[i].dicText != null &&
						m_listDictionary[i].dicText.Visible())
					{
						if (PrileLin.Colision.CollisionPointRect(pos, new Rect(
								m_listDictionary[i].dicText.Pos().x  - 8,
								m_listDictionary[i].dicText.Pos().y  - 8,
								m_listDictionary[i].dicText.Width() + 16,
								40)))
						{
							return i;
						}
					}
				}
			}

			return -1;
		}

		public string getDicTerm(int i)
		{
			if (m_listDictionary != null &&
				m_listDictionary[i].dicText != null)
			{
				return m_listDictionary[i].term;
			}
			return "";
		}

		public void showDicBar()
		{
			if (m_listDictionary != null)
			{
				for (int i = 0; i < m_listDictionary.Count; ++i)
				{
					if (m_listDictionary[i].dicText != null)
					{
						m_listDictionary[i].dicText.Visible(true);
					}
					if (m_listDictionary[i].dicUnder != null)
					{
						m_listDictionary[i].dicUnder.Visible(true);
					}
				}
			}
		}
	}
}
