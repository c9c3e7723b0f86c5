using UnityEngine;
using PrileLin;
using System;
using System.Collections.Generic;

namespace NAScript
{
	/// <summary>
	/// Plays one story-script file (.nasb): drives the message window (ScriptMsgWin), the typed
	/// text (ScriptMsgEngin) and the fades (ScriptFade), shows the pictures and plays the sounds
	/// the script names, takes the taps, and keeps the position for the save data.
	///
	/// The .nasb file is UTF-8 text, one record a line: a TAG_TYPE name, then its arguments after
	/// one space. Blank lines and lines starting with '#' are skipped.
	///   NAME_TAG [name]            speaker name; starts a page (＜■■苗字■■＞/＜■■名前■■＞ = player's name)
	///   DICTIONARY_TAG text        a text chunk: ends with ▽ (new line) or ▼ (page end: wait for a tap);
	///                              ＜→＞word＜←＞ marks a glossary word; the name markers work here too
	///   CLEAR                      clears the text (a tap on a finished page does this too)
	///   WINDOW_CHANGE t / WINDOW_VISIBLE 0|1 / WINDOW_NAME_VISIBLE 0|1
	///   NAME_EFFECT kind width count speed   shakes the window (kind 0 random, 1 left-right, 2 up-down)
	///   TAG_FADEIN style / TAG_FADEIN_NO_RESET style   fade in / out (style 0, 1 or 2 = curtain)
	///   BG [file] / CHARA [file]   background / character picture (bg_*, m_*, s_*, st_*, i_*); none hides
	///   BGM [file] / SE file       sound (BGM_*, SE_*); BGM with no file stops it
	///   VOICE file                 voice (v_*); played only in the voiced edition
	///   END [no part branch]       end of the part (EndFlg 2); next chapter, part and branch (default: the next
	///                              part; after the story's last part, the next chapter's first)
	///   ENDING state [no part branch]  end of a route (EndFlg 3; state 100-107, LoveEnd1 ... LoveEnd4), next as END
	/// The saved position (GameState.ScriptData) is type 0, id = page number, cnt = history
	/// entries before the page, line = the record that starts the page.
	/// </summary>
	public class ScriptEngine
	{
		public enum TAG_TYPE
		{
			NAME_TAG,
			DICTIONARY_TAG,
			CLEAR,
			WINDOW_CHANGE,
			WINDOW_VISIBLE,
			WINDOW_NAME_VISIBLE,
			NAME_EFFECT,
			TAG_FADEIN,
			TAG_FADEIN_NO_RESET,
			BG,
			CHARA,
			BGM,
			SE,
			VOICE,
			END,
			ENDING,
			MAX
		}

		/// <summary>File prefix → folder under the data path; the voice folder is worked out from the story.</summary>
		private static readonly string[][] Folder =
		{
			new string[]{ "bg", "bg/" },
			new string[]{ "m", "chara/" },
			new string[]{ "s", "subchara/" },
			new string[]{ "i", "item/" },
			new string[]{ "st", "still/" },
			new string[]{ "BGM", "sound/bgm/" },
			new string[]{ "SE", "sound/se/" },
		};

		/// <summary>Screen rectangles of the background and character layers.</summary>
		private static readonly Rect[] LayerRect =
		{
			new Rect(0, 0, 1136, 640),
			new Rect(368, 40, 400, 600),
		};

		private ScriptMsgWin	m_win;
		private ScriptMsgEngin	m_msg;
		private ScriptFade		m_fade;

		private List<string>	m_line = new List<string>();
		private int				m_no;			// next record
		private int				m_pageLine;		// record that starts the page on screen
		private int				m_pageLog;		// history entries before that page
		private int				m_page;			// page number
		private bool			m_pageEnd;		// the page is typed out
		private string[]		m_tagData = new string[(int)TAG_TYPE.MAX];	// last window/picture/BGM records, for the save
		private List<string>	m_replay;

		private CommonFunc		m_stepFunc;
		private CommonFunc		m_runFunc;		// where a wait goes back to: Run or Replay

		private byte			m_playType;
		private byte			m_endFlg;
		private byte			m_menuKnd;
		private bool			m_errorFlg;
		private string			m_errorFile = string.Empty;
		private bool			m_dataFlg;
		private bool			m_skipFlg;
		private bool			m_foldFlg;
		private bool			m_tap;

