using UnityEngine;
using System;
using System.Collections;
using System.Text.Json;

/// <summary>
/// Base of every server command: sends Command() to the game server, decodes the JSON reply into
/// Hashtable/ArrayList and hands it to ConvertData, whose base keeps the common error fields.
/// </summary>
public class NADB {
	//! コマンド ("<name>.privilix?k=v...")
	protected string m_command = string.Empty;
	//! 接続先 (empty = default server)
	protected string m_appUrl = string.Empty;
	protected string m_gameUrl = string.Empty;
	protected string m_fileUrl = string.Empty;

	private WWW m_www;
	private bool m_done = true;
	private string m_error = string.Empty;
	private int m_errorCode = 0;
	private string m_errorMsg = string.Empty;

	// リリース
	public virtual void Release() {
	}

	// コマンド取得
	public virtual string Command() {
		return m_command;
	}

	/// <summary>
	/// Sets m_command to "&lt;name&gt;.privilix?" with the fields every command sends (uid, ticket,
	/// app and data versions, os, s) and then args ("&amp;k=v..."), for the default server.
	/// </summary>
	protected void SetCommand(string name, string args) {
		// ブラウザ用コマンド
		string cmd = "uid=" + DataBase.Inst().Login().UID() +
						"&ticket=" + NAHsp.GetTicket() +
						"&appver=" + PrileLin.NAFileSave.Inst().Version().app +
						"&dataver=" + PrileLin.NAFileSave.Inst().Version().file +
						"&os=" + DBGDefine.OS + "&s=" + DBGDefine.CODING;
		m_command = name + ".privilix?" + cmd + args;

		m_appUrl = string.Empty;
		m_gameUrl = string.Empty;
		m_fileUrl = string.Empty;
	}

	// 変換: reads the error fields every reply carries
	public virtual void ConvertData(Hashtable table) {
		m_errorCode = table["errorcode"] != null ? Convert.ToInt32(table["errorcode"]) : 0;
		m_errorMsg = table["errormsg"] != null ? table["errormsg"].ToString() : string.Empty;
	}

	/// <summary>Sends Command() to m_gameUrl, or to URLDefine.DB_URL when that is empty.</summary>
	public void Connect() {
		string url = (string.IsNullOrEmpty(m_gameUrl) ? URLDefine.DB_URL : m_gameUrl) + Command();
		NADebug.Log("DB:" + url);
		m_done = false;
		m_error = string.Empty;
		m_errorCode = 0;
		m_errorMsg = string.Empty;
		m_www = new WWW(url);
	}

	/// <summary>True once the reply is in and converted (or failed).</summary>
	public bool ConectState() {
		if (m_done) {
			return true;
		}
		if (!m_www.isDone) {
			return false;
		}
		m_done = true;
		Hashtable table = null;
		if (string.IsNullOrEmpty(m_www.error)) {
			try {
				table = Decode(JsonDocument.Parse(m_www.text).RootElement) as Hashtable;
			} catch (JsonException) {
			}
		}
		if (table == null) {
			// 通信エラー
			m_error = string.IsNullOrEmpty(m_www.error) ? "bad reply" : m_www.error;
			m_errorCode = -1;
			m_errorMsg = m_error;
			NADebug.Log("DB error:" + m_error);
		} else {
			ConvertData(table);
		}
		m_www = null;
		return true;
	}

	// エラー ("" = the reply arrived)
	public string Error() {
		return m_error;
	}

	// エラーコード (0 = OK, -1 = network)
	public int ErrorCode() {
		return m_errorCode;
	}

	// エラーメッセージ
	public string ErrorMsg() {
		return m_errorMsg;
	}

	// JSON -> Hashtable / ArrayList / long / double / string / bool / null
	private static object Decode(JsonElement e) {
		switch (e.ValueKind) {
		case JsonValueKind.Object:
			Hashtable table = new Hashtable();
			foreach (JsonProperty p in e.EnumerateObject()) {
				table[p.Name] = Decode(p.Value);
			}
			return table;
		case JsonValueKind.Array:
			ArrayList list = new ArrayList();
			foreach (JsonElement i in e.EnumerateArray()) {
				list.Add(Decode(i));
			}
			return list;
		case JsonValueKind.String:
			return e.GetString();
		case JsonValueKind.Number:
			long l;
			if (e.TryGetInt64(out l)) {
				return l;
			}
			return e.GetDouble();
		case JsonValueKind.True:
			return true;
		case JsonValueKind.False:
			return false;
		}
		return null;
	}
}
