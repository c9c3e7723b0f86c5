using UnityEngine;
using System.Collections;

/// <summary>
/// Reports a download pack saved on the device. The reply carries nothing beyond what the base
/// reads.
/// </summary>
public class CompleteInterface : NADB {
	// コンストラクタ
	public CompleteInterface() {
	}

	// リリース
	public override void Release() {
		NADebug.Log("CompleteInterface_Release");
	}

	// コマンド作成
	public void Command(int type, string name) {
		// ブラウザ用コマンド
		string cmd = "uid=" + DataBase.Inst().Login().UID() +
						"&ticket=" + NAHsp.GetTicket() +
						"&appver=" + PrileLin.NAFileSave.Inst().Version().app +
						"&dataver=" + PrileLin.NAFileSave.Inst().Version().file +
						"&os=" + DBGDefine.OS + "&s=" + DBGDefine.CODING +
						"&type=" + type +
						"&name=" + name;
		m_command = "completeDL.privilix?" +cmd;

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
	}
}