		// BG, CHARA, BGM, SE, VOICE (index = tag - BG)
		private NAFileMng[]		m_file = new NAFileMng[5];
		private NAMesh[]		m_mesh = new NAMesh[2];
		private NASound[]		m_sound = new NASound[3];
		private TAG_TYPE		m_loadTag;
		private string			m_loadName;

		/// <param name="ui">texture_unique_03: the message window and its buttons</param>
		/// <param name="emotion">chara/emotion00: no tag of the text form uses it</param>
		public ScriptEngine(Material ui, Material emotion)
		{
			m_win = new ScriptMsgWin();
			m_win.Load(ui);
			m_msg = new ScriptMsgEngin();
			m_msg.MsgPos(new Vector2(170, 505));
			m_msg.NamePos(0);
			// The text starts cleared, as after each page (this also makes its glossary list).
			m_msg.TagType((int)TAG_TYPE.CLEAR, string.Empty);
			m_fade = new ScriptFade();
		}

		public void Release()
		{
			for (int i = 0; i < m_sound.Length; i++)
			{
				if (m_sound[i] != null)
				{
					m_sound[i].Stop();
					m_sound[i].Release();
					m_sound[i] = null;
				}
			}
			for (int i = 0; i < m_mesh.Length; i++)
			{
				if (m_mesh[i] != null)
				{
					m_mesh[i].Release();
					m_mesh[i] = null;
				}
			}
			for (int i = 0; i < m_file.Length; i++)
			{
				if (m_file[i] != null)
				{
					m_file[i].Release();
					m_file[i] = null;
				}
			}
			m_msg.Release();
			m_win.Release();
			m_fade.Release();
		}

		/// <summary>0: play from the start; 1: wait for ScriptDataReturn.</summary>
		public void ScriptPlay(byte type)
		{
			m_playType = type;
		}

		/// <summary>Reads the records of the .nasb file.</summary>
		public void Load(byte[] data)
		{
			string text = System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
			foreach (string l in text.Split('\n'))
			{
				string line = l.TrimEnd('\r');
				if (line.Trim().Length > 0 && line[0] != '#')
				{
					m_line.Add(line);
				}
			}
			// The history can be missing on a save made before any page ended.
			if (NAFileSave.Inst().ScriptSave().log == null)
			{
				NAFileSave.Inst().ScriptSave().log = new List<string>();
			}
			NADebug.Log("[Script] " + m_line.Count + " records");
			if (m_playType == 0)
			{
				m_runFunc = Run;
				m_stepFunc = Run;
				m_dataFlg = true;
			}
		}

		public void Proc()
		{
			if (m_errorFlg)
			{
				return;
			}
			m_msg.Proc();
			m_win.Proc();
			m_fade.Proc();
			InputProc();
			if (m_stepFunc != null)
			{
				m_stepFunc();
			}
		}

		/// <summary>0 while playing; 2 at END, 3 at ENDING.</summary>
		public byte EndFlg()
		{
			return m_endFlg;
		}

		/// <summary>The menu button pressed (4 Save, 5 Option, 6 End, 7 Skip, 8 History), 0 for none.</summary>
		public byte MenuKnd()
		{
			return m_menuKnd;
		}

		public void resetMenuKnd()
		{
			m_menuKnd = 0;
		}

		public bool ErrorFlg()
		{
			return m_errorFlg;
		}

		public string ErrorFile()
		{
			return m_errorFile;
		}

		/// <summary>Goes on after an error: the file is loaded again.</summary>
		public void ErrorUnlock()
		{
			if (m_errorFlg)
			{
				m_errorFlg = false;
				LoadStart(m_loadTag, m_loadName);
			}
		}

		/// <summary>
		/// Puts the position and the window/picture/BGM records into the play data, which becomes the
		/// save's script data (written to disk only by the save dialog).
		/// </summary>
		public void FileSave()
		{
			GameState.ScriptData(0, m_page, m_pageLog, m_pageLine);
			if (GameState.GetScriptPlayData().tagData != null)
			{
				GameState.GetScriptPlayData().tagData.Clear();
			}
			for (int i = 0; i < m_tagData.Length; i++)
			{
				if (m_tagData[i] != null)
				{
					GameState.ScriptTagData(m_tagData[i]);
				}
			}
			NAFileSave.Inst().ScriptSave().scriptData = GameState.GetScriptPlayData();
		}

