using UnityEngine;
using System.Collections;

/// <summary>
/// Logs the player in to the game server and keeps the uid every later command sends.
/// </summary>
public class LoginInterface : NADB {
	//! ユーザーID
	private string m_uid = string.Empty;

	// コンストラクタ
	public LoginInterface() {
	}

	// リリース
	public override void Release() {
		NADebug.Log("LoginInterface_Release");
	}

	// コマンド作成
	public void Command(int no) {
		// ブラウザ用コマンド
		string cmd = "uid=" + m_uid +
						"&ticket=" + NAHsp.GetTicket() +
						"&appver=" + PrileLin.NAFileSave.Inst().Version().app +
						"&dataver=" + PrileLin.NAFileSave.Inst().Version().file +
						"&os=" + DBGDefine.OS + "&s=" + DBGDefine.CODING +
						"&kind=" + no;
		m_command = "login.privilix?" +cmd;

		m_appUrl = string.Empty;
		m_gameUrl = string.Empty;
		m_fileUrl = string.Empty;
	}

	// コマンド取得
	public override string Command() {
		return m_command;
	}

	// 変換
	public override void ConvertData(Hashtable table) {
		Release();
		base.ConvertData(table);
		if (table["uid"] != null) {
			m_uid = table["uid"].ToString();
		}
	}

	// ユーザーID ("" before login)
	public string UID() {
		return m_uid;
	}
}
