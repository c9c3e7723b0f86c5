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
		SetCommand("login", "&kind=" + no);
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