		/// <summary>Restores the saved position: replays the saved records, then plays from the page start.</summary>
		public void ScriptDataReturn()
		{
			ScriptPlayData data = GameState.GetScriptPlayData();
			m_replay = data.tagData != null ? new List<string>(data.tagData) : new List<string>();
			m_no = data.line;
			m_pageLine = data.line;
			m_page = data.id;
			// The page is typed again and logs itself again.
			List<string> log = NAFileSave.Inst().ScriptSave().log;
			if (log.Count > data.cnt)
			{
				log.RemoveRange(data.cnt, log.Count - data.cnt);
			}
			m_pageLog = log.Count;
			m_dataFlg = false;
			m_runFunc = Replay;
			m_stepFunc = Replay;
			NADebug.Log("[Script] return page " + m_page + " line " + m_no);
		}

		/// <summary>true once the restore has finished.</summary>
		public bool ScriptDataFlg()
		{
			return m_dataFlg;
		}

		/// <summary>No restore is pending any more.</summary>
		public void SetScriptDataFlg()
		{
			m_dataFlg = true;
		}

		public void SetSkipFlag(bool flg)
		{
			m_skipFlg = flg;
		}

		public void SetMsgSpeed()
		{
			m_msg.SetMsgSpeed();
		}

		public bool getDictionayMode()
		{
			return m_win.getDictionayMode();
		}

		public string getDictionayTerm()
		{
			return m_win.getTerm();
		}

		/*======================================================*/

		/// <summary>Buttons of the window, and a tap on the screen (released off the buttons).</summary>
		private void InputProc()
		{
			int id = m_win.ButtonID();
			m_tap = id == (int)ScriptMsgWin.Button.Send
				|| (id == -1 && NATouch.GetAction(0) == TOUCH_ACTION.TOUCH_ACTION_UP);
			switch (id)
			{
			case (int)ScriptMsgWin.Button.Fold:
				m_foldFlg = true;
				m_win.Visible(false);
				m_msg.Visible(false);
				break;
			case (int)ScriptMsgWin.Button.Menuopen:
				m_win.showMenu(true);
				m_win.MenuButton(true);
				break;
			case (int)ScriptMsgWin.Button.Menuclose:
				m_win.showMenu(false);
				m_win.MenuButton(false);
				break;
			case (int)ScriptMsgWin.Button.Save:
			case (int)ScriptMsgWin.Button.Option:
			case (int)ScriptMsgWin.Button.End:
			case (int)ScriptMsgWin.Button.Skip:
			case (int)ScriptMsgWin.Button.Hist:
				m_menuKnd = (byte)id;
				break;
			}
			if (m_foldFlg && m_tap && id == -1)
			{
				// The tap that brings the window back does nothing else.
				m_foldFlg = false;
				m_win.Visible(true);
				m_msg.Visible(true);
				m_tap = false;
			}
			if (m_tap && id == -1 && m_pageEnd)
			{
				int dic = m_msg.getDicHit(NATouch.GetPos(0));
				if (dic >= 0)
				{
					m_win.setDictionaryMode(m_msg.getDicTerm(dic));
					m_tap = false;
				}
			}
		}

		/// <summary>Runs records until one has to wait.</summary>
		private void Run()
		{
			while (m_no < m_line.Count)
			{
				if (Exec(m_line[m_no++]) == false)
				{
					return;
				}
			}
			// The end of the file acts as END.
			Exec(TAG_TYPE.END.ToString());
		}

		/// <summary>Replays the saved records, then plays on from the page start.</summary>
		private void Replay()
		{
			while (m_replay.Count > 0)
			{
				string record = m_replay[0];
				m_replay.RemoveAt(0);
				if (Exec(record) == false)
				{
					return;
				}
			}
			m_dataFlg = true;
			m_runFunc = Run;
			m_stepFunc = Run;
		}

