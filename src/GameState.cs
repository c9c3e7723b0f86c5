/*
 * Holds game-wide story and screen state in static fields, so any screen can read or write it
 * without an instance. Page positions, flags for account transfer, return screen, startup load and
 * pause are plain setters and getters. The all-delete flag is the exception: reading it also
 * clears it. The script record m_script is changed in place by ScriptFileID, ScriptData,
 * ScriptTagData and ScriptDataClear, or replaced whole by SetScriptPlayData.
 */
using UnityEngine;
using PrileLin;

/// <summary>
/// ストーリー系の情報保存
/// </summary>
public class GameState
{
	private static bool m_first_load = false;
	private static bool m_pause = false;
    private static bool m_re_init = false;
    /// <summary>
    /// Single shared script record; every script method below reads or changes this one value.
    /// </summary>
    private static ScriptPlayData m_script = new ScriptPlayData();
    private static string m_before_sno = string.Empty;
    private static string m_dl_url = string.Empty;
    private static bool m_return_hsp = false;
    private static bool m_all_delete_flag = false;

	// ガチャ表示画面位置
	private static int m_gacha_top_page = 0;
	/// <summary>
	/// Saved page positions for the gacha, collection, gacha result and story select screens, each
	/// starting at 0.
	/// </summary>
	private static int m_collection_page = 0;
	private static int m_gacha_result_page = 0;
	private static int m_story_select_page = 0;

	private static bool m_invite_visible = false;

    /// <summary>
    /// 再ダウンロードのURLを保存
    /// </summary>
    public static string DL_URL
    {
        get
        {
            return m_dl_url;
        }
        set
        {
            m_dl_url = value;
        }
    }


	/// <summary>
	/// ガチャトップ表示画面位置
	/// </summary>
	public static int GACHA_TOP_PAGE
	{
		get
		{
			return m_gacha_top_page;
		}
		set
		{
			m_gacha_top_page = value;
		}
	}

	/// <summary>
	/// コレクション表示画面位置
	/// </summary>
	public static int COLLECTION_PAGE
	{
		get
		{
			return m_collection_page;
		}
		set
		{
			m_collection_page = value;
		}
	}

	/// <summary>
	/// ガチャ結果表示画面位置
	/// </summary>
	public static int GACHA_RESULT_PAGE
	{
		get
		{
			return m_gacha_result_page;
		}
		set
		{
			m_gacha_result_page = value;
		}
	}

	/// <summary>
	/// ストーリー選択表示画面位置
	/// </summary>
	public static int STORY_SELECT_PAGE
	{
		get
		{
			return m_story_select_page;
		}
		set
		{
			m_story_select_page = value;
		}
	}

	
	/// <summary>
	/// 招待画面サムライを表示するかどうか
	/// </summary>
	public static bool INVITE_VISIBLE
	{
		get
		{
			return m_invite_visible;
		}
		set
		{
			m_invite_visible = value;
		}
	}

    /// <summary>
	/// アカウント引継ぎしたかどうか
    /// </summary>
    public static void SetReInit()
    {
        // No method here sets this back to false, so once it is set it stays true until the static
        // state is reset.
        m_re_init = true;
    }

    /// <summary>
    /// アカウント引継ぎしたかどうか
    /// </summary>
	public static bool GetReInit()
    {
        return m_re_init;
    }

    /// <summary>
    /// アカウント引継ぎ前の端末ID
    /// </summary>
    public static void SetBeforeSno( string no )
    {
        m_before_sno = no; 
    }

    /// <summary>
    /// アカウント引継ぎ前の端末ID
    /// </summary>
    public static string GetBeforeSno()
    {
        return m_before_sno;
    }

    /// <summary>
    /// 先に遷移した画面フラグ
    /// </summary>
    public static void SetReturnHsp(bool flg)
    {
        m_return_hsp = flg;
    }

    /// <summary>
    /// 先に遷移した画面フラグ
    /// </summary>
    public static bool GetReturnHsp()
    {
        return m_return_hsp; 
    }

    /// <summary>
    /// すべてのローカルデータ削除フラグ
    /// </summary>
    public static void SetAllDeleteFlag(bool flg)
    {
        m_all_delete_flag = flg;
    }

    /// <summary>
    /// すべてのローカルデータ削除フラグ
    /// </summary>
    public static bool AllDeleteFlag()
    {
        // Read-once flag: after SetAllDeleteFlag(true), the first call returns true and every
        // later call returns false until the flag is set again.
        if (m_all_delete_flag)
        {
            m_all_delete_flag = false;
            return true;
        }
        return false;
    }

