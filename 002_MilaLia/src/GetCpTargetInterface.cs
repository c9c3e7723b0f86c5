using UnityEngine;
using System.Collections;

/// <summary>
/// Enters the player for the current campaign before its page opens. The reply carries nothing
/// beyond what the base reads.
/// </summary>
public class GetCpTargetInterface : NADB {
	// コンストラクタ
	public GetCpTargetInterface() {
	}

	// リリース
	public override void Release() {
		NADebug.Log("GetCpTargetInterface_Release");
	}

	// コマンド作成
	public void Command(int no) {
		// ブラウザ用コマンド
		string cmd = "uid=" + DataBase.Inst().Login().UID() +
						"&ticket=" + NAHsp.GetTicket() +
						"&appver=" + PrileLin.NAFileSave.Inst().Version().app +
						"&dataver=" + PrileLin.NAFileSave.Inst().Version().file +
						"&os=" + DBGDefine.OS + "&s=" + DBGDefine.CODING +
						"&kind=" + no;
		m_command = "getCpTarget.privilix?" +cmd;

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