		/// <summary>Carries out one record; false when play has to wait (m_stepFunc is then the wait).</summary>
		private bool Exec(string record)
		{
			string[] arg = record.Split(' ');
			string text = record.Length > arg[0].Length ? record.Substring(arg[0].Length + 1) : string.Empty;
			TAG_TYPE tag;
			if (Enum.TryParse(arg[0], out tag) == false || tag == TAG_TYPE.MAX)
			{
				NADebug.Log("[Script] unknown tag: " + record);
				return true;
			}
			ScriptPlayData data = GameState.GetScriptPlayData();
			switch (tag)
			{
			case TAG_TYPE.NAME_TAG:
			case TAG_TYPE.CLEAR:
				m_msg.TagType((int)tag, text);
				return true;
			case TAG_TYPE.DICTIONARY_TAG:
				m_msg.TagType((int)tag, text);
				if (text.IndexOf("▼") < 0)
				{
					return true;
				}
				m_pageEnd = false;
				m_win.SendButton((byte)NAButton.Type.Off);
				m_stepFunc = PageWait;
				return false;
			case TAG_TYPE.WINDOW_VISIBLE:
				m_msg.Visible(byte.Parse(arg[1]) == 1);
				goto case TAG_TYPE.WINDOW_NAME_VISIBLE;
			case TAG_TYPE.WINDOW_CHANGE:
				m_msg.NamePos(int.Parse(arg[1]));
				goto case TAG_TYPE.WINDOW_NAME_VISIBLE;
			case TAG_TYPE.WINDOW_NAME_VISIBLE:
				m_win.TagType((int)tag, arg);
				m_tagData[(int)tag] = record;
				return true;
			case TAG_TYPE.NAME_EFFECT:
				m_win.TagType((int)tag, arg);
				m_stepFunc = EffectWait;
				return false;
			case TAG_TYPE.TAG_FADEIN:
			case TAG_TYPE.TAG_FADEIN_NO_RESET:
				m_fade.TagType((int)tag, text);
				m_stepFunc = FadeWait;
				return false;
			case TAG_TYPE.VOICE:
				// The voice is part of the voiced edition only, which is paid for.
				if (data.voiceType == false)
				{
					return true;
				}
				return LoadStart(tag, text);
			case TAG_TYPE.BG:
			case TAG_TYPE.CHARA:
			case TAG_TYPE.BGM:
				m_tagData[(int)tag] = record;
				return LoadStart(tag, text);
			case TAG_TYPE.SE:
				return LoadStart(tag, text);
			case TAG_TYPE.ENDING:
				data.state = int.Parse(arg[1]);
				goto case TAG_TYPE.END;
			case TAG_TYPE.END:
				// END or ENDING: the next chapter, part and branch given, or else the next part (after
				// the story's last part, the next chapter's first).
				int nextArg = tag == TAG_TYPE.END ? 1 : 2;
				bool last = data.Part >= Story().partcnt;
				data.NextNo = arg.Length > nextArg + 2 ? byte.Parse(arg[nextArg]) : (byte)(last ? data.No + 1 : data.No);
				data.NextPart = arg.Length > nextArg + 2 ? byte.Parse(arg[nextArg + 1]) : (byte)(last ? 1 : data.Part + 1);
				data.NextBranch = arg.Length > nextArg + 2 ? byte.Parse(arg[nextArg + 2]) : data.Branch;
				m_endFlg = (byte)(tag == TAG_TYPE.END ? 2 : 3);
				break;
			}
			NADebug.Log("[Script] end " + m_endFlg + " state " + data.state + " next " + data.NextNo + "/" + data.NextPart + "/" + data.NextBranch);
			m_stepFunc = null;
			return false;
		}

		/// <summary>Typing, then the finished page waits for a tap (or goes on at once in skip mode).</summary>
		private void PageWait()
		{
			if (m_msg.EndFlg() == false)
			{
				if (m_tap || m_skipFlg)
				{
					m_msg.SkipFlg(true);
				}
				return;
			}
			if (m_pageEnd == false)
			{
				m_pageEnd = true;
				m_msg.showDicBar();
				m_win.SendButton((byte)NAButton.Type.On);
				return;
			}
			if (m_tap || m_skipFlg)
			{
				m_msg.TagType((int)TAG_TYPE.CLEAR, string.Empty);
				m_pageEnd = false;
				m_pageLine = m_no;
				m_pageLog = NAFileSave.Inst().ScriptSave().log.Count;
				m_page++;
				m_stepFunc = Run;
			}
		}

		private void EffectWait()
		{
			if (m_win.EndFlg())
			{
				m_stepFunc = m_runFunc;
			}
		}