    /// <summary>
    /// スクリプトファイルの指定
    /// </summary>
    public static void ScriptFile(string file) {
        // Only the file name changes; label, positions and flags keep their earlier values, unlike
        // ScriptFileID, which resets them.
        m_script.scriptFile = file;
    }

    /// <summary>
    /// スクリプトファイルの指定
    /// </summary>
    public static void ScriptFileID(string label, byte id, byte kind, byte no, byte part, byte branch) {
        m_script.flg = 0;
        m_script.label = label;
        m_script.Heroine = id;
        m_script.Kind = kind;
        m_script.No = no;
        m_script.Part = part;
        m_script.Branch = branch;
        m_script.state = -1;
        m_script.finish = false;
        m_script.line = 0;
        m_script.NextNo = m_script.No;
        m_script.NextPart = m_script.Part;
        m_script.NextBranch = m_script.Branch;
        // The file name is built from COMMDefine tables indexed by id, kind and branch, so each must
        // be in range for its table; it is the one CreateScriptFileName builds (No 3, part 1 give "_03_01").
        m_script.scriptFile = CreateScriptFileName(id, kind, no, part, branch);
    }

    /// <summary>
    /// Joins three COMMDefine table entries with two zero-padded numbers; an index outside any
    /// table throws IndexOutOfRangeException. D2 pads only to two digits, so a number of 100 or
    /// more prints all three digits.
    /// </summary>
    public static string CreateScriptFileName(byte id, byte kind, byte no, byte part, byte branch)
    {
        string fileName = string.Empty;
        fileName = COMMDefine.ScriptChara[id] + COMMDefine.ScriptKind[kind] + "_" + no.ToString("D2") + "_" + part.ToString("D2") + COMMDefine.ScriptType[branch];
        return fileName;
    }



    /// <summary>
    /// スクリプトデータの保存
    /// </summary>
    public static void ScriptData(byte type, int id, int cnt , int line) { 
        // Sets flg to 1 to mark that a position is stored; ScriptFileID and ScriptDataClear set it
        // back to 0.
        m_script.flg = 1;
        m_script.type = type;
        m_script.id = id;
        m_script.cnt = cnt;
        m_script.line = line;
    }

    /// <summary>
    /// スクリプト完了を通知
    /// スクリプト再生中に画面移動して
    /// 読んでいない線が見えてしまうからそれを止める用
    /// </summary>
    public static void Scriptinish(bool bFinish)
    {
        m_script.finish = bFinish;
    }
    /// <summary>
    /// スクリプトデータの加算
    /// </summary>
    public static void ScriptTagData(string tag) {
      // The tag list is created on the first tag, because ScriptDataClear sets it to null.
      if(m_script.tagData == null)m_script.tagData = new System.Collections.Generic.List<string>();
      m_script.tagData.Add(tag);
    }
    /// <summary>
    /// スクリプト再生データの保存
    /// </summary>
    public static void SetScriptPlayData(ScriptPlayData data) { 
        m_script = data;
    }
    /// <summary>
    /// スクリプト再生データの取得
    /// </summary>
    public static ScriptPlayData GetScriptPlayData() { 
        return m_script;
    }
    /// <summary>
    /// スクリプト保存データの消去
    /// </summary>
    public static void ScriptDataClear() {
      // Besides the script fields, this also empties and drops the script save log held by
      // NAFileSave.
      m_script.flg = 0;
      m_script.type = 0;
      m_script.id = 0;
      m_script.cnt = 0;
      m_script.line = 0;
      if(m_script.tagData != null){
        m_script.tagData.Clear();
        m_script.tagData = null;
      }
      if (NAFileSave.Inst().ScriptSave().log != null) {
        NAFileSave.Inst().ScriptSave().log.Clear();
        NAFileSave.Inst().ScriptSave().log = null;
      }
    }
    /// <summary>
    /// ゲーム起動時にロードするかどうか
    /// </summary>
    public static bool GetFirstLoad()
    {
        return m_first_load;
    }
    /// <summary>
    /// ゲーム起動時にロードするかどうか
    /// </summary>
    public static void SetFirstLoad(bool flg)
    {
        // Only stores the flag; what happens at startup depends on whoever reads GetFirstLoad.
        m_first_load = flg;
    }
    /// <summary>
    /// バックキー押下時の処理の振り分け
    /// </summary>
    public static bool GetPause()
    {
        return m_pause;
    }
    /// <summary>
    /// バックキー押下時の処理の振り分け
    /// </summary>
    public static void SetPause(bool flg)
    {
        m_pause = flg;
    }
}