		private void FadeWait()
		{
			if (m_fade.EndFlg() == false)
			{
				m_stepFunc = m_runFunc;
			}
		}

		/// <summary>Starts loading the file a BG/CHARA/BGM/SE/VOICE record names; no file hides or stops.</summary>
		private bool LoadStart(TAG_TYPE tag, string name)
		{
			int n = tag - TAG_TYPE.BG;
			m_loadTag = tag;
			m_loadName = name;
			if (name.Length == 0)
			{
				if (n < m_mesh.Length && m_mesh[n] != null)
				{
					m_mesh[n].Visible(false);
				}
				else if (n >= m_mesh.Length && m_sound[n - m_mesh.Length] != null)
				{
					m_sound[n - m_mesh.Length].Stop();
				}
				return true;
			}
			if (m_file[n] != null)
			{
				m_file[n].Release();
			}
			m_file[n] = new NAFileMng();
			m_file[n].Add(FilePath(name));
			m_file[n].SetSelect(0);
			// The voice comes with the story's pack, so it is not fetched on its own.
			m_file[n].LoadStart(tag == TAG_TYPE.VOICE, 0);
			m_stepFunc = LoadWait;
			return false;
		}

		private void LoadWait()
		{
			int n = m_loadTag - TAG_TYPE.BG;
			m_file[n].Proc();
			if (m_file[n].EndFlg() == false)
			{
				return;
			}
			if (m_file[n].ErrorFlg())
			{
				m_errorFlg = true;
				m_errorFile = m_file[n].ErrorFile();
				NADebug.Log("[Script] cannot load " + m_errorFile);
				return;
			}
			m_file[n].SetSelect(0);
			if (n < m_mesh.Length)
			{
				if (m_mesh[n] == null)
				{
					m_mesh[n] = new NAMesh();
					m_mesh[n].SetMesh(m_file[n].GetMaterial(), LayerRect[n].width, LayerRect[n].height);
					m_mesh[n].Pos(new Vector2(LayerRect[n].x, LayerRect[n].y));
					m_mesh[n].PosZ(n + 1);
				}
				else
				{
					m_mesh[n].ChangeMaterial(m_file[n].GetMaterial());
				}
				m_mesh[n].Visible(true);
			}
			else
			{
				int s = n - m_mesh.Length;
				if (m_sound[s] == null)
				{
					m_sound[s] = new NASound();
				}
				m_sound[s].Release();
				m_sound[s].Initialize(FilePath(m_loadName));
				m_sound[s].SetAudioClip(m_file[n].GetAudio());
				m_sound[s].Volume(Volume(s));
				m_sound[s].Play();
			}
			m_stepFunc = m_runFunc;
		}

		/// <summary>The option's volume of m_sound[s]: the music, the effects or the voice.</summary>
		private static float Volume(int s)
		{
			NAFileSave.OptionData option = NAFileSave.Inst().Option();
			return s == 0 ? option.bgm : s == 1 ? option.se : option.voice;
		}

		/// <summary>The sounds playing now follow the option's volumes.</summary>
		public void SetVolume()
		{
			for (int i = 0; i < m_sound.Length; i++)
			{
				if (m_sound[i] != null)
				{
					m_sound[i].Volume(Volume(i));
				}
			}
		}

		/// <summary>The path under the data folder of a file the script names, from its prefix.</summary>
		private string FilePath(string name)
		{
			string prefix = name.Split('_')[0];
			if (prefix == "v")
			{
				ScriptPlayData data = GameState.GetScriptPlayData();
				return "sound/voice/" + COMMDefine.ScriptChara[data.Heroine] + "/"
					+ COMMDefine.ScriptKind[data.Kind] + COMMDefine.ScriptVoiceFolder[Story().label] + "/" + name;
			}
			for (int i = 0; i < Folder.Length; i++)
			{
				if (Folder[i][0] == prefix)
				{
					return Folder[i][1] + name;
				}
			}
			return name;
		}

		/// <summary>The master entry of the story being played.</summary>
		private StoryList Story()
		{
			string label = GameState.GetScriptPlayData().label;
			List<StoryMst> story = DataBase.Inst().Master().Story();
			for (int i = 0; i < story.Count; i++)
			{
				if (story[i].storyList.ContainsKey(label))
				{
					return story[i].storyList[label];
				}
			}
			return null;
		}
	}
}
